namespace AutoMate.Plugins.Dialogs.Activities.Show
{
	/// <summary>
	/// The Show Choice activity, executed by ChoiceRuntime.
	/// </summary>
	public class ChoiceActivity
	{
	}

	/// <summary>
	/// The Show Input Box activity, executed by InputBoxRuntime.
	/// </summary>
	public class InputBoxActivity
	{
	}

	/// <summary>
	/// The Show Message Box activity, executed by MessageBoxRuntime.
	/// </summary>
	public class MessageBoxActivity
	{
	}
}
