/*
 * Drives a detail screen that creates or edits one workers' compensation office record. The
 * constructor either fetches an existing record from the broker or builds a blank dataset holding
 * one new row. It then binds the "WorkersCompContactInfo" table to a detail control and wires that
 * control's Save and Cancel events, plus a Ctrl+S shortcut. A save runs the control's own save
 * step, validates the first row, sends the DataSet to the broker, stores the generated ID, and
 * closes the task with a success flag. On unload the first row and that flag go back to the caller
 * through OnResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Admin.WorkersCompContacts.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Admin.WorkersCompContacts
{

    /// <summary>
    /// Builds on GenericDetailTaskController, from which it inherits _control, _editing, SetTitle,
    /// Close, OnResult and the shortcut registration used below.
    /// </summary>
    [TaskName("Workers Comp Contact Detail")]
    [HelpTopicId("68", HelpTopicIdType.ContextSensitive)]
    [HelpTopicId("25", HelpTopicIdType.TableOfContents)]
    public class WorkersCompContactDetailTaskController : GenericDetailTaskController
    {

        #region Private, Instance Variables

        /// <summary>
        /// Holds the same control instance as the inherited _control, which the constructor assigns
        /// in one chained statement; this field keeps the typed reference for calls such as
        /// SaveWorkersCompDetail and DisplayMessage.
        /// </summary>
        private WorkersCompDetailControl _detail = null;

        /// <summary>
        /// When editing, this comes from the caller. For a new record it is read from the blank
        /// row's column default through a ref parameter. After a successful save it is replaced by
        /// the broker's GeneratedID in both modes.
        /// </summary>
        int _workerscompId;
        /// <summary>
        /// Set to true only in Save, after a successful broker save when closing was requested; a
        /// Cancel leaves it false, so OnUnload reports failure.
        /// </summary>
        bool _result = false;
        string _workerscompName;
        /// <summary>
        /// Stays null when the fetch or the blank creation fails; the constructor then skips
        /// binding and titling, and OnUnload reports a null row.
        /// </summary>
        DataSet _workerscompData;
        const string _WorkersCompTable = "WorkersCompContactInfo";

        //These hash tables are used for tracking changes made in sub views
        Hashtable _insurancePoliciesChangesData;
        Hashtable _authorizationsChangesData;
        Hashtable _attorneysChangesData;

        ArrayList _messages = new ArrayList();

        #endregion Private, Instance Variables

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the WorkersCompContactDetailTaskController class
        /// </summary>
        /// <param name="workerscompId"></param>
        /// <param name="editing"></param>
        public WorkersCompContactDetailTaskController(Int32 workerscompId, bool editing)
        {
            this._workerscompName = "";
            this._editing = editing;

            // Editing decides the data source: an existing record is fetched by ID, while a new
            // one is built from blank data, which also fills _workerscompId with the new row's
            // default ID.
            if (this._editing)
            {
                this._workerscompId = workerscompId;
                _workerscompData = FetchWorkersCompData(this._workerscompId);
            }
            else
            {
                _workerscompData = FetchWorkersCompDataFromBlank(ref this._workerscompId);
            }

            // Each tracker maps a WorkersCompCaseID to a DataTable of pending changes for that
            // case, as written by CaptureDataTableChanges.
            this._insurancePoliciesChangesData = new Hashtable();
            this._authorizationsChangesData = new Hashtable();
            this._attorneysChangesData = new Hashtable();

            this._control
            = this._detail
              = new WorkersCompDetailControl();

            this._detail.Editing = _editing;


            this._detail.Cancel += new EventHandler(Detail_Cancel);
            this._detail.Save += new EventHandler(Detail_Save);


            // The shortcut uses the same Detail_Save handler as the button, so Ctrl+S and a click
            // take the same validation and save path.
            RegisterShortcut
            (
                new ShortcutEntry
                (
                    new EventHandler(Detail_Save),
                    Shortcut.CtrlS,
                    typeof(SaveButton)
                )
            );

            // Events and the shortcut are wired before this check, so even after a failed load the
            // control can still raise Cancel and close the task.
            if (this._workerscompData == null)
                return;

            // put the data into the UI
            ((WorkersCompDetailControl)(this._control)).WorkersCompDataSource = new DataView(this._workerscompData.Tables[_WorkersCompTable]);

            if (this._editing)
            {
                DataRow workerscompDataRow = this._workerscompData.Tables[_WorkersCompTable].Rows[0];
                // Assumes the fetched table has at least one row. For example, an OfficeName of
                // "North Office" with ID 12 gives "North Office (12)" and the title "Edit Workers'
                // Compensation Office -North Office (12)".
                this._workerscompName = workerscompDataRow["OfficeName"].ToString() + " (" + workerscompDataRow["WorkersCompContactInfoID"].ToString() + ")";
                this.SetTitle("Edit Workers' Compensation Office " + (this._workerscompName.Length > 0 ? "-" : "") + this._workerscompName);
            }
            else
            {
                this.SetTitle("New Workers' Compensation Office");
            }
        }
        #endregion Constructors

        #region Public, Instance Methods

        public override void OnLoadTask()
        {

        }

        #region Event Handling Methods

        protected override void OnUnload()
        {
            DataRowView dataRowView = null;
            // The first row of the default view, if data was loaded, is passed to the caller along with _result.
            // _result is true only after a successful save that closed the task.
            if (this._workerscompData != null)
                dataRowView = this._workerscompData.Tables[_WorkersCompTable].DefaultView[0];

            // The caller receives the success flag together with the row, so it can refresh a list
            // only when a save actually happened.
            DataRowViewResultObject result = new DataRowViewResultObject(this._result, dataRowView);

            this.OnResult(result);
            base.OnUnload();
        }

        /// <summary>
        /// GetChanges returns a separate table holding only the modified, added and deleted rows,
        /// or null when there are none. Only rows belonging to currentWorkersCompCaseID are kept.
        /// For example, with changes for cases 5 and 7 and current case 5, only the case-5 rows are
        /// stored, under key 5.
        /// </summary>
        void CaptureDataTableChanges(DataTable data, Hashtable changes, Int32 currentWorkersCompCaseID)
        {
            DataTable tableChanges = data.GetChanges();

            if (tableChanges != null
              && tableChanges.Rows.Count > 0)
            {
                // strip out changes that are not of interest
                for (Int32 i = tableChanges.Rows.Count - 1; i >= 0; i--)
                {

                    if (tableChanges.Rows[i].RowState == DataRowState.Deleted)
                    {
                        // A deleted row's current values cannot be read, so its case ID comes from
                        // the Original version.
                        if ((Int32)tableChanges.Rows[i]["WorkersCompCaseID", DataRowVersion.Original] != currentWorkersCompCaseID)
                            tableChanges.Rows.RemoveAt(i);
                    }
                    else if ((Int32)tableChanges.Rows[i]["WorkersCompCaseID"] != currentWorkersCompCaseID)
                    {
                        tableChanges.Rows.RemoveAt(i);
                    }
                }
            }

            if (tableChanges != null
              && tableChanges.Rows.Count > 0)
            {
                // The entry is overwritten rather than added because Hashtable.Add throws on an
                // existing key; a case with no remaining changes loses any stale entry below.
                if (changes.ContainsKey(currentWorkersCompCaseID))
                    changes[currentWorkersCompCaseID] = tableChanges;
                else
                    changes.Add(currentWorkersCompCaseID, tableChanges);
            }
            else
            {
                if (changes.ContainsKey(currentWorkersCompCaseID))
                    changes.Remove(currentWorkersCompCaseID);
            }
        }

        /// <summary>
        /// RejectChanges discards all pending edits in data, and then each stored change table is
        /// merged into _workerscompData. Merge matches rows by primary key when the tables define
        /// one.
        /// </summary>
        void ReapplyDataTableChanges(DataTable data, Hashtable changes)
        {
            data.RejectChanges();

            foreach (DataTable changedData in changes.Values)
            {
                _workerscompData.Merge(changedData);
            }
        }

        /// <summary>
        /// Unblocks this task when a task it opened returns its result.
        /// </summary>
        private void WorkersComps_Edit_Result(object sender, ResultEventArgs e)
        {
            this.Blocked = false;

            if (e.ResultObject != null)
            {
                Boolean success = e.ResultObject.Success;
            }
        }



        /// <summary>
        /// Closes without saving or setting _result, so OnUnload reports the unsuccessful result.
        /// </summary>
        private void Detail_Cancel(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Reads the named resource from "ColumnDefinitions" as a string and parses it as XML into
        /// a new DataSet. The cast throws if the resource is not a string.
        /// </summary>
        private DataSet FetchColumnData(string key)
        {
            string data = (string)LoadNamedResource(key, "ColumnDefinitions");

            StringReader reader = new StringReader(data);

            DataSet result = new DataSet();
            result.ReadXml(reader);
            return result;
        }
        #endregion Event Handling Methods

        #region Private, Instance Helper Methods

        /// <summary>
        /// Shows a wait cursor while asking the broker for the record. A failed response is
        /// reported and null returned. An exception is reported and null is returned as well,
        /// because the variable was never assigned. The finally block restores the cursor even on
        /// the early return.
        /// </summary>
        private DataSet FetchWorkersCompData(Int32 workerscompID)
        {
            DataSet workerscompData = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IWorkersCompContactBroker iWorkersCompContactBroker = BrokerFactory.GetWorkersCompContactBroker();
                QueryServiceResponse getWorkersCompDetailResponse = iWorkersCompContactBroker.GetWorkersCompContactDetail(Convert.ToInt32(workerscompID));

                if (!getWorkersCompDetailResponse.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(getWorkersCompDetailResponse, "", false);
                    return null;
                }

                workerscompData = getWorkersCompDetailResponse.Data;
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.HandleException(exception);
            }

            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return workerscompData;
        }

        /// <summary>
        /// Asks the broker for an empty schema through BlankData and adds the computed Address
        /// column. It then applies not-nullable defaults and appends one new row. The new row's ID
        /// is passed back through workerscompID.
        /// </summary>
        private DataSet FetchWorkersCompDataFromBlank(ref Int32 workerscompID)
        {
            DataSet workerscompData = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IWorkersCompContactBroker iWorkersCompContactBroker = BrokerFactory.GetWorkersCompContactBroker();
                CreateServiceResponse getCreateWorkersCompContactResponse = iWorkersCompContactBroker.CreateWorkersCompContactDetail();

                if (!getCreateWorkersCompContactResponse.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(getCreateWorkersCompContactResponse, "", false);
                    return null;
                }

                workerscompData = getCreateWorkersCompContactResponse.BlankData;

                //Add additional data properties
                AddDataExpressions(workerscompData);

                DataHelper.SetNotNullableDefaults(workerscompData.Tables[_WorkersCompTable]);

                DataRow detailDataRow = workerscompData.Tables[_WorkersCompTable].NewRow();
                // The ID comes from the column's default value on the new row, so the schema must
                // supply one; a DBNull default would make this Int32 cast throw.
                workerscompID = (Int32)detailDataRow["WorkersCompContactInfoID"];
                detailDataRow.EndEdit();

                workerscompData.Tables[_WorkersCompTable].Rows.Add(detailDataRow);


            }
            catch (System.Exception exception)
            {
                ExceptionHandler.HandleException(exception);
            }

            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return workerscompData;

        }

        private void AddDataExpressions(DataSet data)
        {
            // An expression column is computed from other columns and is read-only, so the address
            // text follows edits to the fields it is built from.
            data.Tables[_WorkersCompTable].Columns.Add("Address", typeof(string), DataHelper.AddressExpression);
        }

        /// <summary>
        /// Returns false without any message when the user lacks the ModifyBillingContacts
        /// permission. Otherwise the whole DataSet goes to the broker. Failures are reported and
        /// return false, and true means the broker accepted the update.
        /// </summary>
        private bool SaveWorkersCompData(DataSet data)
        {
            if (!SystemSettingsController.HasPermission(SecurityPermission.ModifyBillingContacts))
            {
                return false;
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IWorkersCompContactBroker iWorkersCompContactBroker = BrokerFactory.GetWorkersCompContactBroker();

                UpdateServiceResponse updateWorkersCompContactResponse = iWorkersCompContactBroker.UpdateWorkersCompContactetail(data);

                if (!updateWorkersCompContactResponse.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(updateWorkersCompContactResponse, "", false);
                    return false;
                }

                // The ID column is made writable first, because assigning to a read-only column
                // throws.
                data.Tables[_WorkersCompTable].Columns["WorkersCompContactInfoID"].ReadOnly = false;

                if (!_editing)
                {
                    // Only a new record has its row ID overwritten with the server-generated
                    // value; an edited row keeps its existing ID.
                    data.Tables[_WorkersCompTable].Rows[0]["WorkersCompContactInfoID"] = updateWorkersCompContactResponse.GeneratedID;
                }

                this._workerscompId = updateWorkersCompContactResponse.GeneratedID;
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.HandleException(exception);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return true;
        }

        #region Validation Helper Methods

        private void Detail_Save(object sender, EventArgs args)
        {
            // The control's own save step runs before Save, so validation and the broker update
            // act on _workerscompData only after it.
            _detail.SaveWorkersCompDetail();

            Save(true);
        }

        /// <summary>
        /// Error messages are joined with newlines. If data is invalid they appear inline in the
        /// control, and nothing is sent to the broker. For example, an empty office name sets valid
        /// to false, shows "Sorry, you must specify an office name." and returns false. Messages
        /// collected while data is still valid go to a validation popup instead, and the inline
        /// message is cleared.
        /// </summary>
        private bool Save(bool close)
        {
            ArrayList errorList;
            String errorString = "";

            bool valid = false;

            valid = ValidateWorkersCompData(this._workerscompData, out errorList, true, true);

            if (errorList.Count > 0)
            {
                foreach (string nextError in errorList)
                {
                    if (errorString != "")
                        errorString += "\n";
                    errorString += nextError;
                }

                if (valid)
                {
                    ExceptionHandler.HandleValidationError(errorString);
                    _detail.DisplayMessage("");
                }
                else
                {
                    _detail.DisplayMessage(errorString);
                }
            }

            if (valid)
            {
                if (!SaveWorkersCompData(this._workerscompData))
                    return false;

                // Save(false) would store the data and keep the task open; only the closing path
                // records success for OnUnload.
                if (close)
                {
                    // close the task
                    this._result = true;

                    this.Close();
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        private const string VALIDATION_ERROR_INVALID_OFFICE_NAME = "Sorry, you must specify an office name.";

        /// <summary>
        /// A missing dataset, a missing table or a table with no rows triggers the no-data handler
        /// and returns false with "Invalid data". A null or empty OfficeName makes the data
        /// invalid. Address fields are checked only when validateAddress is set and the name
        /// passed.
        /// </summary>
        private bool ValidateWorkersCompData(DataSet data, out ArrayList errorMessages, bool canPopup, bool validateAddress)
        {
            ArrayList messages = new ArrayList();

            bool valid = true;

            if (data == null || !(data.Tables.Contains(_WorkersCompTable)) || 1 > data.Tables[_WorkersCompTable].Rows.Count)
            {
                ExceptionHandler.HandleNoDataError();
                messages.Add(_ValidationError_InvalidData);
                errorMessages = messages;
                return false;
            }
            DataRow workersComp = data.Tables[_WorkersCompTable].Rows[0];

            if (workersComp["OfficeName"] == DBNull.Value || Convert.ToString(workersComp["OfficeName"]) == "")
            {
                messages.Add(VALIDATION_ERROR_INVALID_OFFICE_NAME);

                valid = false;
            }

            if (validateAddress)
            {
                // validate the address fields

                if (valid)
                {
                    // Messages added by the address check do not change valid, which is why Save
                    // can have messages while the data is still valid.
                    HelperPractice.validateAddressFields(workersComp, messages, null, null, null, true);
                }
            }


            errorMessages = messages;

            return valid;

        }

        private const string _ValidationError_InvalidData = "Invalid data";
        private const string _ValidationError_WorkersCompFirstName = "Please provide workerscomp first name.";
        private const string _ValidationError_WorkersCompLastName = "Please provide workerscomp last name.";
        private const string _ValidationError_WorkersCompSsn = "Warning: Please provide workerscomp SSN. Claims can not be processed without valid SSN.";
        private const string _ValidationError_WorkersCompSsnDuplicate = "WorkersComp's SSN already used with another workerscomp.";

        /// <summary>
        /// Searches contact summaries using the SSN text as the query. A null ID, a blank SSN, a
        /// failed search or no matching rows gives false. With ID 0 any match counts as a
        /// duplicate. Otherwise any matching row with a different ID does. For example, ID 12 with
        /// results 12 and 15 gives true, while ID 12 with only 12 gives false.
        /// </summary>
        private bool DuplicatedSSN(object SSN, object WorkersCompID)
        {
            if (SSN == null || WorkersCompID == null || (SSN.ToString().Trim().Length == 0))
                return false;

            IWorkersCompContactBroker broker = BrokerFactory.GetWorkersCompContactBroker();
            SearchCriteria searchCriteria = new SearchCriteria();
            searchCriteria.Query = SSN.ToString();

            QueryServiceResponse searchWorkersCompResponse = broker.GetWorkersCompContactSummary(searchCriteria);
            DataSet workerscompData;
            DataTable workerscompTable;

            if (!searchWorkersCompResponse.Success)
                return false;

            workerscompData = searchWorkersCompResponse.Data;
            workerscompTable = workerscompData.Tables[0];

            if (workerscompTable == null)
                return false;

            if (workerscompTable.Rows.Count == 0)
                return false;

            //New Workers Comp
            if ((Int32)WorkersCompID == 0)
                return true;

            foreach (DataRow workersCompRow in workerscompTable.Rows)
                if ((Int32)WorkersCompID != (Int32)workersCompRow["WorkersCompContactInfoID"])
                    return true;

            return false;
        }


        #endregion Validation Helper Methods

        #region Other Data-related Methods

        /// <summary>
        /// Copies rows without requiring every insurance policy ID to be in the lookup already.
        /// </summary>
        private DataView CreateDataFromMostRecent(DataTable data, Int32 newCaseID, Hashtable newInsurancePolicyIDLookup, string rowFilter)
        {
            return CreateDataFromMostRecent(data, newCaseID, newInsurancePolicyIDLookup, rowFilter, false);
        }

        /// <summary>
        /// For each current row matching rowFilter, adds a copy with WorkersCompCaseID set to
        /// newCaseID and Deletable set to true. InsurancePolicyID is mapped through the lookup and
        /// the other columns are copied as they are. The returned view shows only rows of the new
        /// case. With forceInsurancePolicyLookup, copying stops at the first row whose policy ID is
        /// not yet in the lookup.
        /// </summary>
        private DataView CreateDataFromMostRecent(DataTable data, Int32 newCaseID, Hashtable newInsurancePolicyIDLookup, string rowFilter, bool forceInsurancePolicyLookup)
        {
            DataView mostRecentDataView = new DataView(data);
            mostRecentDataView.RowStateFilter = DataViewRowState.CurrentRows;
            mostRecentDataView.RowFilter = rowFilter;

            foreach (DataRowView nextDataRowView in mostRecentDataView)
            {
                if (forceInsurancePolicyLookup)
                {
                    if (!newInsurancePolicyIDLookup.ContainsKey(nextDataRowView["InsurancePolicyID"]))
                        break;
                }

                DataRow newRow = data.NewRow();

                for (Int32 cI = 0; cI < newRow.Table.Columns.Count; cI++)
                {
                    // set the new workerscomp case data
                    if (newRow.Table.Columns[cI].ColumnName == "WorkersCompCaseID")
                    {
                        newRow[cI] = newCaseID;
                    }
                    else if (newRow.Table.Columns[cI].ColumnName == "InsurancePolicyID")
                    {
                        if (newInsurancePolicyIDLookup.ContainsKey(nextDataRowView[cI]))
                        {
                            newRow[cI] = newInsurancePolicyIDLookup[nextDataRowView[cI]];
                        }
                        else
                        {
                            // The first time an old policy ID appears, the copy keeps its fresh
                            // default ID and the pair is recorded. For example, if policy 3 maps
                            // to a new default of -1, later rows with policy 3 receive -1.
                            newInsurancePolicyIDLookup.Add(nextDataRowView[cI], newRow[cI]);
                        }
                    }
                    else if (newRow.Table.Columns[cI].ColumnName == "Deletable")
                    {
                        newRow[cI] = true;
                    }
                    else
                    {
                        newRow[cI] = nextDataRowView[cI];
                    }
                }


                data.Rows.Add(newRow);
            }

            DataView dataView = new DataView(data);
            // The filter is built by concatenation; a negative ID gives "WorkersCompCaseID = -2",
            // which is still a valid expression.
            dataView.RowFilter = "WorkersCompCaseID = " + newCaseID.ToString();

            return dataView;
        }

        /// <summary>
        /// Sorts the view by Precedence and renumbers the rows from 1 upwards in that order; for
        /// example, precedences 2, 5 and 9 become 1, 2 and 3.
        /// </summary>
        private void ReapplyPrecedence(DataView dv)
        {
            dv.Sort = "Precedence";

            for (Int32 t = 0; t < dv.Count; t++)
            {
                dv[t]["Precedence"] = t + 1;
            }
        }

        /// <summary>
        /// Sorts case IDs in ascending order. If the smallest is negative, that smallest value is
        /// returned; otherwise the largest is returned. For example, IDs 4, 9 and 11 give 11, while
        /// -2 and 4 give -2. An empty table gives newCaseID.
        /// </summary>
        private Int32 GetMostRecentWorkersCompCaseID(DataTable data, Int32 newCaseID)
        {
            Int32 result = 0;

            DataView dataView = new DataView(data);
            dataView.Sort = "WorkersCompCaseID";

            if (dataView.Count > 0)
            {
                result = (Int32)dataView[0]["WorkersCompCaseID"];

                // Just return if didn't save.
                if (result < 0)
                    return result;

                // Return the last case which should be most recent by default... well latest data entered.
                return (Int32)dataView[dataView.Count - 1]["WorkersCompCaseID"];
            }
            else
            {
                return newCaseID;
            }
        }

        #endregion Other Data-related Methods
        #endregion Private, Instance Helper Methods
      #endregion Public, Instance Methods
    }
}
