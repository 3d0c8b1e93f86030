// Stand-in for the host's SDK: the base of an activity runtime, with the services the host gives a step.
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace AutoMate.Plugins.Runtime
{
	/// <summary>
	/// Runs the steps of one activity; the host creates it through AmRuntime.Execute.
	/// </summary>
	public abstract class ActivityRuntime
	{
		private AmRuntime mHost;

		/// <summary>
		/// Raised, on the aborting thread, when the task is aborted while a step runs.
		/// </summary>
		public event AbortEventHandler TaskAborting;

		public bool IsTaskAborting { get; private set; }

		public int Progress { get; protected set; }

		protected abstract void ExecuteStep(ExecuteArgs args);

		internal void Run(AmRuntime host, ExecuteArgs args)
		{
			mHost = host;
			ExecuteStep(args);
		}

		internal void Abort()
		{
			IsTaskAborting = true;
			TaskAborting?.Invoke(this, new AbortEventArgs());
		}

		protected void Log(string format, params object[] args)
		{
			Console.WriteLine(args.Length == 0 ? format : string.Format(format, args));
		}

		/// <summary>
		/// Runs the action; the host would keep its own log quiet meanwhile.
		/// </summary>
		protected void Muffle(Action action)
		{
			action();
		}

		/// <summary>
		/// Fails the step when the name is empty or names no variable.
		/// </summary>
		protected void ValidateVariable(string name)
		{
			mHost.GetVariable(name);
		}

		protected void UpdateVariable(string name, object value)
		{
			mHost.Variables[name] = value;
		}

		/// <summary>
		/// Resolves Name, Name(i) (element i of an array) and, for a dataset, Name.TotalRows,
		/// Name.ColumnNames and Name(i).Column (row i, one-based).
		/// </summary>
		protected string GetVariableValueString(string expression)
		{
			Match match = Regex.Match(expression, @"^([^(.]+)(?:\((\d+)\))?(?:\.(.+))?$");
			if (!match.Success)
				return Convert.ToString(mHost.GetVariable(expression));

			object value = mHost.GetVariable(match.Groups[1].Value);
			string member = match.Groups[3].Value;
			DataTable table = value as DataTable;
			if (match.Groups[2].Success)
			{
				int index = int.Parse(match.Groups[2].Value);
				if (member.Length > 0)
					return Convert.ToString(table.Rows[index - 1][member]);
				return Convert.ToString(((Array) value).GetValue(index));
			}
			if (member.Length == 0)
				return Convert.ToString(value);

			// A member of anything but a dataset resolves to nothing.
			if (table != null && member.Equals("TotalRows", StringComparison.OrdinalIgnoreCase))
				return table.Rows.Count.ToString(CultureInfo.InvariantCulture);
			if (table != null && member.Equals("ColumnNames", StringComparison.OrdinalIgnoreCase))
				return string.Join(",", table.Columns.Cast<DataColumn>().Select(column => column.ColumnName));
			return string.Empty;
		}

		protected int GetArrayUpperBound(string name, int dimension)
		{
			Array array = mHost.GetVariable(name) as Array;
			return array != null ? array.GetUpperBound(dimension) : 0;
		}

		protected int GetArrayDimensions(string name)
		{
			Array array = mHost.GetVariable(name) as Array;
			return array != null ? array.Rank : 0;
		}

		/// <summary>
		/// The whole number in the text, 0 for empty text; anything else is out of range.
		/// </summary>
		protected int GetInt(string parameterName, string text)
		{
			int value;
			if (string.IsNullOrEmpty(text))
				return 0;
			if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
				throw new ParameterOutOfRangeException(parameterName);
			return value;
		}

		protected void StartSubtaskUsingTaskFile(string taskFile, string arguments)
		{
			mHost.SubtaskFiles.Add(taskFile);
			Log("Starting subtask {0}", taskFile);
		}
	}
}
