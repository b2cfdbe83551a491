/*
 * Edits one case-to-attorney row in a detail form. The constructor takes the row that is current
 * in the shared binding context, binds it and an insurance policy list to the control, and wires
 * the control's events. Choosing an attorney opens a child selector task, and the chosen
 * attorney's details are fetched again by ID and copied into that row. Save checks that a type and
 * an attorney are set before it marks the result successful. On unload the edit is ended or
 * cancelled according to that flag, and the row is passed back through OnResult.
 */
using System;
using System.Windows.Forms;
using System.Data;

using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;

using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls;
using Norvavo.Superbill.Windows.Tasks.Domain;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients
{
    [TaskName("Case To Attorney Detail")]
    public class CaseToAttorneyDetailTask : GenericDetailTaskController
    {
        /// <summary>
        /// Help Topic Button
        /// </summary>
        private const string _NewHelpTopicID = "150";

        private const string _EditHelpTopicID = "";

        /// <summary>
        /// Validation Constants
        /// </summary>
        private const string _ValidationError_Type = "Please provide a type.";
        private const string _ValidationError_Atorney = "Please select an attorney.";
        private const string _EOL_ = "\n";

        private CaseToAttorneyDetailControl _detail;
        private DataView _data;                         //current case to attorney(case data view)
        private DataView _insurancePolicyData;
        private BindingContext _bindingContext;         //binding context    
        /// <summary>
        /// Set to true only after a save passes validation. OnUnload reads it to choose between
        /// ending and cancelling the edit.
        /// </summary>
        private bool _result = false;
        private DataRowView _rowView = null;

        /// <summary>
        /// Field holding firstname and lastname of attorney
        /// </summary>
        private string AttorneyName
        {
            get
            {
                // DBNull values give empty strings, so FirstName "Ann" with an empty LastName
                // gives "Ann " and then "Ann" after Trim.
                string fullname = _rowView["FirstName"].ToString() + " " + _rowView["LastName"].ToString();
                return fullname.Trim();
            }
        }
        
        public CaseToAttorneyDetailTask()
            : base()
        {
        }

        public CaseToAttorneyDetailTask(DataView data, DataView insurancePolicyData, BindingContext bindingContext, bool editing)
        {
            _data = data;
            _insurancePolicyData = insurancePolicyData;
            _editing = editing;
            _bindingContext = bindingContext;
            // Every later read and write goes to this one row, the current item of the binding
            // manager for _data.
            _rowView = _bindingContext[_data].Current as DataRowView;

            // The same instance is kept as the base class's control and as the typed _detail,
            // which the handlers use.
            _control = _detail = new CaseToAttorneyDetailControl();
            _detail.Editing = editing;
            BindData();

            _detail.Cancel += new EventHandler(Detail_Cancel);
            _detail.Save += new EventHandler(Detail_Save);
            // Ctrl+S calls the same handler as the Save button.
            RegisterShortcut(new ShortcutEntry(Detail_Save, Shortcut.CtrlS, typeof(SaveButton)));

            _detail.TypeChanged += new EventHandler(Detail_TypeChanged);
            _detail.AttorneyBtnClicked += new StringEventHandler(Detail_AttorneyBtnClicked);
            _detail.AttorneyCleared += new EventHandler(Detail_AttorneyCleared);

            // Sets the policy list's visibility for the type already in the row, before any
            // TypeChanged event fires.
            HandleInsurancePolicy();
        }

        protected override void OnUnload()
        {
            // Any exception in these steps is swallowed, so base.OnUnload still runs.
            try
            {
                // if the data is not saved, then we have to undo all the changes
                if (_result == true)
                {
                    _bindingContext[_data].EndCurrentEdit();
                }
                else
                {
                    _bindingContext[_data].CancelCurrentEdit();
                }

                // The success flag and the edited row go back to the requesting task's result
                // handler. Bindings are cleared before that call.
                DataRowViewResultObject obj = new DataRowViewResultObject(_result, _rowView);
                _detail.ClearBindings();
                OnResult(obj);
            }
            catch
            {

            }

            base.OnUnload();
        }

        private void Detail_Cancel(object sender, EventArgs e)
        {
            // _result is still false here, so OnUnload cancels the pending edit.
            this.Close();
        }

        private void Detail_Save(object sender, EventArgs e)
        {
            // The control's save step runs before validation reads _rowView. If validation fails,
            // the form stays open with the message shown.
            _detail.SaveCaseToAttorneyDetail();
            if (ValidateAttorneyData())
            {
                _result = true;                
                this.Close();
            }
        }

        private void Detail_TypeChanged(object sender, EventArgs e)
        {
            HandleInsurancePolicy();
        }

        private bool ValidateAttorneyData()
        {
            string message = "";
            bool valid = true;

            // A type of only spaces trims to "" and fails the same as DBNull.
            if (_rowView["Type"] == System.DBNull.Value || _rowView["Type"].ToString().Trim() == "")
            {
                message += (_ValidationError_Type + _EOL_);
                valid = false;
            }

            if (_rowView["AttorneyID"] == System.DBNull.Value || (int)_rowView["AttorneyID"] <= 0)
            {
                message += (_ValidationError_Atorney + _EOL_);
                valid = false;
            }

            // If both checks fail, the message is "Please provide a type.\nPlease select an
            // attorney.\n" and valid is false.
            if (message.Length > 0)
            {
                _detail.ErrorMessage = message;
                _detail.DisplayMessage = true;

            }

            return valid;
        }

        private void BindData()
        {
            try
            {
                _detail.BindingContext = _bindingContext;
                _detail.InsurancePolicies = _insurancePolicyData;
                _detail.Types = GetTypes();
                _detail.Data = _data;

                UpdateTitle();
                // DBNull parts become empty strings, so a row with no prefix shows " Ann Lee".
                _detail.SetAttorney(_rowView["Prefix"] + " " + _rowView["FirstName"] + " " + _rowView["LastName"]);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Builds a new two-row lookup table on each call: Applicant with code "A" and Defense with
        /// code "D".
        /// </summary>
        private DataView GetTypes()
        {
            DataTable types = new DataTable();
            types.Columns.Add("Description", typeof(string));
            types.Columns.Add("Code", typeof(string));

            DataRow newRow = types.NewRow();
            newRow["Description"] = "Applicant";
            newRow["Code"] = "A";
            types.Rows.Add(newRow);

            newRow = types.NewRow();
            newRow["Description"] = "Defense";
            newRow["Code"] = "D";
            types.Rows.Add(newRow);

            return types.DefaultView;
        }

        private void HandleInsurancePolicy()
        {
            //display the control combobox only for the defense attteney
            _detail.InsurancePoliciesVisible = (_detail.SelectedType == "D");
        }

        private void UpdateTitle()
        {
            // A new link uses help topic "150" and the title "New Attorney". An edit uses the
            // empty help ID and a title such as "Edit Attorney - Ann Lee (42)".
            HelpTopicId = _editing == false ? _NewHelpTopicID : _EditHelpTopicID;

            if (_editing == true)
            {
                SetTitle("Edit Attorney - " + AttorneyName + " (" + _rowView["AttorneyID"] + ")");
            }
            else
            {
                SetTitle("New Attorney");
            }
        }

        private void Data_ColumnChanged(object sender, System.Data.DataColumnChangeEventArgs e)
        {
            if (e.Column.ToString().Equals("AttorneyID"))
            {
                this.UpdateTitle();
            }
        }

        private void Detail_AttorneyBtnClicked(string str)
        {
            TaskRequest request = new TaskRequest("Attorney Selector");
            // The selector is opened as a child task. Its result comes back through
            // Attorney_Selector_Result.
            request.RequestMode = RequestMode.Child;
            request.ResultHandler = new TaskResultHandler(Attorney_Selector_Result);
            bool handled = OnSwitchTo(request);

            // If parent task can switch the child task then let's block the parent. 
            if (handled)
            {
                Blocked = true;
                BlockReason = "Please close the Attorney Selector before returning to case";
                BlockTask = request.RunningTask;
            }
        }

        /// <summary>
        /// ResultHandler for Attorney selector Task
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Attorney_Selector_Result(object sender, ResultEventArgs e)
        {
            if (e.ResultObject != null)
            {
                DataRowViewResultObject result = e.ResultObject as DataRowViewResultObject;
                // Only a successful result changes the row. A null result object or a failed
                // result leaves it as it is.
                if (result.Success == true)
                {
                    IPatientBroker broker = BrokerFactory.GetPatientBroker();
                    QueryServiceResponse response = broker.GetAttorney((int)(result.DataRowView["AttorneyID"]));
                    // The row is changed only when the broker call succeeds and returns at least
                    // one row in its first table.
                    if(response.Success && response.Data.Tables.Count>0 && response.Data.Tables[0].Rows.Count>0)
                    {
                        DataTable attorneyTable = response.Data.Tables[0];

                        // Only the ID is taken from the selector row. The name, address and work
                        // phone fields come from the first fetched row.
                        _rowView["AttorneyID"] = result.DataRowView["AttorneyID"];
                        _rowView["Prefix"] = attorneyTable.Rows[0]["Prefix"];
                        _rowView["FirstName"] = attorneyTable.Rows[0]["FirstName"];
                        _rowView["MiddleName"] = attorneyTable.Rows[0]["MiddleName"];
                        _rowView["LastName"] = attorneyTable.Rows[0]["LastName"];
                        _rowView["Suffix"] = attorneyTable.Rows[0]["Suffix"];
                        _rowView["AddressLine1"] = attorneyTable.Rows[0]["AddressLine1"];
                        _rowView["AddressLine2"] = attorneyTable.Rows[0]["AddressLine2"];
                        _rowView["City"] = attorneyTable.Rows[0]["City"];
                        _rowView["State"] = attorneyTable.Rows[0]["State"];
                        _rowView["Country"] = attorneyTable.Rows[0]["Country"];
                        _rowView["ZipCode"] = attorneyTable.Rows[0]["ZipCode"];
                        _rowView["WorkPhone"] = attorneyTable.Rows[0]["WorkPhone"];
                        _rowView["WorkPhoneExt"] = attorneyTable.Rows[0]["WorkPhoneExt"];

                        // The name shown comes from the selector row's "Name" column, not from the
                        // fetched name parts.
                        _detail.SetAttorney(result.DataRowView["Name"].ToString());
                    }
                }
            }
        }

        private void Detail_AttorneyCleared(object sender, EventArgs e)
        {
            _detail.SetAttorney("");
            // With AttorneyID set to DBNull, ValidateAttorneyData fails until another attorney is
            // chosen.
            _rowView["AttorneyID"] = System.DBNull.Value;
        }

        private void ValidateAttorney(object sender, ValidateTextEventArgs arg)
        {
        }

    }
}
