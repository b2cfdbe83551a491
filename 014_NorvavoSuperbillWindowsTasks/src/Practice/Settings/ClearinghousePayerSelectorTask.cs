/*
 * Lists electronic payer connections so one can be picked, as a selector built on the payer
 * browser with only OK and Cancel buttons. OnLoadTask reads the useSharedData setting, switches
 * the search topics, puts the clearinghouse's name in the title and then loads through the base
 * class. PopulateSummaryData uses that setting to choose between the shared broker and the
 * practice broker, and only the practice broker is narrowed to the chosen clearinghouse.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Norvavo.Windows.UI.Controls.Tasks;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
using Norvavo.Superbill.Windows.Tasks.Practice.Payers;
using Norvavo.Superbill.Windows.Tasks.ServiceManager.Clearinghouse;

using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    [TaskName("Clearinghouse Payer Selector")]
    public class ClearinghousePayerSelectorTask : ClearinghousePayerBrowserTask
                                                 , ISelectorBrowser
    {
        protected const String TITLE_NAME = "Select an Electronic Payer Connection";
        bool _useSharedData;
        /// <summary>
        /// False until OnLoadTask has read useSharedData; while it is false, PopulateSummaryData
        /// returns an empty DataSet instead of querying.
        /// </summary>
        bool _sharedFlagSet;
        int _clearinghouseID;

        #region Constructors


        /// <summary>
        /// The base constructor runs InitBrowser and this class's configureButtons override before
        /// _clearinghouseID is assigned here.
        /// </summary>
        public ClearinghousePayerSelectorTask(Int32 clearinghouseID)
        {
            _clearinghouseID = clearinghouseID;
        }
        #endregion

        public override void OnLoadTask()
        {

            try
            {
                // A missing or non-boolean setting, or any failure reading it, falls back to
                // false, which selects the practice broker.
                _useSharedData = bool.Parse(ConfigurationHelper.getBehaviorText(getConfiguration(), "useSharedData"));
            }
            catch
            {
                _useSharedData = false;
            }
            _sharedFlagSet = true;

            this.SetSearchTopics(typeof(ClearinghousePayerSelectorQueryDomain));
            string clearinghouseName = GetClearinghouseName(_clearinghouseID);
            if (String.IsNullOrEmpty(clearinghouseName))
            {
                this.SetTitle(TITLE_NAME);
            }
            else
            {
                this.SetTitle(TITLE_NAME + " through " + clearinghouseName); 
            }
            // Load the data
            
            base.OnLoadTask();
        }

        /// <summary>
        /// Loads every clearinghouse and filters the view by ID; for example, 7 gives the filter
        /// "ClearinghouseID = 7". Returns an empty string when no row matches or an exception is
        /// handled, and OnLoadTask then uses the plain title.
        /// </summary>
        private string GetClearinghouseName(int clearinghouseID)
        {
            QueryServiceResponse response = null;
            String clearinghouseName = "";
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                ISharedGeneralBroker sharedGeneralBroker = BrokerFactory.GetSharedGeneralBroker();
                response = sharedGeneralBroker.GetClearinghouses(EncountersArea.WorkersCompFeatureEnabled);
                
                if (!response.Success)
                    ExceptionHandler.HandleServiceResponseError(response, "", false);

                System.Data.DataView dV = new DataView(response.Data.Tables[0]);
                //apply filter
                string filter = "";
                filter += "ClearinghouseID = " + clearinghouseID.ToString();
                dV.RowFilter = filter;
                clearinghouseName = dV.Count>0?Convert.ToString(dV[0]["ClearinghouseName"]):"";
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return clearinghouseName;
        }

        protected override void configureButtons()
        {
            AddButtons(BrowserButtons.OK | BrowserButtons.Cancel);
        }

        protected override QueryServiceResponse PopulateSummaryData()
        {
            if (!_sharedFlagSet)
            {
                return new QueryServiceResponse(new DataSet());
            }
            if (_useSharedData)
            {

                ISharedInsurancePlanBroker brokerProxy = BrokerFactory.GetSharedInsurancePlanBroker();
                return brokerProxy.GetClearinghousePayerSummary(CurrentCriteria);
            }
            else
            {

                IInsurancePlanBroker brokerProxy = BrokerFactory.GetInsurancePlanBroker();
                ParameterizedSearchCriteria criteria = CurrentCriteriaParameterized;
                // Only this path narrows the query to the chosen clearinghouse; the shared path
                // passes CurrentCriteria unchanged.
                criteria.QueryParameters["ClearinghouseID"] = _clearinghouseID;
                criteria.QueryParameters["isPaperPayerAvailbelforJopari"] = InsuranceCompanyDetailTask._isPaperPayerAvailbelforJopari;
                return brokerProxy.GetClearinghousePayerSummary(criteria);
            }
        }
    }
}
