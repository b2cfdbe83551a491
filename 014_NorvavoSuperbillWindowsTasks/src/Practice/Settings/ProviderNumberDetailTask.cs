/*
 * Edits one provider number row that lives in a caller-supplied DataView, and commits or rolls
 * back that row when the task unloads. The constructor reads the doctor type from the first doctor
 * row and wires the detail control's events. It then loads lookup lists from the server and binds
 * them together with the data. Every handler works on the row that the shared BindingContext
 * reports as current for _data. Save runs ValidateData, which rejects missing fields and
 * overlapping provider numbers in the same table, and only a passing save sets _result. OnUnload
 * then accepts or discards the row and reports _result to the caller.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    /// <summary>
    /// Summary description for ProviderNumberDetailTask.
    /// </summary>
    [TaskName("Provider Number Detail")]
    public class ProviderNumberDetailTask : BaseDetailTask
    {
        #region Constants

        /// <summary>
        /// The {0} placeholder takes the reason suffix that ValidateData builds, such as "(Location
        /// already assigned)" on its own line, or an empty string.
        /// </summary>
        private const string _PROVIDER_NUMBER_ALREADY_IN_LIST =
            "Sorry, this location, payer and \"attach to\" combination already has a provider number assigned.{0}";
        private const string _PROVIDER_NUMBER_TYPE_NOT_SET =
            "Sorry, you need to set the type of provider number before saving this record.";
        private const string _ATTACH_CONDITIONS_TYPE_NOT_SET =
            "Sorry, you need to set the \"Attach To\" value before saving this record.";
        private const string _PROVIDER_NUMBER_TYPE_ERROR =
            "Sorry, the provider number type you've chosen did not select properly.  Please re-select it.";
        private const string _PROVIDER_NUMBER_SCOPE_QUESTION =
            "You have linked an insurance-specific provider number type to all insurance companies and plans.  This is likely to cause electronic claim rejections.\r\n\r\nAre you sure you want to save this provider number?";
        private const string _INSURANCE_COMPANY_NOT_SET =
            "Sorry, you need to specify the Insurance Company for this provider number.";
        private const string _INSURANCE_PLAN_NOT_SET =
            "Sorry, you need to specify the Insurance Plan for this provider number.";
        /// <summary>
        /// The help topic IDs are applied only to new records, one for each doctor filter type.
        /// </summary>
        private const string _ProviderHelpTopicID = "163";
        private const string _ReferringPhysicianHelpTopicID = "164";
        #endregion

        #region Fields
        /// <summary>
        /// The same instance is also stored in the inherited _control by the constructor.
        /// </summary>
        private ProviderNumberDetailControl _detail;
        private int _practiceID = -1;
        /// <summary>
        /// Holds the provider number rows; the row being edited is whichever one
        /// _bindingContext[_data] has as current, and duplicate checks search this view's whole
        /// underlying table.
        /// </summary>
        private DataView _data;
        private BindingContext _bindingContext;
        /// <summary>
        /// Its first row's "External" value decides the doctor filter type.
        /// </summary>
        private DataView _doctorDV;
        /// <summary>
        /// Set by PopulateDetail and read by ValidateData to look up the chosen type; it stays null
        /// if PopulateDetail returns early.
        /// </summary>
        private DataView _providerNumberTypeDV;
        /// <summary>
        /// Set to true only by a save that passes validation; OnUnload uses it to choose between
        /// committing and rolling back the row.
        /// </summary>
        private bool _result;
        private DoctorFilterType _providerType;
        #endregion
        /// <summary>
        /// The caller must have already positioned the binding context on the row to edit, because
        /// every handler reads that current row.
        /// </summary>
        public ProviderNumberDetailTask(int practiceID , DataView dataView, DataView doctorView, BindingContext bindingContext, bool editing)
        {
            _practiceID = practiceID;
            _data = dataView;
            _doctorDV = doctorView;
            _bindingContext = bindingContext;
            _editing = editing;

            // Requires at least one row in doctorView; the "External" column value is converted to
            // an int and cast to the filter type.
            _providerType = (DoctorFilterType)System.Convert.ToInt32(_doctorDV[0]["External"]);

            _control = _detail = new ProviderNumberDetailControl();
            _detail.Editing = editing;
            // Events are wired before PopulateDetail binds the data sources, so the control is
            // fully hooked up before it receives any data.
            InitDetail();
            this.PopulateDetail();
        }

        /// <summary>
        /// Clean up.
        /// </summary>
        protected override void OnUnload()
        {
            DataRowView currentRowView = _bindingContext[_data].Current as DataRowView;

            // A save path commits the row's pending changes in the caller's table.
            if (_result)
            {
                currentRowView.Row.AcceptChanges();
                currentRowView.Row["DoctorID"] = currentRowView.Row["DoctorID"]; // to force a remapping of relationships.
            }
            else
            {
                // A new row is removed on cancel; an existing row has its edits rolled back.
                if (currentRowView.IsNew)
                    currentRowView.Delete();
                else
                    currentRowView.Row.RejectChanges();
            }

            // This is reached for saved rows, removed new rows, and existing rows whose edits
            // were rolled back.
            OnResult(new ResultObject(_result));

            // The base unload runs only after the caller has been given the result.
            base.OnUnload();
        }

        /// <summary>
        /// Wires the save, cancel and insurance lookup events, maps Ctrl-S to the same save handler
        /// as the button, and sets the title. A help topic is chosen only for new records.
        /// </summary>
        private void InitDetail()
        {
            _detail.BindingContext = _bindingContext;
            _detail.Cancel += new System.EventHandler(this.Event_Cancel);
            _detail.Save += new System.EventHandler(this.Event_Save);
            // Specify Ctrl-S
            RegisterShortcut(new ShortcutEntry(new System.EventHandler(this.Event_Save), Shortcut.CtrlS, typeof(SaveButton)));

            _detail.SelectInsurancePlan += new System.EventHandler(this.Event_SelectInsurancePlan);
            _detail.ClearInsurancePlan += new System.EventHandler(this.Event_ClearInsurancePlan);
            _detail.ShowInsurancePlanDetail += new System.EventHandler(this.Event_ShowInsurancePlanDetails);

            _detail.SelectInsuranceCompany += new System.EventHandler(this.Event_SelectInsuranceCompany);
            _detail.ClearInsuranceCompany += new System.EventHandler(this.Event_ClearInsuranceCompany);
            _detail.ShowInsuranceCompanyDetail += new System.EventHandler(this.Event_ShowInsuranceCompanyDetails);

            if (_editing)
            {
                SetTitle("Edit Provider Number");
            }
            else
            {
                // If the type is neither Provider nor ReferringPhysician, no help topic is set
                // here.
                if (_providerType == DoctorFilterType.Provider)
                    this.HelpTopicId = _ProviderHelpTopicID;

                if (_providerType == DoctorFilterType.ReferringPhysician)
                    this.HelpTopicId = _ReferringPhysicianHelpTopicID;

                SetTitle("New Provider Number");
            }

        }

        /// <summary>
        /// Does nothing when the current row has no plan. Otherwise it switches to the plan detail
        /// task in EditExisting mode for that plan's ID.
        /// </summary>
        private void Event_ShowInsurancePlanDetails( object sender, System.EventArgs e )
        {
            DataRowView dataView = ((CurrencyManager)_bindingContext[_data]).Current as DataRowView;
            if( dataView.Row.IsNull( "InsuranceCompanyPlanID" ) )
                return;

            TaskRequest taskRequest = new TaskRequest();
            taskRequest.TaskName = "Insurance Plan Detail";
            taskRequest.RequestMode = RequestMode.EditExisting;
            taskRequest.Parameters = new SimpleDetailParameters( Convert.ToInt32( dataView[ "InsuranceCompanyPlanID" ] ), true );
            OnSwitchTo( taskRequest );
        }

        /// <summary>
        /// Does nothing when the current row has no company. Otherwise it opens that company's
        /// detail task in EditExisting mode.
        /// </summary>
        private void Event_ShowInsuranceCompanyDetails( object sender, System.EventArgs e )
        {
            DataRowView dataView = ( (CurrencyManager)_bindingContext[ _data ] ).Current as DataRowView;
            if( dataView.Row.IsNull( "InsuranceCompanyID" ) )
                return;

            TaskRequest taskRequest = new TaskRequest();
            taskRequest.TaskName = "Insurance Company Detail";
            taskRequest.RequestMode = RequestMode.EditExisting;
            taskRequest.Parameters = new SimpleDetailParameters( Convert.ToInt32( dataView[ "InsuranceCompanyID" ] ), true );
            OnSwitchTo( taskRequest );
        }

        /// <summary>
        /// Fetches the provider number types from the general broker and the practice's service
        /// locations. If either call yields null, the method returns before binding anything, so
        /// the control gets no lookup lists or data sources.
        /// </summary>
        private void PopulateDetail()
        {
            DataSet gTableSet = this.GetServerRecords( delegate { return BrokerFactory.GetGeneralBroker().GetProviderNumberTypes(); } );
            DataSet scTableSet = this.GetServerRecords( delegate { return BrokerFactory.GetServiceLocationBroker().GetPracticeServiceLocations( this._practiceID ); } );

            if ((gTableSet == null)||(scTableSet == null))
            {
                return;
            }

            _providerNumberTypeDV = gTableSet.Tables[ "PROVIDERNUMBERTYPES" ].DefaultView;
            DataView attachConditionsDV = gTableSet.Tables[ "ATTACHCONDITIONSTYPES" ].DefaultView;
            // The locations list gets "All Locations" and separator rows added before binding.
            DataView locationDV = GetLocationsForBinding( scTableSet.Tables[ "SERVICELOCATIONS" ] );
            DataView billingNumberInsuranceScope = gTableSet.Tables[ "BillingNumberInsuranceScope" ].DefaultView;

            _detail.PerformComplexBinding( ProviderNumberDetailControl.LookupLists.BillingNumberInsuranceScope, billingNumberInsuranceScope );
            _detail.PerformComplexBinding( ProviderNumberDetailControl.LookupLists.ProviderNumberType, _providerNumberTypeDV );
            _detail.PerformComplexBinding( ProviderNumberDetailControl.LookupLists.AttachConditions, attachConditionsDV );
            _detail.PerformComplexBinding( ProviderNumberDetailControl.LookupLists.ServiceLocations, locationDV );

            // Data sources are assigned after the lookup lists are bound.
            _detail.DoctorDataSource = _doctorDV;
            _detail.ProviderNumbersDataSource = _data;
        }

        /// <summary>
        /// Builds the location dropdown source from a copy, so the server's table is left
        /// unchanged. The copy gets an "ORDER" column: 0 for an "All Locations" row with a null
        /// ServiceLocationID, 1 for a dashed separator with ID -1, and 2 for every real location.
        /// With locations A and B, the sorted view lists All Locations, the separator, then A and
        /// B.
        /// </summary>
        private DataView GetLocationsForBinding( DataTable locations )
        {
            DataTable filteredLocationData = locations.Copy();

            // The header rows leave PracticeID unset and "All Locations" stores a null
            // ServiceLocationID, so both columns must accept nulls before those rows are added.
            filteredLocationData.Columns[ "PracticeID" ].AllowDBNull = true;
            filteredLocationData.Columns[ "ServiceLocationID" ].AllowDBNull = true;

            filteredLocationData.Columns.Add( "ORDER", typeof( Int32 ) );

            // foreach location get set the ORDER value to sort by
            foreach (DataRow row in filteredLocationData.Rows)
            {
                row["ORDER"] = 2;
            }

            DataRow header1 = filteredLocationData.NewRow();
            header1[ "Name" ] = "All Locations";
            header1[ "ServiceLocationID" ] = DBNull.Value;
            header1[ "PlaceOfServiceCode" ] = 0;
            header1["ORDER"] = 0;

            DataRow header2 = filteredLocationData.NewRow();
            header2["Name"] = "--------------------------";
            header2["ServiceLocationID"] = -1;
            header2["PlaceOfServiceCode"] = 0;
            header2["ORDER"] = 1;

            // The separator is added before the header, but the ORDER sort still shows "All
            // Locations" first.
            filteredLocationData.Rows.Add(header2);
            filteredLocationData.Rows.Add(header1);

            return new DataView(filteredLocationData) {Sort = "ORDER"};
        }

        /// <summary>
        /// SaveProviderNumber runs before ValidateData, which reads the current row. A failed
        /// validation leaves the task open with a message, and _result stays false.
        /// </summary>
        private void Event_Save(object sender, System.EventArgs args)
        {
            _detail.SaveProviderNumber();
            if( ValidateData() == false )
                return;

            _result = true;

            Close();
        }
        /// <summary>
        /// Closes without setting _result, so OnUnload rolls back the row or deletes it if it is
        /// new.
        /// </summary>
        private void Event_Cancel(object sender, System.EventArgs args)
        {
            Close();
        }

        /// <summary>
        /// Opens the company selector as a child task; the choice comes back through
        /// Event_SelectInsuranceCompany_Result.
        /// </summary>
        private void Event_SelectInsuranceCompany( object sender, EventArgs e )
        {
            TaskRequest taskRequest = new TaskRequest( "Insurance Company Selector" );
            taskRequest.RequestMode = RequestMode.Child;
            taskRequest.ResultHandler = new TaskResultHandler( this.Event_SelectInsuranceCompany_Result );
            this.OnSwitchTo( taskRequest );
        }

        private void Event_SelectInsurancePlan( object sender, EventArgs e )
        {
            TaskRequest taskRequest = new TaskRequest( "Insurance Plan Selector" );
            taskRequest.RequestMode = RequestMode.Child;
            taskRequest.ResultHandler = new TaskResultHandler( this.Event_SelectInsurancePlan_Result );
            this.OnSwitchTo( taskRequest );
        }

        /// <summary>
        /// Ignores results that are not a DataRowViewResultObject or carry no row, for example when
        /// the selector is cancelled. Otherwise it copies the chosen company's ID and name into the
        /// current provider number row and refreshes the CurrencyManager so bound controls show
        /// them.
        /// </summary>
        private void Event_SelectInsuranceCompany_Result( object sender, ResultEventArgs e )
        {
            DataRowViewResultObject resultObj = e.ResultObject as  DataRowViewResultObject;

            if( resultObj == null )
                return;

            DataRowView dataRowView = resultObj.DataRowView;
            if( dataRowView == null )
                return;

            int selectedInsCompID = (int)dataRowView["InsuranceCompanyID"];
            string selectedInsCompName = (string)dataRowView["InsuranceCompanyName"];

            DataRowView assocProviderView = ((CurrencyManager)this._bindingContext[this._data]).Current as DataRowView;
            assocProviderView["InsuranceCompanyID"] = selectedInsCompID;
            assocProviderView["InsuranceCompanyName"] = selectedInsCompName;

            ((CurrencyManager)this._bindingContext[this._data]).Refresh();
        }

        /// <summary>
        /// Same flow as the company result, but the plan name is written to the
        /// "INSURANCECOMPANYPLANNAME" column.
        /// </summary>
        private  void Event_SelectInsurancePlan_Result( object sender, ResultEventArgs e )
        {
            DataRowViewResultObject resultObj = e.ResultObject as  DataRowViewResultObject;

            if( resultObj == null )
                return;

            DataRowView dataRowView = resultObj.DataRowView;
            if( dataRowView == null )
                return;

            int selectedInsPlanID = (int)dataRowView["InsuranceCompanyPlanID"];
            string selectedInsPlanName = (string)dataRowView["PlanName"];

            DataRowView assocProviderView = ((CurrencyManager)this._bindingContext[this._data]).Current as DataRowView;
            assocProviderView["InsuranceCompanyPlanID"] = selectedInsPlanID;
            assocProviderView["INSURANCECOMPANYPLANNAME"] = selectedInsPlanName;

            ((CurrencyManager)this._bindingContext[this._data]).Refresh();
        }

        /// <summary>
        /// Clearing stores DBNull for the ID but an empty string for the name, then refreshes the
        /// bindings.
        /// </summary>
        private void Event_ClearInsurancePlan( object sender, System.EventArgs e )
        {
            DataRowView assocProviderView = ((CurrencyManager)this._bindingContext[this._data]).Current as DataRowView;
            assocProviderView["InsuranceCompanyPlanID"] = DBNull.Value;
            assocProviderView["INSURANCECOMPANYPLANNAME"] = "";

            ((CurrencyManager)this._bindingContext[this._data]).Refresh();
        }

        private void Event_ClearInsuranceCompany( object sender, System.EventArgs e )
        {
            DataRowView assocProviderView = ((CurrencyManager)this._bindingContext[this._data]).Current as DataRowView;
            assocProviderView["InsuranceCompanyID"] = DBNull.Value;
            assocProviderView["InsuranceCompanyName"] = "";

            ((CurrencyManager)this._bindingContext[this._data]).Refresh();
        }

        /// <summary>
        /// Checks, in order: the type and attach condition are set, no other row overlaps, the
        /// company or plan the scope demands is present, the type resolves to exactly one row, and
        /// the user confirms if a restricted type is applied to all insurances. The first failure
        /// sets DisplayMessage (or the user declines) and returns false.
        /// </summary>
        private bool ValidateData()
        {
            DataRowView currentView = ((CurrencyManager)this._bindingContext[this._data]).Current as DataRowView;

            if( DBNull.Value == currentView["ProviderNumberTypeID"] )
            {
                _detail.DisplayMessage = _PROVIDER_NUMBER_TYPE_NOT_SET;
                return false;
            }

            if( DBNull.Value == currentView["AttachConditionsTypeID"] )
            {
                _detail.DisplayMessage = _ATTACH_CONDITIONS_TYPE_NOT_SET;
                return false;
            }

            // DoctorID, the type, the scope and the attach condition are cast directly and must be
            // non-null. Null plan, company and location IDs become 0 for the filter.
            int doctorID = (int)currentView["DoctorID"];
            int providerNumTypeID = (int)currentView["ProviderNumberTypeID"];
            int insuranceScopeID = (int)currentView["BillingNumberInsuranceScopeID"];
            int attachConditionsTypeID = (int)currentView["AttachConditionsTypeID"];
            int insCompPlanID = (DBNull.Value == currentView["InsuranceCompanyPlanID"]) ? 0 : (int)currentView["InsuranceCompanyPlanID"];
            int insCompID = (DBNull.Value == currentView["InsuranceCompanyID"]) ? 0 : (int)currentView["InsuranceCompanyID"];
            int locationID = (DBNull.Value == currentView["LocationID"]) ? 0 : (int)currentView["LocationID"];

            // Search Criteria
            string filter = String.Format("DoctorID = {0} AND (AttachConditionsTypeID = 1 OR AttachConditionsTypeID = {1} OR {1} = 1)", doctorID, attachConditionsTypeID);
            // The attach clause matches rows whose condition is 1, rows with the same condition,
            // or every row when the current condition is 1. For example, a current value of 3
            // matches rows holding 1 or 3.
            filter += String.Format(" AND ProviderNumberTypeID = {0} AND BillingNumberInsuranceScopeID = {1}", providerNumTypeID, insuranceScopeID);
            // A location of 0 matches rows with a null or 0 LocationID; any other value requires
            // an exact match.
            if (locationID == 0)
                filter += String.Format(" AND ISNULL(LocationID,0) = 0");
            else
                filter += String.Format(" AND LocationID = {0}", locationID);

            if (insuranceScopeID == (int)BillingNumberInsuranceScopeTypes.CompanySpecific) // Company level insurance number
                filter += String.Format(" AND ISNULL(InsuranceCompanyID,0) = {0}", insCompID);

            if (insuranceScopeID == (int)BillingNumberInsuranceScopeTypes.PlanSpecific) // Plan level insurance scope
                filter += String.Format(" AND ISNULL(InsuranceCompanyPlanID,0) = {0}", insCompPlanID);            

            // Search
            string statusMsg = "";
            bool doesExists = false;
            // Select runs on the whole table, so it also returns the row being edited; the loop
            // skips it by reference.
            System.Data.DataRow[] rows = _data.Table.Select(filter);
            if( null != rows && 0< rows.Length)
            {
                // A filtered row counts as a duplicate only if one branch matches, and the first
                // match ends the search. For example, a company-specific row with company 5
                // conflicts with another company-5 row, while one with no company and no location
                // matches none of the branches.
                foreach( DataRow row in rows )
                {
                    if( row == currentView.Row )
                        continue;

                    // Any Plan id exist with the search result
                    if (insuranceScopeID == (int)BillingNumberInsuranceScopeTypes.PlanSpecific && insCompPlanID > 0 && DBNull.Value != row["InsuranceCompanyPlanID"] && insCompPlanID == (int)row["InsuranceCompanyPlanID"])
                    {
                        doesExists = true; statusMsg = string.Format("\r\n(Insurance Plan already assigned)"); break;
                    }
                    else if (insuranceScopeID == (int)BillingNumberInsuranceScopeTypes.CompanySpecific && insCompID > 0 && DBNull.Value != row["InsuranceCompanyID"] && insCompID == (int)row["InsuranceCompanyID"])
                    {
                        doesExists = true; statusMsg = string.Format("\r\n(Insurance Company already assigned)"); break;
                    }
                    else if (insuranceScopeID == (int)BillingNumberInsuranceScopeTypes.AllInsurances)
                    {
                        doesExists = true; statusMsg = string.Format("\r\n(All Insurance number already assigned)"); break;
                    }
                    else if (locationID > 0 && DBNull.Value != row["LocationID"] && locationID == (int)row["LocationID"])
                    {
                        doesExists = true; statusMsg = string.Format("\r\n(Location already assigned)"); break;
                    }                    
                }
            }
            

            if (doesExists)
            {
                _detail.DisplayMessage = String.Format(_PROVIDER_NUMBER_ALREADY_IN_LIST, statusMsg);
                return false;
            }

            // Scope requirements are checked only after the duplicate search, so a missing company
            // or plan can first surface as a duplicate message.
            switch( insuranceScopeID )
            {
                case ( int )BillingNumberInsuranceScopeTypes.CompanySpecific:
                    if( DBNull.Value == currentView["InsuranceCompanyID"] )
                    {
                        _detail.DisplayMessage = _INSURANCE_COMPANY_NOT_SET;
                        return false;
                    }
                    break;

                case ( int )BillingNumberInsuranceScopeTypes.PlanSpecific:
                    if( DBNull.Value == currentView["InsuranceCompanyPlanID"] )
                    {
                        _detail.DisplayMessage = _INSURANCE_PLAN_NOT_SET;
                        return false;
                    }
                    break;
            }

            int id = (int)currentView["ProviderNumberTypeID"];
            // Exactly one matching type row is required; zero or several stop the save with a
            // re-select message.
            DataRow[] typeRow = _providerNumberTypeDV.Table.Select( String.Format( "TypeID={0}", id ) );
            if( null == typeRow || 1 != typeRow.Length )
            {
                _detail.DisplayMessage = _PROVIDER_NUMBER_TYPE_ERROR;
                return false;
            }
            DataRow selectedProviderNumberType = typeRow[0];
            bool restrictInsuranceScope = (bool)selectedProviderNumberType[ "RestrictInsuranceScope" ];
            // Only a restricted type paired with the all-insurances scope asks for confirmation.
            // Declining returns false and keeps the task open.
            if( restrictInsuranceScope &&
                ((int)BillingNumberInsuranceScopeTypes.AllInsurances == insuranceScopeID) )
            {
                if( ! _detail.Confirm( _PROVIDER_NUMBER_SCOPE_QUESTION, BaseDetailControl.ConfirmOptions.Warning ) )
                {
                    return false;
                }
            }

            return true;
        }
    }
}
