/*
 * Merge browser for insurance companies. It installs an insurance-company find control and queries
 * the shared broker or the practice broker, depending on _useSharedData and _practiceID. The
 * INSURANCECOMPANIES table from those queries fills both the browser and the selection grid. The
 * constructor hands the base class the ID column, owned-ID column, refusal message and merge
 * detail task name. Find and Show All update the base search criteria and requery. The selection
 * table gets address and phone columns and a primary key on InsuranceCompanyID, so the base select
 * handler can detect duplicates.
 */
using System;
using System.Windows.Forms;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Tasks;
using ClaimRejectionCodeSupport;




namespace Norvavo.Superbill.Windows.Tasks.Admin.Payers
{
    [TaskName("Insurance Company Merge Browser Admin")]
    [HelpTopicId("223")]
	public class InsuranceCompanyMergeBrowserTaskAdmin : BaseInsuranceMergeBrowser
    {
        const string _TitleName = "Merge Insurance Companies";
        const string _EditIdColumnName = "InsuranceCompanyID";
        const string _NorvavoOwnedID = "NorvavoInsuranceCompanyID";
        const string _MergeDetailTask = "Insurance Company Merge Detail Admin";
        private readonly string _NorvavoOwnedRecord = AppearanceManager.RebrandString("Sorry you can't merge Insurance Companies owned by Norvavo.");

        #region Members
        private InsuranceCompanyFindControl _findControl;
        #endregion

        /// <summary>
        /// -1 means no practice; any value of 0 or more sends queries through the practice-scoped
        /// broker calls.
        /// </summary>
        int _practiceID = -1;

        #region Constructor

        public InsuranceCompanyMergeBrowserTaskAdmin( int practiceID ) : base( _TitleName )
        {
            _practiceID = practiceID;
            EditIDColumnName = _EditIdColumnName;
            NorvavoOwnedRecordMessage = _NorvavoOwnedRecord;
            NorvavoOwnedID = _NorvavoOwnedID;
            MergeDetailTask = _MergeDetailTask;
        }

        #endregion

        #region Initialization

        protected override void InitBrowser()
        {
            // The find control is put in place before base.InitBrowser runs. Its filter lists are
            // bound to the base class's Code/Name tables, so SelectedValue yields the Code.
            _browser.TopControl = _browser.FindControl = _findControl = new InsuranceCompanyFindControl(true);
            SetSearchTopics(typeof(InsuranceCompanySearchQueryDomain));
            _findControl.FindNowClicked += new EventHandler(Event_Find);
            _findControl.ShowAllClicked += new EventHandler(Event_ShowAll);
            _findControl.ReviewCodeDataSource = GetLimitByData();
            _findControl.ReviewCodeDisplayMember = "Name";
            _findControl.ReviewCodeValueMember = "Code";
            _findControl.ShowCodeDataSource = GetShowCodeData();
            _findControl.ShowCodeDisplayMember = "Name";
            _findControl.ShowCodeValueMember = "Code";
            base.InitBrowser();
        }


        #endregion

        #region Populate Data

        protected override QueryServiceResponse PopulateSummaryData()
        {
            QueryServiceResponse qsr = null; 
            // Shared data ignores the practice. Without shared data, a practice ID gives a
            // practice query with the current filters. Otherwise the review code is fixed to "R",
            // the code that GetLimitByData labels "Approved only".
            if (_useSharedData)
            {
                ISharedInsurancePlanBroker bo = BrokerFactory.GetSharedInsurancePlanBroker();
                qsr = bo.GetInsuranceCompanySummary(_currentReviewCode, _currentShowCode, _criteria);
            }
            else
            {
                IInsurancePlanBroker bo = BrokerFactory.GetInsurancePlanBroker();
                if (_practiceID >= 0)
                {
                    qsr = bo.GetInsuranceCompanySummary(_practiceID, _currentReviewCode, _currentShowCode, _criteria);
                }
                else
                {
                    qsr = bo.GetInsuranceCompanySummary("R", _currentShowCode, _criteria);
                }
            }

            // On failure the error is reported and the response returned, which leaves the
            // previous _browserDT and _browserCM in place.
            if (!qsr.Success)
            {
                ExceptionHandler.HandleServiceResponseError(qsr, String.Empty, false);
                return qsr;
            }

            _browserDT = qsr.Data.Tables["INSURANCECOMPANIES"];
            // The currency manager comes from the shared binding context so the base handlers can
            // read its position.
            _browserCM = (CurrencyManager)_bindingContext[_browserDT];
            AddAddressColumn(_browserDT);
            AddPhoneColumn(_browserDT);

            return qsr;
        }

