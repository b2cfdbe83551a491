/*
 * A paged browser task that lists insurance companies and opens the detail task to create, edit or
 * delete them. OnLoadTask reads the shared-data flag from configuration, scopes the list to a
 * practice when one was given, and picks a display mode from the user's permission before building
 * and filling the browser. Searches go through _criteria plus review and show codes, and
 * PopulateSummaryData sends them to the shared broker, the practice-scoped broker call or the
 * general one. FilterData then adds computed address and phone columns to the returned table.
 * _useSharedData must be set before InitBrowser runs, because EnforceSecurity reads it to pick the
 * permission set.
 */
using System;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers
{
	[TaskName("Insurance Company Browser")]
	[HelpTopicId("198")]
	public class InsuranceCompanyBrowserTask : BaseBrowserTaskController
	{
		/// <summary>
		/// Used for both _criteria.MaxRecords and the browser PageSize, so the two always agree.
		/// </summary>
		protected const int PAGE_SIZE = 20;
		protected const string SHORTCUT_NAME = "Insurance Companies";
		protected const string EDIT_TASK_NAME = "Insurance Company Detail";
		protected const string TITLE_NAME = "Find Insurance Company";
		protected const string DELETE_FAIL_MESSAGE = "You cannot remove {0} because there are other records associated with this insurance company.";
		protected const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
		protected const string DELETE_COLUMN_NAME = "InsuranceCompanyName";
		protected const string EDIT_ID_COLUMN_NAME = "InsuranceCompanyID";



        /// <summary>
        /// Always set by InitBrowser; in non-Basic modes it is the same object as
        /// _findControlInsurance.
        /// </summary>
        protected FindControl _findControl;
        /// <summary>
        /// Only created in the EClaims and EClaimsAndStatus modes; it stays null in Basic mode.
        /// </summary>
        protected InsuranceCompanyFindControl _findControlInsurance;
        /// <summary>
        /// Null means no filter; SetSearchCriteria turns the "ALL" dropdown value into null.
        /// </summary>
        protected string _currentReviewCode;
        protected string _currentShowCode;
		private bool _useSharedData = false;
        private bool _usePracticeID = false;
        /// <summary>
        /// -1 means no practice; OnLoadTask sets _usePracticeID when the value is above -1.
        /// </summary>
        int _practiceID = -1;
        DisplayMode _displayMode;

        /// <summary>
        /// OnLoadTask only picks EClaims or EClaimsAndStatus; Basic is set only by
        /// InitBrowser(true).
        /// </summary>
        private enum DisplayMode { Basic, EClaims, EClaimsAndStatus };

        public InsuranceCompanyBrowserTask(int practiceID)
		{
			_getDataAsync = true;
            _practiceID = practiceID;

            // Sets the criteria in the constructor so they hold valid paging values before the
            // task loads.
            ResetSearchCriteria();
            SetTitle(TITLE_NAME);
		}
		
		public override void OnLoadTask()
		{
			System.Xml.XmlElement config = this.getConfiguration();

			// A missing value or one that fails to parse leaves _useSharedData false.
			try
			{
				_useSharedData = Boolean.Parse(ConfigurationHelper.getBehaviorText(config, "useSharedData"));
			}
			catch
			{
				// failing to set _useSharedData will default to false
			}

            _usePracticeID = (_practiceID > -1);
            _displayMode = (SystemSettingsController.HasPermission(SecurityPermission.INSURANCE_COMPANIES_BROWSE_ADVANCED)) ? DisplayMode.EClaimsAndStatus : DisplayMode.EClaims;	
			// Column definitions are named per mode, for example the task name followed by
			// "EClaimsAndStatus", so each mode keeps its own column layout.
			this.ColumnDefinitionsName = string.Format("{0} {1}", this.TaskName, _displayMode.ToString());
			
			// Columns load before the browser is built, and the browser is built before it is
			// populated.
			this.LoadColumnData();
			this.InitBrowser();

			
			this.PopulateBrowser();
		}

		protected override void ResetSearchCriteria()
        {
            // Equal to the PageSize that InitBrowser sets, so one request fills one page.
            _criteria.MaxRecords = PAGE_SIZE;
            _criteria.StartRecord = 0;
            _criteria.Query = "";
            _criteria.QueryDomain = InsuranceCompanySearchQueryDomain.ALL.ToString();
            _currentReviewCode = null;
            _currentShowCode = null;
        }

        protected void SetSearchCriteria(string reviewCode, string showCode, string queryDomain, string query)
        {
            // Goes back to the first record so a new search starts on page one; MaxRecords is left
            // unchanged.
            this._criteria.StartRecord = 0;
            this._criteria.QueryDomain = queryDomain;
            this._criteria.Query = query;
            // Only the exact "ALL" sentinel clears a filter; other codes pass through unchanged,
            // so "" (Practice Specific) reaches the broker as an empty string, not null.
            if (reviewCode == "ALL")
            {
                _currentReviewCode = null;
            }
            else
            {
                _currentReviewCode = reviewCode;
            }
            if (showCode == "ALL") 
            {
                _currentShowCode = null;
            }
            else
            {
                _currentShowCode = showCode;
            }            
        }

		protected virtual void InitBrowser()
		{
			this.InitBrowser(false);
		}

		/// <summary>
		/// With selector true the mode becomes Basic and only the New button is added, with no Edit
		/// or Delete.
		/// </summary>
		protected virtual void InitBrowser(bool selector)
		{
			this.PageSize = PAGE_SIZE;
			this.ShowAllShortcutDefault = true;

			if (selector)
			{
				this._displayMode = DisplayMode.Basic;
			}

			switch (_displayMode)
			{
				case DisplayMode.Basic:
					_findControl = new FindControl();					
					_findControl.Dock = System.Windows.Forms.DockStyle.Top;
					// A single plain find control is used both as the browser's top control and as
					// its find control.
					this._browser.TopControl = this._browser.FindControl = _findControl;						

					this.SetSearchTopics(typeof(InsuranceCompanySearchBasicQueryDomain));

					break;
				default:
					this._browser.TopControl = this._browser.FindControl = _findControlInsurance = new InsuranceCompanyFindControl(true);
					_findControl = _findControlInsurance;

					if (DisplayMode.EClaims == this._displayMode)
					{
						// EClaims mode hides the status part of the find control; EClaimsAndStatus
						// keeps it.
						this._findControlInsurance.DisplayStatus = false;
					}
				
					this.SetSearchTopics(typeof(InsuranceCompanySearchQueryDomain)); 

                    this._findControlInsurance.ReviewCodeDataSource = GetLimitByData();
                    this._findControlInsurance.ReviewCodeDisplayMember = "Name";
                    this._findControlInsurance.ReviewCodeValueMember = "Code";

                    // A practice-scoped browser offers per-practice enrollment filters instead of
                    // the plain setup/no-setup list.
                    if (_usePracticeID)
                    {
                        this._findControlInsurance.ShowCodeDataSource = GetShowCodeDataForPractice();
                    }
                    else
                    {
                        this._findControlInsurance.ShowCodeDataSource = GetShowCodeData();
                    }

                    this._findControlInsurance.ShowCodeDisplayMember = "Name";
                    this._findControlInsurance.ShowCodeValueMember = "Code";
					break;
			}

            this.AddButtons(BrowserButtons.New, SHORTCUT_NAME);
            
            if (!selector)
            {
                this.AddButtons(BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);
            }

            this.DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
            this.DeleteFailMessage = DELETE_FAIL_MESSAGE;
            this.DeleteDataItemColumnName = DELETE_COLUMN_NAME;
			this.EditTaskName = EDIT_TASK_NAME;
			// New and Edit both open the same detail task; edits are told apart by the
			// InsuranceCompanyID column.
			this.NewTaskName = EDIT_TASK_NAME;
			this.EditIDColumnName = EDIT_ID_COLUMN_NAME;
		
			// Runs last so the base class applies the permission sets chosen from _useSharedData.
			EnforceSecurity();
		}

		protected override void EnforceSecurity()
		{
			SecurityPermissions np = new SecurityPermissions();
			SecurityPermissions rp = new SecurityPermissions();
			SecurityPermissions up = new SecurityPermissions();
			SecurityPermissions dp = new SecurityPermissions();
			
			// Shared data uses the INSURANCE_PLAN_SHARED_* permissions; otherwise the
			// INSURANCE_COMPANIES_* ones apply.
			if (_useSharedData)
			{
				np.Add(SecurityPermission.INSURANCE_PLAN_SHARED_NEW);
				rp.Add(SecurityPermission.INSURANCE_PLAN_SHARED_READ);
				up.Add(SecurityPermission.INSURANCE_PLAN_SHARED_EDIT);
				dp.Add(SecurityPermission.INSURANCE_PLAN_SHARED_DELETE);
			}
			else
			{
				np.Add(SecurityPermission.INSURANCE_COMPANIES_NEW);
				rp.Add(SecurityPermission.INSURANCE_COMPANIES_READ);
				up.Add(SecurityPermission.INSURANCE_COMPANIES_EDIT);
				dp.Add(SecurityPermission.INSURANCE_COMPANIES_DELETE);
			}
			
			this.NewSecurityPermissions = np;
			this.ReadSecurityPermissions = rp;
			this.EditSecurityPermissions = up;
			this.DeleteSecurityPermissions = dp;

			base.EnforceSecurity();
		}

		/// <summary>
		/// Three paths: the shared broker, the practice-scoped call when a practice ID was given,
		/// or the general call; each receives the current review code, show code and _criteria.
		/// </summary>
		protected override QueryServiceResponse PopulateSummaryData()
		{
			ISharedInsurancePlanBroker sb;
			if (_useSharedData) 
			{
				sb = BrokerFactory.GetSharedInsurancePlanBroker();
				return sb.GetInsuranceCompanySummary(_currentReviewCode, _currentShowCode, _criteria);
			}
			else
			{
				IInsurancePlanBroker b = BrokerFactory.GetInsurancePlanBroker();
                if (_usePracticeID)
                {
                    return b.GetInsuranceCompanySummary(_practiceID, _currentReviewCode, _currentShowCode, _criteria);
                }
                else
                {
                    return b.GetInsuranceCompanySummary(_currentReviewCode, _currentShowCode, _criteria);
                }
			}
		}

		protected override DataTable FilterData(DataSet data)
		{
			// Expects the broker result to hold a table named "INSURANCECOMPANIES", which gets the
			// extra columns and is returned as the browser's data.
			DataTable results = data.Tables["INSURANCECOMPANIES"];

            CreateAddressColumn(results);
            CreatePhoneNumberColumn(results);

			return results;
		}

		protected override void OnFindNowClicked()
		{
            if (_displayMode != DisplayMode.Basic)
            {
                 // The selected dropdown values are passed as strings, so "ALL" arrives as the
                 // sentinel that SetSearchCriteria turns into null; the chosen search topic's data
                 // becomes the query domain.
                 this.SetSearchCriteria(
                      _findControlInsurance.ReviewCodeSelectedValue.ToString(),
                      _findControlInsurance.ShowCodeSelectedValue.ToString(), 
                      _findControlInsurance.SearchTopic.Data.ToString(),
                      _findControlInsurance.SearchText);
                 this.PopulateBrowser();
            }
			
            else
            {
                // Basic mode has no review or show dropdowns, so the base search handling applies.
                base.OnFindNowClicked();
            }
		}

		protected override void OnFindShowAllClicked()
		{
			// Clears the visible inputs as well as the stored criteria, then reloads from the
			// first record with no filters.
			_findControl.Clear();
			this.ResetSearchCriteria();
			this.PopulateBrowser();
		}
		/// <summary>
		/// Because this browser can be used multiple task contexts, we must provide a virtual method for
		/// deleting the data.	
		/// </summary>
		protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
		{
			// The row's InsuranceCompanyID is unboxed as an int and passed to the same broker
			// choice that PopulateSummaryData uses.
			int id = (int)args.Row[EDIT_ID_COLUMN_NAME];
			ISharedInsurancePlanBroker sb;
			if (_useSharedData) 
			{
                sb = BrokerFactory.GetSharedInsurancePlanBroker();
				return sb.DeleteInsuranceCompany(id);
			}
			else
			{
				IInsurancePlanBroker b = BrokerFactory.GetInsurancePlanBroker();
				return b.DeleteInsuranceCompany(id);
			}
		}
        protected virtual object GetLimitByData()
		{
			// Rows are Code/Name pairs: "ALL" turns off the review filter, "R" and "" go to the
			// broker as given.
			DataTable reviewCodeData = new DataTable();
			reviewCodeData.Columns.Add("Code");
			reviewCodeData.Columns.Add("Name");

                reviewCodeData.Rows.Add(new object[] { "ALL", "None" });
                reviewCodeData.Rows.Add(new object[] { "R", "All Practices" });
                reviewCodeData.Rows.Add(new object[] { "", "Practice Specific"});
            
			
			return reviewCodeData;
		}

		protected virtual object GetShowCodeData()
		{
			// Codes "1" and "0" select companies with or without an electronic payer connection;
			// "ALL" turns the filter off.
			DataTable showCodeData = new DataTable();
			showCodeData.Columns.Add("Code");
			showCodeData.Columns.Add("Name");

            showCodeData.Rows.Add(new object[] { "ALL", "All" });
            showCodeData.Rows.Add(new object[] { "1", "Electronic payer connection setup" });
            showCodeData.Rows.Add(new object[] { "0", "No electronic payer connection setup" });

			return showCodeData;
		}

		private object GetShowCodeDataForPractice()
		{
			// Enrollment codes used when the list is scoped to one practice; "ALL" again means no
			// filter.
			DataTable showCodeData = new DataTable();
			showCodeData.Columns.Add("Code");
			showCodeData.Columns.Add("Name");

			showCodeData.Rows.Add(new object[] { "ALL", "All payers" });
			showCodeData.Rows.Add(new object[] { "S", "Electronic payer connection setup" });
			showCodeData.Rows.Add(new object[] { "NS", "No electronic payer connection setup" });
			showCodeData.Rows.Add(new object[] { "RE", "Practice requires enrollment" });
			showCodeData.Rows.Add(new object[] { "PE", "Practice pending enrollment" });
			showCodeData.Rows.Add(new object[] { "TE", "Practice in test mode" });
			showCodeData.Rows.Add(new object[] { "LE", "Practice in live mode" });
			showCodeData.Rows.Add(new object[] { "D", "Disabled for this practice" });
			return showCodeData;
		}
		protected void CreatePhoneNumberColumn(DataTable table)
		{
			// The guard keeps a second FilterData call on the same table from adding a duplicate
			// column name.
			if (!table.Columns.Contains("FullPhoneNumber"))
			{
				// Computed column: a 10-character PHONE such as "5551234567" becomes "(555)
				// 123-4567" through the 1-based SUBSTRING calls at positions 1, 4 and 7; values of
				// any other length are shown as they are.
				string expression = "IIF(LEN(PHONE) = 10, '(' + SUBSTRING(PHONE + '       ',1,3) + ') ' + SUBSTRING(PHONE + '       ',4,3) + '-' + SUBSTRING(PHONE + '       ',7,4), PHONE)";

				table.Columns.Add("FullPhoneNumber", typeof(string), expression);
			}
		}
		protected void CreateAddressColumn(DataTable table)
		{
			// Same guard as the phone column; the text comes from the shared
			// DataHelper.AddressExpression.
			if (!table.Columns.Contains("FULLADDRESS"))
			{
				table.Columns.Add(new System.Data.DataColumn("FULLADDRESS", typeof(string), DataHelper.AddressExpression));                    
			}
		}
	}
}
