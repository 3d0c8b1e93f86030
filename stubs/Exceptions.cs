// Stand-in for the host's SDK: the exceptions by which an activity fails, stops or aborts its task.
using System;

namespace AutoMate.Plugins.Runtime
{
	/// <summary>
	/// Fails the step with an error code and a message; a message passed with no arguments stays as it is.
	/// </summary>
	public class ActivityException : Exception
	{
		public ActivityException(Enum errorCode, string format, params object[] args)
			: base(args.Length == 0 ? format : string.Format(format, args))
		{
		}
	}

	/// <summary>
	/// Stops the task as its own Stop step would.
	/// </summary>
	public class AmStopException : Exception
	{
	}

	/// <summary>
	/// Ends the task because it was aborted.
	/// </summary>
	public class AmAbortException : Exception
	{
	}
}

namespace AutoMate.Plugins
{
	/// <summary>
	/// A parameter whose value is out of its range.
	/// </summary>
	public class ParameterOutOfRangeException : ArgumentOutOfRangeException
	{
		public ParameterOutOfRangeException(string parameterName) : base(parameterName)
		{
		}
	}
}
