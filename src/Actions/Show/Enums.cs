namespace AutoMate.Plugins.Dialogs.Actions.Show
{
	/// <summary>
	/// What a click or a cancel does; Continue lets the task go on.
	/// </summary>
	public enum ClickActionType
	{
		Continue,
		Error,
		Exit,
		OpenTask,
		Custom
	}

	/// <summary>
	/// Where the Show Choice items come from: the configured list, a dataset or an array.
	/// </summary>
	public enum ItemSource
	{
		List,
		Dataset,
		Array
	}

	/// <summary>
	/// What a Show Choice item from a dataset returns: its value column or its row number.
	/// </summary>
	public enum ChoiceReturnType
	{
		ColumnValue,
		RowNumber
	}

	public enum InputBoxButton
	{
		Ok,
		Cancel
	}

	public enum DialogPlacement
	{
		Center,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
		CustomPosition
	}

	public enum TimeUnit
	{
		Milliseconds,
		Seconds,
		Minutes,
		Hours
	}
}
