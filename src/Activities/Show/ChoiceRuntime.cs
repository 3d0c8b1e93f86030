/*
 * Fills a selection dialog's item list from a dataset or a one-dimensional array held in task
 * variables, shows the dialog, and writes the chosen item's value to the result variable.
 * ExecuteStep validates the target variables first, then calls FillFromDataset or FillFromArray,
 * which rebuild settings.ListItems and mark at most one item as preselected. The dialog is built
 * from those same settings, so the user's selection is read back from ListItems afterwards. The
 * ChoiceBox property is shared with the abort handler. On cancel, the configured cancel action
 * runs instead of updating the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// Runtime class for choice activities that display a user selection dialog.
    /// </summary>
    [ActivityRuntime(Executes = typeof(ChoiceActivity))]
    public class ChoiceRuntime : ActivityRuntime
    {
        /// <summary>
        /// Holds the dialog while it is shown so the abort handler can reach it; it stays null
        /// until ExecuteStep creates the dialog.
        /// </summary>
        private ChoiceBox ChoiceBox
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the ChoiceRuntime class.
        /// </summary>
        public ChoiceRuntime()
        {
            // Subscribed in the constructor so that an abort raised while the dialog is open can
            // be passed on to it.
            TaskAborting += new AbortEventHandler(ChoiceRuntime_TaskAborting);
        }

        private void ChoiceRuntime_TaskAborting(object sender, AbortEventArgs args)
        {
            // The null check covers an abort that arrives before ExecuteStep has created the
            // dialog.
            if (ChoiceBox != null)
                ChoiceBox.IsTaskAborting = true;
        }

        /// <summary>
        /// Items are read through variable names built from the dataset name:
        /// DatasetName.TotalRows, DatasetName.ColumnNames, and DatasetName(row).Column for each
        /// cell, with rows numbered from 1.
        /// </summary>
        private void FillFromDataset(ChoiceBoxSettings settings)
        {
            // This preselected index counts from 1, matching the dataset row numbers; 0 or a value
            // past the last row leaves nothing preselected.
            int indexSelected = GetInt("INDEXSELECTED", settings.SelectedIndex);

            int totalRows;
            string totalRowsValueString = this.GetVariableValueString(settings.DatasetName + ".TotalRows");
            // A row count that is not an integer, including an empty value, stops the activity
            // before the list is touched.
            if (!int.TryParse(totalRowsValueString, out totalRows))
                throw new ActivityException(ShowError.DatasetParseError, R.ErrorDatasetParse);

            // Column names come as one comma-separated string; the checks below compare them to
            // the configured columns ignoring case, so Name matches NAME, but the split does not
            // trim spaces, so " Name" does not match.
            string[] columnNames = GetVariableValueString(settings.DatasetName + ".ColumnNames").Split(new char[] { ',' });

            bool captionFound = columnNames.Any(s => s.Equals(settings.CaptionColumn, StringComparison.InvariantCultureIgnoreCase));
            if (!captionFound)
                throw new ActivityException(ShowError.DatasetColumnInvalid, R.ErrorDatasetColumnInvalid_f, settings.CaptionColumn);

            // The value column only has to exist when values are taken from it; otherwise each
            // item's value is its row number.
            if (settings.ReturnType == ChoiceReturnType.ColumnValue)
            {
                bool valueFound = columnNames.Any(s => s.Equals(settings.ValueColumn, StringComparison.InvariantCultureIgnoreCase));
                if (!valueFound)
                    throw new ActivityException(ShowError.DatasetColumnInvalid, R.ErrorDatasetColumnInvalid_f, settings.ValueColumn);
            }

            // Clearing discards any items already on the settings, so the list holds only the
            // current dataset's rows.
            settings.ListItems.Clear();

            for (int i = 1; i <= totalRows; i++)            
            {
                string caption = this.GetVariableValueString(
                    string.Format("{0}({1}).{2}", settings.DatasetName, i, settings.CaptionColumn));
                // For dataset Emp, row 2 and caption column Name, the caption comes from
                // Emp(2).Name; with the row-number return type the value is "2".
                var item = new ChoiceListItem()
                {
                    Caption = caption,
                    Value =  settings.ReturnType == ChoiceReturnType.ColumnValue ? 
                            this.GetVariableValueString(
                                string.Format("{0}({1}).{2}", settings.DatasetName, i, settings.ValueColumn)) :
                                    i.ToString(),                    
                    IsSelected = false
                };
                settings.ListItems.Add(item);
            }

            // Example: indexSelected 3 with five rows marks ListItems[2], which is the third row.
            if (indexSelected > 0 && indexSelected <= settings.ListItems.Count)
                settings.ListItems[indexSelected - 1].IsSelected = true;
        }

        /// <summary>
        /// Array elements are read as ArrayName(i) from index 0 through the array's upper bound,
        /// and each item's value is its index as text.
        /// </summary>
        private void FillFromArray(ChoiceBoxSettings settings)
        {
            // Unlike the dataset case, this index counts from 0.
            int indexSelected = GetInt("INDEXSELECTED", settings.SelectedIndex);

            int upperBound = GetArrayUpperBound(settings.ArrayName, 0);
            int dimensions = GetArrayDimensions(settings.ArrayName);
            // Only a variable that holds no array is a parse error; an upper bound of 0 is an
            // array holding element 0 alone.
            if (dimensions == 0)
                throw new ActivityException(ShowError.ArrayParseError, R.ErrorArrayParse);

            settings.ListItems.Clear();
            // Only a one-dimensional array is listed; more dimensions are rejected below.
            if (dimensions == 1)
            {
                for (int i = 0; i <= upperBound; i++)
                {
                    var item = new ChoiceListItem()
                    {
                        Caption = this.GetVariableValueString(
                    string.Format("{0}({1})", settings.ArrayName, i)),
                        Value = i.ToString(),
                        IsSelected = false
                    };
                    settings.ListItems.Add(item);
                }
            }
            else if (dimensions > 1)
            {
                //Multiple Dimensional Arrays are not supported by this activity.
                throw new ActivityException(ShowError.MulitpleDimensionArrayNotSupported, R.MulitpleDimensionArray_F);
            }

            // Example: an upper bound of 4 gives five items, and indexSelected 4 marks the last
            // one; a negative index marks none.
            if (indexSelected >= 0 && indexSelected <= upperBound)
                settings.ListItems[indexSelected].IsSelected = true;
        }

        /// <summary>
        /// Executes the automation task for the activity.
        /// </summary>
        /// <param name="args">An ExecuteArgs object that provides the values for use by the runtime during execution step.</param>
        protected override void ExecuteStep(ExecuteArgs args)
        {
            // The filled ListItems on these settings are both the dialog's input and the place
            // where the selection is read back.
            var settings = args.Binder as ChoiceBoxSettings;

            // Target variables are validated before anything is loaded or shown, so a bad variable
            // name fails without displaying the dialog.
            ValidateVariable(settings.ResultVariable);
            if (settings.OnCancel.ActionType == ClickActionType.Custom)
                ValidateVariable(settings.OnCancel.VariableName);

            this.Progress = 25;

            this.Muffle(() =>
            {
                // For any other item source neither branch runs, and ListItems keeps its
                // configured items.
                if (settings.ItemSource == ItemSource.Dataset)
                {
                    Log(R.LoadingItemsFromDataset_f, settings.DatasetName);
                    FillFromDataset(settings);
                }
                else if (settings.ItemSource == ItemSource.Array)
                {
                    Log(R.LoadingItemsFromArray_f, settings.ArrayName);
                    FillFromArray(settings);
                }
            });

            this.Progress = 50;
            Log(R.DisplayingSelectionDialog);

            this.ChoiceBox = new ChoiceBox(settings);
            this.ChoiceBox.ShowDialog();

            // An abort during the dialog ends the step here, before any variable is written.
            if (IsTaskAborting)
                throw new AmAbortException();

            this.Progress = 75;

            if (this.ChoiceBox.OkClicked)
            {
                string selectedValue;
                // Example: selected values a and b,c give "a,b,,c"; doubling commas inside values
                // keeps them apart from separators, and no selection gives an empty string.
                if (settings.AllowMultiselect && settings.SupportsMultiselect)
                {
                    //return a concatenation of all selected items separated by commas; default to an empty string
                    List<string> selectedItems = new List<string>();
                    foreach (ChoiceListItem selectedItem in settings.ListItems)
                        if (selectedItem.IsSelected)
                            selectedItems.Add(selectedItem.Value.Replace(",", ",,"));

                    selectedValue = string.Join(",", selectedItems.ToArray());                    
                }
                else
                {
                    ChoiceListItem selectedItem = settings.ListItems.FirstOrDefault(item => item.IsSelected);
                    // With single selection the first marked item wins; if none is marked, null is
                    // written.
                    selectedValue = selectedItem != null ? selectedItem.Value : null;
                }

                UpdateVariable(settings.ResultVariable, selectedValue);
            }
            else
            {
                // Error and Exit end the step by throwing; OpenTask and Custom let it finish
                // normally, and other action types do nothing.
                switch (settings.OnCancel.ActionType)
                {
                    case ClickActionType.Error:
                        //"The user cancelled the dialog"
                        throw new ActivityException(ShowError.Cancelled, R.ErrorCancelled);
                    case ClickActionType.Exit:
                        //Stop
                        throw new AmStopException();
                    case ClickActionType.OpenTask:
                        StartSubtaskUsingTaskFile(settings.OnCancel.TaskFile, string.Empty);
                        break;
                    case ClickActionType.Custom:
                        UpdateVariable(settings.OnCancel.VariableName, settings.OnCancel.VariableValue);
                        break;
                }
            }
        }
    }
}
