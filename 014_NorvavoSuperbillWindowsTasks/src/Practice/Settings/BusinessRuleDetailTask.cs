using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.Xml;

using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.Tasks;

using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;

using Norvavo.Superbill.BrokerServer.Definition;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    /// <summary>
    /// Business Rule Detail Control - Business Rule Detail control for the business rule. Allows the user to enter business rule data and save it
    /// </summary>
    [TaskName("Business Rule Detail")]
    public class BusinessRuleDetailTask : GenericTaskController
    {
        #region Private members

        private const string _AddBusinessRuleTitle = "New Business Rule";
        private const string _EditBusinessRuleTitle = "Edit Business Rule";

        private const string _BusinessRuleTable = "BusinessRule";
        private const string _BusinessRuleProcessingTypesTable = "BUSINESSRULEPROCESSINGTYPES";

        private const string _ValidationError_InvalidData = "Invalid data";
        private const string _ValidationError_BusinessRuleType = "Please provide a business rule type.";
        private const string _ValidationError_BusinessRuleName = "Please provide a business rule name.";
        private const string _ValidationError_SortOrder = "Please provide a valid sort order.";
        private const string _ValidationError_BusinessRuleXml = "Please provide the business rule xml.";
        private const string _ValidationError_BusinessRuleXmlInvalid = "Please provide valid xml for the business rule xml.";


        private BusinessRuleDetailControl _detail;
        private DataSet _data;

        private DataView _businessRuleDV;
        private DataView _businessRuleTypesDV;


        private int _practiceID;
        private int _businessRuleID;

        private bool _editing;
        private bool _result;
        #endregion

        /// <summary>
        /// Business rule Detail Task Constructor
        /// </summary>
        /// <param name="practiceID">Practice ID</param>
        /// <param name="businessRuleID">Business Rule ID</param>
        /// <param name="editing">True: if editing an existing business rule. False: if creating a new business rule</param>
        public BusinessRuleDetailTask(int practiceID, int businessRuleID, bool editing)
        {
            _practiceID = practiceID;
            _businessRuleID = businessRuleID;
            _editing = editing;

            // _control and _detail point to the same instance, so the base task shows the control
            // that this class configures.
            this._control = this._detail = new BusinessRuleDetailControl();
            this._detail.Editing = this._editing;

            InitDetail();
            // The detail view is loaded in the constructor, so OnLoadTask can validate data that
            // is already there.
            PopulateDetail();
        }

        /// <summary>
        /// Override OnLoadTask to run XML and population validations and displa them if any errors occur
        /// </summary>
        public override void OnLoadTask()
        {
            // Only existing rules are checked on load, so stored data that no longer passes
            // validation is shown right away, while a new blank rule opens without errors.
            if (_editing)
            {
                ArrayList errorMessages;

                ValidateData(out errorMessages);
                if (errorMessages.Count > 0)
                {
                    string jointMessage = string.Empty;
                    foreach (string msg in errorMessages)
                    {
                        jointMessage += msg + "\n";
                    }
                    this._detail.ErrorMessage = jointMessage;
                    this._detail.DisplayMessage = true;
                }
            }

            base.OnLoadTask();
        }

        /// <summary>
        /// Override the OnUnload and send the result back to the broker
        /// </summary>
        protected override void OnUnload()
        {
            // The result is reported on every unload; it is true only after a successful save, so
            // Cancel or closing the window reports false.
            OnResult(new ResultObject(_result));
            base.OnUnload();
        }

        /// <summary>
        /// Initializes the detail
        /// </summary>
        private void InitDetail()
        {
            //Create event handlers for cancel and save
            this._detail.Cancel += new EventHandler(this.Event_Cancel);
            this._detail.Save += new EventHandler(this.Event_Save);

            //Create shortcuts
            this.RegisterShortcut(new ShortcutEntry(this.Event_Save, Shortcut.CtrlS, typeof(SaveButton)));

            //Set title
            SetTitle(_editing ? _EditBusinessRuleTitle : _AddBusinessRuleTitle);
        }

        /// <summary>
        /// Populates the detail control with data
        /// </summary>
        private void PopulateDetail()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                //Get business Rule Processing Types
                IGeneralBroker generalBroker = BrokerFactory.GetGeneralBroker();
                QueryServiceResponse response = generalBroker.GetBusinessRuleProcessingTypes();
                // Failing early leaves _data null, and ValidateData then reports "Invalid data"
                // instead of throwing an exception.
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                    return;
                }
                // An indexer lookup by table name on a DataSet is case-insensitive when only one
                // table matches, so this upper-case name can still find the table.
                this._businessRuleTypesDV = response.Data.Tables[_BusinessRuleProcessingTypesTable].DefaultView;

                IBusinessRuleEngineBroker ruleEngineBroker = BrokerFactory.GetBusinessRuleEngineBroker();
                //If editing existing business rule detail items get their information
                if (_editing)
                {
                    //If editing, get the business rule information
                    QueryServiceResponse ruleResponse = ruleEngineBroker.GetBusinessRuleDetail(this._businessRuleID);
                    if (!ruleResponse.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(ruleResponse, "", false);
                        return;
                    }

                    _data = ruleResponse.Data;

                    //Get the Data Table views for the business rule detail
                    this._businessRuleDV = ruleResponse.Data.Tables[_BusinessRuleTable].DefaultView;
                }
                else
                {
                    //If creating a new business rule, get a blank set to build on
                    CreateServiceResponse createResponse = ruleEngineBroker.CreateBusinessRuleDetail();
                    if (!createResponse.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(createResponse, "", false);
                        return;
                    }

                    _data = createResponse.BlankData;

                    //Get the Data Table views for the business rule detail
                    this._businessRuleDV = createResponse.BlankData.Tables[_BusinessRuleTable].DefaultView;
                }

                //Add a new business rule to the blank set.
                if (!_editing) AddNew(_data);

                //Set the data sources for the detail control
                this._detail.BusinessRuleTypesDataSource = this._businessRuleTypesDV;

                this._detail.BusinessRuleDataSource = this._businessRuleDV;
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

        /// <summary>
        /// Add a new Business Rule row to the blank dataset
        /// </summary>
        /// <param name="data"></param>
        private void AddNew(DataSet data)
        {
            //Set defaults on the blank business rule table
            DataHelper.SetNotNullableDefaults(data.Tables[_BusinessRuleTable]);

            //Create a new business rule
            DataRow newRow = data.Tables[_BusinessRuleTable].NewRow();
            //Set data
            newRow["PracticeID"] = _practiceID;
            // A rule created here is never the default rule.
            newRow["DefaultRule"] = false;
            //Add row to data
            data.Tables[_BusinessRuleTable].Rows.Add(newRow);
        }

        /// <summary>
        /// Shortcut event handler for save
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="args">Event arguments</param>
        private void Event_Save(object sender, EventArgs args)
        {
            //Save the business rule detail
            this._detail.SaveBusinessRuleDetail();

            ArrayList errorMessages;

            if (ValidateData(out errorMessages))
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    IBusinessRuleEngineBroker ruleEngineBroker = BrokerFactory.GetBusinessRuleEngineBroker();
                    UpdateServiceResponse response = ruleEngineBroker.UpdateBusinessRuleDetail(_data);
                    if (response.Success)
                    {
                        _result = true;
                        // Close runs only after the save has succeeded, so a failed save keeps the
                        // form open with the user's edits.
                        Close();
                    }
                    else
                    {
                        ExceptionHandler.HandleServiceResponseError(response, "", false);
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
            else
            {
                string jointMessage = string.Empty;
                foreach (string msg in errorMessages)
                {
                    jointMessage += msg + "\n";
                }
                this._detail.ErrorMessage = jointMessage;
                this._detail.DisplayMessage = true;
            }
        }

        /// <summary>
        /// Validates all of the data in the data sets. 
        /// </summary>
        /// <param name="errorMessages">error messages if there are any</param>
        /// <returns>returns true if validation is successful, false if not</returns>
        private bool ValidateData(out ArrayList errorMessages)
        {
            //Create arraylist to hold all erorr messages.
            ArrayList errorMessagesList = new ArrayList();

            //Get the data in the business rule data set.
            if (_data == null || !_data.Tables.Contains(_BusinessRuleTable) || _data.Tables[_BusinessRuleTable].Rows.Count < 1)
            {
                // The user is notified here as well as through the returned message, so on load an
                // empty set produces both.
                ExceptionHandler.HandleNoDataError();
                errorMessagesList.Add(_ValidationError_InvalidData);
                errorMessages = errorMessagesList;
                return false;
            }

            // Only the first row is checked, because this task edits one rule at a time.
            DataRow row = _data.Tables[_BusinessRuleTable].Rows[0];
            //Validate BusinessRuleProcessingTypeID
            object val = row["BusinessRuleProcessingTypeID"];
            // An exact type check is used, so a DBNull value, or a number stored as long or short,
            // fails, and so does zero.
            if (val == null || typeof(int) != val.GetType() || (int)val <= 0)
                errorMessagesList.Add(_ValidationError_BusinessRuleType);

            val = row["Name"];
            //Validate Name
            if (val == null || typeof(string) != val.GetType() || ((string)val).Length < 1)
                errorMessagesList.Add(_ValidationError_BusinessRuleName);

            val = row["SortOrder"];
            //Validate SortOrder
            if (val == null || typeof(int) != val.GetType() || (int)val < 0)
                errorMessagesList.Add(_ValidationError_SortOrder);

            val = row["BusinessRuleXML"];
            //Validate BusinessRuleXML
            if (val == null || typeof(string) != val.GetType() || ((string)val).Length < 1)
            {
                errorMessagesList.Add(_ValidationError_BusinessRuleXml);
            }
            else
            {
                try
                {
                    XmlDocument xml = new XmlDocument();
                    // External entities and DTDs are not resolved, so the check stays local and
                    // looks only at whether the XML is well formed.
                    xml.XmlResolver = null;
                    xml.LoadXml(Convert.ToString(val));
                }
                catch (Exception)
                {
                    errorMessagesList.Add(_ValidationError_BusinessRuleXmlInvalid);
                }
            }

            //Set the return value for error messages
            errorMessages = errorMessagesList;
            if (errorMessagesList.Count != 0)
                return false;

            return true;
        }

        /// <summary>
        /// Cancel Event Handler.
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="args">event arguments</param>
        private void Event_Cancel(object sender, EventArgs args)
        {
            this.Close();
        }
    }
}
