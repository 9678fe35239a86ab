/*
 * A centred panel, sized to the OutlineBox image, lists statistics as label and value rows under a
 * header. The constructor builds the header and a vertical stack, then adds one row per statistic
 * through AddProperty. AddProperty also records each value block so it can be refreshed later.
 * SetStats chooses lifetime or streak data, refreshes every recorded block from it and requests a
 * layout pass. Continue or MenuBack closes the panel by popping the current game state.
 */
using System.Collections.Generic;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
	public class StatsDisplay : Dock
	{
		TextBlock headerText;
		VerticalStack propertyStack;
		UIElement deathsProperty;
		List<PropertyTextBlock> properties = new List<PropertyTextBlock>();

		public StatsDisplay()
		{
			Width = PixGame.Instance.GetImage("OutlineBox").Width;
			Height = PixGame.Instance.GetImage("OutlineBox").Height;
			HorizontalAlignment = EHorizontalAlignment.Center;
			VerticalAlignment = EVerticalAlignment.Center;
			HorizontalPadding = 75;
			VerticalPadding = 40;

			headerText = new TextBlock() { HorizontalAlignment = EHorizontalAlignment.Left, VerticalAlignment = EVerticalAlignment.Top };
			Children.Add(headerText);

			propertyStack = new VerticalStack() { HorizontalAlignment = EHorizontalAlignment.Left, VerticalAlignment = EVerticalAlignment.Bottom };
			Children.Add(propertyStack);

			// The deaths row is kept so SetStats can hide it for streak figures.
			deathsProperty = AddProperty("NumDeaths", "Deaths");
			AddProperty("DistanceRun", "Total Distance Run");
			AddProperty("MaxDistance", "Max Distance Reached");
			AddProperty("EnemiesKilled", "Enemies Killed");
			AddProperty("KickKills", "Jump-kick Kills");
			AddProperty("SlideKills", "Slide-kick Kills");
			AddProperty("EnemiesSpared", "Enemies Spared");
			AddProperty("DecorationsBroken", "Items Smashed");
			AddProperty("Chandaliers", "Chandaliers Swung On");
		}

		public UIElement AddProperty(string propertyName, string displayName)
		{
			HorizontalStack stack = new HorizontalStack() { VerticalPadding = 2.0f };
			stack.Children.Add(new TextBlock { Text = displayName + ":  ", TextColor = new Color(255, 255, 0) });
			// The property name must match a public property of StatsData, since it is looked up
			// by reflection.
			PropertyTextBlock textBlock = new PropertyTextBlock(typeof(StatsData), propertyName);
			properties.Add(textBlock);
			stack.Children.Add(textBlock);
			propertyStack.Children.Add(stack);

			return stack;
		}

		public void SetStats(StatsAccumulator statsAccumulator, bool showStreak)
		{
			Visible = true;

			StatsData data;
			if (showStreak)
			{
				headerText.Text = "Staticstics for current streak:";
				data = statsAccumulator.StreakData;
				// The deaths row is hidden here and shown again in the lifetime branch, so each
				// call sets it either way.
				deathsProperty.Visible = false;
			}
			else
			{
				headerText.Text = "Statistics:";
				data = statsAccumulator.LifetimeData;
				deathsProperty.Visible = true;
			}

			foreach (PropertyTextBlock textBlock in properties)
				textBlock.Update(data);

			// New values can change text widths, so the interface must lay itself out again.
			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
		}

		public override void HandleInput(PixInputManager inputManager)
		{
			if (inputManager.WasPressed("Continue") || inputManager.WasPressed("MenuBack"))
			{
				PixGame.Instance.PlaySound("MenuMove");
				PixGame.Instance.PopGameState();
			}
		}
	}
}
