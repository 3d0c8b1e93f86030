namespace AutoMate.Plugins.Dialogs.Activities.Shared
{
	/// <summary>
	/// Error codes raised by the Show activities.
	/// </summary>
	public enum ShowError
	{
		DatasetParseError,
		DatasetColumnInvalid,
		ArrayParseError,
		MulitpleDimensionArrayNotSupported,
		Cancelled,
		MessageBoxClickAction
	}
}
