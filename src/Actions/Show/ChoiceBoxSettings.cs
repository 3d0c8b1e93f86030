using System.Collections.Generic;

namespace AutoMate.Plugins.Dialogs.Actions.Show
{
	/// <summary>
	/// Settings of the Show Choice activity.
	/// </summary>
	public class ChoiceBoxSettings : DialogSettings
	{
		/// <summary>
		/// Where the items come from; a dataset or an array replaces the configured ListItems.
		/// </summary>
		public ItemSource ItemSource { get; set; }

		public List<ChoiceListItem> ListItems { get; } = new List<ChoiceListItem>();

		public string DatasetName { get; set; }

		public string CaptionColumn { get; set; }

		public string ValueColumn { get; set; }

		public ChoiceReturnType ReturnType { get; set; }

		public string ArrayName { get; set; }

		/// <summary>
		/// The index of the item selected at first, as text.
		/// </summary>
		public string SelectedIndex { get; set; }

		public bool AllowMultiselect { get; set; }

		public bool SupportsMultiselect { get; set; }

		/// <summary>
		/// Keeps at least one item selected.
		/// </summary>
		public bool ForceSelection { get; set; }
	}
}
