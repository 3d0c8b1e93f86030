namespace AutoMate.Plugins.Dialogs
{
	/// <summary>
	/// Definition class of the Dialogs plug-in, which DialogsPluginRuntime names as its definition.
	/// </summary>
	public class DialogsPlugin
	{
	}
}
