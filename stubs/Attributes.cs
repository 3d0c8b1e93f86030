// Stand-in for the host's SDK: the attributes that tie a plug-in's runtime classes to what they execute.
using System;

namespace AutoMate.Plugins.Runtime
{
	/// <summary>
	/// Marks a plug-in's runtime class and names the definition class of the plug-in.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class PluginAttribute : Attribute
	{
		public Type DefinedBy { get; set; }
	}

	/// <summary>
	/// Marks an activity runtime and names the activity that it executes.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ActivityRuntimeAttribute : Attribute
	{
		public Type Executes { get; set; }
	}
}
