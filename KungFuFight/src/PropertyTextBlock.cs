/*
 * Shows one named property of an object as text. The property is found by reflection once, then
 * read again on each Update.
 */
using System;
using System.Reflection;
using PixelEngine;

namespace KungFuFight
{
	public class PropertyTextBlock : TextBlock
	{
		private PropertyInfo propertyInfo;

		public PropertyTextBlock(Type type, string propertyName)
		{
			this.propertyInfo = type.GetProperty(propertyName);
		}

		public void Update(object obj)
		{
			this.Text = this.propertyInfo.GetValue(obj).ToString();
		}
	}
}
