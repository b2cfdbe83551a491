/*
 * Presents a searchable grid of ICD-10 diagnoses in a browser task and hands the chosen row back
 * to the caller. InitBrowser wires up the find control, the OK and Cancel buttons and grid
 * double-click, and PopulateSummaryData fills the grid from the diagnosis broker using the current
 * search criteria. Event_OK stores the current row in _result and closes the task. OnUnload then
 * reports the outcome, so the caller gets a result on every close, whether it came from OK or
 * Cancel.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
	using System;
	using System.Windows.Forms;
    using System.Data;
	using Norvavo.Superbill.BrokerServer.Definition;
	using Norvavo.Superbill.Exceptions;
	using Norvavo.Superbill.Windows.Tasks.Controllers;
	using Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls;
	using Norvavo.Superbill.Windows.Tasks.Domain;
	using Norvavo.Superbill.Windows.UI.Controls;
	using Norvavo.Superbill.Windows.Tasks;
	using Norvavo.Windows.Tasks;

    [TaskName("Diagnosis Selector ICD10")]
    public class ICD10DiagnosisSelectorTask : BaseBrowserTaskController
    {
        protected const string TITLE_NAME = "Select ICD10 Diagnosis";

        private ICD10DiagnosisFindControl _findControl;
        /// <summary>
        /// Stays null unless OK picks a row; OnUnload turns a null into an unsuccessful result.
        /// </summary>
        private DataRowView _result = null;

        public ICD10DiagnosisSelectorTask()
        {
            this.InitBrowser();
            this.PopulateBrowser();

            this.SetTitle(TITLE_NAME);
        }

        protected override void OnUnload()
        {
            // Cancel, or closing the window any other way, leaves _result null, which gives
            // (false, null).
            DataRowViewResultObject result = _result != null ? new DataRowViewResultObject(true, _result) : new DataRowViewResultObject(false, null);
            this.OnResult(result);

            base.OnUnload();
        }

        private void InitBrowser()
        {
            _browser.TopControl = _browser.FindControl = _findControl = new ICD10DiagnosisFindControl();

            _okButton = new Button();
            _okButton.Text = "OK";
            _okButton.Click += new EventHandler(this.Event_OK);
            _browser.AddButton(_okButton);

            this.AddButtons(BrowserButtons.Cancel);
            _cancelButton.Click += new EventHandler(this.Event_Cancel);

            // Double-clicking a grid row goes through the same handler as the OK button.
            _browser.Grid.DoubleClick += new EventHandler(this.Event_OK);

            this.SetSearchTopics(typeof(DiagnosisSearchQueryDomain));
        }

        private void Event_OK(object sender, EventArgs e)
        {
            // A negative position means the grid has no current row, so nothing happens and no
            // message is shown.
            if (_bindingManager.Position < 0)
                return;

            DataRowView result = _bindingManager.Current as DataRowView;

            if (result == null)
            {
                MessageBox.Show("Please make sure an item is selected before clicking OK");
                return;
            }
            
            _result = result;
            this.Close();
        }

        private void Event_Cancel(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
         
        #region Data Access

        protected override QueryServiceResponse PopulateSummaryData()
        {
            IDiagnosisBroker broker = BrokerFactory.GetDiagnosisBroker();
            return broker.GetICD10DiagnosisSummary(0, _criteria);
        }

        #endregion
    }
}
