// Stand-in for the host's SDK: what the host hands an activity runtime when it runs a step or aborts the task.
using System;

namespace AutoMate.Plugins.Runtime
{
	/// <summary>
	/// The values of one step: Binder holds the activity's settings.
	/// </summary>
	public class ExecuteArgs
	{
		public object Binder { get; set; }
	}

	public delegate void AbortEventHandler(object sender, AbortEventArgs args);

	public class AbortEventArgs : EventArgs
	{
	}
}
