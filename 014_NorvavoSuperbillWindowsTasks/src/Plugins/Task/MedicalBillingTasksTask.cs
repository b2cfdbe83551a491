/*
 * Shows the medical billing tasks web page in an embedded browser task. The constructor sets the
 * title and loads a fixed relative URL, and each later activation navigates again through the URL
 * returned by _detail.GetAuthUrl.
 */
using System;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.General;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Task
{
    [TaskName("medical-billing-tasks-task")]
    public class MedicalBillingTasksTask : GalvatronHtml5Task
    {
        #region Constants

        public const string TASK_NAME = "medical-billing-tasks-task";
        private const string TITLE = "Medical Billing Tasks";
        
        #endregion

        #region Constructors and Destructor

        public MedicalBillingTasksTask(int practiceId, GeneralParameters parameters) : base(practiceId)
        {
            SetTitle(TITLE);
            
            var url = BuildUrl(parameters);
            InitBrowser(url);
        }

        #endregion

        #region Public Methods

        public override void Activate(ParametersObject parameter)
        {
            base.Activate(parameter);

            // Checks the text of the current call stack; when activation comes through the
            // Windows_ItemSelected handler, no navigation happens, so the page is not reloaded.
            if (Environment.StackTrace.Contains("Windows_ItemSelected"))
            {
                return;
            }

            var parameters = (GeneralParameters)parameter;

            string url = BuildUrl(parameters);

            Navigate(_detail.GetAuthUrl(url));
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The parameters are not read; every call returns the same fragment.
        /// </summary>
        private string BuildUrl(GeneralParameters parameters)
        {
            return "/billing-tasks-ui/#";
        }


        #endregion
    }

}
