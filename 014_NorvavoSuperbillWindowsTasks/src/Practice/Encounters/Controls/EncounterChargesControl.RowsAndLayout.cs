/*
 * Turns a macro (a table of preset charge rows) into real charge rows, fills procedure defaults,
 * splits payment and patient responsibility across rows, handles grid keyboard shortcuts, and
 * saves or restores the grid column layout. ExplodeMacro deletes one grid row and adds one row per
 * macro row to the bound DataTable. CopyRowData fills each new row, OnFeeRequest prices it, and
 * the remaining payment and patient responsibility are handed out row by row. The field
 * ResidualPatientResp is the running pool of patient responsibility, and _icdMode chooses whether
 * diagnoses live in columns 1–4 ("ICD-9") or 5–8. IsHybridMode and ClaimTypeID choose both the
 * default column set and which stored layout preference is read or written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinSchedule;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using System.Linq;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public partial class EncounterChargesControl
        : DevExpress.XtraEditors.XtraUserControl
    {
        #region Handlers

        /// <summary>
        /// ExplodeMacro
        /// </summary>
        /// <param name="GridRow"></param>
        /// <param name="Macro"></param>
        private void ExplodeMacro(int GridRow, DataTable Macro)
        {
            // Computed before the placeholder row is deleted. -1 matches no row index, so every
            // current row, the one about to be replaced included, is subtracted from the patient
            // responsibility pool.
            ResidualPatientResp = GetResidualCopayAmount(-1);

            // These receive OnFeeRequest's out values and live outside the loop. A macro row whose
            // procedure id does not parse therefore keeps the contract values left by the previous
            // macro row.
            int contractId = -1;
            int contractType = 0;
            decimal percentage = new decimal(0);
            int feeScheduleWorkflowType = 0;

            // An empty macro leaves the grid row in place. ResidualPatientResp has already been
            // recomputed by this point.
            if (Macro.Rows.Count == 0)
            {
                return;
            }

            // New rows go straight into the bound table rather than through the view, and the grid
            // shows them through data binding.
            DataTable mainDataTable = this.DataSource as DataTable;
            // Read before DeleteRow below, because the diagnoses and dates on this row must be
            // copied onto every exploded row.
            DataRow parentRow = _gridView.GetDataRow(GridRow);

            object icd9CodeDictionaryId1;
            object icd9CodeDictionaryId2;
            object icd9CodeDictionaryId3;
            object icd9CodeDictionaryId4;

            // The four locals hold diagnosis ids 1–4 in ICD-9 mode and 5–8 otherwise, whatever
            // their names say. The loop writes them back to the same set of columns.
            if (_icdMode == "ICD-9")
            {
                // detect diag
                icd9CodeDictionaryId1 = parentRow["EncounterDiagnosisID1"];
                icd9CodeDictionaryId2 = parentRow["EncounterDiagnosisID2"];
                icd9CodeDictionaryId3 = parentRow["EncounterDiagnosisID3"];
                icd9CodeDictionaryId4 = parentRow["EncounterDiagnosisID4"];
            }
            else
            {
                icd9CodeDictionaryId1 = parentRow["EncounterDiagnosisID5"];
                icd9CodeDictionaryId2 = parentRow["EncounterDiagnosisID6"];
                icd9CodeDictionaryId3 = parentRow["EncounterDiagnosisID7"];
                icd9CodeDictionaryId4 = parentRow["EncounterDiagnosisID8"];
            }

            // Both dates are captured so that each exploded row inherits the replaced row's
            // service period.
            object procedureDateOfService = parentRow["ProcedureDateOfService"];
            object serviceEndDate = parentRow["ServiceEndDate"];

            parentRow = null;
            // The row is gone after this call, which is why every value needed later was read into
            // locals first.
            _gridView.DeleteRow(GridRow);

            // apply payment
            decimal defPay = new decimal(0);
            // RowCount is read after the deletion. The encounter's ApplyPaymentAmount is handed
            // out across the new rows only when the grid holds at most one row at this point;
            // otherwise each new row gets a payment of zero.
            if (_gridView.RowCount <= 1)
            {
                defPay = ApplyPaymentAmount;
            }

            for (int i = 0; i < Macro.Rows.Count; i++)
            {
                DataRow macroDataRow = Macro.Rows[i];

                // NewRow only creates a row with the table's schema. The row joins the table at
                // Rows.Add at the end of the loop, so its values are complete before the grid sees
                // it.
                DataRow dr = mainDataTable.NewRow();

                dr["EncounterID"] = _encounterID;
                dr["ProcedureDateOfService"] = procedureDateOfService;
                dr["ServiceEndDate"] = serviceEndDate;
                dr["RevenueCodeID"] = macroDataRow["RevenueCodeID"];

                // These parent diagnoses are only a fallback. CopyRowData overwrites all eight
                // diagnosis columns when the macro row carries any diagnosis of its own.
                if (_icdMode == "ICD-9")
                {
                    // add diag
                    dr["EncounterDiagnosisID1"] = icd9CodeDictionaryId1;
                    dr["EncounterDiagnosisID2"] = icd9CodeDictionaryId2;
                    dr["EncounterDiagnosisID3"] = icd9CodeDictionaryId3;
                    dr["EncounterDiagnosisID4"] = icd9CodeDictionaryId4;
                }
                else
                {
                    dr["EncounterDiagnosisID5"] = icd9CodeDictionaryId1;
                    dr["EncounterDiagnosisID6"] = icd9CodeDictionaryId2;
                    dr["EncounterDiagnosisID7"] = icd9CodeDictionaryId3;
                    dr["EncounterDiagnosisID8"] = icd9CodeDictionaryId4;
                }


                // Copies procedure, modifiers, units, notes, type of service and (when the NDC
                // feature setting is on) NDC data from the macro row, and starts description
                // lookup.
                CopyRowData(macroDataRow, dr);

                DateTime dateOfService;
                // A DBNull date turns into an empty string and fails to parse, as does any
                // unparseable text. Either case prices the row as of the current time.
                if (!DateTime.TryParse(dr["ProcedureDateOfService"].ToString(), out dateOfService))
                {
                    dateOfService = DateTime.Now;
                }

                int codeDictionaryId;
                decimal totalCharge = 0;

                // Pricing happens only when the procedure id parses as an int. Otherwise
                // ServiceChargeAmount keeps its default and totalCharge stays 0, so this row takes
                // no payment.
                if (Int32.TryParse(dr["ProcedureCodeDictionaryID"].ToString(), out codeDictionaryId))
                {
                    // The diagnosis sent for pricing is always the macro's column 1, even in
                    // non-ICD-9 mode where the row's diagnoses come from columns 5–8.
                    object icd9CodeDictionaryId = macroDataRow["DiagnosisCodeDictionaryID1"];
                    decimal feeRequestForMacro = OnFeeRequest(dateOfService, codeDictionaryId, dr["ProcedureModifier1"].ToString(), icd9CodeDictionaryId, out contractId, out contractType, out percentage, out feeScheduleWorkflowType);
                    dr["ServiceChargeAmount"] = feeRequestForMacro;

                    // To apply payment
                    if (dr["ServiceUnitCount"] != DBNull.Value && !string.IsNullOrEmpty(dr["ServiceUnitCount"].ToString()))
                    {
                        // The unboxing cast needs the column to hold a decimal. Example: a fee of
                        // 50 and 2 units give a totalCharge of 100.
                        totalCharge = feeRequestForMacro * (decimal)dr["ServiceUnitCount"];
                    }
                }

                // To apply the contractID
                if (contractId > 0)
                {
                    dr["ContractID"] = contractId;
                }
                else
                {
                    dr["ContractID"] = DBNull.Value;
                }

                decimal applyPay = new decimal(0);
                // Each row takes the smaller of its charge and the payment still left. Example:
                // defPay 120 and charges of 100 then 80 give payments of 100 and 20. A third row
                // gets 0.
                if (totalCharge > new decimal(0) && defPay > new decimal(0))
                {
                    applyPay = totalCharge < defPay ? totalCharge : defPay;
                    defPay -= applyPay;
                }
                dr["ApplyPayment"] = applyPay;

                // Exploded rows always start with no anesthesia time.
                dr["AnesthesiaTime"] = 0;

                // When a payment was applied, patient responsibility follows the payment, capped
                // by the pool. Example: pool 30 and payment 100 take the second branch, giving
                // PatientResp 30 and an empty pool.
                if (applyPay > new decimal(0) && applyPay <= ResidualPatientResp)
                {
                    dr["PatientResp"] = applyPay;
                    ResidualPatientResp = ResidualPatientResp - applyPay;
                }
                else if (applyPay > new decimal(0) && applyPay > ResidualPatientResp)
                {
                    dr["PatientResp"] = ResidualPatientResp;
                    ResidualPatientResp = new decimal(0);
                }
                else if (totalCharge < ResidualPatientResp)
                {
                    dr["PatientResp"] = totalCharge;
                    ResidualPatientResp = ResidualPatientResp - totalCharge;
                }
                else if (totalCharge >= ResidualPatientResp)
                {
                    dr["PatientResp"] = ResidualPatientResp;
                    ResidualPatientResp = new decimal(0);
                }
                else
                {
                    dr["PatientResp"] = 0;
                }


                // Adding the row to the bound table is what makes it appear in the grid and count
                // in later RowCount-based totals.
                mainDataTable.Rows.Add(dr);
            }
        }



        /// <summary>
        /// GetResidualCopayAmount
        /// </summary>
        /// <param name="excludeRow"></param>
        /// <returns></returns>
        private decimal GetResidualCopayAmount(int excludeRow)
        {
            // Starts from the encounter's PatientResponsibilityAmount and subtracts each row's
            // patient responsibility in row-handle order 0..RowCount-1. excludeRow is skipped so a
            // row being edited can be left out.
            decimal resp = PatientResponsibilityAmount;
            for (int i = 0; i < _gridView.RowCount; i++)
            {
                if (i != excludeRow && _gridView.GetRowCellValue(i, colPatientResponsibility) != DBNull.Value)
                {
                    decimal temp = Convert.ToDecimal(_gridView.GetRowCellValue(i, colPatientResponsibility));

                    // The result never goes negative. As soon as a row would use up the rest, 0 is
                    // returned. Example: 50 with rows of 20 and 30 gives 30 after the first row,
                    // then 30-30 is not above 0, so 0 is returned.
                    if (resp - temp > 0)
                    {
                        resp -= temp;
                    }
                    else
                    {
                        return new decimal(0);
                    }
                }
            }

            return resp;
        }

        /// <summary>
        /// GetProcedurePaymentAmounts
        /// </summary>
        /// <param name="excludeRow"></param>
        /// <returns></returns>
        private decimal GetProcedurePaymentAmounts(int excludeRow)
        {
            // A plain sum of ApplyPayment over every row but excludeRow. Empty cells are skipped,
            // and unlike GetResidualCopayAmount there is no clamping.
            decimal resp = 0;
            for (int i = 0; i < _gridView.RowCount; i++)
            {
                if (i != excludeRow && _gridView.GetRowCellValue(i, colApplyPayment) != DBNull.Value)
                {
                    decimal temp = Convert.ToDecimal(_gridView.GetRowCellValue(i, colApplyPayment));
                    resp += temp;
                }
            }

            return resp;
        }

        /// <summary>
        /// SetDefaultProcedureData
        /// </summary>
        /// <param name="GridRow"></param>
        /// <param name="ProcedureID"></param>
        private void SetDefaultProcedureData(int GridRow, int ProcedureID)
        {
            // Fills the type of service, units, revenue code and NDC data of one grid row from the
            // procedure lookup. Each field is set only when the lookup found a row and that field
            // is not DBNull; otherwise the row keeps its value.
            DataRow currentRow = _gridView.GetDataRow(GridRow);

            // ProcedureID is an int, so the filter is a numeric equality. Only the first match is
            // used.
            DataRow[] r = _procedureLookupDataSource.Select(String.
                Format("ProcedureCodeDictionaryID={0}", ProcedureID));

            if (r.Length > 0 &&
            r[0]["TypeOfServiceCode"] != System.DBNull.Value)
            {
                currentRow["TypeOfServiceCode"] = System.Convert.ToString(r[0]["TypeOfServiceCode"]);
            }


            if (r.Length > 0 &&
                        r[0]["DefaultUnits"] != System.DBNull.Value)
            {
                currentRow["ServiceUnitCount"] = System.Convert.ToDecimal(r[0]["DefaultUnits"]);
            }

            // The procedure's own default revenue code wins. Failing that, the control-wide
            // DefaultRevenueCodeID is used if positive; if neither applies, the row keeps its
            // revenue code.
            if (r.Length > 0 && r[0]["DefaultRevenueCodeID"] != System.DBNull.Value)
            {
                currentRow["RevenueCodeID"] = System.Convert.ToInt32(r[0]["DefaultRevenueCodeID"]);
            }
            else if (DefaultRevenueCodeID > 0)
            {
                currentRow["RevenueCodeID"] = DefaultRevenueCodeID;
            }

            // NDC defaults apply only with the NDC feature setting on and a non-blank NDC in the
            // lookup. Unit count and unit of measure are then copied as they are, DBNull included.
            if (CustomerSettingsController.IsFeatureEnabled("dark-feature.ndc-phase-1")
                && r.Length > 0
                && r[0]["NDC"] != DBNull.Value
                && !string.IsNullOrEmpty(r[0]["NDC"].ToString()))
            {
                // SDCORE-3897: Storing the NDC details to the workflow
                currentRow["NDC"] = r[0]["NDC"];
                // Stored with the NDC so the three NDC columns stay consistent with each other.
                currentRow["NdcUnitCount"] = r[0]["NdcUnitCount"];
                currentRow["CodeNdcUnitOfMeasure"] = r[0]["CodeNdcUnitOfMeasure"];
            }
        }


        /// <summary>
        /// CopyRowData
        /// </summary>
        /// <param name="src"></param>
        /// <param name="dest"></param>
        private void CopyRowData(DataRow src, DataRow dest)
        {
            // data of the service details
            dest["ProcedureCodeDictionaryID"] = src["ProcedureCodeDictionaryID"];
            dest["ProcedureModifier1"] = src["ProcedureModifier1"];
            dest["ProcedureModifier2"] = src["ProcedureModifier2"];
            dest["ProcedureModifier3"] = src["ProcedureModifier3"];
            dest["ProcedureModifier4"] = src["ProcedureModifier4"];
            dest["ServiceUnitCount"] = src["Units"];
            // An empty string here also covers DBNull. If any one of the eight macro diagnoses is
            // set, all eight are copied, so blank macro columns clear the matching diagnoses on
            // the destination row.
            if (src["DiagnosisCodeDictionaryID1"].ToString() != string.Empty ||
                src["DiagnosisCodeDictionaryID2"].ToString() != string.Empty ||
                src["DiagnosisCodeDictionaryID3"].ToString() != string.Empty ||
                src["DiagnosisCodeDictionaryID4"].ToString() != string.Empty ||
                src["DiagnosisCodeDictionaryID5"].ToString() != string.Empty ||
                src["DiagnosisCodeDictionaryID6"].ToString() != string.Empty ||
                src["DiagnosisCodeDictionaryID7"].ToString() != string.Empty ||
                src["DiagnosisCodeDictionaryID8"].ToString() != string.Empty)
            {
                // Update the diagnosis which are attached to the charge.
                dest["EncounterDiagnosisID1"] = src["DiagnosisCodeDictionaryID1"];
                dest["EncounterDiagnosisID2"] = src["DiagnosisCodeDictionaryID2"];
                dest["EncounterDiagnosisID3"] = src["DiagnosisCodeDictionaryID3"];
                dest["EncounterDiagnosisID4"] = src["DiagnosisCodeDictionaryID4"];
                dest["EncounterDiagnosisID5"] = src["DiagnosisCodeDictionaryID5"];
                dest["EncounterDiagnosisID6"] = src["DiagnosisCodeDictionaryID6"];
                dest["EncounterDiagnosisID7"] = src["DiagnosisCodeDictionaryID7"];
                dest["EncounterDiagnosisID8"] = src["DiagnosisCodeDictionaryID8"];
            }

            // Notes and type of service are copied unconditionally, overwriting anything already
            // on the destination row.
            dest["EDIServiceNoteReferenceCode"] = src["EDIServiceNoteReferenceCode"];
            dest["EDIServiceNote"] = src["EDIServiceNote"];
            dest["TypeOfServiceCode"] = src["TypeOfServiceCode"];
            // SDCORE-3897: Storing the NDC details to the workflow
            if (CustomerSettingsController.IsFeatureEnabled("dark-feature.ndc-phase-1"))
            {
                dest["NDC"] = src["NDC"];
                dest["NdcUnitCount"] = src["NdcUnitCount"];
                dest["CodeNdcUnitOfMeasure"] = src["CodeNdcUnitOfMeasure"];
            }
            // stats for descriptions
            if (_icdMode == "ICD-9")
            {
                ResolveDescriptionsInBackground(
                    (int?)src["ProcedureCodeDictionaryID"],
                    string.IsNullOrEmpty(src["DiagnosisCodeDictionaryID1"].ToString())
                        ? (int?)null
                        : (int?)src["DiagnosisCodeDictionaryID1"],
                    string.IsNullOrEmpty(src["DiagnosisCodeDictionaryID2"].ToString())
                        ? (int?)null
                        : (int?)src["DiagnosisCodeDictionaryID2"],
                    string.IsNullOrEmpty(src["DiagnosisCodeDictionaryID3"].ToString())
                        ? (int?)null
                        : (int?)src["DiagnosisCodeDictionaryID3"],
                    string.IsNullOrEmpty(src["DiagnosisCodeDictionaryID4"].ToString())
                        ? (int?)null
                        : (int?)src["DiagnosisCodeDictionaryID4"]
                    );
            }

            else
            {
                ResolveDescriptionsInBackground(
                    (int?)src["ProcedureCodeDictionaryID"],
                    string.IsNullOrEmpty(src["DiagnosisCodeDictionaryID5"].ToString())
                        ? (int?)null
                        : (int?)src["DiagnosisCodeDictionaryID5"],
                    string.IsNullOrEmpty(src["DiagnosisCodeDictionaryID6"].ToString())
                        ? (int?)null
                        : (int?)src["DiagnosisCodeDictionaryID6"],
                    string.IsNullOrEmpty(src["DiagnosisCodeDictionaryID7"].ToString())
                        ? (int?)null
                        : (int?)src["DiagnosisCodeDictionaryID7"],
                    string.IsNullOrEmpty(src["DiagnosisCodeDictionaryID8"].ToString())
                        ? (int?)null
                        : (int?)src["DiagnosisCodeDictionaryID8"]
                    );
            }
        }

        /// <summary>
        /// _grid_ColumnClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _grid_ColumnClick(object sender, EventArgs e)
        {
            // The Select Diagnosis menu item is shown only while a diagnosis column has focus, so
            // the context menu matches the focused cell.
            if (ColumnIsDiagnosis(_gridView.FocusedColumn))
            {
                mnuSelectDiagnosis.Visible = true;
            }
            else
            {
                mnuSelectDiagnosis.Visible = false;
            }
        }


        /// <summary>
        /// _grid_ProcessGridKey
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _grid_ProcessGridKey(object sender, KeyEventArgs e)
        {
            // Tab leaves the grid only from the last visible column of the last row or of the
            // new-item row. Every other Tab falls through to the grid's own cell navigation.
            if (e.KeyCode == Keys.Tab)
            {
                // Tab on the last visible column of the last row or the new-item row triggers
                // the move to the next control. Focus then jumps to the service date of the first row.
                if (_gridView.IsLastRow || _gridView.FocusedRowHandle == GridControl.NewItemRowHandle)
                {
                    if (_gridView.FocusedColumn.VisibleIndex == _gridView.VisibleColumns.Count - 1)
                    {
                        // Closing the editor first commits the cell being typed in before focus
                        // leaves the control.
                        if (_gridView.IsEditing)
                        {
                            _gridView.CloseEditor();
                        }

                        // Focus is reset to the first row's service date so that tabbing back into
                        // the grid starts at the beginning. Without a handler, nothing moves, but
                        // the key is still marked handled.
                        if (_moveToTheNextControl != null)
                        {
                            _moveToTheNextControl(this, EventArgs.Empty);
                            _gridView.MoveFirst();
                            _gridView.FocusedColumn = colServiceDateFrom;
                        }

                        // The Select Diagnosis item is refreshed here because the focused column
                        // may just have changed.
                        if (ColumnIsDiagnosis(_gridView.FocusedColumn))
                        {
                            mnuSelectDiagnosis.Visible = true;
                        }
                        else
                        {
                            mnuSelectDiagnosis.Visible = false;
                        }

                        // Marking the key handled stops the grid from also processing this Tab.
                        e.Handled = true;
                    }
                }
            }

            // The OemQuestion key ('/' or '?') on the procedure column opens the procedure
            // selector, with or without Shift.
            if (e.KeyCode == Keys.OemQuestion && _gridView.FocusedColumn == colProcedure)
            {
                if (_showProcedureSelector != null)
                {
                    _showProcedureSelector(this, EventArgs.Empty);
                    e.Handled = true;
                }
            }

            // On diagnosis columns only the shifted form ('?') opens the diagnosis selector.
            if (e.Shift && e.KeyCode == Keys.OemQuestion && ColumnIsDiagnosis(_gridView.FocusedColumn))
            {
                if (_showDiagnosisSelector != null)
                {
                    _showDiagnosisSelector(this, EventArgs.Empty);
                    e.Handled = true;
                }
            }

            // Ctrl+Enter is same as clicking Add New Row.
            // But when focus is on the new row and  cell editor active in the last col, we want Enter key to do this
            if (e.KeyCode == Keys.Return && _gridView.FocusedRowHandle == GridControl.NewItemRowHandle)
            {
                if (_gridView.FocusedColumn.VisibleIndex == _gridView.VisibleColumns.Count - 1)
                {
                    _gridView.FocusedColumn = colServiceDateFrom;
                    _gridView.AddNewRow();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// SelectorRepos_KeyPress
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectorRepos_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Keeps the selector key from being typed into the cell editor on procedure and
            // diagnosis columns, so opening a selector leaves no stray character. Both characters
            // are swallowed on both kinds of column.
            if (e.KeyChar == '?' || e.KeyChar == '/')
            {
                if (ColumnIsDiagnosis(_gridView.FocusedColumn) || _gridView.FocusedColumn == colProcedure)
                {
                    e.Handled = true;
                }
            }
        }
        #endregion

        #region LayoutSettings

        /// <summary>
        /// LoadGridLayout
        /// </summary>
        private void LoadGridLayout()
        {
            // Defaults are applied first, so a stored layout only overlays them. Without a
            // positive practice id, the defaults are all the user gets.
            ResetLayout();

            if (_practiceID > 0)
            {
                PreferenceValue assignmentEncountersPreferenceValue;
                PreferenceValue insuranceEncountersPreferenceValue;
                PreferenceValue selfPayEncountersPreferenceValue;
                PreferenceValue patientStatementEncountersPreferenceValue;
                PreferenceValue patientCoPayEncountersPreferenceValue;
                PreferenceValue hybridEncountersPreferenceValue;

                UserPreferencesHelper.GetEncounterDetailPreferenceValues(_practiceID, out assignmentEncountersPreferenceValue,
                                                   out insuranceEncountersPreferenceValue,
                                                   out selfPayEncountersPreferenceValue,
                                                   out patientStatementEncountersPreferenceValue,
                                                   out patientCoPayEncountersPreferenceValue,
                                                   out hybridEncountersPreferenceValue);

                string existingData = string.Empty;

                // The same three-way choice as SaveGridLayout: hybrid, then ClaimTypeID 0 for
                // insurance, else patient statement. The other preference values fetched above are
                // not used here.
                if (IsHybridMode)
                {
                    existingData = hybridEncountersPreferenceValue.Value;
                }
                else if (ClaimTypeID == 0)
                {
                    existingData = insuranceEncountersPreferenceValue.Value;
                }
                else
                {
                    existingData = patientStatementEncountersPreferenceValue.Value;
                }

                if (!string.IsNullOrEmpty(existingData))
                {
                    // The stored layout text is turned back into bytes as ASCII for the grid to
                    // read.
                    byte[] byteDes = ASCIIEncoding.ASCII.GetBytes(existingData);

                    try
                    {
                        using (MemoryStream msDes = new MemoryStream(byteDes))
                        {
                            _gridView.RestoreLayoutFromStream(msDes);
                        }
                    }
                    catch
                    {
                        // Any failure while restoring puts the default columns back rather than
                        // leaving a half-applied layout.
                        ResetLayout();
                    }
                }
                else
                {
                    ResetLayout();
                }
            }
            // Both are reapplied after a restored layout, which may have carried other visibility
            // for these columns.
            CheckShowStatusNDC();
            this.UpdatePatientResponsibilityVisibility();
        }

        /// <summary>
        /// SaveGridLayout
        /// </summary>
        private void SaveGridLayout()
        {
            PreferenceValue assignmentEncountersPreferenceValue;
            PreferenceValue insuranceEncountersPreferenceValue;
            PreferenceValue selfPayEncountersPreferenceValue;
            PreferenceValue patientStatementEncountersPreferenceValue;
            PreferenceValue patientCoPayEncountersPreferenceValue;
            PreferenceValue hybridEncountersPreferenceValue;

            List<PreferenceValue> encounterDetailPreferenceValues = UserPreferencesHelper.GetEncounterDetailPreferenceValues(_practiceID,
                                                                                                       out assignmentEncountersPreferenceValue,
                                                                                                       out insuranceEncountersPreferenceValue,
                                                                                                       out selfPayEncountersPreferenceValue,
                                                                                                       out patientStatementEncountersPreferenceValue,
                                                                                                       out patientCoPayEncountersPreferenceValue,
                                                                                                       out hybridEncountersPreferenceValue);

            // The list returned by the helper is what GetSettings receives and SetSettings later
            // saves. Only one of its entries is replaced below.
            UserPreferencesController.Preferences.GetSettings(encounterDetailPreferenceValues);

            using (MemoryStream ms = new MemoryStream())
            {
                // The grid writes its current layout to the stream. The branch below stores it in
                // the preference that LoadGridLayout reads for the same mode.
                _gridView.SaveLayoutToStream(ms);

                if (IsHybridMode)
                {
                    hybridEncountersPreferenceValue.Value =
                        ConversionUtil.ConvertMemoryStreamToString(ms,
                                                                   PreferenceTypeEnum.
                                                                       EncounterCreationHybridEncountersProcedureCharges);
                }
                else if (ClaimTypeID == 0)
                {
                    insuranceEncountersPreferenceValue.Value =
                        ConversionUtil.ConvertMemoryStreamToString(ms,
                                                                   PreferenceTypeEnum.
                                                                       EncounterCreationHybridEncountersProcedureCharges);
                }
                else
                {
                    patientStatementEncountersPreferenceValue.Value =
                        ConversionUtil.ConvertMemoryStreamToString(ms,
                                                                   PreferenceTypeEnum.
                                                                       EncounterCreationHybridEncountersProcedureCharges);
                }

                UserPreferencesController.Preferences.SetSettings(encounterDetailPreferenceValues);
            }
        }


        /// <summary>
        /// ResetLayout
        /// </summary>
        private void ResetLayout()
        {
            // Three default column sets: hybrid, ClaimTypeID 1 (patient statement), and every
            // other ClaimTypeID (insurance). Setting ShowInCustomizationForm to false also keeps
            // the user from bringing a column back through the grid's column customization.
            if (IsHybridMode)
            {
                // Bring the columns visible which are required for hybrid charge
                colServiceDateFrom.Visible = true;
                colServiceDateFrom.OptionsColumn.ShowInCustomizationForm = true;

                colServiceDateTo.Visible = false;
                colServiceDateTo.OptionsColumn.ShowInCustomizationForm = true;

                colAssessmentDate.Visible = true;
                colAssessmentDate.OptionsColumn.ShowInCustomizationForm = true;

                colProcedure.Visible = true;
                colProcedure.OptionsColumn.ShowInCustomizationForm = true;

                colModifier1.Visible = true;
                colModifier1.OptionsColumn.ShowInCustomizationForm = true;
                colModifier2.Visible = false;
                colModifier2.OptionsColumn.ShowInCustomizationForm = true;
                colModifier3.Visible = false;
                colModifier3.OptionsColumn.ShowInCustomizationForm = true;
                colModifier4.Visible = false;
                colModifier4.OptionsColumn.ShowInCustomizationForm = true;

                colRevenue.Visible = true;
                colRevenue.OptionsColumn.ShowInCustomizationForm = true;

                colUnits.Visible = true;
                colUnits.OptionsColumn.ShowInCustomizationForm = true;

                colAmount.Visible = true;
                colAmount.OptionsColumn.ShowInCustomizationForm = true;

                //Hide diagnosis columns
                colDiag1.Visible = false;
                colDiag1.OptionsColumn.ShowInCustomizationForm = false;
                colDiag2.Visible = false;
                colDiag2.OptionsColumn.ShowInCustomizationForm = false;
                colDiag3.Visible = false;
                colDiag3.OptionsColumn.ShowInCustomizationForm = false;
                colDiag4.Visible = false;
                colDiag4.OptionsColumn.ShowInCustomizationForm = false;

                //Show or hide EDI columns
                colEDIServiceNoteReferenceCode.Visible = true;
                colEDIServiceNoteReferenceCode.OptionsColumn.ShowInCustomizationForm = true;
                colEDIServiceNote.Visible = true;
                colEDIServiceNote.OptionsColumn.ShowInCustomizationForm = true;

                // This column is set again further down. The later assignments win, so in hybrid
                // mode it ends hidden and out of customization.
                colTypeOfServiceCode.Visible = true;
                colTypeOfServiceCode.OptionsColumn.ShowInCustomizationForm = true;

                //Other columns
                colNonCoveredCharges.Visible = true;
                colNonCoveredCharges.OptionsColumn.ShowInCustomizationForm = true;

                colTotalCharge.Visible = true;
                colTotalCharge.OptionsColumn.ShowInCustomizationForm = true;

                // Anesthesia, concurrent procedures, times and doctor are locked out in hybrid
                // mode. The other modes only hide them and still allow the user to add them.
                colAnesthesiaTime.Visible = false;
                colAnesthesiaTime.OptionsColumn.ShowInCustomizationForm = false;

                colApplyPayment.Visible = true;
                colApplyPayment.OptionsColumn.ShowInCustomizationForm = true;

                colTypeOfServiceCode.Visible = false;
                colTypeOfServiceCode.OptionsColumn.ShowInCustomizationForm = false;

                colConcurrentProcedures.Visible = false;
                colConcurrentProcedures.OptionsColumn.ShowInCustomizationForm = false;

                colEndTime.Visible = false;
                colEndTime.OptionsColumn.ShowInCustomizationForm = false;

                colDoctor.Visible = false;
                colDoctor.OptionsColumn.ShowInCustomizationForm = false;

                colStartTime.Visible = false;
                colStartTime.OptionsColumn.ShowInCustomizationForm = false;
            }
            else if (ClaimTypeID == 1)
            {
                //Patient Statement

                //VISIBILITY
                colServiceDateFrom.Visible = true;
                colServiceDateFrom.OptionsColumn.ShowInCustomizationForm = true;
                // Patient statements show no end date and cannot add one, but they do show the
                // assessment date, revenue code and non-covered charges.
                colServiceDateTo.Visible = false;
                colServiceDateTo.OptionsColumn.ShowInCustomizationForm = false;
                colAssessmentDate.Visible = true;
                colAssessmentDate.OptionsColumn.ShowInCustomizationForm = true;
                colProcedure.Visible = true;
                colProcedure.OptionsColumn.ShowInCustomizationForm = true;
                colModifier1.Visible = true;
                colModifier1.OptionsColumn.ShowInCustomizationForm = true;
                colModifier2.Visible = false;
                colModifier2.OptionsColumn.ShowInCustomizationForm = true;
                colModifier3.Visible = false;
                colModifier3.OptionsColumn.ShowInCustomizationForm = true;
                colModifier4.Visible = false;
                colModifier4.OptionsColumn.ShowInCustomizationForm = true;
                colRevenue.Visible = true;
                colRevenue.OptionsColumn.ShowInCustomizationForm = true;
                colUnits.Visible = true;
                colUnits.OptionsColumn.ShowInCustomizationForm = true;
                colAmount.Visible = true;
                colAmount.OptionsColumn.ShowInCustomizationForm = true;

                //Hide diagnosis columns
                colDiag1.Visible = false;
                colDiag1.OptionsColumn.ShowInCustomizationForm = false;
                colDiag2.Visible = false;
                colDiag2.OptionsColumn.ShowInCustomizationForm = false;
                colDiag3.Visible = false;
                colDiag3.OptionsColumn.ShowInCustomizationForm = false;
                colDiag4.Visible = false;
                colDiag4.OptionsColumn.ShowInCustomizationForm = false;

                //Show or hide EDI columns
                colEDIServiceNoteReferenceCode.Visible = false;
                colEDIServiceNoteReferenceCode.OptionsColumn.ShowInCustomizationForm = false;
                colEDIServiceNote.Visible = false;
                colEDIServiceNote.OptionsColumn.ShowInCustomizationForm = false;

                colTypeOfServiceCode.Visible = false;
                colTypeOfServiceCode.OptionsColumn.ShowInCustomizationForm = false;

                colNonCoveredCharges.Visible = true;
                colNonCoveredCharges.OptionsColumn.ShowInCustomizationForm = true;
                colTotalCharge.Visible = true;
                colTotalCharge.OptionsColumn.ShowInCustomizationForm = true;
                colAnesthesiaTime.Visible = false;
                colAnesthesiaTime.OptionsColumn.ShowInCustomizationForm = true;
                colApplyPayment.Visible = true;
                colApplyPayment.OptionsColumn.ShowInCustomizationForm = true;
                colConcurrentProcedures.Visible = false;
                colConcurrentProcedures.OptionsColumn.ShowInCustomizationForm = true;
                colEndTime.Visible = false;
                colEndTime.OptionsColumn.ShowInCustomizationForm = true;
                colDoctor.Visible = false;
                colDoctor.OptionsColumn.ShowInCustomizationForm = true;
                colStartTime.Visible = false;
                colStartTime.OptionsColumn.ShowInCustomizationForm = true;
            }
            else
            {
                colServiceDateFrom.Visible = true;
                colServiceDateFrom.OptionsColumn.ShowInCustomizationForm = true;
                // The insurance set shows both service dates and all four diagnosis columns, and
                // locks out assessment date, revenue code and non-covered charges.
                colServiceDateTo.Visible = true;
                colServiceDateTo.OptionsColumn.ShowInCustomizationForm = true;
                colAssessmentDate.Visible = false;
                colAssessmentDate.OptionsColumn.ShowInCustomizationForm = false;
                colProcedure.Visible = true;
                colProcedure.OptionsColumn.ShowInCustomizationForm = true;
                colModifier1.Visible = true;
                colModifier1.OptionsColumn.ShowInCustomizationForm = true;
                colModifier2.Visible = false;
                colModifier2.OptionsColumn.ShowInCustomizationForm = true;
                colModifier3.Visible = false;
                colModifier3.OptionsColumn.ShowInCustomizationForm = true;
                colModifier4.Visible = false;
                colModifier4.OptionsColumn.ShowInCustomizationForm = true;
                colRevenue.Visible = false;
                colRevenue.OptionsColumn.ShowInCustomizationForm = false;
                colUnits.Visible = true;
                colUnits.OptionsColumn.ShowInCustomizationForm = true;
                colAmount.Visible = true;
                colAmount.OptionsColumn.ShowInCustomizationForm = true;

                //Show  diagnosis columns
                colDiag1.Visible = true;
                colDiag1.OptionsColumn.ShowInCustomizationForm = true;
                colDiag2.Visible = true;
                colDiag2.OptionsColumn.ShowInCustomizationForm = true;
                colDiag3.Visible = true;
                colDiag3.OptionsColumn.ShowInCustomizationForm = true;
                colDiag4.Visible = true;
                colDiag4.OptionsColumn.ShowInCustomizationForm = true;

                //Show or hide EDI columns
                colEDIServiceNoteReferenceCode.Visible = false;
                colEDIServiceNoteReferenceCode.OptionsColumn.ShowInCustomizationForm = true;
                colEDIServiceNote.Visible = false;
                colEDIServiceNote.OptionsColumn.ShowInCustomizationForm = true;

                colTypeOfServiceCode.Visible = false;
                colTypeOfServiceCode.OptionsColumn.ShowInCustomizationForm = true;

                colNonCoveredCharges.Visible = false;
                colNonCoveredCharges.OptionsColumn.ShowInCustomizationForm = false;
                colTotalCharge.Visible = true;
                colTotalCharge.OptionsColumn.ShowInCustomizationForm = true;
                colAnesthesiaTime.Visible = false;
                colAnesthesiaTime.OptionsColumn.ShowInCustomizationForm = true;
                colApplyPayment.Visible = true;
                colApplyPayment.OptionsColumn.ShowInCustomizationForm = true;
                colConcurrentProcedures.Visible = false;
                colConcurrentProcedures.OptionsColumn.ShowInCustomizationForm = true;
                colEndTime.Visible = false;
                colEndTime.OptionsColumn.ShowInCustomizationForm = true;
                colDoctor.Visible = false;
                colDoctor.OptionsColumn.ShowInCustomizationForm = true;
                colStartTime.Visible = false;
                colStartTime.OptionsColumn.ShowInCustomizationForm = true;
            }

            // Patient responsibility visibility comes only from _patientResponsibilityVisible,
            // whatever mode was chosen above.
            this.UpdatePatientResponsibilityVisibility();

            // The index counts up from 0 in the order listed, which fixes left-to-right position.
            // Example: in hybrid mode, service date is 0, assessment date 1, and patient
            // responsibility 10.
            int index = 0;
            if (IsHybridMode)
            {
                colServiceDateFrom.VisibleIndex = index++;
                colAssessmentDate.VisibleIndex = index++;
                colProcedure.VisibleIndex = index++;
                colModifier1.VisibleIndex = index++;
                colRevenue.VisibleIndex = index++;
                colUnits.VisibleIndex = index++;
                colAmount.VisibleIndex = index++;
                colTotalCharge.VisibleIndex = index++;
                colNonCoveredCharges.VisibleIndex = index++;
                colApplyPayment.VisibleIndex = index++;
                colPatientResponsibility.VisibleIndex = index++;
            }
            else
            {
                // Uses the same ClaimTypeID 0 test as the layout preferences rather than
                // ResetLayout's test for 1.
                if (ClaimTypeID == 0)
                {
                    colServiceDateFrom.VisibleIndex = index++;
                    colServiceDateTo.VisibleIndex = index++;
                    colProcedure.VisibleIndex = index++;
                    colModifier1.VisibleIndex = index++;
                    colUnits.VisibleIndex = index++;
                    colAmount.VisibleIndex = index++;
                    colTotalCharge.VisibleIndex = index++;
                    colDiag1.VisibleIndex = index++;
                    colDiag2.VisibleIndex = index++;
                    colDiag3.VisibleIndex = index++;
                    colDiag4.VisibleIndex = index++;
                    colApplyPayment.VisibleIndex = index++;
                    colPatientResponsibility.VisibleIndex = index++;
                }
                else
                {
                    colServiceDateFrom.VisibleIndex = index++;
                    colAssessmentDate.VisibleIndex = index++;
                    colProcedure.VisibleIndex = index++;
                    colModifier1.VisibleIndex = index++;
                    colRevenue.VisibleIndex = index++;
                    colUnits.VisibleIndex = index++;
                    colAmount.VisibleIndex = index++;
                    colTotalCharge.VisibleIndex = index++;
                    colNonCoveredCharges.VisibleIndex = index++;
                    colApplyPayment.VisibleIndex = index++;
                    colPatientResponsibility.VisibleIndex = index++;
                }
            }
        }

        /// <summary>
        /// UpdatePatientResponsibilityVisibility
        /// </summary>
        private void UpdatePatientResponsibilityVisibility()
        {
            // Visibility and customization use the same flag, so a hidden patient responsibility
            // column cannot be added back by the user.
            colPatientResponsibility.Visible = _patientResponsibilityVisible;
            colPatientResponsibility.OptionsColumn.ShowInCustomizationForm = _patientResponsibilityVisible;
        }
        #endregion

        /// <summary>
        /// mnuProcedureRemove_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuProcedureRemove_Click(object sender, EventArgs e)
        {
            // The payment is read before the delete, because the row can no longer be reached
            // afterwards.
            DataRow currentRow = _gridView.GetDataRow(_gridView.FocusedRowHandle);

            decimal applyPaymentAmount = 0;
            // No focused data row, or an empty payment, moves an amount of 0.
            if (currentRow != null && currentRow["ApplyPayment"] != DBNull.Value)
            {
                applyPaymentAmount = (decimal)currentRow["ApplyPayment"];
            }

            // The removed row's payment goes onto row 0 so the applied total does not change.
            // Example: rows paying 30 and 20, removing the 20 row leaves row 0 at 50. If row 0
            // itself was removed, the row that moves up to index 0 receives the amount.
            _gridView.DataController.DeleteRow(_gridView.FocusedRowHandle);
            // The removed row's payment is added to the first row's payment whenever any row
            // remains.
            if (_gridView.RowCount > 0)
            {
                currentRow = _gridView.GetDataRow(0);
                currentRow["ApplyPayment"] = (currentRow["ApplyPayment"] != DBNull.Value ? Convert.ToDecimal(currentRow["ApplyPayment"]) : 0) + applyPaymentAmount;
            }

            // Totals are recalculated only after the payment has moved, so they see the final row
            // values.
            CalcTotalForEncounter();
            CalcTotalOrphanDiagCodes(null);
        }

        /// <summary>
        /// mnuRefreshAllFees_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuRefreshAllFees_Click(object sender, EventArgs e)
        {
            // The menu item only delegates to the fee recalculation for every row.
            RecalulateAllFees();
        }
    }
}
