/*
 * Validates and saves an encounter held in _encounterData, whose encounter table has its one row
 * at index 0 and whose procedures table holds the charge lines. The three detail-view handlers
 * (save as draft, save for review, approve) follow the same pattern: validate, normalize each
 * procedure row's EDI service note, add any newly attached documents table, run the eligibility
 * and orphan diagnosis checks, then call SaveEncounter with a target status and close the task.
 * Approve adds further gates before saving: an optional MBI format check on policies, the
 * convert-codes prompt, a zero-charge prompt, code check and workers' comp conditions. Code
 * conversion runs as a separate non-blocking task, and its result handler copies the reloaded
 * diagnosis pointers into both the controller's and the detail's datasets and rebuilds the ICD
 * summary tab.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using Norvavo.BusinessRule.Engine;
    using Norvavo.Superbill.BrokerServer.Definition;
    using Norvavo.Superbill.Windows.Tasks.Controllers;
    using Norvavo.Superbill.Windows.Tasks.Domain;
    using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement;
    using Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5;
    using Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls;
    using Norvavo.Windows.Forms;
    using Norvavo.Windows.Tasks;
    using Norvavo.Windows.UI.Controllers;
    using PublicDirectoryService;

    public partial class EncounterDetailTaskController : GenericDetailTaskController, IDisposable
    {
        #region Save and Error handlers

        /// <summary>
        /// Collects one message for each field that an eligibility check needs and that is missing
        /// or invalid; an empty list means all four passed. PatientID, PatientCaseID and
        /// RenderingProviderID must be boxed ints above zero. DBNull fails the type test, and so
        /// would a value of another numeric type such as long, because the check compares exact
        /// types.
        /// </summary>
        private void ValidateEligibilityParameters(out ArrayList errorMessages)
        {
            errorMessages = new ArrayList();
            DataRow encounter = _encounterData.Tables[_EncounterTable].Rows[0];
            object item = encounter["PatientID"];

            // The || short-circuits, so the (int) cast only runs once the value is known to be
            // exactly an int.
            if (item == null || ( typeof(int) != item.GetType() || 0 >= (int)item))
            {
                errorMessages.Add(VALIDATION_ERROR_MUST_HAVE_VALID_PATIENT);
            }

            item = encounter["PatientCaseID"];

            if (item == null || (typeof(int) != item.GetType() || 0 >= (int) item))
            {
                errorMessages.Add(VALIDATION_ERROR_MUST_HAVE_VALID_PATIENT_CASE);
            }

            item = encounter["SERVICEDATE"];

            // Only the type is checked here; any DateTime passes, whatever its range.
            if (item == null || !(item is DateTime))
            {
                errorMessages.Add(VALIDATION_ERROR_MUST_HAVE_VALID_FROM_DATE);
            }

            item = encounter["RenderingProviderID"];

            if (item == null || ( typeof(int) != item.GetType() || 0 >= (int)item))
            {
                errorMessages.Add(VALIDATION_ERROR_MUST_HAVE_VALID_RENDERING_PROVIDER);
            }
        }

        /// <summary>
        /// Adds a single message if any non-deleted procedure row has no diagnosis pointer in the
        /// set selected by the encounter's DiagnosisMapSource flag. When the flag is false that set
        /// is slots 1 to 4; when it is true, slots 5 to 8. For example, with the flag true and only
        /// EncounterDiagnosisID1 filled, slots 5 to 8 are all DBNull, so the row fails. If there is
        /// no procedures table, the list stays empty.
        /// </summary>
        private void ValidateDiagCodes(out ArrayList errorMessages)
        {
            errorMessages = new ArrayList();

            if (_encounterData.Tables.Contains(_ProceduresTable))
            {
                bool result = true;

                foreach(DataRow row in _encounterData.Tables[_ProceduresTable].Rows)
                {
                    // Deleted rows are skipped, because reading a field of a deleted DataRow
                    // throws.
                    if (row.RowState != DataRowState.Deleted)
                    {
                        // The flag comes from the single encounter row even though it is read once
                        // per procedure row. It must hold a bool, since a direct cast from DBNull
                        // throws.
                        bool diagnosisMapSource = (bool)_encounterData.Tables[_EncounterTable].Rows[0]["DiagnosisMapSource"];

                        if (diagnosisMapSource == false && row["EncounterDiagnosisID1"] == DBNull.Value
                            && row["EncounterDiagnosisID2"] == DBNull.Value
                            && row["EncounterDiagnosisID3"] == DBNull.Value
                            && row["EncounterDiagnosisID4"] == DBNull.Value)
                        {
                            result = false;
                        }
                        else if (diagnosisMapSource == true && (row["EncounterDiagnosisID5"] == DBNull.Value && row["EncounterDiagnosisID6"] == DBNull.Value
                            && row["EncounterDiagnosisID7"] == DBNull.Value
                            && row["EncounterDiagnosisID8"] == DBNull.Value))
                        {
                            result = false;
                        }
                    }
                }

                if (!result)
                {
                    errorMessages.Add(VALIDATION_ERROR_EACH_ENCOUNTERPROCEDURE_REQUIRES_DIAGNOSIS);
                }
            }
        }

        /// <summary>
        /// Opens the "Convert Codes" task for this encounter without blocking. The procedure lines
        /// are saved first unless the encounter was already saved as draft. The encounter Guid, ID,
        /// patient ID and display name go in as parameters.
        /// </summary>
        private void SwitchToCodeConvertTask()
        {
            if (!_isSavedAsDraft)
            {
                SaveEncounterProcedure();
            }

            // The Guid is read from the encounter row, so the row must already carry one; the cast
            // throws on DBNull.
            this._encounterGuid = (Guid)_encounterData.Tables[_EncounterTable].Rows[0]["EncounterGuid"];
            TaskRequest task = new TaskRequest();
            task.TaskName = "Convert Codes";
            task.RequestMode = RequestMode.NonBlockingTask;
            GeneralParameters genericParameters = new GeneralParameters();
            genericParameters.Add("EncounterID", _encounterID, true);
            genericParameters.Add("EncounterGuid", _encounterGuid, true);
            DataRow row = _encounterData.Tables[_EncounterTable].Rows[0];
            genericParameters.Add("PatientID", row["PatientID"]);
            genericParameters.Add("PatientName", row["PatientDisplayName"]);
            task.Parameters = genericParameters;

            // When the task finishes, control returns through
            // RefreshProcedurecodesandModeAfterConvertcode.
            task.ResultHandler=new TaskResultHandler(this.RefreshProcedurecodesandModeAfterConvertcode);
            base.OnSwitchTo(task);
        }

        /// <summary>
        /// Does nothing unless the conversion task reports success. On success it reloads the
        /// procedures from the broker and copies the eight diagnosis pointer columns into both the
        /// controller's and the detail's datasets. It then rebinds the charges grid, switches the
        /// ICD mode, redraws the ICD indicator, persists the diagnosis map source and finally adds,
        /// removes or rebuilds the ICD summary tab.
        /// </summary>
        public void RefreshProcedurecodesandModeAfterConvertcode(object sender, Norvavo.Windows.Tasks.ResultEventArgs e)
        {
            if(e.ResultObject.Success)
            {
                DataTable dt = new DataTable();
                dt = GetEncounterProcedure(_encounterID).Tables[_ProceduresTable];

                UpdateProcedureDataset(_encounterData, dt);
                UpdateProcedureDataset(_detail._data, dt);
                _detail._generalView.encounterChargesControl.DataSource = _detail._data.Tables[_ProceduresTable];
                // XOR with 1 flips the selected ICD mode between its two entries: 0 becomes 1 and
                // 1 becomes 0.
                _detail._generalView.ICDModeEdit.ItemIndex ^= 1;
                _detail.DisplayICDIndicator(_detail._data.Tables[_ProceduresTable]);
                this.UpdateDiagnosisMapSource();
                _detail.DisplayMessage = false;//never show the disabled warning message
                AddorRefreshICDTabSummary();
            }
        }

        /// <summary>
        /// Keeps the ICD summary tab in step with whether the encounter has dual codes. The tab is
        /// added when it is missing and needed, removed along with its disposed plugin when it is
        /// present but no longer needed, and kept with a rebuilt plugin when it is present and
        /// still needed. Both branches that touch an existing tab swallow every exception, so a
        /// failure partway through leaves ICDTabAdded unchanged.
        /// </summary>
        private void AddorRefreshICDTabSummary()
        {
            if (!_detail.ICDTabAdded && isEncounterWithDualcodes(_encounterData))
            {
                CreateICDDiagnosisSummaryHTMLPlugin();
                // ICDTabAdded is set only after AddTab returns, so later calls know there is a tab
                // strip to remove.
                _detail._ICDTabStrip = _detail.TabControl.AddTab(EncounterDetailTaskController._ICD_TAB_, _detail._ICDPanel);
                _detail.ICDTabAdded = true;
            }
            else if (_detail.ICDTabAdded && !isEncounterWithDualcodes(_encounterData))
            {
                try
                {                    
                    this.DetachPluginControl(_icdDiagnosisSummary);
                    if (_icdDiagnosisSummary != null)
                    {
                        _icdDiagnosisSummary.Dispose();
                    }
                    _detail.TabControl.RemoveTab(_detail._ICDTabStrip);
                    _detail.ICDTabAdded = false;
                }
                catch
                {
                }
            } 
            else if (_detail.ICDTabAdded && isEncounterWithDualcodes(_encounterData))
            {
                try
                {
                    this.DetachPluginControl(_icdDiagnosisSummary);
                    if (_icdDiagnosisSummary != null)
                    {
                        _icdDiagnosisSummary.Dispose();
                    }
                    // The tab strip stays in place; only the plugin is recreated, so it reflects
                    // the reloaded procedure data.
                    CreateICDDiagnosisSummaryHTMLPlugin();                    
                }
                catch
                {
                }
            }            
        }

        /// <summary>
        /// Fetches the procedures of one encounter from the encounter broker while showing a wait
        /// cursor. On an unsuccessful response it returns a new, empty DataSet with no tables, and
        /// looking up a table by name in that set yields null.
        /// </summary>
        public DataSet GetEncounterProcedure(int EncounterID)
        {
            DataSet ds = new DataSet();
            using (CursorScope wc = new CursorScope(Cursors.WaitCursor))
            {
                QueryServiceResponse response = BrokerFactory.GetEncounterBroker().GetEncounterProcedure(EncounterID);

                if (response.Success)
                {
                    ds = response.Data;
                }
            }
            return ds;
        }

        /// <summary>
        /// Copies the eight diagnosis pointer columns from dt into the target procedures table by
        /// position: row i of dt goes into row i of the target. The target must have at least as
        /// many rows, in the same order. For example, a dt with 3 rows updates target rows 0 to 2.
        /// No other columns are touched.
        /// </summary>
        public void UpdateProcedureDataset(DataSet ds, DataTable dt)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ds.Tables[_ProceduresTable].Rows[i]["EncounterDiagnosisID1"] = dt.Rows[i]["EncounterDiagnosisID1"];
                ds.Tables[_ProceduresTable].Rows[i]["EncounterDiagnosisID2"] = dt.Rows[i]["EncounterDiagnosisID2"];
                ds.Tables[_ProceduresTable].Rows[i]["EncounterDiagnosisID3"] = dt.Rows[i]["EncounterDiagnosisID3"];
                ds.Tables[_ProceduresTable].Rows[i]["EncounterDiagnosisID4"] = dt.Rows[i]["EncounterDiagnosisID4"];
                ds.Tables[_ProceduresTable].Rows[i]["EncounterDiagnosisID5"] = dt.Rows[i]["EncounterDiagnosisID5"];
                ds.Tables[_ProceduresTable].Rows[i]["EncounterDiagnosisID6"] = dt.Rows[i]["EncounterDiagnosisID6"];
                ds.Tables[_ProceduresTable].Rows[i]["EncounterDiagnosisID7"] = dt.Rows[i]["EncounterDiagnosisID7"];
                ds.Tables[_ProceduresTable].Rows[i]["EncounterDiagnosisID8"] = dt.Rows[i]["EncounterDiagnosisID8"];
            }
        }

        /// <summary>
        /// Persists the encounter table's diagnosis map source through the broker. Any exception is
        /// reported through ExceptionHandler rather than rethrown, and the finally block always
        /// restores the default cursor.
        /// </summary>
        private void UpdateDiagnosisMapSource()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                IEncounterBroker broker = BrokerFactory.GetEncounterBroker();
                broker.UpdateEncounterDiagnosisMapSource(this._encounterData.Tables[_EncounterTable]);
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
        /// Maps the row's EncounterStatusID onto EncounterStatus and saves with that status. Values
        /// 1 to 7 map to Draft through Problem; any other value maps to All. For example, a value
        /// of 3 saves as Approved, and 9 saves as All.
        /// </summary>
        private bool SaveEncounterDetail()
        {

            int encounterStatusValue = 1;

            if ((_encounterData.Tables.Contains(_EncounterTable)) && (_encounterData.Tables[_EncounterTable] != null) && (_encounterData.Tables[_EncounterTable].Rows.Count > 0))
            {
                // TryParse sets the out value to 0 when parsing fails. A DBNull status (whose
                // ToString is empty) therefore becomes 0 and maps to All. The default of 1 (Draft)
                // survives only when the table is missing or has no rows.
                int.TryParse(_encounterData.Tables[_EncounterTable].Rows[0]["EncounterStatusID"].ToString(), out encounterStatusValue);
            }

           
            EncounterStatus encounterStatus ;
            switch(encounterStatusValue)
            {
                case 1:
                    encounterStatus = EncounterStatus.Draft;
                    break;
                case 2:
                    encounterStatus = EncounterStatus.NeedsApproval;
                    break;
                case 3:
                    encounterStatus = EncounterStatus.Approved;
                    break;
                case 4:
                    encounterStatus = EncounterStatus.Billed;
                    break;
                case 5:
                    encounterStatus = EncounterStatus.Paid;
                    break;
                case 6:
                    encounterStatus = EncounterStatus.Closed;
                    break;
                case 7:
                    encounterStatus = EncounterStatus.Problem;
                    break;
                default :
                    encounterStatus = EncounterStatus.All;
                    break;
            }

            return SaveEncounterDetail(encounterStatus);
        }

        /// <summary>
        /// The shared save path for a given status. It runs these steps in order and returns false
        /// at the first one that fails: sync the detail view, validate, normalize EDI notes, apply
        /// the closing-date permission gate, add attached documents, run the optional eligibility
        /// check, check orphan diagnosis codes, then call SaveEncounter. _result becomes true only
        /// after SaveEncounter succeeds.
        /// </summary>
        private bool SaveEncounterDetail(EncounterStatus eStatus)
        {
            DataRow encounter = _encounterData.Tables[_EncounterTable].Rows [0];
            // A null or empty message from GetPostDateErrorMessage means the posting date is
            // acceptable, and only then is _detail.SaveEncounterDetail called. Otherwise
            // validation below runs on the dataset as it stands.
            if (string.IsNullOrEmpty(EncounterDetailTaskValidator.GetPostDateErrorMessage(encounter["PostingDate"])))
            {
                _detail.SaveEncounterDetail();
            }

            ArrayList errorMessages;

            if (!ValidateData(out errorMessages))
            {
                DisplayErrors(errorMessages);

                return false;
            }

            if (_encounterData.Tables.Contains(_ProceduresTable) && _encounterData.Tables[_ProceduresTable] != null && _encounterData.Tables[_ProceduresTable].Rows.Count > 0)
            {
                foreach (DataRow row in _encounterData.Tables[_ProceduresTable].Rows)
                {
                    if (row.RowState != DataRowState.Deleted)
                    {
                        // A reference code that is null, DBNull or only whitespace counts as
                        // absent, and then both the code and the note are cleared to DBNull.
                        // Otherwise the note is passed through ConversionUtil.ParseEDINote. That
                        // (string) cast needs the note to hold a string.
                        if (row["EDIServiceNoteReferenceCode"] == null || (row["EDIServiceNoteReferenceCode"]).GetType() == typeof(DBNull) || ((row["EDIServiceNoteReferenceCode"]).GetType() == typeof(string) && ((string)row["EDIServiceNoteReferenceCode"]).Trim().Length < 1))
                        {
                            row["EDIServiceNoteReferenceCode"] = DBNull.Value;
                            row["EDIServiceNote"] = DBNull.Value;
                        }
                        else
                        {
                            row["EDIServiceNote"] = ConversionUtil.ParseEDINote((string)row["EDIServiceNote"]);
                        }
                        // EndEdit commits any pending edit on the row before it is saved.
                        row.EndEdit();
                    }
                }
            }

            // When a closing-date override check is pending, the user needs both permissions and
            // must answer Yes. Without both permissions an error is shown and the save stops.
            if (_checkClosingDateOverridePermissions)
            {
                if (SystemSettingsController.HasPermission(SecurityPermission.PMEncounterFinancialUpdateAll) && SystemSettingsController.HasPermission(SecurityPermission.orgsettingMngPMOptions))
                {
                    if (DialogResult.Yes != MessageBoxHelper.ShowMessage(PROMPT_UPDATE_CLOSED_TRANSACTIONS, MessageBoxIcon.Question, MessageBoxButtons.YesNo))
                    {
                        return false;
                    }
                }
                else
                {
                    MessageBoxHelper.ShowError(PROMPT_CANNOT_UPDATE_CLOSED_TRANSACTIONS);

                    return false;
                }
            }

            // IndexOf returns -1 when the documents table is not yet in the set, so repeated saves
            // add it only once. DataTableCollection.Add throws for a table that already belongs to
            // a DataSet.
            if (_documentContainer != null && _documentContainer._NewEncounterDocumentsAttached
                && _encounterData.Tables.IndexOf(_documentContainer.DocumentsAttachedtoNewEncounter) < 0)
            {
                _encounterData.Tables.Add(_documentContainer.DocumentsAttachedtoNewEncounter);
            }

            // In this shared path eligibility is checked only when _isDraftAutomaticEligibility is
            // set; the review and approve handlers always check it.
            if (_isDraftAutomaticEligibility)
            {
                if (! AutomaticEligiblityCheck()) 
                {
                    return false;  
                }
            }

            // This path and save-for-review pass false here; approve passes true.
            if(!ValidateOrphanDxCodes(false))
            {
                return false;
            }

            if(!SaveEncounter(_encounterData, ref _encounterID, eStatus))
            {
                return false;
            }

            _result = true;

            return true;
        }

        /// <summary>
        /// Saves the encounter as Draft. While the detail view is editing, UpdateEncounterToDraft
        /// is subscribed to OnUpdateEncounter for the duration of the save. The finally block
        /// always unsubscribes, and removing a handler that was never added does nothing. A failed
        /// save returns and leaves the task open.
        /// </summary>
        private void Detail_SaveAsDraft(object sender ,EventArgs e)
        {

            if (_detail.Editing) 
            {
                OnUpdateEncounter += UpdateEncounterToDraft;
            }

            try
            {
                // This flag is set before every draft save, so the shared save path runs the
                // eligibility check, and nothing here resets it.
                _isDraftAutomaticEligibility = true;
                if (_editing) // Update an existing draft.
                {
                    if (!SaveEncounterDetail(EncounterStatus.Draft))
                    {
                        return;
                    }
                }
                else
                {

                    if (!SaveEncounterDetail(EncounterStatus.Draft))
                    {
                        return;
                    }

                    // For a new encounter awaiting code conversion, the task stays open instead of
                    // closing: the detail switches to editing and the data is refreshed.
                    // _isSavedAsDraft then makes SwitchToCodeConvertTask skip
                    // SaveEncounterProcedure.
                    if (_isNewEncounterConvertCodes)
                    {
                        _isSavedAsDraft = true;
                        _detail.Editing = true;
                        this.UpdateEncounterData();
                    }
                }

                // The closing message is switched off only after a successful save, just before
                // the task closes.
                if (this.ClosingMessage != null)
                {
                    this.ClosingMessage.ShowMessage = false;
                }

                // A new encounter starts a fresh encounter task before this one closes, except in
                // the code conversion case, which returns without closing.
                if (!_editing)
                {
                    if (!_isNewEncounterConvertCodes)
                        StartNewEncounterDetailTask();
                    else
                        return;
                }

                base.Close();
            }
            finally
            {
                OnUpdateEncounter -= UpdateEncounterToDraft;
            }
        }

        /// <summary>
        /// Saves the encounter as NeedsApproval. Unlike the shared status path, it does not sync
        /// the detail view and has no closing-date permission gate, and it always runs the
        /// eligibility check. After a successful save it raises the update event, starts a fresh
        /// encounter task for a new encounter, and closes.
        /// </summary>
        private void Detail_SaveForReview(object sender, EventArgs e)
        {
            ArrayList errorMessages;

            if (!ValidateData(out errorMessages))
            {
                DisplayErrors(errorMessages);

                return;
            }
           
            if (_encounterData.Tables.Contains(_ProceduresTable) && _encounterData.Tables[_ProceduresTable] != null && _encounterData.Tables[_ProceduresTable].Rows.Count > 0)
            {
                foreach (DataRow row in _encounterData.Tables[_ProceduresTable].Rows)
                {
                    if (row.RowState != DataRowState.Deleted)
                    {
                        if (row["EDIServiceNoteReferenceCode"] == null || (row["EDIServiceNoteReferenceCode"]).GetType() == typeof(DBNull) || ((row["EDIServiceNoteReferenceCode"]).GetType() == typeof(string) && ((string)row["EDIServiceNoteReferenceCode"]).Trim().Length < 1))
                        {
                            row["EDIServiceNoteReferenceCode"] = DBNull.Value;
                            row["EDIServiceNote"] = DBNull.Value;
                        }
                        else
                        {
                            row["EDIServiceNote"] = ConversionUtil.ParseEDINote((string)row["EDIServiceNote"]);
                        }
                        row.EndEdit();
                    }
                }
            }
           
            if (_documentContainer != null && _documentContainer._NewEncounterDocumentsAttached
                && _encounterData.Tables.IndexOf(_documentContainer.DocumentsAttachedtoNewEncounter) < 0)
            {
                _encounterData.Tables.Add(_documentContainer.DocumentsAttachedtoNewEncounter);
            }

            if (! AutomaticEligiblityCheck()) 
            {
                 return;    
            }
            
            if(!ValidateOrphanDxCodes(false))
            {
                return;
            }


            if(!SaveEncounter(_encounterData, ref _encounterID, EncounterStatus.NeedsApproval))
            {
                return;
            }

            _result = true;

            // The update event is raised only after _result is set and before the task closes.
            UpdateEncounterEvent();

            if (!_editing)
            {
                StartNewEncounterDetailTask();
            }

            if (this.ClosingMessage != null)
            {
                this.ClosingMessage.ShowMessage = false;
            }

            base.Close();
        }

        /// <summary>
        /// Approves and saves the encounter as Approved. Its gates run in this order: validation
        /// (with the extra flag), MBI format, convert codes or dataset sync, zero charges, orphan
        /// diagnosis codes, code check, workers' comp, EDI notes, documents, eligibility, save. Any
        /// gate can return early. Any exception is wrapped in an ApplicationException with a
        /// generic message and handled, and the cursor is always reset.
        /// </summary>
        private void Detail_Approve(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                ArrayList errorMessages = new ArrayList();

                if (!ValidateData(out errorMessages, true))
                {
                    DisplayErrors(errorMessages);

                    return;
                }

                DataRow encounter = _encounterData.Tables[_EncounterTable].Rows[0];
                // Runs only when this practice's feature flag is on. It checks each policy of the
                // patient case whose program code is MA or MB, that has not ended before today,
                // and that is active, and asks whether its number fails the MBI format. No stops
                // the approval, Yes stops checking the remaining policies and continues, and any
                // other result moves on to the next policy.
                if (CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.pm-encounter-mbi-format-validation"))
                {
                    IPatientBroker patientBroker = BrokerFactory.GetPatientBroker();
                    QueryServiceResponse response = patientBroker.GetInsurancePoliciesByPatientCase(Convert.ToInt32(encounter["PatientCaseId"]));
                    if (response.Success)
                    {
                        foreach (DataRow dr in response.Data.Tables[0].Rows)
                        {
                            if (dr["InsuranceProgramCode"].ToString().Trim().Equals("MA") || dr["InsuranceProgramCode"].ToString().Trim().Equals("MB"))
                            {
                                // A null end date counts as open-ended, so that policy is checked.
                                // A date before today skips the policy.
                                if (!dr.IsNull("PolicyEndDate"))
                                {
                                    if (Convert.ToDateTime(dr["PolicyEndDate"]).Date < DateTime.Today)
                                    {
                                        continue;
                                    }
                                }
                                if (Convert.ToBoolean(dr["Active"]) && !ValidateMBIFormat(dr["PolicyNumber"].ToString()))
                                {
                                    var dialogResult = MessageBox.Show(VALIDATION_ERROR_POLICYNUMBER_MBI_FORMAT, "Rejection Warning - Policy Number MBI Format",
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button3, 0, "https://www.cms.gov/Medicare/New-Medicare-Card/Understanding-the-MBI-with-Format.pdf");
                                    if (dialogResult == DialogResult.No)
                                        return;
                                    else if(dialogResult==DialogResult.Yes)
                                        break;
                                }
                            }
                        }
                    }
                }
                
                bool hasZeroServiceChargeAmounts = false;

                // The convert-codes dialog appears only when the encounter is not in hybrid mode,
                // ClaimType is not 1, the popup is enabled and the encounter is not self-pay.
                // Every other combination calls _detail.UpdateDataSet instead. ShowConvertCodes
                // can cancel the approval.
                if(!_detail.IsHybridMode)
                {
                    if (_detail.ClaimType != 1)
                    {
                        if (_detail.ShowConvertCodePopupDialog == true && _detail.IsSelfPay == false)
                        {
                            bool cancelApproval = false;
                            ShowConvertCodes(out cancelApproval, sender, e);

                            if (cancelApproval == true)
                            {
                                return;
                            }
                        }
                        else
                        {
                            _detail.UpdateDataSet();
                        }
                    }
                    else
                    {
                        _detail.UpdateDataSet();
                    }
                }
                else
                {
                    _detail.UpdateDataSet();
                }

                if (_encounterData.Tables.Contains(_ProceduresTable) && _encounterData.Tables[_ProceduresTable] != null && _encounterData.Tables[_ProceduresTable].Rows.Count > 0)
                {
                    hasZeroServiceChargeAmounts = false;

                    foreach (DataRow row in _encounterData.Tables[_ProceduresTable].Rows)
                    {
                        // Detached rows are skipped as well as deleted ones. A DBNull or zero
                        // charge on any remaining row sets the flag, and one prompt then covers
                        // the whole encounter. For example, charges of 50 and 0 set the flag and
                        // trigger the prompt.
                        if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                        {
                            object x = row["ServiceChargeAmount"];

                            if (x == DBNull.Value || Convert.ToDouble(row["ServiceChargeAmount"]) == 0)
                            {
                                hasZeroServiceChargeAmounts = true;
                            }
                        }
                    }

                    if (hasZeroServiceChargeAmounts)
                    {
                        if (DialogResult.Yes != MessageBox.Show(PROMPT_APPROVE_ZERO_SERVICECHARGE_ENCOUNTER, Form.ActiveForm == null ? AppearanceManager.Strings["application.name"] : Form.ActiveForm.Text, MessageBoxButtons.YesNo))
                        {
                            return;
                        }
                    }
                }

                if(!ValidateOrphanDxCodes(true))
                {
                    return;
                }

                CodeCheckErrorDiagnosis ccErrorDiagnosis = new CodeCheckErrorDiagnosis();

                // A failed code check that returned messages shows them in
                // ClaimScrubResultsDialog. No or OK stops the approval. Yes records the bypass
                // through TrackBypassingCodeCheckErrors and continues. Any other result continues
                // without recording anything.
                if (PerformCheckCodeOnApproval())
                {
                    if (!PerformCodeCheck(out errorMessages))
                    {
                        if (errorMessages.Count > 0)
                        {
                            bool isGalvatronDown = false; 
                            // This stays false unless the feature flag is on; only then are the
                            // messages inspected.
                            if (CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-code-check-galvatron"))
                            {
                                isGalvatronDown = isCodeCheckGalvatronServiceDown(errorMessages);
                            }

                            DialogResult dr = new ClaimScrubResultsDialog(errorMessages, "a user", _detail._generalView.AdminNotesEdit, isGalvatronDown) { StartPosition = FormStartPosition.CenterParent }.ShowDialog(Form.ActiveForm);

                            if (dr == DialogResult.No || dr == DialogResult.OK)
                            {
                                return;
                            }
                            else if (dr == DialogResult.Yes)
                            {
                                ccErrorDiagnosis.ErrorMessage = errorMessages;
                                ccErrorDiagnosis.PracticeId = _practiceID;
                                ccErrorDiagnosis.CustomerId = SystemSettingsController.CustomerId;
                                ccErrorDiagnosis.UserId = SystemSettingsController.UserId;
                                ccErrorDiagnosis.Time = DateTime.Now;
                                ccErrorDiagnosis.IsKMBCustomer = CustomerSettingsController.IsKMBCustomer;

                                IEncounterBroker encounterBroker = BrokerFactory.GetEncounterBroker();
                                encounterBroker.TrackBypassingCodeCheckErrors(ccErrorDiagnosis);
                            }
                        }
                        else
                        {
                            // The code check could not run; its error is shown, and the approval stops.
                            return;
                        }
                    }
                }

                // Both workers' comp flags must be on for this check to run. If the conditions
                // fail, the approval continues only when the user answers Yes.
                if (EncountersArea.WorkersCompFeatureEnabled && EncountersArea.WorkersCompEnhancements)
                {
                    if (!ValidateWorkercompInsuranceCaseConditions())
                    {
                        if (DialogResult.Yes != MessageBox.Show(VALIDATION_ERROR_WORKERCOMPS_INSURENCECASE_CONDITION, Form.ActiveForm == null ? AppearanceManager.Strings["application.name"] : Form.ActiveForm.Text, MessageBoxButtons.YesNo))
                        {
                            return;
                        }
                    }
                }

                // The EDI note rule matches the other save paths. It runs after every prompt, so a
                // cancelled approval leaves the procedure rows untouched.
                if (_encounterData.Tables.Contains(_ProceduresTable) && _encounterData.Tables[_ProceduresTable] != null && _encounterData.Tables[_ProceduresTable].Rows.Count > 0)
                {
                    foreach (DataRow row in _encounterData.Tables[_ProceduresTable].Rows)
                    {
                        if (row.RowState != DataRowState.Deleted)
                        {
                            if (row["EDIServiceNoteReferenceCode"] == null || (row["EDIServiceNoteReferenceCode"]).GetType() == typeof(DBNull) || ((row["EDIServiceNoteReferenceCode"]).GetType() == typeof(string) && ((string)row["EDIServiceNoteReferenceCode"]).Trim().Length < 1))
                            {
                                row["EDIServiceNoteReferenceCode"] = DBNull.Value;
                                row["EDIServiceNote"] = DBNull.Value;
                            }
                            else
                            {
                                row["EDIServiceNote"] = ConversionUtil.ParseEDINote((string)row["EDIServiceNote"]);
                            }
                            row.EndEdit();
                        }
                    }
                }
                
                if (_documentContainer != null && _documentContainer._NewEncounterDocumentsAttached
                    && _encounterData.Tables.IndexOf(_documentContainer.DocumentsAttachedtoNewEncounter) < 0)
                {
                    _encounterData.Tables.Add(_documentContainer.DocumentsAttachedtoNewEncounter);
                }

                if(!AutomaticEligiblityCheck()) 
                {
                    return;    
                }

                if (!SaveEncounter(_encounterData, ref _encounterID, EncounterStatus.Approved))
                {
                    return;
                }

                _result = true;
                
                UpdateEncounterEvent();

                if (!_editing)
                {
                    StartNewEncounterDetailTask();
                }

                if (this.ClosingMessage != null)
                {
                    this.ClosingMessage.ShowMessage = false;
                }

                base.Close();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(new ApplicationException("Something went wrong with the system. Please try again", ex));
            }
            finally
            {
                Cursor.Current = Cursors.Default; 
            }
        }

        /// <summary>
        /// Returns true only when the list is non-empty and its first message, lowercased, equals
        /// the fixed lowercase text, so the service message's casing does not matter. Messages
        /// after the first are ignored.
        /// </summary>
        private bool isCodeCheckGalvatronServiceDown(ArrayList errorMessages)
        {
            if (errorMessages.Count > 0 && errorMessages[0].ToString().ToLower() == "code check service not available.")
            {
                return true;
            }
            else { return false; }
        }
        #endregion
		
        #region MBIFormatValidation
        /// <summary>
        /// Checks a policy number's format position by position after trimming it and removing
        /// spaces and hyphens. It must then be exactly 11 characters, so an empty string fails.
        /// Position 0 must be a digit from 1 to 9, and positions 3, 6, 9 and 10 any digit.
        /// Positions 1, 4, 7 and 8 must be letters, and positions 2 and 5 letters or digits. No
        /// letter in any of those six positions may be S, L, O, I, B or Z. For example,
        /// "2AC3-DE4-FG56" becomes "2AC3DE4FG56" and passes, while "0AC3DE4FG56" fails at position
        /// 0.
        /// </summary>
        private bool ValidateMBIFormat(string policyNumber)
        {
            string trimmedPolicyNumber = policyNumber.Trim();
            trimmedPolicyNumber = trimmedPolicyNumber.Replace(" ", string.Empty);
            trimmedPolicyNumber = trimmedPolicyNumber.Replace("-", string.Empty);
            List<bool> mbiValidationResults = new List<bool>();
            char[] policyNumberAlphaNumericCharacters = trimmedPolicyNumber.ToCharArray();
            if(policyNumberAlphaNumericCharacters.Length != 11)
            {
                return false;
            }
            string pattern1 = "^[0-9]$";
            string lettersPattern = "^[A-Z]+$";
            // A negated character class: for the single character tested, it matches whenever the
            // character is not one of the six listed letters, so digits pass. With IgnoreCase,
            // lowercase forms of those letters are rejected too.
            string pattern5 = "[^SLOIBZ]+$";
            string alphaNumericMBIPattern = "^[A-Z0-9]+$";

            // With RegexOptions.IgnoreCase on the letter checks, lowercase letters are accepted at
            // the letter positions.
            mbiValidationResults.Add(Regex.IsMatch(policyNumberAlphaNumericCharacters[0].ToString(), "^[1-9]$"));
            mbiValidationResults.Add(Regex.IsMatch(policyNumberAlphaNumericCharacters[3].ToString(), pattern1));
            mbiValidationResults.Add(Regex.IsMatch(policyNumberAlphaNumericCharacters[6].ToString(), pattern1));
            mbiValidationResults.Add(Regex.IsMatch(policyNumberAlphaNumericCharacters[9].ToString(), pattern1));
            mbiValidationResults.Add(Regex.IsMatch(policyNumberAlphaNumericCharacters[10].ToString(), pattern1));

            mbiValidationResults.Add(Regex.IsMatch(policyNumberAlphaNumericCharacters[1].ToString(), lettersPattern, RegexOptions.IgnoreCase) && Regex.IsMatch(policyNumberAlphaNumericCharacters[1].ToString(), pattern5, RegexOptions.IgnoreCase));
            mbiValidationResults.Add(Regex.IsMatch(policyNumberAlphaNumericCharacters[4].ToString(), lettersPattern, RegexOptions.IgnoreCase) && Regex.IsMatch(policyNumberAlphaNumericCharacters[4].ToString(), pattern5, RegexOptions.IgnoreCase));
            mbiValidationResults.Add(Regex.IsMatch(policyNumberAlphaNumericCharacters[7].ToString(), lettersPattern, RegexOptions.IgnoreCase) && Regex.IsMatch(policyNumberAlphaNumericCharacters[7].ToString(), pattern5, RegexOptions.IgnoreCase));
            mbiValidationResults.Add(Regex.IsMatch(policyNumberAlphaNumericCharacters[8].ToString(), lettersPattern, RegexOptions.IgnoreCase) && Regex.IsMatch(policyNumberAlphaNumericCharacters[8].ToString(), pattern5, RegexOptions.IgnoreCase));

            mbiValidationResults.Add(Regex.IsMatch(policyNumberAlphaNumericCharacters[2].ToString(), alphaNumericMBIPattern, RegexOptions.IgnoreCase) && Regex.IsMatch(policyNumberAlphaNumericCharacters[2].ToString(), pattern5, RegexOptions.IgnoreCase));
            mbiValidationResults.Add(Regex.IsMatch(policyNumberAlphaNumericCharacters[5].ToString(), alphaNumericMBIPattern, RegexOptions.IgnoreCase) && Regex.IsMatch(policyNumberAlphaNumericCharacters[5].ToString(), pattern5, RegexOptions.IgnoreCase));

            // All 11 checks are computed before this line; a single false in the list makes the
            // number invalid.
            return !mbiValidationResults.Contains(false);
        }
        #endregion
    }
}
