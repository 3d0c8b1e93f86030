using System.Collections.Generic;

namespace AutoMate.Plugins.Dialogs.Actions.Show
{
	/// <summary>
	/// Settings of the Show Message Box activity; the message box's DataContext.
	/// </summary>
	public class MessageBoxSettings
	{
		public string Title { get; set; }

		public string Message { get; set; }

		/// <summary>
		/// One button each, in order, captioned by its action.
		/// </summary>
		public List<ClickAction> ClickActions { get; } = new List<ClickAction>();

		/// <summary>
		/// Whether the step waits for the message box to close.
		/// </summary>
		public bool PauseUntilDismissed { get; set; }

		/// <summary>
		/// Whether the one-based number of the clicked button goes into ResultVariable.
		/// </summary>
		public bool IsResultVariableEnabled { get; set; }

		public string ResultVariable { get; set; }
	}
}
