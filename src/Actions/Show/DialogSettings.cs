namespace AutoMate.Plugins.Dialogs.Actions.Show
{
	/// <summary>
	/// Settings that the Show Choice and Show Input Box dialogs share; the dialog's DataContext.
	/// </summary>
	public abstract class DialogSettings
	{
		public string Title { get; set; }

		public string Message { get; set; }

		public string ResultVariable { get; set; }

		/// <summary>
		/// What runs when the dialog closes other than through OK.
		/// </summary>
		public ClickAction OnCancel { get; } = new ClickAction();

		/// <summary>
		/// Whether a countdown presses a button by itself after AutoSelectAfter.
		/// </summary>
		public bool IsAutoSelectEnabled { get; set; }

		public string AutoSelectAfter { get; set; }

		/// <summary>
		/// The number in AutoSelectAfter.
		/// </summary>
		public int RAutoSelectAfter
		{
			get { return int.Parse(AutoSelectAfter); }
		}

		public TimeUnit AutoSelectAfterUnit { get; set; }

		public bool BringToFront { get; set; }

		public DialogPlacement Placement { get; set; }

		public string CustomPositionX { get; set; }

		public string CustomPositionY { get; set; }
	}
}
