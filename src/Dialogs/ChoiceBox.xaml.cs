/*
 * Shows a choice dialog whose list items come from ChoiceBoxSettings, which is held in the
 * window's DataContext, and records in OkClicked whether OK ended it. The constructor gives each
 * button a ClickAction and, when auto-select is on, starts a countdown that clicks OK on its own.
 * Loaded brings the window forward and starts a 250 ms poll that closes it once IsTaskAborting is
 * set. The selection handlers keep each item's IsSelected in step with the controls, enforcing
 * single selection and, when asked, at least one selection. Closing stops all three timers and
 * unhooks the load and close handlers.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using AutoMate.Plugins.Dialogs.Actions.Show;
using AutoMate.Resources.Plugins.Dialogs;
using AutoMate.Utilities.WinApi;
using SystemParameters = System.Windows.SystemParameters;

namespace AutoMate.Plugins.Dialogs.Runtime.Dialogs
{
    public partial class ChoiceBox : Window
    {
        public ChoiceBox(ChoiceBoxSettings settings)
        {
            InitializeComponent();

            IsTaskAborting = false;
            Settings = settings;
            OkClicked = false;

            // All three timers are created up front, so Closing can stop each one even when no
            // countdown was set up.
            mAbortTimer = new DispatcherTimer();
            mUpdateTimer = new DispatcherTimer();
            mStopTimer = new DispatcherTimer();

            // Each button carries its own ClickAction as DataContext; Button_Click and the
            // countdown read its Button value to decide OkClicked.
            var ok = new ClickAction { Button = InputBoxButton.Ok };
            var cancel = new ClickAction { Button = InputBoxButton.Cancel };

            btnOk.DataContext = ok;
            btnCancel.DataContext = cancel;

            if (Settings.IsAutoSelectEnabled)
            {
                var timeOutAfter = settings.RAutoSelectAfter;

                // The value is counted in AutoSelectAfterUnit, so anything below one in any unit
                // is rejected before a timer starts.
                if (timeOutAfter < 1)
                    throw new ParameterOutOfRangeException(@"COUNTDOWNDELAY");

                //default button timeout
                InitializeCountdown(ok, timeOutAfter);
            }

            // Shows the first item marked IsSelected as the dropdown's selection; the break stops
            // later marked items from replacing it, and with none marked the dropdown starts
            // empty.
            foreach (var item in settings.ListItems)
            {
                if (item.IsSelected)
                {
                    cmbDropdown.SelectedItem = item;
                    break;
                }
            }

            Loaded += ChoiceBox_Loaded;			
			Closing += ChoiceBox_Closing;
        }

		/// <summary>
		/// Stopping every timer means no pending tick clicks or closes again once the window is
		/// closing; both handlers are then detached from this window.
		/// </summary>
		private void ChoiceBox_Closing(object sender, CancelEventArgs e)
		{
			mStopTimer.Stop();
			mUpdateTimer.Stop();
            mAbortTimer.Stop();

            Loaded -= ChoiceBox_Loaded;
            Closing -= ChoiceBox_Closing;
        }

		private void ChoiceBox_Loaded(object sender, RoutedEventArgs e)
		{
			var interopHelper = new WindowInteropHelper(this);
			var handle = interopHelper.Handle;

			// The native handle is zero until the window has one, so SetForegroundWindow is called
			// only when asked and a handle exists.
			if(Settings.BringToFront && handle != IntPtr.Zero)
				Windows.SetForegroundWindow(handle);

			// Set focus so that the escape key doesnt register accidentally
			tbMessage.Focus();

            // Polls IsTaskAborting four times a second, so setting it from outside closes the
            // dialog within about 250 ms.
            mAbortTimer.Interval = TimeSpan.FromMilliseconds(250);
			mAbortTimer.Tick += (s,a) =>
								{
                                    if (IsTaskAborting)
                                        Close();
                                };
			mAbortTimer.Start();
		}

        private void Button_Click(object sender, RoutedEventArgs e)
        {
			// Either button closes the dialog; the ClickAction in its DataContext decides whether
			// OkClicked becomes true.
			ClickButton(((Button) sender).DataContext as ClickAction);
			Close();
		}
		
		private void ClickButton(ClickAction action)
		{
			// A null action leaves OkClicked unchanged; Cancel sets it to false.
			if (action != null)
				OkClicked = action.Button == InputBoxButton.Ok;
		}

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // Centres in the work area first, so a Placement not matched below keeps this
            // position. Example: a work area 1920 wide and a window 400 wide give Left = 760.
            Left = (SystemParameters.WorkArea.Width - ActualWidth) / 2;
            Top = (SystemParameters.WorkArea.Height - ActualHeight) / 2;

            if (Settings.Placement == DialogPlacement.TopLeft)
            {
                Left = SystemParameters.WorkArea.Left;
                Top = SystemParameters.WorkArea.Top;
            }
            else if (Settings.Placement == DialogPlacement.TopRight)
            {
                // Right-hand placements use work-area width minus the actual width: a 400 wide
                // window in a 1920 wide area gets Left = 1520.
                Left = (SystemParameters.WorkArea.Width - ActualWidth);
                Top = SystemParameters.WorkArea.Top;
            }
            else if (Settings.Placement == DialogPlacement.BottomRight)
            {
                Left = (SystemParameters.WorkArea.Width - ActualWidth);
                Top = (SystemParameters.WorkArea.Height - ActualHeight);
            }
            else if (Settings.Placement == DialogPlacement.BottomLeft)
            {
                Left = SystemParameters.WorkArea.Left;
                Top = (SystemParameters.WorkArea.Height - ActualHeight);
            }
            else if (Settings.Placement == DialogPlacement.Center)
            {
                Left = (SystemParameters.WorkArea.Width - ActualWidth) / 2;
                Top = (SystemParameters.WorkArea.Height - ActualHeight) / 2;
            }
            else if (Settings.Placement == DialogPlacement.CustomPosition)
            {
                // Custom coordinates are strings; an axis that does not parse as a double falls
                // back to the work area's left or top edge.
                Left = double.TryParse(Settings.CustomPositionX, out var xPosition)
                    ? xPosition
                    : SystemParameters.WorkArea.Left;
                Top = double.TryParse(Settings.CustomPositionY, out var yPosition)
                    ? yPosition
                    : SystemParameters.WorkArea.Top;
            }
        }


        /// <summary>
        /// Converts the delay to a TimeSpan by unit, with seconds as the fallback, then starts a
        /// stop timer whose tick clicks the given action and closes the window.
        /// </summary>
        private void InitializeCountdown(ClickAction action, int timeOutAfter)
		{
			if (Settings.IsAutoSelectEnabled)
			{
				TimeSpan countdownDelay;
				switch (Settings.AutoSelectAfterUnit)
				{
					case TimeUnit.Milliseconds:
						countdownDelay = TimeSpan.FromMilliseconds(timeOutAfter);
						break;
					case TimeUnit.Minutes:
						countdownDelay = TimeSpan.FromMinutes(timeOutAfter);
						break;
					case TimeUnit.Hours:
						countdownDelay = TimeSpan.FromHours(timeOutAfter);
						break;
					default:
						countdownDelay = TimeSpan.FromSeconds(timeOutAfter);
						break;
				}
				// The visible countdown runs only for delays of at least one second; shorter ones
				// leave CountdownCounter at the -1 set by the ClickAction constructor.
				if(countdownDelay >= TimeSpan.FromSeconds(1))
				{
					// Fractions of a second are dropped: 90 seconds gives 90, 2500 ms gives 2.
					action.CountdownCounter = (int)countdownDelay.TotalSeconds;
					
					mUpdateTimer.Interval = TimeSpan.FromSeconds(1);
					mUpdateTimer.Tick += (s, a) =>
					{
						// Each tick lowers the counter by one, and the setter raises
						// PropertyChanged so bindings on the button update.
						action.CountdownCounter--;
					};
					mUpdateTimer.Start();
				}

				// The stop timer waits the full delay, even under one second; closing from its
				// tick runs ChoiceBox_Closing, which stops all timers.
				mStopTimer.Interval = countdownDelay;
				mStopTimer.Tick += (s, a) =>
				{
					 ClickButton(action);
					 Close();
				};
				mStopTimer.Start();
			}
		}
		
        public bool OkClicked { get; private set; }
		/// <summary>
		/// Per-button state: the button it stands for and a countdown value that raises
		/// PropertyChanged on every change and stays -1 until a countdown sets it.
		/// </summary>
		private class ClickAction : INotifyPropertyChanged
		{
			private int mCountdownCounter;

			public event PropertyChangedEventHandler PropertyChanged;

			public ClickAction()
			{
				CountdownCounter = -1;
			}

			protected void RaisePropertyChanged(string propertyName)
			{
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}

			public InputBoxButton Button { get; set; }

			public int CountdownCounter
			{
				get { return mCountdownCounter; }
				set
				{
					mCountdownCounter = value;
					RaisePropertyChanged(@"CountdownCounter");
				}
			}
		}

        /// <summary>
        /// Settings live in the window's DataContext, so the XAML bindings and this code work on
        /// the same object.
        /// </summary>
        private ChoiceBoxSettings Settings
        {
            get { return (ChoiceBoxSettings) DataContext; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Set from outside to close the dialog; the abort timer checks it every 250 ms once Loaded
        /// has run.
        /// </summary>
        public bool IsTaskAborting { get; set; }

        private DispatcherTimer mAbortTimer;
        private DispatcherTimer mStopTimer;
        private DispatcherTimer mUpdateTimer;

        private void cmbDropdown_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // only 1 item can be selected in a dropdown
            foreach (ChoiceListItem removedItem in e.RemovedItems)
                removedItem.IsSelected = false;

            // Clearing the removed items before marking the added ones leaves just the new item
            // marked when the selection moves.
            foreach (ChoiceListItem addedItem in e.AddedItems)
                addedItem.IsSelected = true;
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Only single-select mode clears the other items; with multiselect every checked item
            // keeps its mark.
            if (!Settings.AllowMultiselect)
            {
                if (sender is CheckBox cb)
                {
                    if (cb.DataContext is ChoiceListItem selectedItem)
                    {
                        // make sure all the other ones are unchecked
                        foreach (var item in Settings.ListItems)
                        {
                            // Items are compared by reference with the item behind the box that
                            // was checked.
                            if (item != selectedItem)
                                item.IsSelected = false;
                        }
                    }
                }
            }
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // With ForceSelection, unchecking the last checked item is undone by setting its
            // IsSelected back to true.
            if (Settings.ForceSelection)
            {
                // if nothing else is selected, re-check it
                if (sender is CheckBox cb)
                {
                    if (cb.DataContext is ChoiceListItem selectedItem)
                    {
                        foreach (var item in Settings.ListItems)
                        {
                            // Any other selected item means the uncheck stands.
                            if (item != selectedItem && item.IsSelected)
                                return;
                        }

                        selectedItem.IsSelected = true;
                    }
                }
            }
        }

        private void lstList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Settings.ForceSelection)
            {
                // see if anything was actually removed, otherwise leave it alone
                if (e.RemovedItems.Count < 1)
                    return;

                // if there is something else is still selected, leave it alone
                foreach (var item in Settings.ListItems)
                {
                    if (item.IsSelected)
                        return;
                }

                // nothing is selected, lets reselect it
                if (e.RemovedItems[0] is ChoiceListItem previousSelection)
                {
                    // Only the first removed item is restored, so even a change that removed
                    // several leaves exactly one selected.
                    previousSelection.IsSelected = true;
                }
            }
        }
    }
}
