namespace AutoMate.Plugins.Dialogs.Actions.Show
{
	/// <summary>
	/// What a dialog's button, or its cancel, does to the task.
	/// </summary>
	public class ClickAction
	{
		public ClickActionType ActionType { get; set; }

		/// <summary>
		/// The variable that a Custom action sets to VariableValue.
		/// </summary>
		public string VariableName { get; set; }

		public string VariableValue { get; set; }

		/// <summary>
		/// The task that an OpenTask action starts.
		/// </summary>
		public string TaskFile { get; set; }

		/// <summary>
		/// The caption of the message box button that runs this action.
		/// </summary>
		public string Caption { get; set; }
	}
}
