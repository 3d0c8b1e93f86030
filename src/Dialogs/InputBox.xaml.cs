/*
 * Shows a text input dialog driven by InputBoxSettings held in the window's DataContext, using a
 * plain TextBox or a PasswordBox depending on MaskInput, and exposes the result through Text and
 * OkClicked. The constructor applies the length limit, visibility and default value, and when
 * auto-select is on starts a countdown toward the default button. Loaded brings the window
 * forward, focuses the visible box and starts a 250 ms abort poll. OK is checked against the
 * maximum length: a failure animates a red border and a tooltip and keeps the dialog open, while a
 * passing click clears any earlier error, records the result and closes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using AutoMate.Plugins.UI.WPF.Controls;
using AutoMate.Plugins.Dialogs.Actions.Show;
using AutoMate.Resources.Plugins.Dialogs;
using AutoMate.Utilities.WinApi;
using SystemParameters = System.Windows.SystemParameters;

namespace AutoMate.Plugins.Dialogs.Runtime.Dialogs
{
    public partial class InputBox : Window, IValidatingControl
    {
        /// <summary>
        /// Per-button state bound to the buttons: which button it is and a countdown value that
        /// raises PropertyChanged on every change and stays -1 until a countdown sets it.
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

        public InputBox(InputBoxSettings settings)
        {
            InitializeComponent();

            IsTaskAborting = false;
            Settings = settings;
            OkClicked = false;

            // The timers exist from the start, so InputBox_Closing can stop each one even when no
            // countdown was started.
            mAbortTimer = new DispatcherTimer();
            mUpdateTimer = new DispatcherTimer();
            mStopTimer = new DispatcherTimer();

            // Each button's ClickAction goes into its DataContext, where Button_Click and the
            // countdown find it.
            var ok = new ClickAction { Button = InputBoxButton.Ok };
            var cancel = new ClickAction { Button = InputBoxButton.Cancel };

            btnOk.DataContext = ok;
            btnCancel.DataContext = cancel;
           
            // The countdown aims at DefaultButton; if that is neither Ok nor Cancel, no countdown
            // starts even with auto-select on.
            if (Settings.IsAutoSelectEnabled)
            {
                var timeOutAfter = settings.RAutoSelectAfter;
                // A value below one in its unit is rejected before any timer starts.
                if (timeOutAfter < 1)
                    throw new ParameterOutOfRangeException(@"COUNTDOWNDELAY");
                
                //default button timeout
                if (settings.DefaultButton == InputBoxButton.Ok)
                    InitializeCountdown(ok, timeOutAfter);
                else if (settings.DefaultButton == InputBoxButton.Cancel)
                    InitializeCountdown(cancel, timeOutAfter);
            }
            
            // A MaxLength of zero means no limit for both TextBox and PasswordBox, so an unset
            // length leaves input unbounded.
            var maxLength = settings.IsMaxLengthSet ? settings.RMaxLength : 0;
            txtInput.MaxLength = maxLength;
            txtMaskedInput.MaxLength = maxLength;
            // Exactly one of the two boxes is visible; Loaded and ClickButton choose the same box
            // from MaskInput.
            txtInput.Visibility = settings.MaskInput ? Visibility.Collapsed : Visibility.Visible;
            txtMaskedInput.Visibility = settings.MaskInput ? Visibility.Visible : Visibility.Collapsed;
            // A null default leaves the box empty, and a default goes only into the visible box.
            if (settings.DefaultValue != null)
            {
                if(settings.MaskInput)
                    txtMaskedInput.Password = settings.DefaultValue;
                else
                    txtInput.Text = settings.DefaultValue;
            }

            Loaded += InputBox_Loaded;			
			Closing += InputBox_Closing;
        }

        /// <summary>
        /// Positions the window in the work area by Placement; there is no centring step first, so
        /// a Placement not matched keeps the window where it already is.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            if (Settings.Placement == DialogPlacement.TopLeft)
            {
                Left = SystemParameters.WorkArea.Left;
                Top = SystemParameters.WorkArea.Top;
            }
            else if (Settings.Placement == DialogPlacement.TopRight)
            {
                // Example: a 400 wide window in a 1920 wide work area gets Left = 1520, flush with
                // the right edge.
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
                // Unparsable custom coordinates fall back to the work area's left or top edge, one
                // axis at a time.
                Left = double.TryParse(Settings.CustomPositionX, out var xPosition)
                    ? xPosition
                    : SystemParameters.WorkArea.Left;
                Top = double.TryParse(Settings.CustomPositionY, out var yPosition)
                    ? yPosition
                    : SystemParameters.WorkArea.Top;
            }
        }

        /// <summary>
        /// Stops all three timers so no pending tick clicks or closes again, then detaches both
        /// handlers.
        /// </summary>
        private void InputBox_Closing(object sender, CancelEventArgs e)
		{
			mStopTimer.Stop();
			mUpdateTimer.Stop();
            mAbortTimer.Stop();

            Loaded -= InputBox_Loaded;
            Closing -= InputBox_Closing;
		}

		private void InputBox_Loaded(object sender, RoutedEventArgs e)
        {
            var interopHelper = new WindowInteropHelper(this);
			var handle = interopHelper.Handle;

			// The native handle is zero until the window has one, so the foreground call is
			// skipped then.
			if(Settings.BringToFront && handle != IntPtr.Zero)
				Windows.SetForegroundWindow(handle);
			
			// Selects the default text in the active box and gives it focus, so typing replaces it.
			if (Settings.MaskInput)
			{
				txtMaskedInput.SelectAll();
				txtMaskedInput.Focus();
			}
			else
			{
				txtInput.SelectAll();
				txtInput.Focus();
            }

            // Polls IsTaskAborting four times a second, so setting it from outside closes the
            // dialog within about 250 ms.
            mAbortTimer.Interval = TimeSpan.FromMilliseconds(250);
            mAbortTimer.Tick += (s, a) =>
            {
                if (IsTaskAborting)
                    Close();
            };
            mAbortTimer.Start();
        }

        /// <summary>
        /// A failed length check keeps the window open; a pass clears any earlier error before
        /// recording the click and closing.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Checks only txtInput, so masked input is not validated here, and only for OK.
            if (Settings.IsMaxLengthSet && sender == btnOk && txtInput.Text.Length > Settings.RMaxLength)
            {
                //show error
                var message = string.Format(R.ValidationError, Settings.RMaxLength);
                // Example: with RMaxLength 10 and 12 typed characters, R.ValidationError formatted
                // with 10 goes into the tooltip.
                FailValidation(message);
            }
            else
            {
                ClearValidationError();
                ClickButton(((Button)sender).DataContext as ClickAction);
                Close();
            }
		}
		
		private void ClickButton(ClickAction action)
		{
			if (action != null)
			{
				// OK copies the visible box's content into Text; Cancel sets Text to null, so a
				// cancel can be told apart from an empty entry.
				if (action.Button == InputBoxButton.Ok)
				{
					Text = Settings.MaskInput ? txtMaskedInput.Password : txtInput.Text;
					OkClicked = true;
				}
				else if (action.Button == InputBoxButton.Cancel)
				{
					Text = null;
					OkClicked = false;
				}
			}
		}
        
		/// <summary>
		/// Turns the delay into a TimeSpan by unit, seconds being the fallback, and starts a stop
		/// timer whose tick clicks the default button's action and closes.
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
                    case TimeUnit.Seconds:
                        countdownDelay = TimeSpan.FromSeconds(timeOutAfter);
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
                    
                // Delays under one second show no countdown; CountdownCounter then stays at -1.
                if (countdownDelay >= TimeSpan.FromSeconds(1))
                {
                    // Fractions are dropped: 2 minutes gives 120, 1500 ms gives 1.
                    action.CountdownCounter = (int) countdownDelay.TotalSeconds;

                    mUpdateTimer.Interval = TimeSpan.FromSeconds(1);
                    mUpdateTimer.Tick += (s, a) => action.CountdownCounter--;
                    mUpdateTimer.Start();
                }

                // The stop timer fires once after the full delay; the close it triggers stops
                // every timer in InputBox_Closing.
                mStopTimer.Interval = countdownDelay;
                mStopTimer.Tick += (s, a) =>
                {
                    ClickButton(action);
                    Close();
                };
                mStopTimer.Start();
            }
		}

		private void ClearValidationError()
		{
			// The animations run only after a failed check; otherwise only the flag is reset.
			if (failedValidation)
			{
				// Fades the error tooltip out over one second.
				ttErrorMessage.BeginAnimation(OpacityProperty, GetFadeOutAnimation(1000));

				// A new red brush gives the red-to-transparent animation its own brush to run on.
				bdValidationBorder.BorderBrush = new SolidColorBrush(Colors.Red);
				var ca = new ColorAnimation
				{
					From = Colors.Red,
					To = Colors.Transparent,
					Duration = new Duration(new TimeSpan(0, 0, 1))
				};

				// Restores the TextBox's own border, which FailValidation set to zero while
				// the outer border was red.
				txtInput.BorderThickness = new Thickness(1);
				bdValidationBorder.BorderBrush.BeginAnimation(SolidColorBrush.ColorProperty, ca);
			}
			// Reset on every call, so a second clear does not replay the animations.
			failedValidation = false;
		}

        /// <summary>
        /// Animates the outer border from the PasswordBox border colour to red and fades the
        /// message tooltip in under the text box.
        /// </summary>
        public void FailValidation(string message)
        {
			// The fade starts from the PasswordBox border colour, so the outer border turns from
			// the usual border colour to red over one second.
			var ca = new ColorAnimation
			{
				From = (txtMaskedInput.BorderBrush as SolidColorBrush).Color,
				To = Colors.Red,
				Duration = new Duration(new TimeSpan(0, 0, 1))
			};
			// The outer border gets a one-unit thickness and a new brush that the animation then
			// colours.
			bdValidationBorder.BorderBrush = new SolidColorBrush(Colors.Transparent);
            bdValidationBorder.BorderThickness = new Thickness(1);
            bdValidationBorder.BorderBrush.BeginAnimation(SolidColorBrush.ColorProperty, ca);	

			ttErrorMessage.BeginAnimation(OpacityProperty, GetFadeInAnimation(1000));

			// Hiding the TextBox border leaves only the red outer border showing;
			// ClearValidationError restores it to 1.
			txtInput.BorderThickness = new Thickness(0);

			// The tooltip is anchored to txtInput and opened directly rather than waiting for
			// hover.
			ttErrorMessage.PlacementTarget = txtInput;
			ttErrorMessage.Content = message;
			ttErrorMessage.Visibility = Visibility.Visible;
			ttErrorMessage.IsOpen = true;

			// The flag tells the next ClearValidationError that there are effects to undo.
			Focus();
			failedValidation = true;
        }

        /// <summary>
        /// Opacity 0 to 1 over the given milliseconds; 1000 gives a one-second fade.
        /// </summary>
        private DoubleAnimation GetFadeInAnimation(int milliseconds)
        {  
			return new DoubleAnimation
			{
				From = 0,
				To = 1,
				Duration = new Duration(TimeSpan.FromMilliseconds(milliseconds))
			};
        }

		/// <summary>
		/// The reverse of the fade-in: opacity 1 to 0, used when clearing the error tooltip.
		/// </summary>
		private DoubleAnimation GetFadeOutAnimation(int milliseconds)
		{
			return new DoubleAnimation
            {
                From = 1,
                To = 0,
				Duration = new Duration(TimeSpan.FromMilliseconds(milliseconds))
			};
        }

        public bool OkClicked { get; private set; }
        /// <summary>
        /// Null after Cancel or before any click; only ClickButton sets it.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Settings live in DataContext, so the XAML bindings and this code work on the same
        /// object.
        /// </summary>
        private InputBoxSettings Settings
        {
            get { return (InputBoxSettings) DataContext; }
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
        /// <summary>
        /// True between FailValidation and the next ClearValidationError.
        /// </summary>
        private bool failedValidation = false;
    }
}
