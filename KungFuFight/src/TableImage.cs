/*
 * Wraps a UI element between table images, adding the children in the order background, element,
 * foreground. The size comes from the TableFG image: 1.4 times its width and twice its height.
 */
using PixelEngine;

namespace KungFuFight
{
	public class TableImage : Dock
	{
		public TableImage(UIElement element)
		{
			Height = PixGame.Instance.GetImage("TableFG").Height * 2f;
			Width = PixGame.Instance.GetImage("TableFG").Width * 1.4f;

			Children.Add(new ImageElement() { Image = PixGame.Instance.GetImage("TableBG"), VerticalAlignment = EVerticalAlignment.Bottom, HorizontalAlignment = EHorizontalAlignment.Right });
			Children.Add(element);
			Children.Add(new ImageElement() { Image = PixGame.Instance.GetImage("TableFG"), VerticalAlignment = EVerticalAlignment.Bottom, HorizontalAlignment = EHorizontalAlignment.Right });
		}
	}
}
