/*
 * Reads each static non-public string property of R by reflection and requires non-empty text, and
 * requires exactly 12 such properties, so adding or removing a string fails.
 */
using System.Reflection;
using AutoMate.Resources.Plugins.Dialogs;
using Xunit;

namespace AutoMate.Plugins.Dialogs.Tests
{
	public class ResourceTests
	{
		[Fact]
		public void EveryStringLoadsAtRunTime()
		{
			PropertyInfo[] properties = typeof(R).GetProperties(BindingFlags.Static | BindingFlags.NonPublic);
			int strings = 0;
			foreach (PropertyInfo property in properties)
			{
				if (property.PropertyType != typeof(string))
					continue;
				Assert.False(string.IsNullOrEmpty((string) property.GetValue(null)), property.Name);
				strings++;
			}
			Assert.Equal(12, strings);
		}
	}
}
