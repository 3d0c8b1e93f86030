/*
 * Declares the dialogs plugin runtime as a COM class with a fixed GUID and dual interface, linked
 * to DialogsPlugin.
 */
using System.Runtime.InteropServices;
using AutoMate.Plugins.Runtime;
using System;

namespace AutoMate.Plugins.Dialogs.Runtime
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Plugin(DefinedBy = typeof(DialogsPlugin))]
	[Guid("DB672A38-0C8C-4536-A5C5-90BDE3CF234E")]
	public class DialogsPluginRuntime : AmRuntime
	{
		public DialogsPluginRuntime() : base()
		{
		}
	}	
}
