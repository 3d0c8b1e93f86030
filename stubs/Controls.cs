// Stand-in for the host's SDK: its Win32 helper and the WPF control contract that the dialogs use.
using System;
using System.Runtime.InteropServices;

namespace AutoMate.Utilities.WinApi
{
	public static class Windows
	{
		[DllImport("user32.dll")]
		public static extern bool SetForegroundWindow(IntPtr hWnd);
	}
}

namespace AutoMate.Plugins.UI.WPF.Controls
{
	/// <summary>
	/// A control that can show that its input failed validation.
	/// </summary>
	public interface IValidatingControl
	{
		void FailValidation(string message);
	}
}
