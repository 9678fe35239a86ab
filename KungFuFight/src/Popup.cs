/*
 * A modal prompt with an outline image and centered text. Show stores one or two input names with
 * their actions, makes the prompt visible and pushes it as the active input element. A matching
 * press hides it, pops input focus and runs the chosen action.
 */
using System;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
	public class Popup : Dock
	{
		TextBlock contents;
		string yesInput;
		Action yesAction;
		string noInput;
		Action noAction;

		public Popup()
		{
			HorizontalAlignment = EHorizontalAlignment.Center;
			VerticalAlignment = EVerticalAlignment.Center;
			Children.Add(new ImageElement(PixGame.Instance.GetImage("PopupOutline")));
			Children.Add(contents = new TextBlock() { HorizontalAlignment = EHorizontalAlignment.Center, VerticalAlignment = EVerticalAlignment.Center });
		}

		public void Show(string text, string closeInput, Action exitAction)
		{
			// This one-button form has no second input, so only closeInput dismisses the popup.
			Show(text, closeInput, exitAction, null, null);
		}

		public void Show(string text, string yesInput, Action yesAction, string noInput, Action noAction)
		{
			this.yesInput = yesInput;
			this.yesAction = yesAction;

			this.noInput = noInput;
			this.noAction = noAction;

			Visible = true;
			contents.Text = text;

			PixGame.Instance.UserInterface.PushActiveInputElement(this);
			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
		}

		public override void HandleInput(PixInputManager inputManager)
		{
			if (inputManager.WasPressed(yesInput))
			{
				PixGame.Instance.PlaySound("MenuMove");

				Visible = false;
				PixGame.Instance.UserInterface.PopActiveInputElement();
				// Only the yes path resumes the game; the no path leaves the pause state as it is.
				PixGame.Instance.ResumeGame();
				// The action runs after focus is popped, so it starts with this popup already
				// closed.
				if (yesAction != null)
					yesAction();
			}
			else if (noInput != null && inputManager.WasPressed(noInput))
			{
				PixGame.Instance.PlaySound("MenuMove");

				Visible = false;
				PixGame.Instance.UserInterface.PopActiveInputElement();
				if (noAction != null)
					noAction();
			}
		}
	}
}
