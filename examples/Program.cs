/*
 * Plays the host for the Dialogs plug-in: one DialogsPluginRuntime, seeded variables, then five
 * Show steps run in turn through Run with the settings a task would store. Execute finds the
 * runtime type whose ActivityRuntime attribute names the activity and runs it synchronously, so
 * each step finishes before the next and an exception skips the rest.
 */
using System;
using System.Data;
using AutoMate.Plugins.Dialogs.Actions.Show;
using AutoMate.Plugins.Dialogs.Activities.Show;
using AutoMate.Plugins.Dialogs.Runtime;

namespace AutoMate.Plugins.Dialogs.Example
{
	/// <summary>
	/// Does the host's part: creates the plug-in's runtime, fills the task's variables and runs each
	/// activity through it with the settings a task would hold.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// The dialog windows are WPF and need a single-threaded apartment thread.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			var runtime = new DialogsPluginRuntime();
			// Run reads Result and Remembered by indexer after each step, which throws for a
			// missing key, so both start out empty.
			runtime.Variables["Result"] = string.Empty;
			runtime.Variables["Remembered"] = string.Empty;
			runtime.Variables["Colors"] = new[] { "Red", "Green", "Blue" };
			var people = new DataTable();
			people.Columns.Add("Name");
			people.Columns.Add("Id");
			people.Rows.Add("Ada", "A1");
			people.Rows.Add("Grace", "G2");
			people.Rows.Add("Linus", "L3");
			// Dataset rows are one-based when a step resolves expressions, so People(2).Name is
			// Grace, while Colors(1) reads array element 1, Green.
			runtime.Variables["People"] = people;

			// A step that fails or stops the task ends it, as it would in the host.
			try
			{
				var fromList = new ChoiceBoxSettings { Title = "Show Choice", Message = "Pick a size.", ResultVariable = "Result" };
				fromList.ListItems.Add(new ChoiceListItem { Caption = "Small", Value = "S" });
				fromList.ListItems.Add(new ChoiceListItem { Caption = "Medium", Value = "M", IsSelected = true });
				fromList.ListItems.Add(new ChoiceListItem { Caption = "Large", Value = "L" });
				Run(runtime, typeof(ChoiceActivity), fromList);

				// ReturnType ColumnValue asks for the Id column of the chosen row, such as G2 for
				// Grace, rather than its row number.
				Run(runtime, typeof(ChoiceActivity), new ChoiceBoxSettings
				{
					Title = "Show Choice", Message = "Pick a person.", ResultVariable = "Result",
					ItemSource = ItemSource.Dataset, DatasetName = "People",
					CaptionColumn = "Name", ValueColumn = "Id", ReturnType = ChoiceReturnType.ColumnValue
				});

				Run(runtime, typeof(ChoiceActivity), new ChoiceBoxSettings
				{
					Title = "Show Choice", Message = "Pick colours.", ResultVariable = "Result",
					ItemSource = ItemSource.Array, ArrayName = "Colors",
					AllowMultiselect = true, SupportsMultiselect = true
				});

				Run(runtime, typeof(InputBoxActivity), new InputBoxSettings
				{
					Title = "Show Input Box", Message = "Your name, 20 characters at most.", ResultVariable = "Result",
					DefaultValue = "Ada", MaxLength = "20"
				});

				var message = new MessageBoxSettings
				{
					Title = "Show Message Box", Message = "Remember this choice?",
					PauseUntilDismissed = true, IsResultVariableEnabled = true, ResultVariable = "Result"
				};
				message.ClickActions.Add(new ClickAction { Caption = "No" });
				// Custom sets Remembered to yes, while the first button keeps the default
				// Continue; with the result variable enabled, clicking Yes puts 2 in Result.
				message.ClickActions.Add(new ClickAction
				{
					Caption = "Yes", ActionType = ClickActionType.Custom, VariableName = "Remembered", VariableValue = "yes"
				});
				Run(runtime, typeof(MessageBoxActivity), message);
			}
			catch (Exception e)
			{
				Console.WriteLine("  {0}: {1}", e.GetType().Name, e.Message);
			}
		}

		private static void Run(DialogsPluginRuntime runtime, Type activity, object settings)
		{
			Console.WriteLine("{0}:", activity.Name);
			runtime.Execute(activity, settings);
			Console.WriteLine("  Result = {0}, Remembered = {1}", runtime.Variables["Result"], runtime.Variables["Remembered"]);
		}
	}
}
