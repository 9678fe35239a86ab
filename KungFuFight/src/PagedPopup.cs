/*
 * A centered popup, sized to the OutlineBox image, that shows one page at a time. Subclasses add
 * pages. MenuSelect advances through the pages and, after the last one, calls the overridable Exit
 * hook. Any visibility change returns it to the first page.
 */
using System.Collections.Generic;
using PixelEngine;

namespace KungFuFight
{
	public class PagedPopup : Dock
	{
		int currentPage = 0;
		protected List<UIElement> pages = new List<UIElement>();

		public PagedPopup()
		{
			HorizontalAlignment = EHorizontalAlignment.Center;
			VerticalAlignment = EVerticalAlignment.Center;
			this.Width = PixGame.Instance.GetImage("OutlineBox").Width;
			this.Height = PixGame.Instance.GetImage("OutlineBox").Height;
			this.HorizontalPadding = 40;
			this.VerticalPadding = 40;
		}

		public override void VisibilityChanged()
		{
			base.VisibilityChanged();
			// At least one page must have been added before this runs, or indexing pages[0]
			// throws.
			SelectPage(0);
		}

		protected void AddPage(UIElement page)
		{
			// Pages start hidden; SelectPage decides which one shows.
			page.Visible = false;
			pages.Add(page);
			Children.Add(page);
		}

		public void SelectPage(int page)
		{
			pages[currentPage].Visible = false;
			pages[page].Visible = true;
			currentPage = page;
			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
		}

		public override void HandleInput(PixInputManager inputManager)
		{
			base.HandleInput(inputManager);

			if (inputManager.WasPressed("MenuSelect"))
			{
				PixGame.Instance.PlaySound("MenuSelect");
				if (currentPage < pages.Count - 1)
					SelectPage(currentPage + 1);
				else
					Exit();
			}
		}

		protected virtual void Exit()
		{
		}
	}
}
