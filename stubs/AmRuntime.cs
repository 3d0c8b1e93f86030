// Stand-in for the host's SDK and the part of the host that runs a plug-in's activities:
// it holds the task's variables, runs a step through the activity's runtime and aborts it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace AutoMate.Plugins.Runtime
{
	/// <summary>
	/// Base of a plug-in's runtime class, which the host creates to run the plug-in's activities.
	/// </summary>
	public class AmRuntime
	{
		private readonly Dictionary<string, object> mVariables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		private readonly List<string> mSubtaskFiles = new List<string>();
		private volatile ActivityRuntime mRunning;

		public AmRuntime()
		{
		}

		/// <summary>
		/// The task's variables by name, in any case.
		/// </summary>
		public IDictionary<string, object> Variables
		{
			get { return mVariables; }
		}

		/// <summary>
		/// The task files that steps asked to start as subtasks; the host would start them.
		/// </summary>
		public IList<string> SubtaskFiles
		{
			get { return mSubtaskFiles; }
		}

		/// <summary>
		/// Runs one step of the given activity with its settings through the runtime, in the plug-in's
		/// assembly, that executes it; what the step throws goes back to the caller.
		/// </summary>
		public void Execute(Type activityType, object binder)
		{
			Type runtimeType = GetType().Assembly.GetTypes().First(type =>
				typeof(ActivityRuntime).IsAssignableFrom(type) &&
				type.GetCustomAttributes(typeof(ActivityRuntimeAttribute), false)
					.Cast<ActivityRuntimeAttribute>().Any(attribute => attribute.Executes == activityType));

			var runtime = (ActivityRuntime) Activator.CreateInstance(runtimeType);
			mRunning = runtime;
			try
			{
				runtime.Run(this, new ExecuteArgs { Binder = binder });
			}
			finally
			{
				mRunning = null;
			}
		}

		/// <summary>
		/// Aborts the task: the step that is running is told through IsTaskAborting and TaskAborting.
		/// </summary>
		public void Abort()
		{
			ActivityRuntime runtime = mRunning;
			if (runtime != null)
				runtime.Abort();
		}

		internal object GetVariable(string name)
		{
			object value;
			if (string.IsNullOrEmpty(name) || !mVariables.TryGetValue(name, out value))
				throw new ArgumentException(string.Format("No variable is named '{0}'.", name));
			return value;
		}
	}
}
