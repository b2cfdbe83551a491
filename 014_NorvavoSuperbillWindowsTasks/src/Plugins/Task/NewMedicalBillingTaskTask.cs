using System;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.General;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Task
{
    /// <summary>
    /// The medical billing tasks page opened at a new task (the area's "New Medical Billing Task"
    /// entry); the attribute name must match TASK_NAME.
    /// </summary>
    [TaskName("new-medical-billing-task-task")]
    public class NewMedicalBillingTaskTask : GalvatronHtml5Task
    {
        #region Constants

        public const string TASK_NAME = "new-medical-billing-task-task";
        private const string TITLE = "New Medical Billing Task";
        private const string URL = "/billing-tasks-ui/#/new-task";

        #endregion

        #region Constructors and Destructor

        public NewMedicalBillingTaskTask(int practiceId, GeneralParameters parameters) : base(practiceId)
        {
            SetTitle(TITLE);
            InitBrowser(URL);
        }

        #endregion
    }
}
