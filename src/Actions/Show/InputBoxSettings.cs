namespace AutoMate.Plugins.Dialogs.Actions.Show
{
	/// <summary>
	/// Settings of the Show Input Box activity.
	/// </summary>
	public class InputBoxSettings : DialogSettings
	{
		public string DefaultValue { get; set; }

		public bool MaskInput { get; set; }

		/// <summary>
		/// The longest text allowed, as text; empty for no limit.
		/// </summary>
		public string MaxLength { get; set; }

		/// <summary>
		/// The number in MaxLength.
		/// </summary>
		public int RMaxLength
		{
			get { return int.Parse(MaxLength); }
		}

		public bool IsMaxLengthSet
		{
			get { return !string.IsNullOrEmpty(MaxLength); }
		}

		/// <summary>
		/// The button that the countdown presses.
		/// </summary>
		public InputBoxButton DefaultButton { get; set; }
	}
}
