using Norvavo.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Practice;
using Norvavo.Windows.Tasks;
using System;

namespace Norvavo.Superbill.Windows.Tasks.Wizards.SetupAndEnrollmentWizard
{
	/// <summary>
	/// An area that starts the setup and enrollment wizard task.
	/// </summary>
	public class SetupAndEnrollmentWizardDetailArea : AreaBase
	{
        /// <summary>
        /// The starter object
        /// </summary>
        private readonly IStartPractice _practiceStarter;

		/// <summary>
		/// Initializes a new instance of the <see cref="SetupAndEnrollmentWizardDetailArea"/> class.
		/// </summary>
        public SetupAndEnrollmentWizardDetailArea(IStartPractice practiceStarter)
        {
            _practiceStarter = practiceStarter;

            // The task type must be registered here, because StartTask accepts only this type and
            // throws TypeLoadException for any other.
            RegisterTask(typeof(SetupAndEnrollmentWizardDetailTask));

			SetupShortcuts();
		}

		/// <summary>
		/// Starts the task.
		/// </summary>
		/// <param name="request">A specification for the task to start.</param>
		/// <returns>
		/// Description of the task which is launched.
		/// </returns>
		/// <exception cref="System.TypeLoadException">
		/// Could not find or launch task of type  + request.Type
		/// </exception>
		protected override TaskDescription StartTask(TaskRequest request)
		{
			TaskDescription taskDescription = null;
			GenericTaskController taskController = null;

			// Matches on the full type-name string, so renaming or moving the task type requires
			// updating this case.
			switch (request.Type.ToString())
			{
				case "Norvavo.Superbill.Windows.Tasks.Wizards.SetupAndEnrollmentWizard.SetupAndEnrollmentWizardDetailTask":
					/* Use the requested parameters, or default to no practice. */
					var pms = request.Parameters as Domain.GeneralParameters ??
						new Domain.GeneralParameters() { { "PracticeID", -1 } };

					taskController = new SetupAndEnrollmentWizardDetailTask(_practiceStarter, pms);
					break;
				default:
					// Match not found, throw exception
					throw new System.TypeLoadException("Could not find or launch task of type " + request.Type.ToString());
			}

			if (taskController != null)
			{
				// Create Description of Task
				taskDescription = GetTaskDescription(taskController, request);
				// Links the request to its running description before that description joins the
				// running-task list.
				request.RunningTask = taskDescription;

				// Add to Running Task List
				_runningTasks.Add(taskDescription);
			}

			return taskDescription;
		}

		/// <summary>
		/// Setups the shortcuts.
		/// </summary>
		private void SetupShortcuts()
		{
		}
	}
}
