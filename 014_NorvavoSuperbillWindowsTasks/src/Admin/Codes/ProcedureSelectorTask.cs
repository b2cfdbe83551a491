/*
 * Lets the user pick one procedure from a paged, searchable list tied to a single fee schedule,
 * and reports the choice when the task unloads. The constructor fills the search criteria, builds
 * the browser with its find box, paging links and Select/Cancel buttons, and fills it once. The
 * Find, Show All and paging handlers each change _currentCriteria and then call PopulateBrowser
 * again. Closing goes through OnUnload, which turns _result and the grid's current row into a
 * DataRowViewResultObject passed to OnResult.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes
{
    [TaskName("Procedure Selector")]
    public class ProcedureSelectorTask : ProcedureBrowserTask
    {
        /// <summary>
        /// Becomes true only in Event_Select_Local; OnUnload reads it to decide whether to return
        /// the current row or an empty result.
        /// </summary>
        private bool _result = false;
        private int _feeScheduleId;

        private Button _selectButton;
        private ParameterizedSearchCriteria _currentCriteria = new ParameterizedSearchCriteria();

        // Constructor
        public ProcedureSelectorTask(int feeScheduleId)
        {
            // Must be set before ResetSearchCriteria, which copies it into the FeeScheduleID
            // parameter; otherwise that parameter would hold 0.
            _feeScheduleId = feeScheduleId;

            ResetSearchCriteria();

            // Can't simply subclass from dialog task because it doesn't support a content area in the correct manner (transform HTML)
            _control = _browser = new AdvancedBrowserControl();

            // Runs after the browser is created and before PopulateBrowser, so the find, paging
            // and button handlers are attached before the first fill.
            InitBrowser();
            PopulateBrowser();

            base.SetTitle("Procedures");
        }

        protected override void ResetSearchCriteria()
        {
            _currentCriteria.MaxRecords = this.PageSize;
            _currentCriteria.StartRecord = 0;
            _currentCriteria.QueryParameters["FeeScheduleID"] = _feeScheduleId;
            _currentCriteria.QueryParameters["Query"] = "";
        }

        private void SetSearchCriteria(string query)
        {
            _currentCriteria.StartRecord = 0;
            // Unlike ResetSearchCriteria, a search also blanks QueryDomain, and it leaves
            // MaxRecords and FeeScheduleID as they were.
            _currentCriteria.QueryParameters["QueryDomain"] = "";
            _currentCriteria.QueryParameters["Query"] = query;
        }

        private void InitBrowser()
        {
            _browser.FindControl.SimpleMode = true;
            _browser.FindControl.FindNowClicked += Event_Find;
            _browser.FindControl.ShowAllClicked += Event_ShowAll;
            _browser.Grid.DoubleClick += Event_Select_Local;

            _browser.Grid.NextClicked += Event_GridNext;
            _browser.Grid.PreviousClicked += Event_GridPrevious;

            _selectButton = new Button();
            _selectButton.Text = "Select";
            _selectButton.Click += Event_Select;

            _browser.AddButton(_selectButton);

            _cancelButton = new Button();
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += Event_Cancel;

            _browser.AddButton(_cancelButton);
        }

        private void Event_Find(object sender, EventArgs args)
        {
            SetSearchCriteria(_browser.FindControl.SearchText);

            PopulateBrowser();
        }

        private void Event_ShowAll(object sender, EventArgs args)
        {
            _browser.FindControl.Clear();

            ResetSearchCriteria();

            PopulateBrowser();
        }

        private void Event_GridNext(object sender, EventArgs args)
        {
            _currentCriteria.StartRecord = _browser.Grid.EndIndex;

            PopulateBrowser();
        }

        private void Event_GridPrevious(object sender, EventArgs args)
        {
            // Steps back one page plus one record from the grid's first index, clamped at 0:
            // StartIndex 81 with PageSize 30 gives 50, while StartIndex 20 gives -11, which
            // becomes 0.
            int start = _browser.Grid.StartIndex - PageSize - 1;
            start = start < 0 ? 0 : start;

            _currentCriteria.StartRecord = start;

            PopulateBrowser();
        }

        protected void Event_Select_Local(object sender, EventArgs args)
        {
            // Once a selection is recorded, a further double-click returns here and does not close
            // again.
            if (_result)
            {
                return;
            }

            _result = true;

            this.Close();
        }

        private void Event_Cancel(object sender, EventArgs args)
        {
            this.DialogResult = DialogResult.Cancel;

            this.Close();
        }

        protected override void OnUnload()
        {
            DataRowViewResultObject ro;

            if (_result)
            {
                // The binding manager's current position decides which row is returned; if that
                // item is not a DataRowView, the result is still marked true but carries null.
                DataRowView current = _bindingManager.Current as DataRowView;
                ro = new DataRowViewResultObject(true, current);
            }
            else
            {
                ro = new DataRowViewResultObject(false, null);
            }

            OnResult(ro);

            base.OnUnload();
        }
    }
}
