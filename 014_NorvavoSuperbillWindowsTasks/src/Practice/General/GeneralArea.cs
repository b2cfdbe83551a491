/*
 * Creates the practice section's tasks from task requests. The constructor registers each task
 * type it can start. StartTask, which overrides AreaBase, compares the requested type against that
 * list and builds the task with what it needs: the username, the practice controller's selection
 * data, the current PracticeId or the request's GeneralParameters. The new task's description is
 * then stored on the request and added to the running task list before it is returned.
 */
using System;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.General;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.General
{
    /// <summary>
    /// The practice section's own tasks: the practice selection dashboards, the practice home
    /// pages, the practice checklist, help and support, the community portal, the solution
    /// center and customer payment. Practice-bound tasks use PracticeId, which the section sets
    /// when a practice is opened.
    /// </summary>
    public class GeneralArea : AreaBase
    {
        /// <summary>
        /// Passed to the dashboard, medical office home, help and community portal tasks.
        /// </summary>
        private readonly string _username;
        /// <summary>
        /// Supplies PracticeSelectionData to both dashboards, and is itself handed to the selection
        /// dashboard.
        /// </summary>
        private readonly PracticeController _practiceController;

        /// <summary>
        /// The area is bound to the signed-in customer through AreaBase, so customerId is not kept.
        /// </summary>
        public GeneralArea(string username, int customerId, PracticeController practiceController)
        {
            _username = username;
            _practiceController = practiceController;

            // Each type registered here needs a matching branch in StartTask; a registered type
            // without one falls through to the TypeLoadException.
            RegisterTask(typeof(SelectPracticeDashboardTask));
            RegisterTask(typeof(MedicalOfficeHomeTask));
            RegisterTask(typeof(PracticeHomeTaskController));
            RegisterTask(typeof(PracticeHomeTask));
            RegisterTask(typeof(PracticeChecklistTask));
            RegisterTask(typeof(HelpAndSupportTask));
            RegisterTask(typeof(VelvatoCommunityPortalTask));
            RegisterTask(typeof(SolutionCenter));
            RegisterTask(typeof(CustomerPaymentTask));
        }

        /// <summary>
        /// PracticeId is read only at the moment a practice-bound task is built, so changing it
        /// later does not reach tasks already running. It is 0 until something assigns it.
        /// </summary>
        public int PracticeId { get; set; }

        protected override TaskDescription StartTask(TaskRequest request)
        {
            GenericTaskController task;
            // The "as" cast yields null when the request carries no GeneralParameters.
            // PracticeChecklistTask receives that null unchanged, while the help branch checks for
            // it.
            GeneralParameters parameters = request.Parameters as GeneralParameters;

            // Types are matched exactly, so a subclass of a registered type is not recognised
            // here.
            if (request.Type == typeof(SelectPracticeDashboardTask))
                task = new SelectPracticeDashboardTask(_username, _practiceController.PracticeSelectionData, _practiceController);
            else if (request.Type == typeof(MedicalOfficeHomeTask))
                task = new MedicalOfficeHomeTask(_username, _practiceController.PracticeSelectionData);
            else if (request.Type == typeof(PracticeHomeTaskController))
                task = new PracticeHomeTaskController(PracticeId);
            else if (request.Type == typeof(PracticeHomeTask))
                task = new PracticeHomeTask(PracticeId);
            else if (request.Type == typeof(PracticeChecklistTask))
                task = new PracticeChecklistTask(parameters);
            else if (request.Type == typeof(HelpAndSupportTask))
                task = new HelpAndSupportTask(_username, parameters != null && parameters.ContainsKey("url") ? Convert.ToString(parameters["url"]) : string.Empty);
            else if (request.Type == typeof(VelvatoCommunityPortalTask))
                task = new VelvatoCommunityPortalTask(_username);
            else if (request.Type == typeof(SolutionCenter))
                task = new SolutionCenter(PracticeId);
            else if (request.Type == typeof(CustomerPaymentTask))
                task = new CustomerPaymentTask(PracticeId);
            else
                throw new TypeLoadException("Could not find or launch task type " + request.Type);

            // The request keeps its running task, so a requester can read request.RunningTask
            // after switching; the insurance policy controller blocks on it.
            TaskDescription description = GetTaskDescription(task, request);
            request.RunningTask = description;
            _runningTasks.Add(description);
            return description;
        }
    }
}
