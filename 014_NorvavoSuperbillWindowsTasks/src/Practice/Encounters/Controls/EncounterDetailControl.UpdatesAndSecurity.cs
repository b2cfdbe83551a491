/*
 * Handles editing in the encounter's health information grid, writes picked patients, referrers,
 * physicians, authorizations, cases, diagnoses and procedures into the current encounter row, and
 * sets which editors are enabled from the user's permissions and the encounter's approval state.
 * The health grid handlers share one rule: the row's HealthCodeTypeID decides which columns can be
 * edited, which editor the code cell uses and which code list its lookup shows. The Update methods
 * take the current DataRowView from _encounterBM, write their fields, call EndEdit and then
 * Refresh so that bound editors show the new values. AddProcedure builds a procedure row from the
 * first encounter row and prices it through GetProcedureFee, which asks the practice broker for
 * the contract fee. EnforceSecurity computes ReadOnly, enables editors from it, and ends with
 * ApplyEncounterApprovedSettings, which narrows some of those settings for approved encounters.
 */
#region Namespaces

using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
#endregion Namespaces

    public partial class EncounterDetailControl : TemplateFormControl, Controllers.IPatientAlertDetailControl
    {
        // The health code list of the focused health info row, filtered by its code type.
        private DataView clone;
        // Set while procedure rows are written here, so the column handlers do not react.
        private bool _LockProceduresChanges;

        #region Events and Handlers

        /// <summary>
        /// Moves the tab control to its next tab.
        /// </summary>
        public void TabNext()
        {
            TabControl.TabNext();
        }

        /// <summary>
        /// Moves the tab control to its previous tab.
        /// </summary>
        public void TabPrevious()
        {
            TabControl.TabPrevious();
        }

        /// <summary>
        /// Runs after a cell editor opens. For the HealthCodeID column it swaps the lookup's source
        /// for a DataView that shows only codes of the focused row's code type, so a user cannot
        /// pick a code from another type's list.
        /// </summary>
        void HealthGridView_ShownEditor(object sender, EventArgs e)
        {
            var grid = sender as GridView;

            if(grid.FocusedColumn.FieldName == "HealthCodeID")
            {
                if (grid.ActiveEditor is LookUpEdit)
                {
                    LookUpEdit edit = (LookUpEdit)grid.ActiveEditor;
                    DataTable dt = (DataTable)edit.Properties.DataSource;
                    // Only lookups bound to a table whose name contains "Health" are filtered. A
                    // lookup bound to any other table keeps its full list.
                    if(dt.TableName.Contains("Health")) 
                    {
                        // The view is kept in the clone field and set as the editor's data source,
                        // so the filter applies only to this editor instance.
                        clone = new DataView(dt);
                        DataRow row = grid.GetDataRow(grid.FocusedRowHandle);
                        // A row of type 2 gives the filter "[HealthCodeTypeID] = 2". A row with no
                        // type gives "[HealthCodeTypeID] = -1".
                        clone.RowFilter = String.Format("[HealthCodeTypeID] = {0}", row != null && row["HealthCodeTypeID"] != null && row["HealthCodeTypeID"] != DBNull.Value ? row["HealthCodeTypeID"].ToString() : "-1");
                        edit.Properties.DataSource = clone;
                    }
                }
            }
        }

        void HealthGridView_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        /// <summary>
        /// Chooses the editor for each code cell from that row's code type. Type 4 (Diagnosis) uses
        /// the diagnosis editor and any other set type uses the general code editor. When the type
        /// is null, or the cell is in another column, the column's default editor stays.
        /// </summary>
        void HealthGridView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            DataRow row = _generalView.HealthGridView.GetDataRow(e.RowHandle);
            if(row != null)
            {
                var type = 0;
                if(e.Column == _generalView.HiCodeColumn && row["HealthCodeTypeID"] != null && row["HealthCodeTypeID"] != DBNull.Value)
                {
                    type = (int)row["HealthCodeTypeID"];
                    e.RepositoryItem = type == 4 ? _generalView.DiagnosisRepositoryItem : _generalView.CodeRepositoryItem;
                }
            }
        }

        /// <summary>
        /// A change of code type makes the row's current code meaningless. So the handler
        /// recomputes which columns are editable for the new type and then clears HealthCodeID.
        /// </summary>
        void HealthGridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if(e.Column == _generalView.HiCodeTypeColumn)
            {
                DataRow row = _generalView.HealthGridView.GetDataRow(e.RowHandle);
                if(row != null)
                {
                    HealthGridView_EnableColumns(row["HealthCodeTypeID"], null);
                    row["HealthCodeID"] = DBNull.Value;
                }
            }
        }

        /// <summary>
        /// Fixes values as they are committed instead of rejecting them. A date earlier than 1 Jan
        /// 1800 is raised to that date, and a negative amount such as -25.00 becomes 25.00. Zero
        /// and null values pass unchanged.
        /// </summary>
        void HealthGridView_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            GridColumn currentColumn = (sender as GridView).FocusedColumn;
            if(currentColumn == _generalView.HiDateFromColumn || currentColumn == _generalView.HiDateToColumn)
            {
                if(e.Value != null && e.Value != DBNull.Value)
                {
                    var date = (DateTime)e.Value;
                    var min = new DateTime(1800, 1, 1);
                    if(date < min)
                    {
                        e.Value = min;
                    }
                }
            }
            else if(currentColumn == _generalView.HiAmountColumn)
            {
                if(e.Value != null && e.Value != DBNull.Value)
                {
                    var amount = (decimal)e.Value;
                    if(amount < 0)
                    {
                        e.Value = -amount;
                    }
                }
            }
        }

        /// <summary>
        /// Editability is set on whole columns, not on cells, so it has to be recomputed from the
        /// new row's code type each time focus moves to another row.
        /// </summary>
        void HealthGridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            DataRow row = _generalView.HealthGridView.GetDataRow(e.FocusedRowHandle);
            if(row != null)
            {
                HealthGridView_EnableColumns(row["HealthCodeTypeID"], null);
            }
        }

        /// <summary>
        /// Maps a code type to its editable columns. 1 (Occurrence) and 4 (Diagnosis) allow only
        /// the code; 2 (Condition) allows the code and both dates; 3 (Occurrence Span) allows the
        /// code and the amount. A null or unlisted type allows none of them. Every column that ends
        /// up locked is then cleared in the focused row, so a row never keeps values its type does
        /// not use.
        /// </summary>
        void HealthGridView_EnableColumns(object healthCodeTypeID, object spansDates)
        {
            bool firstCol = false;
            bool secondCol = false;
            bool thirdCol = false;
            bool fourthCol = false;

            if(healthCodeTypeID != null && healthCodeTypeID != DBNull.Value)
            {
                var id = (int)healthCodeTypeID;
                switch(id)
                {
                    case 1: //Occurrence
                        firstCol = true;
                        break;
                    case 2: // Condition
                        secondCol = true;
                        thirdCol = true;
                        firstCol = true;
                        if(spansDates != null && spansDates != DBNull.Value && (bool)spansDates)
                        {
                            thirdCol = true;
                        }
                        break;
                    case 3: // Occurrence Span
                        fourthCol = true;
                        firstCol = true;
                        break;
                    case 4: // Diagnosis
                        firstCol = true;
                        break;
                }
            }

            // AllowFocus follows AllowEdit, so Tab skips locked cells.
            // HealthGridLastSelectableColumn also reads AllowEdit to find the last cell a user can
            // reach.
            _generalView.HiCodeColumn.OptionsColumn.AllowEdit = _generalView.HiCodeColumn.OptionsColumn.AllowFocus = firstCol;
            _generalView.HiDateFromColumn.OptionsColumn.AllowEdit = _generalView.HiDateFromColumn.OptionsColumn.AllowFocus = secondCol;
            _generalView.HiDateToColumn.OptionsColumn.AllowEdit = _generalView.HiDateToColumn.OptionsColumn.AllowFocus = thirdCol;
            _generalView.HiAmountColumn.OptionsColumn.AllowEdit = _generalView.HiAmountColumn.OptionsColumn.AllowFocus = fourthCol;

            // Clearing goes through SetFocusedRowCellValue, so it always acts on the focused row,
            // whichever row the type came from.
            object nullVal = DBNull.Value;
            if(!_generalView.HiCodeColumn.OptionsColumn.AllowEdit)
            {
                _generalView.HealthGridView.SetFocusedRowCellValue(_generalView.HiCodeColumn, nullVal);
            }
            if(!_generalView.HiDateFromColumn.OptionsColumn.AllowEdit)
            {
                _generalView.HealthGridView.SetFocusedRowCellValue(_generalView.HiDateFromColumn, nullVal);
            }
            if(!_generalView.HiDateToColumn.OptionsColumn.AllowEdit)
            {
                _generalView.HealthGridView.SetFocusedRowCellValue(_generalView.HiDateToColumn, nullVal);
            }
            if(!_generalView.HiAmountColumn.OptionsColumn.AllowEdit)
            {
                _generalView.HealthGridView.SetFocusedRowCellValue(_generalView.HiAmountColumn, nullVal);
            }
        }

        /// <summary>
        /// Deletes the focused row only when its handle is a real data row. Negative handles belong
        /// to the new-item row or to group rows.
        /// </summary>
        void removeLineMenuItem_Click(object sender, EventArgs e)
        {
            if(_generalView.HealthGridView.FocusedRowHandle >= 0)
            {
                _generalView.HealthGridView.DeleteRow(_generalView.HealthGridView.FocusedRowHandle);
            }
        }

        /// <summary>
        /// A forward Tab normally stays inside the grid. When focus is on the last editable column
        /// of the last row or of the new-item row, the key is passed to the layout's focus helper
        /// so focus leaves the grid for the next control, and it is marked handled so the grid does
        /// not also act on it.
        /// </summary>
        void HealthGridView_KeyDown(object sender, KeyEventArgs e)
        {
            // if shift+tab, let the grid handle it as is
            if(e.KeyCode == Keys.Tab && !e.Shift && HealthGridLastSelectableColumn())
            {
                //if we are on the last column and the last row, allow standard tab done at form level
                if(_generalView.HealthGridView.IsLastRow || _generalView.HealthGridView.FocusedRowHandle == GridControl.NewItemRowHandle)
                {
                    _generalView.LayoutControl.FocusHelper.ProcessDialogKey(Keys.Tab);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Returns true when no editable column has a higher VisibleIndex than the focused column.
        /// Hidden columns have a VisibleIndex of -1, so they never count as being to the right.
        /// </summary>
        private bool HealthGridLastSelectableColumn()
        {
            bool isLastColumn = true;
            GridColumn currFocusedColumn = _generalView.HealthGridView.FocusedColumn;

            foreach (GridColumn column in _generalView.HealthGridView.Columns)
            {
                if (column.OptionsColumn.AllowEdit && column.VisibleIndex > currFocusedColumn.VisibleIndex)
                {
                    isLastColumn = false;
                    break;
                }
            }
            return isLastColumn;
        }

        /// <summary>
        /// Each edit of the amount paid text re-evaluates which payment fields are available.
        /// </summary>
        private void General_AmountPaid_TextChanged(object sender, EventArgs e)
        {
            TogglePaymentFields();
        }

        private void HealthGridView_ValidateRow(object sender, ValidateRowEventArgs e)
        {
        }

        /// <summary>
        /// The payment label's text is parsed as the payment ID, and the event is raised only when
        /// something subscribes to ShowPayment.
        /// </summary>
        private void lblPaymentID_Click(object sender, EventArgs e)
        {
            if (ShowPayment != null)
            {
                var id = Convert.ToInt32(_generalView.lblPaymentID.Text);
                ShowPayment(this, new ShowPaymentDetailEventArgs(id));
            }
        }

        /// <summary>
        /// Raises SaveAndRebill with null event data when a handler is attached.
        /// </summary>
        private void _btnSaveAndRebill_Click(object sender, EventArgs e)
        {
            if (SaveAndRebill != null)
            {
                SaveAndRebill(this, null);
            }
        }

        /// <summary>
        /// Applies a patient picked elsewhere to the current encounter. EnsureNameAvailable runs on
        /// the patient's view before its Name column is read. If the patient has not changed, only
        /// the display name is written.
        /// </summary>
        public void UpdatePatient(DataRowView newPatient)
        {
            DataRowView row = null;

            EnsureNameAvailable(newPatient.DataView);

            // Both checks are needed before reading Current. When the binding has no rows, or no
            // position, row stays null.
            if (_encounterBM.Count > 0 && _encounterBM.Position >= 0)
            {
                row = (_encounterBM.Current as DataRowView);
            }

            if (row != null && row["PatientID"].Equals(newPatient["PatientID"]))
            {
                row["PATIENTDISPLAYNAME"] = newPatient["Name"];
                row.EndEdit();

                // Refresh pushes the edited row values out to the bound editors.
                _encounterBM.Refresh();
                return; //no need to update if we haven't changed a thing
            }

            // A different patient replaces both the patient ID and the display name.
            row["PatientID"] = newPatient["PatientID"];
            row["PATIENTDISPLAYNAME"] = newPatient["Name"];

            // Reset the authorization (for now, we do not have a
            // mechanism for doing something more intelligent)
            row["AuthorizationID"] = DBNull.Value;
            row["AuthorizationNumber"] = DBNull.Value;

            row.EndEdit();
            _encounterBM.Refresh();
        }

        /// <summary>
        /// Applies a picked referring doctor. If it is the same doctor already on the encounter,
        /// only the display name is updated; otherwise both the ID and the name are written.
        /// </summary>
        public void UpdateReferrer(DataRowView newReferrer)
        {
            DataRowView row = null;

            // because doctor view does not always have this, we need to make sure it does because
            // rendering provider display is bound to this field
            if (!newReferrer.DataView.Table.Columns.Contains("DisplayDoctorName"))
            {
                // This adds a DataTable expression column that computes the name from
                // DataHelper.DoctorNameExpression. The Contains check adds it only once per table.
                newReferrer.DataView.Table.Columns.Add("DisplayDoctorName", typeof(string), DataHelper.DoctorNameExpression);
            }

            if (_encounterBM.Count > 0 && _encounterBM.Position >= 0)
            {
                row = (_encounterBM.Current as DataRowView);
            }

            if (row != null && row["ReferringPhysicianID"].Equals(newReferrer["DoctorID"]))
            {
                row["ReferringPhysicianDisplayName"] = newReferrer["DisplayDoctorName"];
            }
            else
            {
                row["ReferringPhysicianID"] = newReferrer["DoctorID"];
                row["ReferringPhysicianDisplayName"] = newReferrer["DisplayDoctorName"];
            }

            row.EndEdit();
            _encounterBM.Refresh();
        }

        /// <summary>
        /// An ID above zero sets the referring physician, using the trimmed name. Zero or a
        /// negative ID clears it, with the ID set to DBNull and the name to an empty string; for
        /// example (0, "Smith") clears both fields.
        /// </summary>
        public void UpdateReferringPhysician(int referringPhysicianID, string referringPhysicianDisplayName)
        {
            DataRowView row = null;

            if (_encounterBM.Count > 0 && _encounterBM.Position >= 0)
            {
                row = (_encounterBM.Current as DataRowView);
            }

            if (referringPhysicianID > 0)
            {
                row["ReferringPhysicianID"] = referringPhysicianID;
                row["ReferringPhysicianDisplayName"] = referringPhysicianDisplayName.Trim();
                row.EndEdit();
            }
            else
            {
                row["ReferringPhysicianID"] = DBNull.Value;
                row["ReferringPhysicianDisplayName"] = "";
                row.EndEdit();
            }

            _encounterBM.Refresh();
        }

        /// <summary>
        /// Follows the same rule as UpdateReferringPhysician, but for the supervising provider
        /// fields: an ID above zero sets them, anything else clears them.
        /// </summary>
        public void UpdateSupervisingPhysician(int supervisingPhysicianID, string supervisingPhysicianDisplayName)
        {
            DataRowView row = null;

            if (_encounterBM.Count > 0 && _encounterBM.Position >= 0)
            {
                row = (_encounterBM.Current as DataRowView);
            }

            if (supervisingPhysicianID > 0)
            {
                row["SupervisingProviderID"] = supervisingPhysicianID;
                row["SupervisingProviderDisplayName"] = supervisingPhysicianDisplayName.Trim();
                row.EndEdit();
            }
            else
            {
                row["SupervisingProviderID"] = DBNull.Value;
                row["SupervisingProviderDisplayName"] = "";
                row.EndEdit();
            }

            _encounterBM.Refresh();
        }

        /// <summary>
        /// Clears the authorization only when a current encounter row exists. The number is set to
        /// an empty string, while UpdatePatient sets it to DBNull.
        /// </summary>
        public void ClearAuthorization()
        {
            DataRowView row = null;
            if (_encounterBM.Position >= 0)
            {
                row = (_encounterBM.Current as DataRowView);
            }
            if (row != null)
            {
                row["AuthorizationID"] = DBNull.Value;
                row["AuthorizationNumber"] = "";
                row.EndEdit();
                _encounterBM.Refresh();
            }
        }

        /// <summary>
        /// Applies a picked insurance authorization, matching on InsurancePolicyAuthorizationID.
        /// When the ID is unchanged, only the number is rewritten.
        /// </summary>
        public void UpdateAuthorization(DataRowView newAuth)
        {
            DataRowView row = null;

            if (_encounterBM.Position >= 0)
            {
                row = (_encounterBM.Current as DataRowView);
            }

            if (row != null && row["AuthorizationID"].Equals(newAuth["InsurancePolicyAuthorizationID"]))
            {
                row["AuthorizationNumber"] = newAuth["AuthorizationNumber"];
                row.EndEdit();

                _encounterBM.Refresh();
                return; //no need to update if we haven't changed a thing
            }

            row["AuthorizationID"] = newAuth["InsurancePolicyAuthorizationID"];
            row["AuthorizationNumber"] = newAuth["AuthorizationNumber"];
            row.EndEdit();

            _encounterBM.Refresh();
        }

        /// <summary>
        /// Applies a picked patient case. The case is stored in _selectedCase even when there is no
        /// current encounter row.
        /// </summary>
        public void UpdatePatientCase(DataRowView newCase)
        {
            _selectedCase = newCase;
            DataRowView row = null;

            if (_encounterBM.Position >= 0)
            {
                row = (_encounterBM.Current as DataRowView);
            }

            if (row != null)
            {
                // Only a change of case resets the authorization and clears both insurance labels.
                // Picking the same case again keeps them.
                if (!row["PatientCaseID"].Equals(newCase["PatientCaseID"]))
                {
                    //Reset the authorization (for now, we do not have a
                    //mechanism for doing something more intelligent)
                    row["PatientCaseID"] = newCase["PatientCaseID"];
                    row["AuthorizationNumber"] = "";
                    row["AuthorizationID"] = DBNull.Value;
                    _generalView.lblPrimaryInsurance.Text = "";
                    _generalView.lblSecondaryInsurance.Text = string.Empty;
                }
                // On every call, with or without a change of case, the case name is refreshed and
                // CopayExpected is reset to 0.
                row["PatientCaseName"] = newCase["Name"];
                row["CopayExpected"] = 0;
                row.EndEdit();

                // The case ID and name are copied to the general view after EndEdit, so the view
                // gets the committed values.
                _generalView.CurrentPatientCaseID = (int)row["PatientCaseID"];
                _generalView.CurrentPrimaryCaseName = (string)row["PatientCaseName"];
                _generalView.SecondaryInsuranceGroup.Visibility = LayoutVisibility.Always;

                _encounterBM.Refresh();
            }
        }

    
        /// <summary>
        /// Adds a diagnosis to the first encounter row. The message state is cleared first, so an
        /// earlier duplicate warning does not linger. SetNotNullableDefaults runs on the table
        /// before the new row is added.
        /// </summary>
        public void AddDiagnosis(DataRowView newDiagnosis)
        {
            ErrorMessage = "";
            DisplayMessage = false;
            DataHelper.SetNotNullableDefaults(DiagnosisDataSource.Table);
            DataRowView encounterRow = EncounterDataSource[0];

            if (encounterRow == null)
            {
                return;
            }

            // A duplicate is not added. Instead, ErrorMessage is filled with its code and
            // DisplayMessage is set so the caller shows it.
            if(DiagnosisExists(newDiagnosis))
            {
                ErrorMessage = string.Format(ERROR_DUPLICATE_DIAGNOSIS, newDiagnosis["DiagnosisCode"].ToString());
                DisplayMessage = true;
                return;
            }

            int encounterID = (int)encounterRow["EncounterID"];
            DataRowView row = DiagnosisDataSource.AddNew();
            row["EncounterID"] = encounterID;
            row["DiagnosisCodeDictionaryID"] = newDiagnosis["DiagnosisCodeDictionaryID"];
            row["DiagnosisCode"] = newDiagnosis["DiagnosisCode"];
            row["DiagnosisName"] = newDiagnosis["DiagnosisName"];
            row.EndEdit();

            // After the new row is committed, the diagnosis pointer view is updated with it.
            UpdateDiagnosisPointerDataView(_diagnosisPointerDV, row);
        }

        /// <summary>
        /// Returns -1 when there is no encounter or no case. GetProcedureFee treats -1 as a missing
        /// parameter and returns a fee of 0.
        /// </summary>
        private int CurrentPatientCase
        {
            get
            {
                DataRowView encounterRow = EncounterDataSource[0];
                if ((encounterRow == null) || encounterRow["PatientCaseID"] == DBNull.Value)
                {
                    return -1;
                }
                return (int)encounterRow["PatientCaseID"];
            }
        }

        /// <summary>
        /// Returns DateTime.MinValue when the service date is missing. GetProcedureFee does not
        /// check this value and passes it to the broker as it is.
        /// </summary>
        private DateTime CurrentServiceDate
        {
            get
            {
                DataRowView encounterRow = EncounterDataSource[0];
                if ((encounterRow == null) || encounterRow["ServiceDate"] == null || encounterRow["ServiceDate"] == DBNull.Value)
                {
                    return DateTime.MinValue;
                }
                return (DateTime)encounterRow["ServiceDate"];
            }
        }

        /// <summary>
        /// Returns -1 when there is no location, and GetProcedureFee then returns 0.
        /// </summary>
        private int CurrentServiceLocation
        {
            get
            {
                DataRowView encounterRow = EncounterDataSource[0];
                if ((encounterRow == null) || encounterRow["LocationID"] == null || encounterRow["LocationID"] == DBNull.Value)
                {
                    return -1;
                }
                return (int)encounterRow["LocationID"];
            }
        }

        /// <summary>
        /// Returns -1 when there is no doctor, and GetProcedureFee then returns 0.
        /// </summary>
        private int CurrentDoctor
        {
            get
            {
                DataRowView encounterRow = EncounterDataSource[0];
                if ((encounterRow == null) || encounterRow["DoctorID"] == null || encounterRow["DoctorID"] == DBNull.Value)
                {
                    return -1;
                }
                return (int)encounterRow["DoctorID"];
            }
        }

        /// <summary>
        /// Appends a procedure to the first encounter row and copies its code, name and note fields
        /// from the picked procedure. AllowNew is turned on only around AddNew and turned off again
        /// at the end.
        /// </summary>
        public void AddProcedure(DataRowView newProcedure)
        {
            _LockProceduresChanges = true;
            DataHelper.SetNotNullableDefaults(ProcedureDataSource.Table);

            DataRowView encounterRow = EncounterDataSource[0];
            if (encounterRow == null)
            {
                return;
            }

            int encounterID = (int)encounterRow["EncounterID"];

            ProcedureDataSource.AllowNew = true;
            DataRowView row = ProcedureDataSource.AddNew();
            row["EncounterID"] = encounterID;
            row["ProcedureCodeDictionaryID"] = newProcedure["ProcedureCodeDictionaryID"];
            row["ProcedureCode"] = newProcedure["ProcedureCode"];
            row["ProcedureName"] = newProcedure["ProcedureName"];
            row["EDIServiceNoteReferenceCode"] = newProcedure["EDIServiceNoteReferenceCode"];
            row["EDIServiceNote"] = newProcedure["EDIServiceNote"];
            row["TypeOfServiceCode"] = newProcedure["TypeOfServiceCode"];

            // The starting date of service is the encounter's service date, or today when that is
            // DBNull.
            if (encounterRow["SERVICEDATE"] != DBNull.Value)
            {
                row["ProcedureDateOfService"] = encounterRow["SERVICEDATE"];
            }
            else
            {
                row["ProcedureDateOfService"] = DateTime.Today;
            }

            // Count already includes the new row, so Count - 2 is the procedure added just before
            // it. For example, with two existing procedures the new row is index 2, Count is 3,
            // and the date is copied from index 1.
            if (ProcedureDataSource.Count > 1)
            {
                try
                {
                    // Picks up date of service from the NEXT LAST PROCEDURE (to get current .newbie behaviour 
                    // wherein it picks up the next to last procedure date)
                    row["ProcedureDateOfService"] = ProcedureDataSource[ProcedureDataSource.Count - 2]["ProcedureDateOfService"];
                }
                catch
                {
                    // Do nothing
                }
            }

            // The fee is looked up with an empty modifier and with the new row's
            // EncounterDiagnosisID1 as it stands at this point. The pointer loop below runs only
            // after the lookup.
            row["ServiceChargeAmount"] = GetProcedureFee(CurrentPatientCase, (DateTime)row["ProcedureDateOfService"],
                                                            CurrentServiceLocation, (int)row["ProcedureCodeDictionaryID"],
                                                            "", (int)row["EncounterDiagnosisID1"],
                                                            CurrentDoctor);

            // Copies the IDs of the first diagnoses into pointers 1 to 4 in order. With six
            // diagnoses, indexes 0 to 3 fill EncounterDiagnosisID1 to EncounterDiagnosisID4 and
            // the other two are not linked.
            for (int i = 0; i < DiagnosisDataSource.Count; i++)
            {
                // Hard-coding 4 as the maximum allowed for diagnosis pointers
                if (i >= 4) break;
                row[string.Format("EncounterDiagnosisID{0}", (i + 1).ToString())] = DiagnosisDataSource[i].Row["EncounterDiagnosisID"];
            }

            row.EndEdit();
            ProcedureDataSource.AllowNew = false;
            _LockProceduresChanges = false;
        }

        /// <summary>
        /// Returns a fee of 0 whenever it cannot price the procedure: when the case, location,
        /// procedure or doctor is -1, when the broker call fails, or when the first result row is
        /// missing or has a null StandardFee. Otherwise it returns that row's StandardFee.
        /// </summary>
        public decimal GetProcedureFee(int PatientCaseID, DateTime ServiceDate, int ServiceLocationID,
            int ProcedureCodeDictionary, string ProcedureModifier,
            int DiagnosisCodeDictionary, int DoctorID)
        {
            //If one of the required parameters is missing, just return 0);
            if ((PatientCaseID == -1) || (ServiceLocationID == -1) ||
                (ProcedureCodeDictionary == -1) || (DoctorID == -1))
            {
                return 0;
            }

            // A practice broker is taken from BrokerFactory on each call, and the wait cursor is
            // shown until the query returns.
            IPracticeBroker broker = BrokerFactory.GetPracticeBroker();

            using (new CursorScope(Cursors.WaitCursor))
            {
                QueryServiceResponse result = broker.GetContractFeesInfoForCase(ServiceDate, PatientCaseID, ServiceLocationID,
                    ProcedureCodeDictionary, ProcedureModifier, DiagnosisCodeDictionary,
                    DoctorID);

                if (!result.Success)
                {
                    return 0;
                }

                DataSet procedureFees = result.Data;
                if (procedureFees.Tables[0].Rows.Count == 0 ||
                    procedureFees.Tables[0].Rows[0]["StandardFee"] == DBNull.Value)
                {
                    return 0;
                }
                return (decimal)procedureFees.Tables[0].Rows[0]["StandardFee"];
            }
        }

        #endregion Event Handlers

        /// <summary>
        /// ReadOnly is true when ForceReadOnly is set or when the user lacks the permission for the
        /// current mode. The steps below then enable editors from ReadOnly, from the permissions
        /// object and from EncounterApproved.
        /// </summary>
        protected override void EnforceSecurity()
        {
            // Type of permissions we need to look at:
            // Edit (weight: 50)
            // Rebill (weight: 51)
            // Modify/View (weight: 52)
            ReadOnly = ForceReadOnly
 || (this.Editing
                    ? !SystemSettingsController.HasPermission(SecurityPermission.NorvavoEncounterPermissionsModifyObject) //Weight 52 is Modify for a new encounter
                    : !SystemSettingsController.HasPermission(SecurityPermission.NorvavoEncounterPermissionsEditObject)); //Weight 50 is Editing an existing encounter

            // The permissions object must exist before InitializeButtons runs and before
            // FindPatientPermission is read below.
            _permissions = new EncounterDetailPermissions(this);

            InitializeButtons();

            _generalView.PatientEdit.Enabled = (!ReadOnly) && _permissions.FindPatientPermission && !EncounterApproved;
            _generalView.AppointmentEdit.Enabled = (!ReadOnly) && _permissions.FindPatientPermission && _allowAppointments && !EncounterApproved;

            // For an approved encounter, the case selector stays enabled only when the customer
            // setting allows it and the control is not read-only.
            if (!EncounterApproved)
            {
                _generalView.CaseLookupEdit.Enabled = true;
            }
            else
            {
                if (CustomerSettingsController.EncounterApprovedCaseSelectorEnabled && !ReadOnly)
                {
                    _generalView.CaseLookupEdit.Enabled = true;
                }
                else
                {
                    _generalView.CaseLookupEdit.Enabled = false;
                }

            }

            // These two editors are first enabled as a baseline. ApplyEncounterApprovedSettings,
            // called below, may then disable them, so it has to run after these lines.
            _generalView.edtPostDate1.Enabled = true;
            _generalView.AmountPaidEdit.Enabled = true;

            // The charges grid is read-only when the control is read-only or the encounter is
            // approved.
            _generalView.encounterChargesControl.ReadOnly = this.ReadOnly || EncounterApproved;
            _generalView.encounterChargesControl.ChargesGridIsEditable = true;
            _generalView.EnableDisableCtrlNumberEdit();

            // Current may not be a DataRowView. In that case a null row is passed, and the checks
            // that depend on closing-the-books dates are skipped.
            DataRowView encounterRow = _encounterBM.Current as DataRowView;
            ApplyEncounterApprovedSettings(encounterRow);
            base.EnforceSecurity();
        }


        /// <summary>
        /// Provider and location editors are enabled only for an editable, unapproved encounter.
        /// The submit reason editors depend only on ReadOnly, and the post date editor is disabled
        /// once the encounter is approved.
        /// </summary>
        private void ApplyEncounterApprovedSettings(DataRowView encounterRow)
        {
            bool enable = (!ReadOnly) && !EncounterApproved;
            _generalView.RenderingProviderEdit.Enabled =
                _generalView.OtherProviderEdit.Enabled =
                _generalView.SchedulingProviderEdit.Enabled =
                _generalView.PTAProviderEdit.Enabled =
                _generalView.ServiceLocationEdit.Enabled =
                _generalView.OperatingProviderEdit.Enabled = enable;

            _generalView.SubmitReasonEditCMS1500.Enabled = _generalView.SubmitReasonEditUB04.Enabled = !ReadOnly;

            _generalView.edtPostDate1.Enabled = !EncounterApproved;

            // If the Encounter is approved and this user has permission to edit Payment Posting Information
            if (EncounterApproved && encounterRow != null)
            {
                // Without a payment posting date, the amount paid field is judged by PostingDate.
                // A posting date after the closing-the-books date keeps it editable, while one on
                // or before that date also needs the EditBehindCTB permission.
                if (ClosingTheBooksDate.isSet && encounterRow["PaymentPostingDate"] == DBNull.Value)
                {
                    // Only the date parts are compared, so the time of day never changes the
                    // result.
                    _generalView.AmountPaidEdit.Enabled = Convert.ToDateTime(encounterRow["PostingDate"]).Date > ClosingTheBooksDate.Date.Date ||
                        (Convert.ToDateTime(encounterRow["PostingDate"]).Date <= ClosingTheBooksDate.Date.Date &&
                                SystemSettingsController.HasPermission(SecurityPermission.NorvavoEncounterPermissionsEditBehindCTB));
                }

                // When there is a payment posting date, the same test is made with that date
                // instead of PostingDate.
                if (ClosingTheBooksDate.isSet && encounterRow["PaymentPostingDate"] != DBNull.Value)
                {
                    _generalView.AmountPaidEdit.Enabled = Convert.ToDateTime(encounterRow["PaymentPostingDate"]).Date > ClosingTheBooksDate.Date.Date ||
                        (Convert.ToDateTime(encounterRow["PaymentPostingDate"]).Date <= ClosingTheBooksDate.Date.Date &&
                                SystemSettingsController.HasPermission(SecurityPermission.NorvavoEncounterPermissionsEditBehindCTB));
                }
                // If the encounter has a claim dated behind the CTB date, I need to be able to edit balance
                // (because I need to be able to edit Patient Responsibility on the Procedures themselves)
                if (ClosingTheBooksDate.isSet && encounterRow["FirstClaimCreatedDate"] != DBNull.Value)
                {
                    // Four charge columns get one shared flag from the first claim's date. They
                    // are editable when the claim is dated after the closing-the-books date, or on
                    // or before it when the user has EditChargesBehindCTB.
                    _generalView.encounterChargesControl.ColumnApplyPaymentIsEditable =
                        _generalView.encounterChargesControl.ColumnPatientResponsibilityIsEditable =
                        _generalView.encounterChargesControl.ColumnUnitChargeIsEditable =
                        _generalView.encounterChargesControl.ColumnUnitsIsEditable = Convert.ToDateTime(encounterRow["FirstClaimCreatedDate"]).Date > ClosingTheBooksDate.Date.Date ||
                        (Convert.ToDateTime(encounterRow["FirstClaimCreatedDate"]).Date <= ClosingTheBooksDate.Date.Date &&
                                SystemSettingsController.HasPermission(SecurityPermission.NorvavoEncounterPermissionsEditChargesBehindCTB));
                }
            }
        }

        /// <summary>
        /// Sets Enabled on each control held directly by a layout item in the group. Items with no
        /// control, such as nested groups or empty space, are passed over, so controls inside
        /// nested groups are left unchanged.
        /// </summary>
        private void ToggleGroupEnabled(LayoutControlGroup group, bool enabled)
        {
            foreach (BaseLayoutItem item in group.Items)
            {
                LayoutControlItem ctrl = item as LayoutControlItem;
                if (ctrl != null && ctrl.Control != null)
                {
                    ctrl.Control.Enabled = enabled;
                }
            }
        }

        /// <summary>
        /// Exactly one notes field is editable at a time. With the medical office behavior the
        /// practice notes are editable and the admin notes are read-only; otherwise it is the other
        /// way round.
        /// </summary>
        public void HandleNotesFields()
        {
            if (BehaviorNotesFieldsMedicalOfficeBehavior)
            {
                ((RepositoryItem)_generalView.PracticeNotesEdit.Properties).ReadOnly = false;
                ((RepositoryItem)_generalView.AdminNotesEdit.Properties).ReadOnly = true;

            }
            else
            {
                ((RepositoryItem)_generalView.PracticeNotesEdit.Properties).ReadOnly = true;
                ((RepositoryItem)_generalView.AdminNotesEdit.Properties).ReadOnly = false;
            }
        }

    }
}
