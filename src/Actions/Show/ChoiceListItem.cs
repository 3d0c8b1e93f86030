using System.ComponentModel;

namespace AutoMate.Plugins.Dialogs.Actions.Show
{
	/// <summary>
	/// One item of the Show Choice list; the lists on screen show its Caption and follow IsSelected.
	/// </summary>
	public class ChoiceListItem : INotifyPropertyChanged
	{
		private bool mIsSelected;

		public event PropertyChangedEventHandler PropertyChanged;

		public string Caption { get; set; }

		/// <summary>
		/// What the result variable receives when the item is chosen.
		/// </summary>
		public string Value { get; set; }

		public bool IsSelected
		{
			get { return mIsSelected; }
			set
			{
				mIsSelected = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(@"IsSelected"));
			}
		}

		public override string ToString()
		{
			return Caption;
		}
	}
}
