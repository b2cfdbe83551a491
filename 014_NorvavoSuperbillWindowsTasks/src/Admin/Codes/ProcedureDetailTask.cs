/*
 * Edits one procedure code dictionary entry, existing or new, in a ProcedureDetailControl and
 * saves it through either the regular or the shared brokers, chosen by the useSharedData behavior
 * setting. Loading first fills the lookup lists, then the PROCEDURE table, which is bound to the
 * control through _procedureDV. Types of service load on both paths; revenue codes and, with the
 * NDC feature flag on, units of measure load only on the regular path. A category picker runs as a
 * modal child task whose result handler writes the chosen category into row 0 of that view.
 * Event_Save validates the row, gathers every error into one message, sends _data and closes on
 * success.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Admin.Codes.Controls;
using Norvavo.Superbill.Windows.Tasks.Domain;
using System.Linq;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes
{
    /// <summary>
    /// Detail task for a procedure.
    /// </summary>
    [TaskName("Procedure Detail")]
    [HelpTopicId("19", HelpTopicIdType.Manual)]
    [HelpTopicId("57", HelpTopicIdType.Online)]
    public class ProcedureDetailTask : GenericDetailTaskController
    {
        #region - Members -

        private const string READ_ONLY_NORVAVO_RECORD_EDIT = "This record is read only as it is a Norvavo Subscribed record";
        private const string READ_ONLY_NORVAVO_RECORD_EDIT_LOCAL = "Only local settings are editable as this is a Norvavo Subscribed record";
        private readonly string _ReadOnlyNorvavoRecord = AppearanceManager.RebrandString(READ_ONLY_NORVAVO_RECORD_EDIT);
        private readonly string _ReadOnlyNorvavoRecordEditable = AppearanceManager.RebrandString(READ_ONLY_NORVAVO_RECORD_EDIT_LOCAL);
        private ProcedureDetailControl _detail;
        /// <summary>
        /// Holds -1 until the constructor sets it; for a new record it is replaced by the
        /// ProcedureCodeDictionaryID of the row that AddNew creates.
        /// </summary>
        private int _procedureID = -1;
        private DataSet _data;
        private DataView _procedureDV;
        private DataView _tosDV;
        /// <summary>
        /// This and _unitOfMeasureDt are filled only on the regular path. The shared path leaves
        /// both null, and null is what OnLoadTask then hands to the control.
        /// </summary>
        private DataTable _revenueCodeDT;
        private DataTable _unitOfMeasureDt;
        private bool _result;
        /// <summary>
        /// Null unless the regular path loaded a subscribed record. It then holds the read-only
        /// notice that was shown, and ValidateData puts that notice before any validation errors so
        /// it stays visible.
        /// </summary>
        private string _norvavoRecordAlertUsed = null;

        #endregion - Members -

        #region - Constructor -

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="procedureID">The id of the procedure to display</param>
        public ProcedureDetailTask(int procedureID, bool editing)
        {
            _procedureID = procedureID;
            _editing = editing;
            _control = _detail = new ProcedureDetailControl();

            _detail.Save += new EventHandler(Event_Save);

            RegisterShortcut(new ShortcutEntry(Event_Save, Shortcut.CtrlS, typeof(SaveButton)));

            _detail.Cancel += new EventHandler(Event_Cancel);

            _detail.ProcedureCategorySelect += Detail_ShowProcedureCategorySelect;

            // Visible only when both customer settings are on. They are read once here, so a later
            // change to either does not reach an open task.
            _detail.DefaultRevenueCodeVisible = CustomerSettingsController.Instance.IsNewMode &&
                                                CustomerSettingsController.Instance.InstitutionalBillingEnabled;
        }

        /// <summary>
        /// Displays the ProcedureCategory selector as a child task
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The parameters sent with the event.</param>
        private void Detail_ShowProcedureCategorySelect(object sender, EventArgs e)
        {
            const int INDICATOR_NUMBER = 0;
            TaskRequest request;

            // The string must match the TaskName attribute of the category selector task for the
            // request to reach it.
            request = new TaskRequest("Procedure Code Category Selector Task");
            request.RequestMode = RequestMode.Modal;
            request.Parameters = new SelectorParameters(String.Empty, INDICATOR_NUMBER, String.Empty);
            // This handler runs when the selector returns, and it is what lifts the block set
            // below.
            request.ResultHandler = Detail_ShowProcedureCategorySelector_Result;

            // add the task to the pool
            var handled = OnSwitchTo(request);

            // if the pool declares this block request handled, then handle it ourselves
            if (handled)
            {
                // The block is tied to the selector's running instance and is lifted only in the
                // result handler.
                Blocked = true;
                BlockReason = "Please close the Select Procedure Category window first";
                BlockTask = request.RunningTask;
            }
        }

        /// <summary>
        /// Handles the Close() event of Procedure Category selection
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The arguments to the event.</param>
        private void Detail_ShowProcedureCategorySelector_Result(object sender, ResultEventArgs e)
        {
            // Unblocks on every result, including a cancel or a result of another type, so the
            // task does not stay locked once the selector is done.
            Blocked = false; // un-block now that we are going to do something

            // get the result object and check it's data
            DataRowViewResultObject data = e.ResultObject as DataRowViewResultObject;
            if (null != data)
            {
                if (data.Success)
                {
                    // Only a successful DataRowViewResultObject changes data. Its ID and name go
                    // into row 0 of the procedure view, which must already exist, and the control
                    // is rebound so it shows the new name.
                    _procedureDV[0]["ProcedureCodeCategoryID"] = data.DataRowView["ProcedureCodeCategoryID"];
                    _procedureDV[0]["ProcedureCodeCategoryName"] = data.DataRowView["ProcedureCodeCategoryName"];
                    _detail.RebindProcedureCodeCategory();
                }
            }
        }

        #endregion - Constructor -

        #region - Methods -

        /// <summary>
        /// Runs when the task is activated.
        /// </summary>
        public override void OnLoadTask()
        {
            try
            {
                // bool.Parse throws on a missing or non-boolean setting, and the catch makes
                // false, the regular path, the default.
                _detail.UseSharedData = bool.Parse(ConfigurationHelper.getBehaviorText(getConfiguration(), "useSharedData"));
            }
            catch
            {
                _detail.UseSharedData = false;
            }

            _detail.Editing = _editing;

            // Population sets the views and tables that are read just below. If it stops early on
            // an error, they stay null when passed to the control.
            if (_detail.UseSharedData)
                PopulateSharedDetail();
            else
                PopulateDetail();

            _detail.ProcedureDataSource = _procedureDV;
            _detail.TypeOfServiceDataSource = _tosDV;
            _detail.RevenueCodeDataTable = _revenueCodeDT;

            // The unit of measure table is bound only under the same NDC flag that controlled
            // whether it was loaded.
            if (_detail.IsDarkFeatureNdcPhase1Enabled)
            {
                _detail.UnitOfMeasureDataTable = _unitOfMeasureDt;
            }

            if (_editing)
                SetTitle("Edit Procedure");
            else
                SetTitle("New Procedure");
        }

        /// <summary>
        /// Runs when the task is unloaded from the screen.
        /// </summary>
        protected override void OnUnload()
        {
            OnResult(new ResultObject(_result));
            base.OnUnload();
        }

        /// <summary>
        /// Gets the detail for this task from the server and binds the data into the form.
        /// </summary>
        private void PopulateDetail()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                
                IProcedureBroker broker = BrokerFactory.GetProcedureBroker();
                IGeneralBroker generalBroker = BrokerFactory.GetGeneralBroker();
                IEncounterBroker encounterBroker = BrokerFactory.GetEncounterBroker();

                QueryServiceResponse tosResponse = generalBroker.GetTypesOfService();
                if (!tosResponse.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(tosResponse);
                    return;
                }
                else
                {
                    // Copy gives the view its own table, separate from the response's DataSet.
                    _tosDV = tosResponse.Data.Tables["TYPESOFSERVICE"].Copy().DefaultView;
                }

                QueryServiceResponse revenueCodeResponse = encounterBroker.GetRevenueCodes();
                if (!revenueCodeResponse.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(revenueCodeResponse);
                    return;
                }

                _revenueCodeDT = revenueCodeResponse.Data.Tables["REVENUECODE"];
                // Runs before binding, so the first revenue code row is a blank entry with ID -1
                // and an empty code.
                AddEmptyRevenueCodeRow();

                if (_detail.IsDarkFeatureNdcPhase1Enabled)
                {
                    QueryServiceResponse unitOfMeasureResponse = broker.GetUnitOfMeasure();

                    if (!unitOfMeasureResponse.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(unitOfMeasureResponse);
                        return;
                    }

                    _unitOfMeasureDt = unitOfMeasureResponse.Data.Tables["UNITOFMEASURE"];

                    // Gives the unit of measure list a blank first row, with empty code and name
                    // and order 0.
                    AddEmptyDataRow(_unitOfMeasureDt,
                        new Dictionary<string, object>
                        {
                            { "Code", String.Empty },
                            { "Name", String.Empty },
                            { "Order", 0 }
                        });
                }

                if (_editing)
                {
                    QueryServiceResponse response = broker.GetProcedureDetail(_procedureID);

                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);

                        return;
                    }

                    _data = response.Data;

                    // A non-null NorvavoProcedureCodeDictionaryID marks a subscribed record. Row 0
                    // is assumed to exist here.
                    if (_data.Tables["PROCEDURE"].Rows[0]["NorvavoProcedureCodeDictionaryID"] != DBNull.Value)
                    {
                        // AllowOverrideOfLocalData picks which of the two rebranded notices the
                        // control shows. Either way the notice is kept for ValidateData to repeat.
                        if (_detail.AllowOverrideOfLocalData)
                        {
                            _detail.SetReadOnly(_ReadOnlyNorvavoRecordEditable);
                            _norvavoRecordAlertUsed = _ReadOnlyNorvavoRecordEditable;
                        }
                        else
                        {
                            _detail.SetReadOnly(_ReadOnlyNorvavoRecord);
                            _norvavoRecordAlertUsed = _ReadOnlyNorvavoRecord;
                        }
                    }
                    _procedureDV = _data.Tables["PROCEDURE"].DefaultView;
                }
                else
                {
                    CreateServiceResponse response = broker.CreateProcedureDetail();

                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);

                        return;
                    }

                    _data = response.BlankData;

                    // Runs before AddNew, so whatever it sets on the table applies to the row
                    // created next.
                    DataHelper.SetNotNullableDefaults(_data.Tables["PROCEDURE"]);

                    _procedureDV = _data.Tables["PROCEDURE"].DefaultView;
                    // A row from DataView.AddNew joins the table's Rows only once its edit is
                    // ended, and ValidateData needs at least one row, so the row must be committed
                    // before a save passes.
                    DataRowView drv = _procedureDV.AddNew();
                    _procedureID = (int)drv["ProcedureCodeDictionaryID"];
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

        /// <summary>
        /// Adds an empty to the datatable.
        /// </summary>
        /// <param name="table">Table where to insert new row.</param>
        /// <param name="columns">Dictionary where Key = columnName and Value = new value of cell.</param>
        private void AddEmptyDataRow(DataTable table,  Dictionary<string, object> columns)
        {
            // NewRow carries the table's schema and defaults, and only the given columns are
            // overwritten. A key that is not a column of the table makes the indexer throw.
            var newRow = table.NewRow();
            foreach (var col in columns)
            {
                newRow[col.Key] = col.Value;
            }

            // Index 0 places the blank row first, ahead of every row from the server.
            table.Rows.InsertAt(newRow, 0);
        }

        /// <summary>
        /// Adds an empty revenue code at the first index of the list
        /// </summary>
        private void AddEmptyRevenueCodeRow()
        {
            DataRow emptyRow = _revenueCodeDT.NewRow();
            emptyRow["RevenueCodeId"] = -1;
            emptyRow["Code"] = string.Empty;
            _revenueCodeDT.Rows.InsertAt(emptyRow, 0);
        }

        /// <summary>
        /// Gets the detail for this task from the server and binds the data into the form.
        /// </summary>
        private void PopulateSharedDetail()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                ISharedProcedureBroker broker = BrokerFactory.GetSharedProcedureBroker();
                ISharedGeneralBroker generalbroker = BrokerFactory.GetSharedGeneralBroker();

                QueryServiceResponse tosResponse = generalbroker.GetTypesOfService();

                if (!tosResponse.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(tosResponse);

                    return;
                }

                // This path takes the view without a copy and loads no revenue codes or units of
                // measure.
                _tosDV = tosResponse.Data.Tables["TYPESOFSERVICE"].DefaultView;

                if (_editing)
                {
                    // Unlike the regular path, no subscribed-record check runs here, so
                    // _norvavoRecordAlertUsed stays null and the control is not set read-only.
                    QueryServiceResponse response = broker.GetProcedureDetail(_procedureID);

                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);

                        return;
                    }

                    _data = response.Data;
                    _procedureDV = _data.Tables["PROCEDURE"].DefaultView;
                }
                else
                {
                    CreateServiceResponse response = broker.CreateProcedureDetail();

                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);

                        return;
                    }

                    _data = response.BlankData;

                    DataHelper.SetNotNullableDefaults(_data.Tables["PROCEDURE"]);

                    _procedureDV = _data.Tables["PROCEDURE"].DefaultView;
                    DataRowView drv = _procedureDV.AddNew();
                    _procedureID = (int)drv["ProcedureCodeDictionaryID"];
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

        /// <summary>
        /// Runs when the save button is clicked.
        /// Sends the data to the server.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="args">The arguments to the event.</param>
        private void Event_Save(object sender, EventArgs args)
        {
            // Runs before validation, so the checks see whatever the control writes back into
            // _data.
            _detail.SaveProcedureDetail();

            if (!ValidateData(_data))
                return;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                UpdateServiceResponse response = null;

                // The same flag that chose the loading broker chooses the saving one, so the
                // record returns to the broker family it came from.
                if (_detail.UseSharedData)
                {
                    ISharedProcedureBroker broker = BrokerFactory.GetSharedProcedureBroker();
                    response = broker.UpdateProcedureDetail(_data);
                }
                else
                {
                    IProcedureBroker broker = BrokerFactory.GetProcedureBroker();
                    response = broker.UpdateProcedureDetail(_data);
                }

                // On failure the task stays open with _result still false, so the user can correct
                // the data and save again.
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);

                    return;
                }

                _result = true;
                Close();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs when the cancel button is clicked.
        /// Closes the task.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="args">The arguments to the event.</param>
        private void Event_Cancel(object sender, EventArgs args)
        {
            Close();
        }

        /// <summary>
        /// Does a basic check to be sure the data is valid.
        /// </summary>
        /// <param name="data">The data to check.</param>
        private bool ValidateData(DataSet data)
        {
            // Fails when there is no DataSet, no PROCEDURE table, or a table with zero rows; only
            // row 0 is validated after this.
            if (null == data || !data.Tables.Contains("PROCEDURE") || 1 > data.Tables["PROCEDURE"].Rows.Count)
            {
                ExceptionHandler.HandleNoDataError();

                return false;
            }

            DataRow row = data.Tables["PROCEDURE"].Rows[0];
            // Each check below adds to this list instead of returning, so one save attempt reports
            // every problem at once.
            List<string> errorList = new List<string>();

            #region - Validate Name
            object name = row["ProcedureName"];

            // DBNull and "" both fail this check, while whitespace passes because the name is not
            // trimmed.
            if (null == name || typeof(string) != name.GetType() || 1 > ((string)name).Length)
            {
                errorList.Add("You must provide a name for this procedure.");
            }
            #endregion - Validate Name

            #region - Validate Procedure Code

            var procedureCode = row["ProcedureCode"] != DBNull.Value ? row["ProcedureCode"].ToString() : string.Empty;
            // The cast requires CustomCode to hold a bool; a DBNull value throws
            // InvalidCastException here.
            var customCode = (bool)row["CustomCode"];
            var speedCode = string.IsNullOrEmpty(procedureCode);
            var procedureCptCode = row["BillableCode"] != DBNull.Value ? row["BillableCode"].ToString() : string.Empty;

            // && binds tighter than ||, so this error fires when ProcedureCode is empty, or when
            // there is no CPT code and ProcedureCode fails the five-character check. Example:
            // "AB12" with an empty BillableCode fails. "AB12" with BillableCode "99213" skips this
            // branch and goes on to the CPT check. An empty ProcedureCode fails even when a CPT
            // code is present.
            if (string.IsNullOrEmpty(procedureCptCode) && !IsValidProcedureCode(procedureCode) || speedCode)
            {
                errorList.Add("The speed code must be 5 characters long and only contain letters and numbers.");
            }
            else if (!string.IsNullOrEmpty(procedureCptCode) && !customCode && !IsValidProcedureCode(procedureCptCode))
            {
                // The CPT code is checked only when present and CustomCode is false, so a custom
                // code may take any form. Example: "9921" fails with CustomCode false and passes
                // with it true.
                errorList.Add("The procedure code (CPT) must be 5 characters long and only contain letters and numbers.");
            }

            #endregion - Validate Procedure Code

            #region - Verify Default Units

            // validate default units
            var defaultUnits = row["DefaultUnits"] != DBNull.Value ? row["DefaultUnits"].ToString() : string.Empty;
            var fourDigitsValidation = new Regex(@"^(\d{1,15})(?:\.\d{1,4})?$");
            // The text is parsed, rounded to four places and reformatted, so "2.5" becomes
            // "2.5000" and "1.23456" becomes "1.2346". The regex then sees at most four decimals
            // and in effect only limits the integer part to 15 digits.
            defaultUnits = defaultUnits != string.Empty ? decimal.Round(decimal.Parse(defaultUnits), 4).ToString("0.0000") : string.Empty;
            
            if (string.IsNullOrEmpty(defaultUnits))
            {
                errorList.Add("You must provide default units for this procedure.");
            }
            else if (Convert.ToDecimal(defaultUnits) < 0)
            {
                // Checked before the regex, which has no minus sign, so a negative value gets this
                // message rather than the digit-count message.
                errorList.Add("Default units cannot be less than 0.");
            }
            else if (!fourDigitsValidation.IsMatch(defaultUnits))
            {
                errorList.Add("Default units can not have more than 15 digits before the decimal.");
            }

            #endregion - Verify Default Units

            #region - Validate NDC Fields

            if (_detail.IsDarkFeatureNdcPhase1Enabled)
            {
                // Unit count allows 1 to 8 digits with an optional 1 to 3 decimals, so "12.5"
                // passes while "1.2345" and "123456789" fail.
                var unitCount = new Regex(@"^(\d{1,8})(?:\.\d{1,3})?$");
                var errorMessage = "You must enter a valid {0}.";
                var unitOfMeasure = row["CodeNdcUnitOfMeasure"] != DBNull.Value ? row["CodeNdcUnitOfMeasure"].ToString() : string.Empty;
                var unitCountValue = row["NdcUnitCount"] != DBNull.Value ? row["NdcUnitCount"].ToString() : string.Empty;
                // Exactly eleven digits and nothing else, so a hyphenated value such as
                // "12345-678-90" fails.
                var NdcValidation = new Regex("^[0-9]{11}$");
                var NdcErrorMessage = "You must enter a valid 11 digits format for NDC. (Get more information about format <a href=\"https://help.example/codes/ndc/converting-ndcs-from-10-digits-to-11-digits\"> here)</a>.";
                var Ndc = row["Ndc"] != DBNull.Value ? row["Ndc"].ToString() : string.Empty;

                //validate is NDC has values
                if (((!string.IsNullOrEmpty(Ndc)) ||
                    ((!string.IsNullOrEmpty(unitOfMeasure)) && unitOfMeasure != string.Empty) ||
                    ((!string.IsNullOrEmpty(unitCountValue)))))
                {
                    //validate NDC is an 11 digit number
                    if (!NdcValidation.IsMatch(Ndc))
                    {
                        // If any one of the three NDC fields is filled, all three become required.
                        // Example: a unit count entered alone adds both the NDC error and the unit
                        // of measure error.
                        errorList.Add(NdcErrorMessage);
                    }
                    //validate the presence of Unit of Measurment
                    if (string.IsNullOrEmpty(unitOfMeasure) || unitOfMeasure == string.Empty)
                    {
                        errorList.Add(string.Format(errorMessage, "unit of measure (UM)"));
                    }

                    //validate the format of Unit Count
                    if (!unitCount.IsMatch(unitCountValue))
                    {
                        errorList.Add(string.Format(errorMessage, "unit count (UC)"));
                    }
                }
            }

            #endregion - Validate NDC Fields

            // Each error is followed by a newline. A saved read-only notice, if any, goes first,
            // separated by a carriage return and newline.
            if (errorList.Count > 0)
            {
                //Transform the error messages list into a string format for the
                // alertcontrol
                var execptionMessage = errorList.Aggregate("", (current, err) => current + err + "\n");
                // If the record is a Norvavo Subscribed record and it is displayed as readonly
                // the message will be appended to the existing message
                //otherwise the message will be brand new.
                var message = string.IsNullOrEmpty(_norvavoRecordAlertUsed)
                                  ? execptionMessage
                                  : _norvavoRecordAlertUsed + "\r\n" + execptionMessage;
                // Clearing first makes the next assignment a change of value even when the same
                // text is shown again.
                _detail.DisplayMessage = string.Empty;
                _detail.DisplayMessage = message;

                // Returning false leaves the task open, with the errors shown in the control
                // rather than through ExceptionHandler.
                return false;
            }

            return true;
        }

        private bool IsValidProcedureCode(string procedureCode)
        {
            // The pattern allows only ASCII letters and digits, and * also matches an empty
            // string, so the length check below is what rejects "". Example: "A1B2C" is valid,
            // while "A1-2C" and "A1B2" are not.
            var speedCodeValidation = new Regex(@"^[a-zA-Z0-9]*$");
            if (!speedCodeValidation.IsMatch(procedureCode))
            {
                return false;
            }

            if (procedureCode.Length != 5)
            {
                return false;
            }

            return true;
        }

        #endregion - Methods -
    }
}
