using System;
using System.Data;
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;

using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers
{
    /// <summary>
    /// Browser task for looking up insurance plans in the system, selecting one to
    /// edit or creating a new insurance plan
    /// </summary>
    [HelpTopicId("199")]
    [TaskName(TASK_NAME)]
    public class PlanBrowserTask : BaseBrowserTaskController
    {
        #region Static And Constant Values

        /// <summary>
        /// Used both as the browser page size and as the query's MaxRecords, so paging and fetch
        /// size stay equal.
        /// </summary>
        protected const int PAGE_SIZE = 20;

        protected const string SHORTCUT_NAME = "Insurance Plan";
        private const string EDIT_TASK_NAME = "Insurance Plan Detail";

        protected const string TITLE_NAME = "Find Insurance Plan";

        private const string _InsuranceCardGif = @"Practice.Payers.Images.insurance_card.gif";

        private const string DELETE_FAIL_MESSAGE = "You cannot remove {0} because there are other records associated with this insurance plan.";
        private const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to remove {0}?";
        private const string DELETE_COLUMN_NAME = "PlanName";

        /// <summary>
        /// DeleteData also reads this column, so it must hold the plan ID as a boxed int or the
        /// cast there throws.
        /// </summary>
        private const string EDIT_ID_COLUMN_NAME = "InsuranceCompanyPlanID";

        public const string TASK_NAME = "Insurance Plan Browser";

        #endregion

        #region Constructors

        /// <summary>
        /// Passing null parameters makes the criteria start from the defaults in
        /// ResetSearchCriteria.
        /// </summary>
        public PlanBrowserTask(int practiceID)
            : this(practiceID, null)
        {
        }

        /// <summary>
        /// -1 means no practice. OnLoadTask treats any value above -1 as a practice and switches to
        /// practice-scoped queries and show codes.
        /// </summary>
        private int _practiceID = -1;
        private enum DisplayMode { EClaims, EClaimsAndStatus }

        /// <summary>
        /// Initializes an PlanBrowserTask to default values
        /// </summary>
        public PlanBrowserTask(int practiceID, GeneralParameters paramz)
        {
            _practiceID = practiceID;
            _getDataAsync = true;

            // Read once here. OnLoadTask turns it into the display mode, which decides whether the
            // review-status filter is shown.
            _canFindAllInsurancePlans = SystemSettingsController.HasPermission(SecurityPermission.InsurancePlanBrowserTask_FindAllInsurancePlans);
            if (paramz != null && paramz.ContainsKey("SearchCriteria"))
            {
                // Criteria passed in are used as they are, including their StartRecord and
                // MaxRecords. A value of another type throws InvalidCastException.
                _criteria = (SearchCriteria)paramz["SearchCriteria"];
            }
            else
            {
                ResetSearchCriteria();
            }

            SetTitle(TITLE_NAME);
        }

        /// <summary>
        /// Depends on _useSharedData, which is only set by getBehaviors. OnLoadTask therefore calls
        /// this after the behaviors are loaded.
        /// </summary>
        protected override void EnforceSecurity()
        {
            if (_useSharedData)
            {
                NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.SharedInsurancePlanBrowserTask_NewSharedInsurancePlan);
                ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.SharedInsurancePlanBrowserTask_GetSharedInsurancePlan);
                EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.SharedInsurancePlanBrowserTask_UpdateSharedInsurancePlan);
                DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.SharedInsurancePlanBrowserTask_DeleteSharedInsurancePlan);
            }
            else
            {
                NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.InsurancePlanBrowserTask_NewInsurancePlan);
                ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.InsurancePlanBrowserTask_GetInsurancePlan);
                EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.InsurancePlanBrowserTask_UpdateInsurancePlan);
                DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.InsurancePlanBrowserTask_DeleteInsurancePlan);
            }
            
            // Runs after the four permission sets are assigned, so the base applies the ones
            // chosen here.
            base.EnforceSecurity();
        }

        #endregion
        #region Methods
        #region Protected

        protected void getBehaviors()
        {
            getConfiguration();

            // Only the exact, case-sensitive text "true" turns on shared data. Any other value, or
            // a missing one, keeps the practice-specific brokers.
            string sUseSharedData = ConfigurationHelper.getBehaviorText(getConfiguration(), "useSharedData");
            _useSharedData = "true".Equals(sUseSharedData);
        }

        /// <summary>
        /// Initializes the browser control buttons and find control
        /// </summary>
        public override void OnLoadTask()
        {
            // Both flags are recomputed on every load and must be set before InitBrowser, because
            // ConfigureFindControl reads them.
            _usePracticeID = _practiceID > -1;
            _displayMode = _canFindAllInsurancePlans ? DisplayMode.EClaimsAndStatus : DisplayMode.EClaims;
            
            // The browser is built only on the first load. Later loads only refresh the two flags
            // above.
            if (!_loadedBehavior)
            {
                getBehaviors();
                // Removing a handler that was never attached has no effect, so these lines are
                // harmless on the first load.
                _browser.FindControl.FindNowClicked -= new EventHandler(Event_FindNowClicked);
                _browser.FindControl.ShowAllClicked -= new EventHandler(Event_FindShowAllClicked);
                // The find control must exist before PopulateBrowser runs, since the query comes
                // from it.
                InitBrowser();
                
                PopulateBrowser();
                
                _loadedBehavior = true;

                //Determine the current state for any security enforced features like allowing
                //the creation of new records by checking the current user's role authorization
                EnforceSecurity();
            }
        }

        /// <summary>
        /// Set the search critera based upon passed in parameters for the find control.
        /// </summary>
        /// <param name="queryDomain">Query domain to search on.</param>
        /// <param name="query">Query text to search for.</param>
        protected void SetSearchCriteria(string queryDomain, string query)
        {
            // Start the query at the first record
            _criteria.StartRecord = 0;
            
            _criteria.QueryDomain = queryDomain;
            _criteria.Query = query;
        }

        /// <summary>
        /// Set the search critera based upon passed in parameters for the find control.
        /// </summary>
        /// <param name="queryDomain">Query domain to search on.</param>
        /// <param name="query">Query text to search for.</param>
        protected void SetSearchCriteria(string reviewCode, string showCode, string queryDomain, string query)
        {
            // Start the query at the first record
            _criteria.StartRecord = 0;

            _criteria.QueryDomain = queryDomain;
            _criteria.Query = query;

            // "ALL" becomes null, meaning no filter. The empty code ("Practice Specific") is kept
            // as an empty string, which is not the same as null.
            if (reviewCode == "ALL")
                _currentReviewCode = null;
            else
                _currentReviewCode = reviewCode;

            if (showCode == "ALL")
                _currentShowCode = null;
            else
                _currentShowCode = showCode;

        }

        /// <summary>
        /// Event handler for when the 'find now' button is clicked.
        /// </summary>
        protected override void OnFindNowClicked()
        {
            // Reads the drop-downs of _findControlInsurance, which only
            // ConfigureFindControl(false) creates.
            SetSearchCriteria(
                _findControlInsurance.ReviewCodeSelectedValue.ToString(),
                _findControlInsurance.ShowCodeSelectedValue.ToString(),
                _findControlInsurance.SearchTopic.Data.ToString(),
                _findControlInsurance.SearchText);
            PopulateBrowser();
        }

        /// <summary>
        /// Event handler for when the 'show all' button is clicked.
        /// </summary>
        protected override void OnFindShowAllClicked()
        {
            // Ok, the user wants to see all data, so we need to reset everything.
            _findControl.Clear();
            // Restores page 1, 20 rows, domain All, and clears both codes before the data is
            // reloaded.
            ResetSearchCriteria();
            PopulateBrowser();
        }

        /// <summary>
        /// Reset the current search criteria to the defaults.
        /// </summary>
        protected override void ResetSearchCriteria()
        {
            _criteria.MaxRecords = PAGE_SIZE;
            _criteria.StartRecord = 0;
            _criteria.Query = "";
            _criteria.QueryDomain = InsurancePlanSearchQueryDomain.All.ToString();          

            _currentReviewCode = null;
            _currentShowCode = null;
        }

        /// <summary>
        ///  Initializes the BrowserControl in a variety of ways depending upon the
        ///  display mode.
        /// </summary>
        protected virtual void InitBrowser()
        {
            this.InitBrowser(false);
        }

        /// <summary>
        ///  Initializes the BrowserControl in a variety of ways depending upon the
        ///  display mode
        /// </summary>
        /// <param name="selector"></param>
        protected virtual void InitBrowser(bool selector)
        {
            this.PageSize = PAGE_SIZE;
            this.ShowAllShortcutDefault = true;

            ConfigureFindControl(selector);

            this.AddButtons(
            BrowserButtons.New,
            SHORTCUT_NAME);

            this.NewTaskName = EDIT_TASK_NAME;

            this.EditIDColumnName = EDIT_ID_COLUMN_NAME;

            // Selector mode offers New only. Edit, Delete and their messages are left unset.
            if (selector == false)
            {
                this.AddButtons(
                    BrowserButtons.Edit | BrowserButtons.Delete,
                    SHORTCUT_NAME);

                this.DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
                this.DeleteFailMessage = DELETE_FAIL_MESSAGE;
                this.DeleteDataItemColumnName = DELETE_COLUMN_NAME;
                this.EditTaskName = EDIT_TASK_NAME;
            }
        }

        /// <summary>
        /// Configure the find control depending on the current display mode.
        /// </summary>
        /// <param name="selector">True if the display mode is for a selector browser.</param>
        protected virtual void ConfigureFindControl(bool selector)
        {
            // The selector find control has no review or show drop-downs, so both codes stay null
            // from the last reset.
            if (selector)
            {
                _selectorFindControl = new PlanFindControl();
                _findControl = _selectorFindControl;

                //Display the insurance plan image next to the query domain box
                _selectorFindControl.InsuranceCardImage = ResourceLoader.LoadImageFromResource(_InsuranceCardGif);

                _selectorFindControl.SimpleMode = false;

                _browser.FindControl = _selectorFindControl;
                _browser.TopControl = _selectorFindControl;
                SetSearchTopics(typeof(InsurancePlanSearchQueryDomain));
            }
            else
            {
                _findControlInsurance = new InsurancePlanFindControl(true);
                _findControl = _findControlInsurance;

                _findControlInsurance.SimpleMode = true;

                _browser.FindControl = _findControlInsurance;
                _browser.TopControl = _findControlInsurance;

                // EClaims hides the status filter. EClaimsAndStatus leaves the control's default
                // display.
                switch (_displayMode)
                {
                    case DisplayMode.EClaims:
                        _findControlInsurance.DisplayStatus = false;
                        break;
                    case DisplayMode.EClaimsAndStatus:
                        break;
                }

                SetSearchTopics(typeof(InsurancePlanSearchQueryDomain));

                // Populate the drop downs.
                _findControlInsurance.ReviewCodeDisplayMember = "Name";
                _findControlInsurance.ReviewCodeValueMember = "Code";
                // Codes map as follows: "ALL" becomes no filter, "R" means all practices, and ""
                // means practice specific (see SetSearchCriteria).
                _findControlInsurance.ReviewCodeDataSource = GetLimitByData();

                _findControlInsurance.ShowCodeDisplayMember = "Name";
                _findControlInsurance.ShowCodeValueMember = "Code";

                // The practice list adds enrollment states that only make sense when a practice ID
                // is sent to the broker.
                if (_usePracticeID)
                {
                    _findControlInsurance.ShowCodeDataSource = GetShowCodeDataForPractice();
                }
                else 
                {
                    _findControlInsurance.ShowCodeDataSource = GetShowCodeData();
                }

            }

            // Set the current search criteria.
            _findControl.Set(_criteria.QueryDomain, _criteria.Query);
        }

        /// <summary>
        ///  Calls the insurance plan broker to retrieve insurance plans.
        /// </summary>
        /// <returns>Response containing the insurance plan summaries</returns>
        protected override QueryServiceResponse PopulateSummaryData()
        {
            // The shared broker takes no practice ID, so practice scoping never applies to shared
            // data.
            if (_useSharedData)
            {
                ISharedInsurancePlanBroker insurancePlanBroker = BrokerFactory.GetSharedInsurancePlanBroker();

                return insurancePlanBroker.GetInsurancePlanSummary(_currentReviewCode, _currentShowCode, _criteria);
            }
            else
            {
                IInsurancePlanBroker insurancePlanBroker = BrokerFactory.GetInsurancePlanBroker();
                if (_usePracticeID)
                {
                    return insurancePlanBroker.GetInsurancePlanSummary(_practiceID, _currentReviewCode, _currentShowCode, _criteria);
                }
                else
                {
                    return insurancePlanBroker.GetInsurancePlanSummary(_currentReviewCode, _currentShowCode, _criteria);
                }                
            }
        }

        /// <summary>
        /// The Contains checks in the helpers let this run again on the same table without adding
        /// duplicate computed columns.
        /// </summary>
        protected override DataTable FilterData(DataSet data)
        {
            DataTable table = data.Tables["INSURANCEPLANS"];
            CreateAddressColumn(data.Tables["INSURANCEPLANS"]);
            CreatePhoneNumberColumn(data.Tables["INSURANCEPLANS"]);
            return table;
        }

        /// <summary>
        ///  A method that will be called when 'Delete' has been chosen from the context
        ///  menu.  This method will handle the actual deletion of data
        /// </summary>
        /// <param name="args"></param>
        protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
        {
            // Both brokers receive the same ID, chosen only by _useSharedData.
            int insurancePlanID = (int)args.Row[EDIT_ID_COLUMN_NAME];

            if (_useSharedData)
            {
                ISharedInsurancePlanBroker insurancePlanBroker = BrokerFactory.GetSharedInsurancePlanBroker();

                return insurancePlanBroker.DeleteInsurancePlan(insurancePlanID);
            }
            else
            {
                IInsurancePlanBroker insurancePlanBroker = BrokerFactory.GetInsurancePlanBroker();

                return insurancePlanBroker.DeleteInsurancePlan(insurancePlanID);
            }
        }

        #endregion
        #region Private

        private void CreatePhoneNumberColumn(DataTable table)
        {
            if (!table.Columns.Contains("FullPhoneNumber"))
            {
                // Only 10-character PHONE values are reformatted, for example "1234567890" becomes
                // "(123) 456-7890". Values of any other length are shown unchanged.
                string fullPhoneNumberExp = "IIF(LEN(PHONE) = 10, '(' + SUBSTRING(PHONE + '       ',1,3) + ') ' + SUBSTRING(PHONE + '       ',4,3) + '-' + SUBSTRING(PHONE + '       ',7,4), PHONE)";

                table.Columns.Add("FullPhoneNumber", typeof(string), fullPhoneNumberExp);
            }
        }

        /// <summary>
        /// Create the address data column.
        /// </summary>
        /// <param name="table"></param>
        private void CreateAddressColumn(DataTable table)
        {
            if (!table.Columns.Contains("FullAddress"))
            {
                table.Columns.Add(new DataColumn("FullAddress", typeof(String), DataHelper.AddressExpression));
            }
        }

        /// <summary>
        /// Returns the data source for the limit by drop down box.
        /// </summary>
        /// <returns></returns>
        protected virtual object GetLimitByData()
        {
            // "ALL" must remain the code for the "None" row, because SetSearchCriteria maps only
            // that exact text to no filter.
            return new DataTable
            {
                Columns = { "Code", "Name" },
                Rows =
					{
						new object[] { "ALL", "None" },
						new object[] { "R", "All Practices" },
						new object[] { "", "Practice Specific" }
					}
            };
        }

        /// <summary>
        /// Returns the data source for the show code drop down box.
        /// </summary>
        /// <returns></returns>
        protected virtual object GetShowCodeData()
        {
            // Used when no practice is set. Its codes "1" and "0" differ from the practice codes
            // "S" and "NS".
            return new DataTable
            {
                Columns = { "Code", "Name" },
                Rows =
					{
						new object[] { "ALL", "All" },
						new object[] { "1", "Electronic payer connection setup" },
						new object[] { "0", "No electronic payer connection setup" }
					}
            };
        }

        /// <summary>
        /// "ALL" is the only code mapped to null. The rest are passed to the broker unchanged.
        /// </summary>
        private object GetShowCodeDataForPractice()
        {
            return new DataTable
            {
                Columns = { "Code", "Name" },
                Rows =
					{
						new object[] { "ALL", "All payers" },
						new object[] { "S", "Electronic payer connection setup" },
						new object[] { "NS", "No electronic payer connection setup" },
						new object[] { "RE", "Practice requires enrollment" },
						new object[] { "PE", "Practice pending enrollment" },
						new object[] { "TE", "Practice in test mode" },
						new object[] { "LE", "Practice in live mode" },
						new object[] { "D", "Disabled for this practice" }
					}
            };
        }


        private DisplayMode _displayMode;
        private bool _loadedBehavior;
        private bool _useSharedData;
        private bool _usePracticeID;
        protected FindControl _findControl;
        protected InsurancePlanFindControl _findControlInsurance;
        protected PlanFindControl _selectorFindControl;
        private string _currentReviewCode;
        private string _currentShowCode;
        private bool _canFindAllInsurancePlans;

        #endregion

        #endregion
    }
}
