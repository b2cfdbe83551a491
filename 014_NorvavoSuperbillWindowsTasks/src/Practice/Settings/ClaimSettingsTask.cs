/*
 * Edits one row of the ClaimsSettings table in a DataSet shared with the caller. The row is either
 * a new one seeded from the first PracticeInfo row or an existing one picked by ClaimSettingsID.
 * The constructor puts that row in a one-row DataView, builds the ClaimSettingsControl, wires its
 * events, binds the view and sets the title. The insurance company and taxonomy pickers open other
 * tasks and write what the user picks back through the control. Save validates and closes with
 * success, cancel restores or removes the row and closes, and on unload the outcome and the edited
 * row go back to the caller as a DataRowViewResultObject.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    [TaskName("Claim Settings")]
    class ClaimSettingsTask : BaseDetailTask
    {
        #region Variables

        /// <summary>
        /// Created in InitDetail and set as the task's content; every pick, clear, restore and
        /// validation goes through this control.
        /// </summary>
        private ClaimSettingsControl _claimSettingsControl;

        private readonly Int32 _practiceID;
        /// <summary>
        /// Written into DoctorID of a new row and may be null.
        /// </summary>
        private readonly Int32? _doctorID;
        private readonly Int32? _insuranceCompanyID;

        /// <summary>
        /// Set only by a save that passes validation, and read by OnUnload to report the outcome.
        /// </summary>
        private bool _success;
        /// <summary>
        /// Makes the rollback in Event_Cancel run at most once, whether it is reached from the
        /// Cancel button or from a failed result in ClaimSettingsTask_Result.
        /// </summary>
        private bool _wasCancelled;

        /// <summary>
        /// Supplied by the caller and changed in place, so rows added, edited or deleted here show
        /// up in the caller's DataSet.
        /// </summary>
        private readonly DataSet _data;
        /// <summary>
        /// Filtered down to the single row being edited; every access uses index 0.
        /// </summary>
        private readonly DataView _currentView;
        /// <summary>
        /// Set at the start of each save attempt, and still null if the task is cancelled before
        /// any save.
        /// </summary>
        private DataRowView _resultRow;

        /// <summary>
        /// Snapshot taken at open in edit mode so Event_Cancel can put the control back; in new
        /// mode these stay null.
        /// </summary>
        private readonly Object _originalInsuranceCompanyID;
        private readonly string _originalInsuranceCompanyName;
        private readonly Object _originalLocationID;
        private readonly string _originalLocationName;

        private readonly string _originalTaxonomyCode;
        private readonly string _originalTaxonomySpecialty;
        private readonly string _originalTaxonomyClassification;

        #endregion

        #region Constructors

        public ClaimSettingsTask(Boolean editMode, Int32 recordID, Int32 practiceID, 
            DataSet dataSet, Int32? doctorID, Int32? insuranceCompanyID)
        {
            _practiceID = practiceID;
            _doctorID = doctorID;
            _insuranceCompanyID = insuranceCompanyID;

            _data = dataSet;
            _editing = editMode;

            DataTable primaryTable = _data.Tables["ClaimsSettings"];
            DataTable infoTable = _data.Tables["PracticeInfo"];

            // New mode needs PracticeInfo to hold at least one row, because its first row seeds
            // the new settings.
            if (!_editing)
            {
                DataRow infoRow = infoTable.Rows[0];

                DataRow newRow = primaryTable.NewRow();
                newRow["DoctorID"] = _doctorID;
                newRow["NewRec"] = true;
                // Each chained assignment copies a practice value into both the Orig column and
                // its override column, so each override starts equal to the practice's own value;
                // the two flags set to 0 below leave the overrides off.
                newRow["OrigName"] = newRow["OverridePracticeName"] = infoRow["Name"];
                newRow["OrigAddressLine1"] = newRow["OverridePracticeAddressLine1"] = infoRow["AddressLine1"];
                newRow["OrigAddressLine2"] = newRow["OverridePracticeAddressLine2"] = infoRow["AddressLine2"];
                newRow["OrigCity"] = newRow["OverridePracticeCity"] = infoRow["City"];
                newRow["OrigState"] = newRow["OverridePracticeState"] = infoRow["State"];
                newRow["OrigZipCode"] = newRow["OverridePracticeZipCode"] = infoRow["ZipCode"];
                newRow["OrigCountry"] = newRow["OverridePracticeCountry"] = infoRow["Country"];
                newRow["OverridePracticeNameFlag"] = 0;
                newRow["OverridePracticeAddressFlag"] = 0;

                // NewRec=true is what lets the view below find the added row; Event_Save clears it
                // when the row is kept.
                primaryTable.Rows.Add(newRow);
                _currentView = new DataView(primaryTable, "NewRec=true", "",
                    DataViewRowState.CurrentRows);
            }
            else
            {
                // Edit mode needs a row with this ClaimSettingsID, since indexing [0] on an empty
                // view throws.
                _currentView = new
                    DataView(primaryTable, string.Format("ClaimSettingsID={0}", recordID), "", DataViewRowState.CurrentRows);
                _originalInsuranceCompanyID = _currentView[0]["insuranceCompanyID"];
                _originalInsuranceCompanyName = _currentView[0]["insuranceCompanyName"].ToString();
                _originalLocationID = _currentView[0]["LocationID"];
                _originalLocationName = _currentView[0]["ServiceLocationName"].ToString();
                _originalTaxonomyCode = _currentView[0]["TaxonomyCode"].ToString();
                _originalTaxonomySpecialty = _currentView[0]["TaxonomySpecialtyName"].ToString();
                _originalTaxonomyClassification = _currentView[0]["TaxonomyCodeClassification"].ToString();
            }

            // initialize the control
            this.InitDetail();

            this.Result += new TaskResultHandler(ClaimSettingsTask_Result);

            // The control must already exist (InitDetail above) before the view can be bound to
            // it.
            this.BindData();
            this.DisplayTitle();
        }


        #endregion

        /// <summary>
        /// When a reported result says failure, the cancel rollback runs; if Cancel already ran it,
        /// the _wasCancelled guard makes this call do nothing.
        /// </summary>
        private void ClaimSettingsTask_Result(object sender, ResultEventArgs args)
        {
            if (!args.ResultObject.Success)
            {
                this.Event_Cancel(this, new EventArgs());
            }
        }

        #region OnResult

        protected override void OnUnload()
        {
            // _resultRow is null unless a save was attempted, so a task cancelled straight away
            // reports failure with no row.
            var ro = new DataRowViewResultObject(_success, _resultRow);

            OnResult(ro);

            base.OnUnload();
        }

        #endregion

        #region Initializers

        private void InitDetail()
        {
            ContentControl = _claimSettingsControl = new ClaimSettingsControl(_practiceID);
            _claimSettingsControl.InsuranceCompanySelect += this.InsuranceCompanySelect;
            _claimSettingsControl.InsuranceCompanyCleared += this.InsuranceCompanyCleared;
            _claimSettingsControl.SpecialtySelect += this.SpecialtySelect;
            _claimSettingsControl.SpecialtyCleared += this.SpecialtyCleared;

            // The control's OK and Cancel buttons lead straight to Event_Save and Event_Cancel.
            _claimSettingsControl.OKButtonPressed += this.Event_Save;
            _claimSettingsControl.CancelButtonPressed += this.Event_Cancel;

        }

        #endregion

        #region Bind Data

        private void BindData()
        {
            _claimSettingsControl.RecordForEdit = _currentView;
        }

        #endregion

        #region InsuranceCompanySelect

        private void InsuranceCompanySelect(Object sender, EventArgs e)
        {
            SelectorParameters parms = new SelectorParameters(TaskName, 0);

            TaskRequest tr = new TaskRequest("Insurance Company Selector");
            tr.RequestMode = RequestMode.ModalDialog;
            tr.Parameters = parms;
            tr.ResultHandler = this.InsuranceCompanySelectResult;
            
            // The task is blocked only when the switch succeeds; InsuranceCompanySelectResult
            // clears Blocked when the modal selector returns.
            bool switchTasksResult = OnSwitchTo(tr);
            if (switchTasksResult)
            {
                Blocked = true;
                BlockReason = "Please close the Select Insurance Company window first";
                BlockTask = tr.RunningTask;
            }

        }

        #endregion

        #region InsuranceCompanyCleared

        private void InsuranceCompanyCleared(Object sender, EventArgs e)
        {
            // Clearing stores DBNull with an empty name, so in ValidateData two rows with no
            // company count as the same company.
            _claimSettingsControl.SetInsuranceCompany(DBNull.Value, "");
        }

        #endregion


        #region SpecialtySelect

        private void SpecialtySelect(Object sender, EventArgs e)
        {
            TaskRequest tr = new TaskRequest("Provider Taxonomy Selector");
            tr.ResultHandler += this.SpecialtySelectResult;
            // Unlike the insurance picker, this request uses RequestMode.Dialog and sets no block
            // on this task.
            tr.RequestMode = RequestMode.Dialog;
            
            OnSwitchTo(tr);
        }

        //Result for when he goes into specialty task
        private void SpecialtySelectResult(Object Sender, ResultEventArgs args)
        {


            // Only a successful DataRowViewResultObject changes anything. The three taxonomy
            // columns are copied as strings, so a DBNull column becomes an empty string.
            var specialtyResult = args.ResultObject as DataRowViewResultObject;
            if (specialtyResult != null && specialtyResult.Success)
            {
                _claimSettingsControl.SetTaxonomy(specialtyResult.DataRowView["TaxonomyCode"].ToString(),
                    specialtyResult.DataRowView["TaxonomySpecialtyName"].ToString(),
                    specialtyResult.DataRowView["TaxonomyCodeClassification"].ToString());
            }
        }

        #endregion


        #region SpecialtyCleared

        private void SpecialtyCleared(Object sender, EventArgs e)
        {
            _claimSettingsControl.ClearTaxonomy();
        }

        #endregion


        #region Event Save

        private void Event_Save(Object sender, EventArgs e)
        {
            List<String> errors = new List<String>();

            // _resultRow must be set before ValidateData runs, because the uniqueness check uses
            // it to skip the edited row.
            _resultRow = _currentView[0];
            errors = ValidateData();
            if (errors.Count > 0)
            {
                // All messages are shown together, one per line, and the task stays open.
                var sb = new StringBuilder();
                foreach (string error in errors)
                {
                    sb.AppendLine(error);
                }
                _claimSettingsControl.DisplayValidationMessage(sb.ToString());
                return;
            }

            if (!_editing)
            {
                // Clearing NewRec marks the added row as kept, so a later new-record task's
                // NewRec=true view finds only its own row.
                _resultRow["NewRec"] = false;
            }



            // Set before Close, because OnUnload reports this flag.
            _success = true;
            Close();
        }

        /// <summary>
        /// Gathers messages from each of the control's checks in a fixed order, and runs the
        /// uniqueness check only when all of them pass; an empty list means the row is valid.
        /// </summary>
        private List<String> ValidateData()
        {
            var errors = new List<String>();
            var npiErrors = _claimSettingsControl.ValidateNPIOverrides();
            errors.AddRange(npiErrors);
            if (!_claimSettingsControl.SSNOverrideValid)
            {
                errors.Add("You must enter an SSN in the SSN Override field in order to override this provider's standard SSN settings.");
            }
            if (!_claimSettingsControl.EINOverrideValid)
            {
                errors.Add("You must enter an EIN in the EIN Override field in order to override this provider's standard EIN settings.");
            }
            // The ZIP+4 checks run only when the override country is the US (AddressHelper.IsDomestic).
            // The two results select one of three messages: practice only, pay-to only, or both.
            if ((_claimSettingsControl.View.Table.Rows.Count > 0) &&
                (AddressHelper.IsDomestic(Convert.ToString(_claimSettingsControl.View[0]["OverridePracticeCountry"]))))
            {
                // validZip4OnPracticeOverride, on the next line, holds the PAYTO result. When both
                // checks pass, no message is added.
                bool validZip4onPracticeOverride = _claimSettingsControl.ValidateZip4("PRACTICE");
                bool validZip4OnPracticeOverride = _claimSettingsControl.ValidateZip4("PAYTO");
                if (!validZip4onPracticeOverride && validZip4OnPracticeOverride)
                {
                    errors.Add(AddressHelper.ToFourDigitExtensionError("override practice", false));
                }
                else if (!validZip4onPracticeOverride && !validZip4OnPracticeOverride)
                {
                    errors.Add(AddressHelper.ToFourDigitExtensionError("override practice and pay-to", true));
                }
                else if (validZip4onPracticeOverride && !validZip4OnPracticeOverride)
                {
                    errors.Add(AddressHelper.ToFourDigitExtensionError("pay-to", false));
                }
            }
            errors.AddRange(_claimSettingsControl.ValidatePaperClaimSettings());
            errors.AddRange(_claimSettingsControl.ValidateEDIClaimSettings());
            errors.AddRange(_claimSettingsControl.ValidateInsuranceCompanyAndLocation());
            //Don't see a need to go farther if errors already exist
            if (errors.Count == 0)
            {
                // Scans every non-deleted row of the whole table, not only the view, and skips the
                // edited row. IDs are compared as strings and DBNull becomes an empty string. For
                // example, an edited row with company 12 and no location matches another row with
                // company 12 and no location, which adds one error and stops the scan.
                foreach (DataRow row in _currentView.Table.Rows)
                {
                    if (row.RowState != DataRowState.Deleted)
                    {
                        if (row != _resultRow.Row)
                        {
                            if (row["InsuranceCompanyID"].ToString() == _resultRow["InsuranceCompanyID"].ToString()
                                || ((row["InsuranceCompanyID"] == DBNull.Value) && (_resultRow["InsuranceCompanyID"] == DBNull.Value)))
                            {
                                if (row["LocationID"].ToString() == _resultRow["LocationID"].ToString()
                                    || ((row["LocationID"] == DBNull.Value) && (_resultRow["LocationID"] == DBNull.Value)))
                                {
                                    errors.Add("Combination of Inurance Company and Service Location should be unique.");
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return errors;
        }


        #endregion


        #region Event Cancel

        /// <summary>
        /// In edit mode the control is set back to the values saved at open and the row's pending
        /// edit is undone. In new mode the added row is deleted, and because it was never accepted,
        /// this takes it out of the shared DataSet altogether.
        /// </summary>
        private void Event_Cancel(Object sender, EventArgs e)
        {
            // Due to bug whithin framework, cancelation can happen twice - this behavior is defensive patch to avoid that bug.
            if (_wasCancelled)
            {
                return;
            }
            // Set before the rollback, because once a new row is deleted the view is empty and a
            // second run would fail at _currentView[0].
            _wasCancelled = true;
            
            if (_editing)
            {
                _claimSettingsControl.SetInsuranceCompany(_originalInsuranceCompanyID, _originalInsuranceCompanyName);
                _claimSettingsControl.SetLocation(_originalLocationID, _originalLocationName);
                _claimSettingsControl.SetTaxonomy(_originalTaxonomyCode, _originalTaxonomySpecialty, _originalTaxonomyClassification);
                _currentView[0].CancelEdit();
            }
            else
                _currentView[0].Delete();

            _success = false;
            Close();
        }

        /// <summary>
        /// Blocked is cleared first, whatever the selector returned, so a cancelled selection still
        /// unblocks the task. The cast needs a non-null InsuranceCompanyId.
        /// </summary>
        protected void InsuranceCompanySelectResult(object sender, ResultEventArgs e)
        {
            this.Blocked = false;
            var result = e.ResultObject as DataRowViewResultObject;
            if (result != null && e.ResultObject.Success)
            {
                _claimSettingsControl.SetInsuranceCompany((Int32)result.DataRowView["InsuranceCompanyId"], result.DataRowView["InsuranceCompanyName"].ToString());
            }
        }
        #endregion

        #region Private Functions

        private void DisplayTitle()
        {
            // A title is set here only when a Doctor table with at least one row exists.
            if ((_data.Tables["Doctor"] != null) && (_data.Tables["Doctor"].Rows.Count > 0))
            {
                string doctorName = _data.Tables["Doctor"].Rows[0]["DisplayDoctorName"].ToString();
                string doctorID = _data.Tables["Doctor"].Rows[0]["DoctorID"].ToString();

                // A DoctorID of 0 leaves the ID in parentheses out of the title.
                if (doctorID == "0")
                {
                    this.SetTitle(string.Format("Override Claim Settings for {0}", doctorName));
                }
                else
                {
                    this.SetTitle(string.Format("Override Claim Settings for {0} ({1})", doctorName, doctorID));
                }
            }
        }

        #endregion
    }
}
