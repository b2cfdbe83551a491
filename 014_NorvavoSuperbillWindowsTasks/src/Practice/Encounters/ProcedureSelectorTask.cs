/*
 * A paged browser for choosing one procedure, filtered by encounter template and procedure
 * category. The constructor installs a ProcedureFindControl and fills the template and category
 * combos, each with a leading ID-0 "All" row. It seeds the search text and query with
 * initialSearch and loads the first page. Changing the template resets the category to 0, rebinds
 * categories and reloads. Changing the category only reloads. Each load passes _showActiveOnly,
 * _templateId, _categoryId and _criteria to the procedure broker. OK stores the current row, and
 * unload reports it.
 */
#region

using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using MessageBox = System.Windows.Forms.MessageBox;
using ComboBox = System.Windows.Forms.ComboBox;
using Form = System.Windows.Forms.Form;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using Cursor = System.Windows.Forms.Cursor;
using Cursors = System.Windows.Forms.Cursors;

#endregion

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
	/// <summary>
	/// Provides search facilities to select a procedure
	/// </summary>
	[TaskName("Procedure Selector")]
	public class ProcedureSelectorTask : BaseBrowserTaskController 
	{
        /// <summary>
        /// Assigned in InitBrowser and read by InitTemplates and BindCategories, so InitBrowser's
        /// assignment must come before their calls.
        /// </summary>
        protected ProcedureFindControl _findControl;

		#region Member Variables

		protected const int PAGE_SIZE = 20;
		protected const string SHORTCUT_NAME = "Procedure";
		/// <summary>
		/// Passed unchanged as the first argument of GetProcedureSummary.
		/// </summary>
		protected int _showActiveOnly = 1;
		protected const string TITLE_NAME = "Select Procedure";

		private int _practiceId;
		private int _reasonId;
		/// <summary>
		/// 0 means "All Encounter Forms". BindCategories then offers only the "All Categories" row.
		/// </summary>
		private int _templateId;
		/// <summary>
		/// 0 selects all categories. It is reset to 0 whenever the template changes.
		/// </summary>
		private int _categoryId;

		private string _reason = "";

		private CurrencyManager _templateBM;	
		private CurrencyManager _categoryBM;

		/// <summary>
		/// Write-only; OK is the only button it controls.
		/// </summary>
		private bool RecordButtonsEnabled
		{
			set { _okButton.Enabled = value; }
		}


		#endregion

		#region Constructors and Destructors

		public ProcedureSelectorTask(int practiceId, string initialSearch, string reason, int id)
			:base()
		{
			_practiceId = practiceId;
			_reason = reason;
			_reasonId = id;

            ResetSearchQuery = "All";

            ResetSearchCriteria();

            // Removing the handlers first keeps InitBrowser's re-attachment from hooking them
            // twice if they are already attached.
            _browser.FindControl.FindNowClicked -= Event_FindNowClicked;
            _browser.FindControl.ShowAllClicked -= Event_FindShowAllClicked;

			InitBrowser();
			InitTemplates();
			InitCategories();

			_browser.FindControl.SearchText = initialSearch;
            // Setting both the find box and the criteria makes the first load already filtered by
            // initialSearch.
            _criteria.Query = initialSearch;
            
			PopulateBrowser();
			
			SetTitle(TITLE_NAME);
		}
		#endregion
		
		#region Protected Methods

		protected override void OnUnload()
		{
			DataRowViewResultObject ResultObj = null;

			// Success is true only when OK stored a row.
			if ( _result != null )
				ResultObj = new DataRowViewResultObject(true, _result);
			else
				ResultObj = new DataRowViewResultObject(false, null);

			base.OnResult(ResultObj);

			base.OnUnload ();
		}

		// Initializes _browser object.
		private void InitBrowser()
		{
			base.PageSize = PAGE_SIZE;
			base.ShowAllShortcutDefault = true;

			// One ProcedureFindControl serves as the top control, the find control and
			// _findControl.
			_browser.TopControl = _browser.FindControl = _findControl  = new ProcedureFindControl();
			InitTemplates();
			InitCategories();

			// add a OK button
			_okButton = new Button();
			_okButton.Text = "OK";
			_okButton.Click += new EventHandler(Event_OK);
			_browser.AddButton(_okButton);

            base.AddButtons(BrowserButtons.Cancel);
			base._cancelButton.Click += new EventHandler(Event_Cancel);

			// hook up double-click for OK
            _browser.Grid.DoubleClick += new EventHandler(Event_OK);

			_browser.FindControl.FindNowClicked += new EventHandler(Event_FindNowClicked);
			_browser.FindControl.ShowAllClicked += new EventHandler(Event_FindShowAllClicked);
		}

		/// <summary>
		/// Fetches the practice's templates and adds an ID-0 "All Encounter Forms" row. It binds
		/// the result to the template combo and hooks Template_Changed to its CurrencyManager. A
		/// failed response leaves the combo unbound without reporting; exceptions are reported.
		/// </summary>
		private void InitTemplates()
		{
			QueryServiceResponse response;
			DataView _dataView;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IProcedureBroker procedureBroker = BrokerFactory.GetProcedureBroker();
                response = procedureBroker.GetProcedureTemplateSummary(_practiceId);
                if (response.Success)
                {
                    DataSet data = response.Data;
                    _dataView = new DataView(data.Tables[ProcedureTemplateSummary.PROCEDURETEMPLATES.ToString()]);

                    DataRowView row = _dataView.AddNew();
                    row["EncounterTemplateID"] = 0;
                    row["Name"] = "All Encounter Forms";
                    row.EndEdit();

                    // Sorting by ID puts the ID-0 row ahead of any positive template ID.
                    _dataView.Sort = "EncounterTemplateID";

                    _findControl.EncounterTemplate.DataSource =
                         _dataView;

                    _findControl.EncounterTemplate.DisplayMember = "Name";
                    _findControl.EncounterTemplate.ValueMember = "EncounterTemplateID";

                    _templateBM = (CurrencyManager)_findControl.EncounterTemplate.BindingContext[_dataView];
                    _templateBM.PositionChanged += new EventHandler(Template_Changed);
                }
            }
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

		}
		
        private void InitCategories()
        {
            BindCategories();
		}

		/// <summary>
		/// With _templateId 0 it builds an empty table with just the two bound columns, so the
		/// combo offers only "All Categories". Otherwise it fetches the template's categories. A
		/// failed fetch returns before rebinding, leaving the previous list in place.
		/// </summary>
		private void BindCategories()
		{
            DataTable CategoryTable = null;

            if (_templateId == 0)
            {
                CategoryTable = new DataTable(ProcedureTemplateSummary.PROCEDURETEMPLATES.ToString());

                CategoryTable.Columns.Add("ProcedureCategoryID", typeof(int));
                CategoryTable.Columns.Add("Name", typeof(string));
            }
            else
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    IProcedureBroker procedureBroker = BrokerFactory.GetProcedureBroker();
                    QueryServiceResponse response = procedureBroker.GetProcedureCategorySummary(_templateId);
                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);
                        return;
                    }
                    DataSet data = response.Data;
                    CategoryTable = data.Tables[ProcedureCategorySummary.PROCEDURECATEGORIES.ToString()];
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(ex);
                    return;
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }

            if (CategoryTable != null)
            {
                DataView dataView = new DataView(CategoryTable);
                DataRowView row = dataView.AddNew();
                row["ProcedureCategoryID"] = 0;
                row["Name"] = "All Categories";
                row.EndEdit();

                dataView.Sort = "ProcedureCategoryID";

                _findControl.Category.DataSource = dataView;

                _findControl.Category.DisplayMember = "Name";
                _findControl.Category.ValueMember = "ProcedureCategoryID";

                // Category_Changed is hooked on the CurrencyManager of this new view.
                _categoryBM = (CurrencyManager)_findControl.Category.BindingContext[dataView];

                _categoryBM.PositionChanged += new EventHandler(Category_Changed);
            }
		}

		// DataRowView of the selected procedure
		private DataRowView _result;

		/// <summary>
		/// Returns with no current position and warns if the current item is not a DataRowView.
		/// </summary>
		private void Event_OK(object sender, EventArgs e)
		{
			if(_bindingManager.Position < 0)
			{
				return;
			}

			DataRowView Row = _bindingManager.Current as DataRowView;	

			if(Row == null)
			{
				MessageBox.Show("Please make sure an item is selected before clicking OK");
				return;
			}

			_result = Row;
			Close();
		}

		private void Event_Cancel(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Clears the criteria and the find box before reloading. The template and category filters
		/// are kept.
		/// </summary>
		protected override void OnFindShowAllClicked()
		{
			ResetSearchCriteria();
			
			_browser.FindControl.Clear();

			// clear out search param
			PopulateBrowser();
		}

		/// <summary>
		/// After every load, UpdateUI re-evaluates whether OK can be enabled.
		/// </summary>
		protected override void PopulateBrowser()
		{
			base.PopulateBrowser ();
			UpdateUI();
		}

		/// <summary>
		/// Fresh criteria start at record 0 with one page of records, taking the query from the
		/// find box with domain "All".
		/// </summary>
		protected override void OnFindNowClicked()
		{
			_criteria = new SearchCriteria();
			_criteria.MaxRecords = PageSize;
			_criteria.StartRecord = 0;
			_criteria.Query = _browser.FindControl.SearchText;
			_criteria.QueryDomain	= "All";

			PopulateBrowser();
		}

		private void Template_Changed( object sender, EventArgs e )
		{
			// Ignores a negative position or a non-DataRowView item.
			if ( _templateBM.Position >= 0 )
			{
				DataRowView Row = _templateBM.Current as DataRowView;

				if ( Row != null )
				{
                    // The category is reset because the old category ID belongs to the previous
                    // template.
                    _templateId	= (int)Row["EncounterTemplateID"];
					_categoryId = 0;
                    BindCategories();
					PopulateBrowser();
				}
			}
		}

		private void Category_Changed( object sender, EventArgs e )
		{
			if ( _categoryBM.Position >= 0 )
			{
				DataRowView Row = _categoryBM.Current as DataRowView;

				if ( Row != null )
				{
					_categoryId	= (int)Row["ProcedureCategoryID"];
					PopulateBrowser();	
				}
			}
		}

		private void Detail_Result(object sender, ResultEventArgs e)
		{
			// Reloads the list only when the returned result reports success.
			if (e.ResultObject.Success)
			{
				PopulateBrowser();
			}
		}

		private void UpdateUI()
		{
			// OK is enabled only when the grid's binding manager exists and has a current row.
			if(_bindingManager != null && _bindingManager.Position >= 0)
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

		#endregion

		#region Database Methods

		protected override QueryServiceResponse PopulateSummaryData()
		{
			IProcedureBroker broker = BrokerFactory.GetProcedureBroker();
			return broker.GetProcedureSummary(_showActiveOnly, _templateId, _categoryId, this._criteria);
		}
		#endregion

    }

}