        protected override void PopulateSelectionGrid()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                QueryServiceResponse qsr = null;
                // A criteria object of its own, so the browser's paging and query settings stay
                // as they are.
                SearchCriteria emptyCriteria = new SearchCriteria();
                // The request asks for zero records starting at Int32.MaxValue. The returned table
                // gives the selection grid its columns and its starting contents.
                emptyCriteria.StartRecord = Int32.MaxValue;
                emptyCriteria.MaxRecords = 0;
                emptyCriteria.Query = "XXXSAAL";
                emptyCriteria.QueryDomain = InsurancePlanSearchQueryDomain.None.ToString();

                if (_useSharedData)
                {
                    ISharedInsurancePlanBroker bo = BrokerFactory.GetSharedInsurancePlanBroker();
                    qsr = bo.GetInsuranceCompanySummary(emptyCriteria);
                }
                else
                {
                    IInsurancePlanBroker bo = BrokerFactory.GetInsurancePlanBroker();
                    if (_practiceID >= 0)
                    {
                        // The review and show filters are null here, so the browser's current
                        // filters do not apply to the selection table.
                        qsr = bo.GetInsuranceCompanySummary(_practiceID, null, null, emptyCriteria);
                    }
                    else
                    {
                        qsr = bo.GetInsuranceCompanySummary("R", null, emptyCriteria);
                    }
                }

                if (!qsr.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(qsr, String.Empty, false);
                    return;
                }

                _selectionDT = qsr.Data.Tables["INSURANCECOMPANIES"];
                _selectionCM = (CurrencyManager)_bindingContext[_selectionDT];
                AddAddressColumn(_selectionDT);
                AddPhoneColumn(_selectionDT);
                // The key on InsuranceCompanyID lets the base class's Rows.Contains check find
                // duplicates; without a key that call throws.
                _selectionDT.PrimaryKey = new DataColumn[] { _selectionDT.Columns[EditIDColumnName] };
                // The column layout is looked up by this task's name.
                _selectionGrid.Columns = GetColumnData(TaskName);
                _selectionGrid.DataSource = _selectionDT;
            }
            catch (Exception e)
            {
                // Any failure goes to the exception handler, and the finally block restores the
                // default cursor either way.
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Adds the computed address and phone columns to the company table before it is returned.
        /// </summary>
        protected override DataTable FilterData(DataSet data)
        {

            DataTable table = data.Tables["INSURANCECOMPANIES"];
            CreateAddressColumn(table);
            CreatePhoneNumberColumn(table);

            return table;
        }

        #endregion

        #region Button Events
        protected void Event_Find( object sender, EventArgs args )
        {
            // Passes the two filter codes, the chosen search topic's data and the typed text.
            // SetSearchCriteria restarts at the first record.
            SetSearchCriteria(_findControl.ReviewCodeSelectedValue.ToString(), _findControl.ShowCodeSelectedValue.ToString(), _findControl.SearchTopic.Data.ToString(),
                _findControl.SearchText);
            PopulateBrowser();
        }

        protected void Event_ShowAll( object sender, EventArgs args )
        {
            // Clears the filters and search text, then restores the default criteria, including
            // the page size, before requerying.
            _findControl.Clear();
            ResetSearchCriteria();
            PopulateBrowser();
        }
        #endregion
    }
}
