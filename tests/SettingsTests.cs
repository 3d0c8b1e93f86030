using System;
using System.ComponentModel;
using AutoMate.Plugins.Dialogs.Actions.Show;
using Xunit;

namespace AutoMate.Plugins.Dialogs.Tests
{
	/// <summary>
	/// The settings rules that the dialogs and runtimes rest on; the runtimes themselves hold WPF
	/// types, which don't load under Mono.
	/// </summary>
	public class SettingsTests
	{
		[Fact]
		public void MaxLengthIsSetByAnyTextAndFailsWhenNoNumber()
		{
			var settings = new InputBoxSettings();
			Assert.False(settings.IsMaxLengthSet);

			settings.MaxLength = "12";
			Assert.True(settings.IsMaxLengthSet);
			Assert.Equal(12, settings.RMaxLength);

			// InputBoxRuntime reads RMaxLength before the dialog opens, so such a step fails there.
			settings.MaxLength = "twelve";
			Assert.True(settings.IsMaxLengthSet);
			Assert.Throws<FormatException>(() => settings.RMaxLength);
		}

		[Fact]
		public void ChoiceListItemShowsItsCaptionAndTellsOfIsSelected()
		{
			var item = new ChoiceListItem { Caption = "Red", Value = "1" };
			string changed = null;
			item.PropertyChanged += (sender, args) => changed = args.PropertyName;

			item.IsSelected = true;

			Assert.Equal("Red", item.ToString());
			Assert.True(item.IsSelected);
			Assert.Equal("IsSelected", changed);
		}
	}
}
