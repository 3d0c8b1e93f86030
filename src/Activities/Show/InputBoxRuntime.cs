/*
 * Shows a text-entry dialog built from the activity settings and stores the entered text in the
 * result variable when the user confirms. The InputBox property is shared with the abort handler,
 * which flags the dialog if the task is aborted while it is open. On cancel, the configured cancel
 * action runs instead: an error, a stop, a subtask or a custom variable assignment.
 */
using System;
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
    /// Runtime component for the Show Input Box activity
    /// </summary>
    [ActivityRuntime(Executes = typeof(InputBoxActivity))]
    public class InputBoxRuntime : ActivityRuntime
    {
        /// <summary>
        /// Initializes a new instance of the InputBoxRuntime class.
        /// </summary>
        public InputBoxRuntime()
        {
            TaskAborting += new AbortEventHandler(InputBoxRuntime_TaskAborting);
        }

        private InputBox InputBox
        {
            get;
            set;
        }

        /// <summary>
        /// The null check covers an abort raised before the dialog exists.
        /// </summary>
        private void InputBoxRuntime_TaskAborting(object sender, AbortEventArgs args)
        {
            if (InputBox != null)
                InputBox.IsTaskAborting = true;
        }

        /// <summary>
        /// Executes the automation task for the activity.
        /// </summary>
        /// <param name="args">An ExecuteArgs object that provides the values for use by the runtime during execution step.</param>
        protected override void ExecuteStep(ExecuteArgs args)
        {
            var settings = args.Binder as InputBoxSettings;

            // Validation happens before the dialog is shown, so an invalid target fails without
            // prompting the user.
            ValidateVariable(settings.ResultVariable);

            if (settings.OnCancel.ActionType == ClickActionType.Custom)
                ValidateVariable(settings.OnCancel.VariableName);

            if (settings.IsMaxLengthSet)
            {
                int maxLength = settings.RMaxLength;
            }

            this.Progress = 50;
            Log(R.DisplayingInputDialog);

            // The dialog is stored before ShowDialog so the abort handler can reach it while
            // ShowDialog blocks.
            this.InputBox = new InputBox(settings);
            this.InputBox.ShowDialog();

            if (this.InputBox.OkClicked)
                UpdateVariable(settings.ResultVariable, this.InputBox.Text);
            else
            {
                // Error and Exit leave by throwing, so the abort check at the end is reached only
                // after OK, OpenTask, Custom or another action type.
                if (settings.OnCancel.ActionType == ClickActionType.Error)
                {
                    //"The user cancelled the dialog"
                    throw new ActivityException(ShowError.Cancelled, R.ErrorCancelled);
                }
                if (settings.OnCancel.ActionType == ClickActionType.Exit)
                {
                    //Stop
                    throw new AmStopException();
                }

                if (settings.OnCancel.ActionType == ClickActionType.OpenTask)
                    StartSubtaskUsingTaskFile(settings.OnCancel.TaskFile, string.Empty);
                else if (settings.OnCancel.ActionType == ClickActionType.Custom)
                    UpdateVariable(settings.OnCancel.VariableName, settings.OnCancel.VariableValue);
            }

            // This check runs after the result or the cancel action has already been applied.
            if (IsTaskAborting)
                throw new AmAbortException();
        }
    }
}
