using System;
using System.Windows.Forms;
using System.Data;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
    /// <summary>
    /// Diagnosis Selector allows the user to select a diagnosis.
    /// </summary>
    [TaskName("Diagnosis Selector")]
    public class DiagnosisSelectorTask : Controllers.BaseBrowserTaskController
    {
        protected const int PAGE_SIZE = 20;
        protected const string SHORTCUT_NAME = "Diagnosis";
        protected const string TITLE_NAME = "Select Diagnosis";

        /// <summary>
        /// UI for managing filters on the browser grid.
        /// </summary>
        protected DiagnosisFindControl _findControl;

        /// <summary>The practice that is using this diagnosis selector task. </summary>
        private int _practiceId;

        private int _reasonId;

        /// <summary>Selected template id.</summary>
        private int _templateId;

        /// <summary>Selected category id.</summary>
        private int _categoryId;

        /// <summary>Currency manager for the templates.</summary>
        private CurrencyManager _templateBM;
        private CurrencyManager _categoryBM;

        /// <summary>DataRowView of the selected item when OK button is pressed.</summary>
        private DataRowView _result;

        /// <summary>Change the state of the OK button.</summary>
        private bool RecordButtonsEnabled
        {
            set
            {
                _okButton.Enabled = value;
            }
        }

        /// <summary>Whether to show active only.  1=active only.  Default to active-only.</summary>
        protected int _showActiveOnly = 1;

        private string _reason = "";

        /// <summary>Constructor.</summary>
        /// <param name="practiceId">The practice that is using this diagnosis selector task.</param>
        /// <param name="initialSearch">An initial search query to use</param>
        public DiagnosisSelectorTask(int practiceId, string initialSearch, string reason, int id)
            : base()
        {
            _practiceId = practiceId;
            _reason = reason;
            _reasonId = id;
            ResetSearchQuery = "All";

            ResetSearchCriteria();
            // Drop the base class's find handlers before InitBrowser subscribes them again, so
            // each Find Now or Show All click runs its handler once rather than twice.
            _browser.FindControl.FindNowClicked -= Event_FindNowClicked;
            _browser.FindControl.ShowAllClicked -= Event_FindShowAllClicked;
            InitBrowser();
            InitTemplates();
            InitCategories();
            _browser.FindControl.SearchText = initialSearch;
            // Put the initial search into the criteria as well as the text box, so the first
            // PopulateBrowser below already applies it.
            this._criteria.Query = initialSearch;
            PopulateBrowser();
            SetTitle(TITLE_NAME);
        }

	    /// <summary>Our "normal" OnUnload will take care of our events.
	    /// However, we have to set the final result here.</summary>
	    protected override void OnUnload()
	    {
		    // The result must be raised before base.OnUnload runs. It counts as a success only
		    // when OK stored a row. Cancel or closing the window some other way leaves _result
		    // null and reports no result.
		    Domain.DataRowViewResultObject ro;
		    if (_result != null)
        	 ro = new Domain.DataRowViewResultObject(true, _result);
		    else
	            ro = new Domain.DataRowViewResultObject(false, null);
            base.OnResult(ro);

	        base.OnUnload();
	    }

        /// <summary>Setup the browser specific components including the units
        /// grid, find control and buttons.</summary>
        private void InitBrowser()
        {
            // PageSize sets how many rows the broker returns per page, here 20.
            PageSize = PAGE_SIZE;
            ShowAllShortcutDefault = true;

            // Set up the browser with the filters etc
            _browser.TopControl = _browser.FindControl = _findControl = new DiagnosisFindControl();
            InitTemplates();
            InitCategories();

            //Add OK button
            _okButton = new Button();
            _okButton.Text = "OK";
            _okButton.Click += new EventHandler(Event_OK);
            _browser.AddButton(_okButton);

            AddButtons(BrowserButtons.Cancel);
            _cancelButton.Click += new EventHandler(Event_Cancel);

            _browser.Grid.DoubleClick += new EventHandler(Event_OK);
            _browser.FindControl.FindNowClicked += Event_FindNowClicked;
            _browser.FindControl.ShowAllClicked += Event_FindShowAllClicked;
        }

        /// <summary>Initialize all available templates into combo box.</summary>
        private void InitTemplates()
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                IDiagnosisBroker broker = BrokerFactory.GetDiagnosisBroker();
                QueryServiceResponse response = broker.GetDiagnosisTemplateSummary(_practiceId);
                if (response.Success)
                {
                    DataSet data = response.Data;
                    DataView view = new DataView(data.Tables[DiagnosisTemplateSummary.DIAGNOSISTEMPLATES.ToString()]);
                    // Add an "All Encounter Forms" row with ID 0. A template ID of 0 tells the
                    // broker not to filter by encounter form.
                    DataRowView newRow = view.AddNew();
                    newRow["EncounterTemplateID"] = 0;
                    newRow["Name"] = "All Encounter Forms";
                    newRow.EndEdit();
                    // Sorting by ID puts the 0 row ahead of any template with a positive ID, so it
                    // shows at the top of the combo box.
                    view.Sort = "EncounterTemplateID";
                    _findControl.EncounterTemplate.DataSource = view;
                    _findControl.EncounterTemplate.DisplayMember = "Name";
                    _findControl.EncounterTemplate.ValueMember = "EncounterTemplateID";
                    // The currency manager for this view tracks the combo box selection. Its
                    // PositionChanged event drives Template_Changed.
                    _templateBM = (CurrencyManager)this._findControl.EncounterTemplate.BindingContext[view];
                    _templateBM.PositionChanged += Template_Changed;
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>Initialize all available diagnosis categories into combo box.</summary>
        private void InitCategories()
        {
            BindCategories();
        }

        private void BindCategories()
        {
            DataTable table = null;
            // With no template chosen there are no categories to fetch. An empty table with the
            // same columns lets the shared code below add only "All Categories".
            if (_templateId == 0)
            {
                // "All Encounter Forms" selected; populate diagnosis category combo box with dummy value of "All Categories" whose ID is 0.
                table = new DataTable(DiagnosisTemplateSummary.DIAGNOSISTEMPLATES.ToString());
                table.Columns.Add("DiagnosisCategoryID", typeof(System.Int32));
                table.Columns.Add("Name", typeof(System.String));
            }
            else
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    IDiagnosisBroker broker = BrokerFactory.GetDiagnosisBroker();
                    QueryServiceResponse response = broker.GetDiagnosisCategorySummary(_templateId);
                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response, "", false);
                        // On a failed response the method returns without rebinding. The category
                        // combo box keeps its previous list.
                        return;
                    }

                    DataSet data = response.Data;
                    table = data.Tables[DiagnosisCategorySummary.DIAGNOSISCATEGORIES.ToString()];
                }
                catch (Exception exc)
                {
                    ExceptionHandler.HandleException(exc);
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }

            // table stays null if the broker call threw. In that case the category binding is left
            // as it was.
            if (table != null)
            {
                DataView view = new DataView(table);
                // ID 0 means "all categories" to the broker, just as template ID 0 means all
                // forms.
                DataRowView newRow = view.AddNew();
                newRow["DiagnosisCategoryID"] = 0;
                newRow["Name"] = "All Categories";
                newRow.EndEdit();
                view.Sort = "DiagnosisCategoryID";
                _findControl.Category.DataSource = view;
                _findControl.Category.DisplayMember = "Name";
                _findControl.Category.ValueMember = "DiagnosisCategoryID";
                // Each rebind creates a new view, so its currency manager is separate and needs
                // its own Category_Changed subscription.
                _categoryBM = (CurrencyManager)this._findControl.Category.BindingContext[view];
                _categoryBM.PositionChanged += Category_Changed;
            }
        }

        /// <summary>Fires when the OK button is pressed.</summary>
        private void Event_OK(object sender, EventArgs e)
        {
            // Position is -1 when the grid has no rows, for example after a search with no
            // matches. OK and double-click then do nothing.
            if (_bindingManager.Position < 0)
            {
                return;
            }

            DataRowView currentRow = _bindingManager.Current as DataRowView;
            if (currentRow == null)
            {
                MessageBox.Show("Please make sure an item is selected before clicking OK");
                return;
            }

            // Keep the row so OnUnload can return it to the caller when the dialog closes.
            _result = currentRow;
            Close();
        }

        /// <summary>
        /// Fires when the Cancel button is pressed
        /// </summary>
        private void Event_Cancel(object sender, EventArgs e)
        {
            // _result is left null here, so OnUnload reports the dialog as unsuccessful.
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected override void OnFindShowAllClicked()
        {
            // Show All clears the search and the find control. It does not reset the template,
            // category or active-only filters, which PopulateSummaryData still passes.
            ResetSearchCriteria();
            _browser.FindControl.Clear();
            PopulateBrowser();
        }

        /// <summary>
        /// This populates the grid and updates the buttons.
        /// </summary>
        protected override void PopulateBrowser()
        {
            base.PopulateBrowser();
            UpdateUI();
        }

        /// <summary>Fires when user clicks Find Now button.</summary>
        protected override void OnFindNowClicked()
        {
            // Fresh criteria restart paging at the first record, so a new search never starts in
            // the middle of an old result set.
            _criteria = new SearchCriteria();
            _criteria.MaxRecords = PageSize;
            _criteria.StartRecord = 0;
            _criteria.Query = _browser.FindControl.SearchText;

            // This won't persist across show alls. Once we get combo boxes, we should default it to these
            // settings. The reason this is necessary is the FillCriteria uses FindControl.Domain to
            // set the Domain, so if we don't have this here, OnFindNowClicked will overwrite the Domain
            // set here.
            _criteria.QueryDomain = "All";

            PopulateBrowser();
        }

        /// <summary>Change currency manager reading new template selected.</summary>
        private void Template_Changed(object sender, EventArgs e)
        {
            if (_templateBM.Position >= 0)
            {
                DataRowView row = _templateBM.Current as DataRowView;
                if (row != null)
                {
                    // A new template invalidates the current category, because categories are
                    // loaded per template. Reset to 0, rebind the list, then refresh the grid.
                    _templateId = (int)row["EncounterTemplateID"];
                    _categoryId = 0;
                    BindCategories();
                    PopulateBrowser();
                }
            }
        }

        /// <summary>Change currency manager reading new category selected.</summary>
        private void Category_Changed(object sender, EventArgs e)
        {
            if (_categoryBM.Position >= 0)
            {
                DataRowView row = _categoryBM.Current as DataRowView;
                if (row != null)
                {
                    // Changing the category keeps the current template and the search text.
                    _categoryId = (int)row["DiagnosisCategoryID"];
                    PopulateBrowser();
                }
            }
        }

        /// <summary>Provision to execute anything after the detail window has returned.</summary>
        /// <param name="e">Status of the previous detail window task.</param>
        private void Detail_Result(object sender, ResultEventArgs e)
        {
            if (e.ResultObject.Success)
            {
                PopulateBrowser();
            }
        }

        /// <summary>Enable or Disable the OK button.</summary>
        private void UpdateUI()
        {
            // Enable only if there's a record.
            if (_bindingManager != null && _bindingManager.Position >= 0)
            {
                RecordButtonsEnabled = true;
            }
            else
            {
                RecordButtonsEnabled = false;
            }
        }

        private void Grid_PositionChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        /// <summary>Fills the grid according to the current filter selections.</summary>
        /// <returns>Data for the current query.</returns>
        protected override QueryServiceResponse PopulateSummaryData()
        {
            // call the broker
            bool filterApplicablePanels = string.Equals("Template Detail", _reason);
            IDiagnosisBroker broker = BrokerFactory.GetDiagnosisBroker();
            // The broker receives every filter together. A value of 1 in _showActiveOnly limits
            // the list to active entries, and a template or category of 0 means no filter on that
            // field.
            return broker.GetDiagnosisSummary(_showActiveOnly, _templateId, _categoryId, _criteria, filterApplicablePanels);
        }
    }
}
