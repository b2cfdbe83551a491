/*
 * Handles events for the charges grid. Rows are reordered by swapping Precedence values, and the
 * move menu items are enabled or disabled as focus changes. Edited cells are normalized in
 * ValidatingEditor, focus moves to the next column after a value is set, and tooltips are shown.
 * Descriptions for procedure and diagnosis lookup rows are resolved in a fixed order: broker calls
 * are issued through one FutureBrokerFactory on the calling thread, a BackgroundWorker reads each
 * response's Success, and its completion handler writes the lookup row's DisplayMember and sets
 * DescriptionResolved. Once DescriptionResolved is set, later requests skip that row.
 */
#region Using Directives

using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Properties;
using Norvavo.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

#endregion

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    /// <summary>
    /// This control is used to edit proposed charges prior to a claim being generated.
    /// </summary>
    public partial class EncounterChargesControl : DevExpress.XtraEditors.XtraUserControl
    {
        #region Events
        #endregion

        #region Event Handlers
        /// <summary>
        /// Moves a charge up by exchanging Precedence values with the row above instead of moving
        /// DataRows. The r &gt; 0 test excludes the first row and negative handles such as the
        /// new-item row.
        /// </summary>
        private void mnuMoveUp_Click(object sender, EventArgs e)
        {
            int r = _gridView.FocusedRowHandle;
            if (r > 0)
            {
                DataRow drFocused = _gridView.GetDataRow(r);
                DataRow drPrev = _gridView.GetDataRow(r - 1);
                object Temp = drFocused["Precedence"];
                object TempPrev = drPrev["Precedence"];
                drFocused["Precedence"] = TempPrev;
                drPrev["Precedence"] = Temp;
            }
        }

        /// <summary>
        /// Exchanges Precedence values with the following row. _gridView_FocusedRowChanged disables
        /// this menu item when no data row follows.
        /// </summary>
        private void mnuMoveDown_Click(object sender, EventArgs e)
        {
            int r = _gridView.FocusedRowHandle;
            if (r >= 0)
            {
                DataRow drFocused = _gridView.GetDataRow(r);
                DataRow drNext = _gridView.GetDataRow(r + 1);
                object Temp = drFocused["Precedence"];
                object TempNext = drNext["Precedence"];
                drFocused["Precedence"] = TempNext;
                drNext["Precedence"] = Temp;
            }
        }

        /// <summary>
        /// Updates context menus to enable/disable Move Up and Move Down based on selected row
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _gridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // Move Up is off on the first row and on negative handles, where there is no row above
            // to swap with.
            int rowHandle = _gridView.FocusedRowHandle;
            if (rowHandle == 0 || rowHandle < 0)
            {
                mnuMoveUp.Enabled = false;
            }
            else
            {
                mnuMoveUp.Enabled = true;
            }

            // GetRowHandle treats rowHandle + 1 as a visible index. Move Down is off when the
            // focused row is last or when the next position has no DataRow.
            int iHandle = _gridView.GetRowHandle(rowHandle + 1);
            DataRow _row = _gridView.GetDataRow(iHandle);

            if (rowHandle == (_gridView.RowCount - 1) || _row == null)
            {
                mnuMoveDown.Enabled = false;
            }
            else
            {
                mnuMoveDown.Enabled = true;
            }
        }

        /// <summary>
        /// Get String value of a particular row for a specific column
        /// </summary>
        /// <param name="col"></param>
        /// <returns></returns>
        string GetColumnLastValue(GridColumn col)
        {
            // Returns an empty string for an empty grid; otherwise returns the display text of the
            // last data row in that column.
            if (_gridView.DataRowCount == 0) return "";
            return _gridView.GetRowCellDisplayText(_gridView.DataRowCount - 1, col.FieldName);

        }

        /// <summary>
        /// Validation events for the grid cell editors
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _gridView_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            GridColumn col = _gridView.FocusedColumn;
            if (col == colServiceDateTo || col == colServiceDateFrom || col == colAssessmentDate)
            {
                DateTime val;
                DateTime New_minDate;
                try
                {
                    // A DateTime.MinValue entry is first clamped to 1800-01-01, but val still
                    // holds MinValue, so the branch below replaces it. A null or non-date value
                    // makes the cast throw, and the catch stores DBNull.
                    New_minDate = new DateTime(1800, 01, 01);

                    val = (DateTime)e.Value;
                    if (val < New_minDate)
                        e.Value = New_minDate;
                    // A cleared Service Date From is filled with the start date supplied by the ServiceDatesRequest
                    // handler, or with today when the handler supplies none. Other cleared dates
                    // become DBNull.
                    if (val == DateTime.MinValue)
                        if (_gridView.FocusedColumn == colServiceDateFrom)
                        {
                            ServiceDatesRequestEventArgs args = new ServiceDatesRequestEventArgs();
                            if (_serviceDatesRequest != null)
                                _serviceDatesRequest(this, args);
                            // StartDT defaults to today, so it is null only if a handler sets it
                            // to null. Without any handler, today is used.
                            if (args.StartDT != null)
                                e.Value = args.StartDT;
                            else
                                e.Value = DateTime.Today;
                        }
                        else
                            e.Value = DBNull.Value;
                }
                catch
                {
                    e.Value = DBNull.Value;
                }
                // Date edits are always accepted, even after substitution.
                e.Valid = true;

                // Only a From date is passed on to the ValidateDatesOfService and ValidateProcedureDateOfService handlers. For the other date
                // columns the method returns here, so the numeric checks below are never reached
                // for them.
                ValidateDatesOfServiceEventArgs vdArgs = new ValidateDatesOfServiceEventArgs();
                if (col == colServiceDateFrom)
                {
                    vdArgs.FromDate = e.Value;
                    if (this._validateDatesOfServiceFirst != null)
                        _validateDatesOfServiceFirst(this, vdArgs);
                    if (_validateDatesOfServiceSecond != null)
                        _validateDatesOfServiceSecond(this, vdArgs);
                }
                else return;
            }
            // Negative amounts are made positive, so -2.5 becomes 2.5. DBNull is left as is.
            if (col == colUnits || col == colAmount || col == colApplyPayment || col == colPatientResponsibility || col == colAnesthesiaTime || col == colNonCoveredCharges)
            {
                if (e.Value != DBNull.Value)
                {
                    e.Value = Math.Abs(Convert.ToDecimal(e.Value));
                }
                e.Valid = true;
            }
            if (col == colPatientResponsibility || col == colApplyPayment)
            {
                // Caps patient responsibility and applied payment at units × amount: with 3 units
                // at 40.00 the maximum is 120, so 150 becomes 120. If either cell is DBNull or
                // can't convert, the conversion throws and max stays 0, so any positive entry is
                // cut to 0.
                decimal max = 0;
                try
                {
                    max = Convert.ToDecimal(_gridView.GetRowCellValue(_gridView.FocusedRowHandle, colUnits)) * Convert.ToDecimal(_gridView.GetRowCellValue(_gridView.FocusedRowHandle, colAmount));
                }
                catch { }
                if (e.Value != DBNull.Value && Convert.ToDecimal(e.Value) > max)
                    e.Value = max;
                e.Valid = true;
            }
            if (col == colApplyPayment)
            {
                // Redistributes the overall apply-payment amount on every edit of the Apply
                // Payment column.
                DistributeAmountToApply(this.ApplyPaymentAmount);
            }

            if (col == colConcurrentProcedures)
            {
                int number;
                // Concurrent procedures must parse as an integer from 1 to 3. Any other value
                // rejects the edit and shows the error text.
                if (!int.TryParse(e.Value.ToString(), out number) || number < 1 || number > 3)
                {
                    e.Valid = false;
                    e.ErrorText = VALIDATION_ERROR_CONCURRENT_PROCEDURES;
                }
            }
        }

        private bool ColumnIsDiagnosis(GridColumn column)
        {
            return column == colDiag1 || column == colDiag2 || column == colDiag3 || column == colDiag4;
        }

        private bool ColumnIsModifierOrDiagnosis(GridColumn column)
        {
            return ColumnIsDiagnosis(column) || column == colModifier1 || column == colModifier2 || column == colModifier3 || column == colModifier4;
        }

        /// <summary>
        /// Sets the focused cell value and advances to the next column.
        /// </summary>
        /// <param name="ObjectID"></param>
        public void SetCurrentValue(object ObjectID)
        {
            // Procedure and diagnosis IDs start description resolution before the value is
            // written. ObjectID must be an int or null for the casts to succeed.
            if (_gridView.FocusedColumn == colProcedure)
            {
                ResolveDescriptionsInBackground((int?)ObjectID, null, null, null, null);
            }
            else if (ColumnIsDiagnosis(_gridView.FocusedColumn))
            {
                ResolveDescriptionsInBackground(null, (int?)ObjectID, null, null, null);
            }
            DataRow _row = _gridView.GetDataRow(_gridView.FocusedRowHandle);
            // On a position with no DataRow, such as the new-item row, focus first moves back to
            // the previous row.
            if (_row == null)
            {
                _gridView.MovePrev();
            }

            _gridView.SetFocusedValue(ObjectID);
            int currentVisibleIndex = _gridView.FocusedColumn.VisibleIndex;

            // Finds the visible column with the smallest VisibleIndex greater than the current
            // one. Hidden columns have index -1 and are never chosen, and columns at 500 or above
            // are ignored. Example: current 2, candidates 3 and 5 → focus moves to 3. If nothing
            // follows, focus stays put.
            int nextVisibleIndex = 500;
            GridColumn nextCol = null;
            foreach (GridColumn col in _gridView.Columns)
            {
                if (col.VisibleIndex < nextVisibleIndex && col.VisibleIndex > currentVisibleIndex)
                {
                    nextVisibleIndex = col.VisibleIndex;
                    nextCol = col;
                }
            }
            if (nextCol != null)
                _gridView.FocusedColumn = nextCol;

            if (nextCol != null)
                _gridView.FocusedColumn = nextCol;


            // After 300 ms, SelectThis stops the timer and puts focus back on this control.
            _tmr.Interval = 300;
            _tmr.Tick += new EventHandler(SelectThis);
            _tmr.Enabled = true;
        }

        void SelectThis(object sender, EventArgs e)
        {
            _tmr.Enabled = false;
            this.Focus();
        }
        private void _grid_EditorKeyDown(object sender, KeyEventArgs e)
        {
            if (ColumnIsModifierOrDiagnosis(_gridView.FocusedColumn))
            {
                // Delete clears a modifier or diagnosis cell by setting it to null.
                if (e.KeyCode == Keys.Delete)
                {
                    _gridView.SetFocusedValue(null);
                }
            }
        }

        private void _gridView_RowUpdated(object sender, DevExpress.XtraGrid.Views.Base.RowObjectEventArgs e)
        {
            int r = _gridView.FocusedRowHandle;
        }


        private void _gridView_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            DataRow _row = _gridView.GetDataRow(_gridView.FocusedRowHandle);

            // Leaving Service Date From on the new-item row, while no DataRow exists yet, adds the
            // row. Entering a date therefore starts a new charge.
            if (e.PrevFocusedColumn == colServiceDateFrom && _row == null && _gridView.FocusedRowHandle == GridControl.NewItemRowHandle)
                _gridView.AddNewRow();
        }

        private void _gridView_HideCustomizationForm(object sender, EventArgs e)
        {
            // Service Date From is forced back to the first position after the user customizes
            // columns. Then CheckShowStatusNDC runs and the layout is saved.
            colServiceDateFrom.VisibleIndex = 0;
            CheckShowStatusNDC();
            SaveGridLayout();
        }

        private void _gridView_LayoutUpgrade(object sender, LayoutUpgadeEventArgs e)
        {
            int i;
            // Saved layouts with a previous version below 3, or a non-numeric version, are reset.
            // Example: "2" → reset, and an empty string parses as 0 → reset.
            if (!int.TryParse(e.PreviousVersion, out i)) i = 0;
            if (i < 3)
                ResetLayout();
        }

        /// <summary>
        /// Event handler for selecting a Procedure Code from the GridLookUpEdit control used as the cell editor for
        /// the colProcedure GridColumn.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void reposProcedure_Closed(object sender, ClosedEventArgs e)
        {
            if (sender == null || e == null)
            {
                return;
            }

            int? procedureID;
            try
            {
                // A sender that isn't a LookUpEdit, or an EditValue that isn't an int, throws
                // here. Either case is treated as no selection.
                procedureID = (int?)((sender as DevExpress.XtraEditors.LookUpEdit).EditValue);
            }
            catch
            {
                procedureID = null;
            }

            // Ignore events that are not due to selecting a value.
            if ((procedureID == null) || (procedureID < 0))
            {
                return;
            }

            // Resolution of the chosen procedure starts only for a non-negative ID.
            ResolveDescriptionsInBackground(procedureID, null, null, null, null);
        }

        /// <summary>
        /// Event handler for selecting a Diagnosis Code from the GridLookUpEdit control used as the cell editor for
        /// the colDiagnosisID GridColumn.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void reposDiagnosis_Closed(object sender, ClosedEventArgs e)
        {
            if (sender == null || e == null)
            {
                return;
            }

            int? diagnosisID;
            try
            {
                diagnosisID = (int?)((sender as DevExpress.XtraEditors.LookUpEdit).EditValue);
            }
            catch
            {
                diagnosisID = null;
            }

            // Negative IDs are not filtered here. ResolveDiagnosisDescription returns null when no
            // lookup row matches, so nothing is requested for them.
            ResolveDescriptionsInBackground(null, diagnosisID, null, null, null);
        }

        private void toolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.Info == null && e.SelectedControl == _grid)
            {
                // Tooltips are given only for procedure and diagnosis cells. They show the cell's
                // display text, and the title depends on the column.
                GridHitInfo hitInfo = _gridView.CalcHitInfo(e.ControlMousePosition);
                if (hitInfo.InRowCell)
                {
                    if (hitInfo.Column == this.colProcedure || ColumnIsDiagnosis(hitInfo.Column))
                    {
                        string Text = _gridView.GetRowCellDisplayText(hitInfo.RowHandle, hitInfo.Column);
                        e.Info = new ToolTipControlInfo(colProcedure, Text, ColumnIsDiagnosis(hitInfo.Column) ? "Diagnosis Info" : "Procedure Info", ToolTipIconType.Information);
                    }
                }
            }
        }

        /// <summary>
        /// Pairs a broker response with the lookup row that will receive its description.
        /// </summary>
        class ResolveDescriptionData
        {
            public QueryServiceResponse Response { get; set; }
            public System.Data.DataRow DescriptionRow { get; set; }
        }

        ResolveDescriptionData ResolveProcedureDescription(int? procedureID, FutureBrokerFactory futureFactory)
        {
            // Returns null when the ID is null, procedure resolution is switched off, no lookup
            // row has that ID, or the row is already resolved. Only otherwise is a broker call
            // issued.
            if (procedureID != null && _resolveProcedureDescription)
            {
                DataRow[] rows = ProcedureLookupDataSource.Select(String.Format("ProcedureCodeDictionaryID={0}", procedureID));
                if (rows.Length > 0)
                {
                    if ((bool)rows[0]["DescriptionResolved"]) { }
                    else
                    {
                        ILookupBroker lookupBroker = BrokerFactory.GetLookupBroker(futureFactory);
                        QueryServiceResponse response = lookupBroker.ResolveProcedureDescription(procedureID.Value);
                        return new ResolveDescriptionData { DescriptionRow = rows[0], Response = response };
                    }
                }
            }
            return null;
        }

        private void HandleResolveProcedureResponse(QueryServiceResponse resp, DataRow row)
        {
                if (!resp.Success || resp.Data == null || resp.Data.Tables.Count == 0 || resp.Data.Tables[0].Rows.Count == 0)
                    return;
                // Builds "code : description" from the first column of the first result row.
                // Example: code 99213 and description "Office visit" give "99213 : Office visit".
                // Setting DescriptionResolved stops further calls for this row.
                row["DisplayMember"] = row["ProcedureCode"].ToString() + " : " + resp.Data.Tables[0].Rows[0][0].ToString();
                row["DescriptionResolved"] = true;
        }

        ResolveDescriptionData ResolveDiagnosisDescription(int? diagnosisID, FutureBrokerFactory futureFactory)
        {
            if (diagnosisID != null && _resolveDiagnosisDescription)
            {
                DataRow[] rows = DiagnosesLookupDataSource.Select(String.Format("DiagnosisCodeDictionaryID={0}", diagnosisID));
                if (rows.Length > 0)
                {
                    if ((bool)rows[0]["DescriptionResolved"]) { }
                    else
                    {
                        ILookupBroker lookupBroker = BrokerFactory.GetLookupBroker(futureFactory);

                        // Only the exact mode string "ICD-10" uses the ICD-10 call; any other mode
                        // uses the other resolve call.
                        if (this._icdMode == "ICD-10")
                        {
                           QueryServiceResponse response = lookupBroker.ResolveICD10DiagnosisDescription(diagnosisID.Value);
                           return new ResolveDescriptionData { DescriptionRow = rows[0], Response = response };
                        }
                        QueryServiceResponse response0 = lookupBroker.ResolveDiagnosisDescription(diagnosisID.Value);
                        return new ResolveDescriptionData { DescriptionRow = rows[0], Response = response0 };
                    }
                }
            }
            return null;
        }

        private void HandleResolveDiagnosisResponse(QueryServiceResponse resp, DataRow row)
        {
            // The row may have been removed from its lookup table before the worker finished; a
            // detached row is left untouched.
            if (row.RowState == System.Data.DataRowState.Detached)
            {
                return;
            }
            if (!resp.Success || resp.Data == null || resp.Data.Tables.Count == 0 || resp.Data.Tables[0].Rows.Count == 0)
            {
                return;
            }
                row["DisplayMember"] = row["DiagnosisCode"] + " : " + resp.Data.Tables[0].Rows[0][0];
                row["DescriptionResolved"] = true;
        }
        private void CalculateDescriptions()
        {
           // For every charge row, resolves the procedure and four diagnoses. An empty mode or
           // "ICD-9" reads EncounterDiagnosisID1–4, and any other mode reads 5–8. DBNull diagnosis
           // IDs become null and are skipped, and each row starts its own worker.
           foreach (DataRow dr in ((DataTable)_dataSource).Rows)
            {
                int? procedureID = (int?)dr["ProcedureCodeDictionaryID"];

                int? diagID1, diagID2, diagID3, diagID4;
                if (String.IsNullOrEmpty(this.ICDMode) || this.ICDMode == "ICD-9")
                {
                    //ICD-9
                    diagID1 = dr["EncounterDiagnosisID1"] != DBNull.Value ? (int?)dr["EncounterDiagnosisID1"] : null;
                    diagID2 = dr["EncounterDiagnosisID2"] != DBNull.Value ? (int?)dr["EncounterDiagnosisID2"] : null;
                    diagID3 = dr["EncounterDiagnosisID3"] != DBNull.Value ? (int?)dr["EncounterDiagnosisID3"] : null;
                    diagID4 = dr["EncounterDiagnosisID4"] != DBNull.Value ? (int?)dr["EncounterDiagnosisID4"] : null;
                }
                else
                {
                    //ICD-10
                    diagID1 = dr["EncounterDiagnosisID5"] != DBNull.Value ? (int?)dr["EncounterDiagnosisID5"] : null;
                    diagID2 = dr["EncounterDiagnosisID6"] != DBNull.Value ? (int?)dr["EncounterDiagnosisID6"] : null;
                    diagID3 = dr["EncounterDiagnosisID7"] != DBNull.Value ? (int?)dr["EncounterDiagnosisID7"] : null;
                    diagID4 = dr["EncounterDiagnosisID8"] != DBNull.Value ? (int?)dr["EncounterDiagnosisID8"] : null;
                }
                ResolveDescriptionsInBackground(procedureID, diagID1, diagID2, diagID3, diagID4);
            }
        }

        /// <summary>
        /// Do resolve description in background.
        /// </summary>
        /// <param name="procedureID">procedure object id</param>
        /// <param name="diagID1">diag1 object id</param>
        /// <param name="diagID2">diag2 object id</param>
        /// <param name="diagID3">diag3 object id</param>
        /// <param name="diagID4">diag4 object id</param>
        private void ResolveDescriptionsInBackground(int? procedureID, int? diagID1, int? diagID2, int? diagID3, int? diagID4)
        {
            // All five lookups share one factory, and their broker calls are issued here on the
            // calling thread before the worker starts.
            FutureBrokerFactory futureFactory = new FutureBrokerFactory();

            ResolveDescriptionData procedureDescData = ResolveProcedureDescription(procedureID, futureFactory);
            ResolveDescriptionData diagDesc1 = ResolveDiagnosisDescription(diagID1, futureFactory);
            ResolveDescriptionData diagDesc2 = ResolveDiagnosisDescription(diagID2, futureFactory);
            ResolveDescriptionData diagDesc3 = ResolveDiagnosisDescription(diagID3, futureFactory);
            ResolveDescriptionData diagDesc4 = ResolveDiagnosisDescription(diagID4, futureFactory);

            List<ResolveDescriptionData> diagnosisDescriptions = new List<ResolveDescriptionData> { diagDesc1, diagDesc2, diagDesc3, diagDesc4 };

            BackgroundWorker worker = new BackgroundWorker();
            // The worker thread only reads Success on each response and writes nothing.
            worker.DoWork += delegate(object obj, DoWorkEventArgs doWorkArgs)
            {
                if (procedureDescData != null)
                {
                    bool succ = procedureDescData.Response.Success;
                }

                foreach (var item in diagnosisDescriptions)
                {
                    if (item != null)
                    {
                        bool succ = item.Response.Success;
                    }
                }
            };

            // On a worker error nothing is written, and DescriptionResolved stays false, so a
            // later request for the same ID calls the broker again. On success, only the procedure
            // and diagnosis lookups that issued a call have rows updated.
            worker.RunWorkerCompleted += delegate(object obj, RunWorkerCompletedEventArgs completedArgs)
            {
                if (completedArgs.Error != null)
                {
                    worker.Dispose();
                    return;
                }

                if (procedureDescData != null)
                {
                    HandleResolveProcedureResponse(procedureDescData.Response, procedureDescData.DescriptionRow);
                }

                foreach (var item in diagnosisDescriptions)
                {
                    if (item != null)
                        HandleResolveDiagnosisResponse(item.Response, item.DescriptionRow);
                }

                worker.Dispose();
            };

            worker.RunWorkerAsync();
        }
        #endregion

        #region Public Methods

        #endregion

        private void EncounterChargesControl_Resize(object sender, EventArgs e)
        {
            // Repaints the grid and its child controls after a resize.
            _grid.Invalidate(true);
        }
    }
}
