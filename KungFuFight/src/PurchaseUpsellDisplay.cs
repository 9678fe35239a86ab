/*
 * A centered upsell panel over the OutlineBox image. Purchase starts the game's purchase flow,
 * while MenuBack pops this state and switches to the main menu.
 */
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
	public class PurchaseUpsellDisplay : Dock
	{
		public PurchaseUpsellDisplay()
		{
			HorizontalAlignment = EHorizontalAlignment.Center;
			VerticalAlignment = EVerticalAlignment.Center;
			Children.Add(new ImageElement(PixGame.Instance.GetImage("OutlineBox")));
			Children.Add(new TextBlock()
			{
				HorizontalAlignment = EHorizontalAlignment.Center,
				VerticalAlignment = EVerticalAlignment.Center,
				Text = "To continue your journey of rescue\nand revenge, you must purchase\nthe full version.\n\n^ Fight on!   } Give up" });
		}

		public override void HandleInput(PixInputManager inputManager)
		{
			// When both are pressed in the same frame, Purchase wins.
			if (inputManager.WasPressed("Purchase"))
				PixGame.Instance.PurchaseGame();
			else if (PixGame.InputManager.WasPressed("MenuBack"))
			{
				PixGame.Instance.PlaySound("MenuSelect");
				PixGame.Instance.PopGameState();
				PixGame.Instance.SetGameState("MainMenu");
			}
		}
	}
}
