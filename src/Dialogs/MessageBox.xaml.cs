using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using AutoMate.Plugins.Dialogs.Actions.Show;

namespace AutoMate.Plugins.Dialogs.Runtime.Dialogs
{
    public partial class MessageBox : Window
    {
        /// <summary>
        /// Window for one message, with a button for each of the settings' ClickActions; Settings
        /// is the DataContext, and the result is read from ClickedButtonIndex and ClickAction after
        /// closing.
        /// </summary>
        public MessageBox(MessageBoxSettings settings)
        {
            InitializeComponent();

            IsTaskAborting = false;
            Settings = settings;

            // A close without a button lets the task go on.
            ClickedButtonIndex = -1;
            ClickAction = new ClickAction { ActionType = ClickActionType.Continue };

            mAbortTimer = new DispatcherTimer();

            Loaded += MessageBox_Loaded;
            Closing += MessageBox_Closing;
        }

        private void MessageBox_Closing(object sender, CancelEventArgs e)
        {
            mAbortTimer.Stop();

            Loaded -= MessageBox_Loaded;
            Closing -= MessageBox_Closing;
        }

        private void MessageBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Polls IsTaskAborting every 250 ms, as nothing else tells the window about an abort.
            mAbortTimer.Interval = TimeSpan.FromMilliseconds(250);
            mAbortTimer.Tick += (s, a) =>
            {
                if (IsTaskAborting)
                    Close();
            };
            mAbortTimer.Start();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Each button's DataContext is its ClickAction.
            ClickAction = (ClickAction) ((Button) sender).DataContext;
            ClickedButtonIndex = Settings.ClickActions.IndexOf(ClickAction);
            Close();
        }

        /// <summary>
        /// The zero-based index of the clicked button in ClickActions, -1 when none was clicked.
        /// </summary>
        public int ClickedButtonIndex { get; private set; }

        public ClickAction ClickAction { get; private set; }

        private MessageBoxSettings Settings
        {
            get { return (MessageBoxSettings) DataContext; }
            set { DataContext = value; }
        }

        public bool IsTaskAborting { get; set; }

        private DispatcherTimer mAbortTimer;
    }
}
