#region Directives
using System;
using System.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.BrokerServer.Definition;

#endregion

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar
{
    /// <summary>
    /// Available only with the Scheduler feature. The TaskName is how requests find this task.
    /// </summary>
    [SoftwareFeatureRestriction(SoftwareFeature.Scheduler)]
    [TaskName("Appointment Selector")]
    public class AppointmentSelectorTask : AppointmentBrowserTask, ISelectorBrowser
    {
        #region Constants
        public const string TaskShortcutName = "Select Appointment";
        private const string TASK_TITLE = "Select Appointment";
        #endregion Constants

        /**************************************************************************/
        /// <summary>
        /// Task constructor which takes task parameters.
        /// </summary>
        public AppointmentSelectorTask(GeneralParameters parameters)
            : base(parameters)
        {
			SetTitle(TASK_TITLE);
        }

        /// <summary>
        /// Task constructor which takes practice id.
        /// </summary>
        public AppointmentSelectorTask(int practiceID)
            : base(practiceID)
        {
			SetTitle(TASK_TITLE);
        }

        /// <summary>
        /// Initializes the Find Appointment Selector control.
        /// </summary>
        protected override void InitBrowser()
        {
            //Set the load size that is used when populating the grid.
            PageSize = 20;

            _findControl = new AppointmentFindControl();
            _findControl.Dock = DockStyle.Top;

            // The initial search range comes from the base browser's start and end dates.
            _findControl.SetDateRange(this.GetStartDate(), this.GetEndDate());

            _findControl.FindNowClicked += new EventHandler(this.Event_FindNowClicked);

            // subscribe to ShowAllClicked event
            _findControl.ShowAllClicked += new EventHandler(this.Event_FindShowAllClicked);

            // The same control acts as both the visible top panel and the search source.
            _browser.TopControl = _findControl;
            _browser.FindControl = _findControl;

            //Let the base control know what type we're searching with.
            SetSearchTopics(typeof(AppointmentSearchQueryDomain));

            //Setup buttons
            AddButtons(BrowserButtons.OK | BrowserButtons.Cancel, TASK_TITLE);

        }
    }
}
