/*
 * Shows a message dialog either in the background or as a blocking step. In the blocking case it
 * records which button was clicked and runs that button's click action. The result variable and
 * every custom click-action variable are validated first, and then a shortened copy of the message
 * is logged. The MessageBox property is shared with the abort handler; in the background case it
 * is set from the new thread, so the handler can reach the dialog only after that thread has
 * created it.
 */
using System;
using System.Threading;
using AutoMate.Plugins;
using AutoMate.Plugins.Runtime;
using AutoMate.Plugins.Dialogs.Runtime.Dialogs;
using AutoMate.Plugins.Dialogs.Actions.Show;
using AutoMate.Plugins.Dialogs.Activities.Show;
using AutoMate.Plugins.Dialogs.Activities.Shared;
using AutoMate.Utilities;
using AutoMate.Resources.Plugins.Dialogs;

namespace AutoMate.Plugins.Dialogs.Runtime.Activities.Show
{
    /// <summary>
    /// Runtime class for the Show Message Box activity.
    /// </summary>
    [ActivityRuntime(Executes = typeof(MessageBoxActivity))]
    public class MessageBoxRuntime : ActivityRuntime
    {
        /// <summary>
        /// Initializes a new instance of the MessageBoxRuntime class.
        /// </summary>
        public MessageBoxRuntime()
        {
            MessageBox = null;

            TaskAborting += new AbortEventHandler(MessageBoxRuntime_TaskAborting);
        }

        private MessageBox MessageBox
        {
            get;
            set;
        }

        private void MessageBoxRuntime_TaskAborting(object sender, AbortEventArgs args)
        {
            if (MessageBox != null)
                MessageBox.IsTaskAborting = true;
        }



        /// <summary>
        /// Executes the automation task for the activity.
        /// </summary>
        /// <param name="args">An ExecuteArgs object that provides the values for use by the runtime during execution step.</param>
        protected override void ExecuteStep(ExecuteArgs args)
        {
            var settings = args.Binder as MessageBoxSettings;
            if (settings.IsResultVariableEnabled)
                ValidateVariable(settings.ResultVariable);
            // Every custom action is checked up front because which button will be clicked is not
            // known yet.
            foreach (ClickAction clickAction in settings.ClickActions)
                if (clickAction.ActionType == ClickActionType.Custom)
                    ValidateVariable(clickAction.VariableName);
            // Only the logged text is shortened: a 100-character message is logged as its first 80
            // characters plus "...", while the dialog still gets the full settings.
            string message = settings.Message ?? string.Empty;
            if (message.Length > 80)
                message = message.Substring(0, 80) + "...";
            this.Progress = 50;
            Log(R.DisplayingMessage_f, message);

            // Without pausing, the step does not wait for the dialog, so neither the result
            // variable nor any click action is applied for it.
            if (!settings.PauseUntilDismissed)
            {
                Thread thread = new Thread(new ThreadStart(() =>
                    {
                        this.MessageBox = new MessageBox(settings);
                        this.MessageBox.ShowDialog();
                    }));
                // WPF windows need a single-threaded apartment thread.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
            }
            else
            {
                this.MessageBox = new MessageBox(settings);
                this.MessageBox.ShowDialog();

                // The stored number counts from 1, so clicking the first button stores 1.
                if (settings.IsResultVariableEnabled)
                    UpdateVariable(settings.ResultVariable, this.MessageBox.ClickedButtonIndex + 1);

                ClickAction clickAction = this.MessageBox.ClickAction;
                // Error and Exit throw; OpenTask and Custom continue to the abort check, and other
                // action types do nothing.
                switch (clickAction.ActionType)
                {
                    case ClickActionType.Error:
                        throw new ActivityException(ShowError.MessageBoxClickAction, R.ErrorShowMessageBoxClickFail);
                    case ClickActionType.Exit:
                        throw new AmStopException();
                    case ClickActionType.OpenTask:
                        StartSubtaskUsingTaskFile(clickAction.TaskFile, string.Empty);
                        break;
                    case ClickActionType.Custom:
                        UpdateVariable(clickAction.VariableName, clickAction.VariableValue);
                        break;
                }
            }

            // In the background case this check runs right after the thread starts, without
            // waiting for the dialog.
            if (IsTaskAborting)
                throw new AmAbortException();
        }
    }
}
