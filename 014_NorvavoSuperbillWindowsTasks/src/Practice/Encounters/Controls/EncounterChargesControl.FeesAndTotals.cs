/*
 * Drives the charge-line grid of an encounter: it seeds new rows, asks event subscribers for fees,
 * dates and diagnoses, and keeps line totals, applied payments, patient responsibility, anesthesia
 * units and the encounter total in step. An edit reaches _gridView_CellValueChanged, which
 * refreshes the fee through OnFeeRequest, adjusts anesthesia units, then runs CalcTotalForLine and
 * CalcTotalForEncounter. CalcTotalForLine and RedistributeResidualCopay share the flags
 * _patientResponsibilityAutoModified, _patientResponsibilityUserModified and
 * _fromApplyPaymentColumn with the change handler so their own writes can be told apart from user
 * edits. On leaving the control, applied payments are trimmed so their sum fits
 * ApplyPaymentAmount.
 */
using System;
using System.Collections.Generic;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public partial class EncounterChargesControl : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Fills in a row the grid has just created: service dates, diagnoses, payment amounts,
        /// zeroed charge and anesthesia fields, and a Precedence one above the current maximum. The
        /// first row gets its dates and diagnoses from the subscribers of _serviceDatesRequest and
        /// _diagnosesRequest. Later rows copy them from the last row of the table's DefaultView.
        /// Finally it starts description lookups and recounts the distinct diagnosis codes.
        /// </summary>
        private void _gridView_InitNewRow(object sender, DevExpress.XtraGrid.Views.Grid.InitNewRowEventArgs e)
        {
            // Stay zero unless this is the first row, so the encounter-level payment and
            // responsibility amounts are seeded only once.
            decimal ApplyPayment = 0;
            decimal PatientResponsibility = 0;
            var dateRequest = new ServiceDatesRequestEventArgs();
            var diagnosisRequest = new DiagnosesRequestEventArgs();
            // Gathers the diagnosis values given to the new row as strings, so
            // CalcTotalUniqueDiagnosisCodes can count them before the row reaches the grid.
            List<string> defaultProcedureCodes = new List<string>();

            System.Data.DataTable dt = (System.Data.DataTable)DataSource;
            //test for 1st row
            if (this._gridView.DataRowCount == 0)
            {
                //query payment dialog
                if (_serviceDatesRequest != null)
                    _serviceDatesRequest(this, dateRequest);

                //query diagnosis form
                if (_diagnosesRequest != null)
                    _diagnosesRequest(this, diagnosisRequest);

                // Read after the request events fire, so whatever the subscribers set on these
                // properties is picked up.
                ApplyPayment = this.ApplyPaymentAmount;
                PatientResponsibility = this.PatientResponsibilityAmount;
            }
            else //use previous row for default procedure date
            {
                dateRequest.StartDT = dt.DefaultView[this._gridView.DataRowCount - 1]["ProcedureDateOfService"];
                dateRequest.EndDT = dt.DefaultView[this._gridView.DataRowCount - 1]["ServiceEndDate"];

                // A null, empty or "ICD-9" ICDMode uses diagnosis columns 1 to 4; any other mode
                // reads columns 5 to 8. The same test picks the target columns further down.
                if (string.IsNullOrEmpty(this.ICDMode) || this.ICDMode == "ICD-9")
                {
                    diagnosisRequest.Diag1 = dt.DefaultView[this._gridView.DataRowCount - 1]["EncounterDiagnosisID1"];
                    diagnosisRequest.Diag2 = dt.DefaultView[this._gridView.DataRowCount - 1]["EncounterDiagnosisID2"];
                    diagnosisRequest.Diag3 = dt.DefaultView[this._gridView.DataRowCount - 1]["EncounterDiagnosisID3"];
                    diagnosisRequest.Diag4 = dt.DefaultView[this._gridView.DataRowCount - 1]["EncounterDiagnosisID4"];
                }
                else
                {
                    diagnosisRequest.Diag1 = dt.DefaultView[this._gridView.DataRowCount - 1]["EncounterDiagnosisID5"];
                    diagnosisRequest.Diag2 = dt.DefaultView[this._gridView.DataRowCount - 1]["EncounterDiagnosisID6"];
                    diagnosisRequest.Diag3 = dt.DefaultView[this._gridView.DataRowCount - 1]["EncounterDiagnosisID7"];
                    diagnosisRequest.Diag4 = dt.DefaultView[this._gridView.DataRowCount - 1]["EncounterDiagnosisID8"];
                }

            }
            // The data row behind the new grid row; the values below are its defaults.
            System.Data.DataRow newdr = this._gridView.GetDataRow(e.RowHandle);
            newdr["EncounterID"] = this._encounterID;
            newdr["servicechargeamount"] = 0;
            newdr["ProcedureDateOfService"] = dateRequest.StartDT;
            newdr["ServiceEndDate"] = dateRequest.EndDT;
            newdr["ApplyPayment"] = ApplyPayment;
            newdr["PatientResp"] = PatientResponsibility;
            newdr["AnesthesiaTime"] = 0;
            newdr["ConcurrentProcedures"] = 1;

            // A value copied from the previous row may be DBNull, which passes this null test and
            // is written as is. Its ToString is an empty string, which
            // CalcTotalUniqueDiagnosisCodes skips.
            if (diagnosisRequest.Diag1 != null)
            {
                if (string.IsNullOrEmpty(this.ICDMode) || this.ICDMode == "ICD-9")
                {
                    newdr["EncounterDiagnosisID1"] = diagnosisRequest.Diag1;
                    defaultProcedureCodes.Add(diagnosisRequest.Diag1.ToString());
                }
                else
                {
                    newdr["EncounterDiagnosisID5"] = diagnosisRequest.Diag1;
                    defaultProcedureCodes.Add(diagnosisRequest.Diag1.ToString());
                }
            }
            if (diagnosisRequest.Diag2 != null)
            {
                if (string.IsNullOrEmpty(this.ICDMode) || this.ICDMode == "ICD-9")
                {
                    newdr["EncounterDiagnosisID2"] = diagnosisRequest.Diag2;
                    defaultProcedureCodes.Add(diagnosisRequest.Diag2.ToString());
                }
                else
                {
                    newdr["EncounterDiagnosisID6"] = diagnosisRequest.Diag2;
                    defaultProcedureCodes.Add(diagnosisRequest.Diag2.ToString());
                }
            }
            if (diagnosisRequest.Diag3 != null)
            {
                if (string.IsNullOrEmpty(this.ICDMode) || this.ICDMode == "ICD-9")
                {
                    newdr["EncounterDiagnosisID3"] = diagnosisRequest.Diag3;
                    defaultProcedureCodes.Add(diagnosisRequest.Diag3.ToString());
                }
                else
                {
                    newdr["EncounterDiagnosisID7"] = diagnosisRequest.Diag3;
                    defaultProcedureCodes.Add(diagnosisRequest.Diag3.ToString());
                }
            }
            if (diagnosisRequest.Diag4 != null)
            {
                if (string.IsNullOrEmpty(this.ICDMode) || this.ICDMode == "ICD-9")
                {
                    newdr["EncounterDiagnosisID4"] = diagnosisRequest.Diag4;
                    defaultProcedureCodes.Add(diagnosisRequest.Diag4.ToString());
                }
                else
                {
                    newdr["EncounterDiagnosisID8"] = diagnosisRequest.Diag4;
                    defaultProcedureCodes.Add(diagnosisRequest.Diag4.ToString());
                }
            }

            #region Force Current Procedure To Be Last In Row
            //this logic is dependent upon Precedence column and associated code behind to function correctly
            if (dt.Rows.Count == 0)
            {
                // Rows.Count also counts rows in Deleted state. An empty table falls back to the
                // grid's row count here.
                newdr["Precedence"] = this._gridView.RowCount;
            }
            else if (dt.Rows.Count == 1)
            {
                // A table whose only row is marked Deleted is handled like an empty table instead
                // of going through the max() Compute.
                if (dt.Rows[0].RowState == System.Data.DataRowState.Deleted)
                {
                    newdr["Precedence"] = this._gridView.RowCount;
                }
                else
                {
                    // Places the new line after every existing one: with a highest Precedence of
                    // 3, the new row gets 4.
                    int iPrecedence = System.Convert.ToInt32(dt.Compute("max([Precedence])", string.Empty));
                    newdr["Precedence"] = iPrecedence + 1;
                }
            }
            else
            {
                int iPrecedence = System.Convert.ToInt32(dt.Compute("max([Precedence])", string.Empty));
                newdr["Precedence"] = iPrecedence + 1;
            }
            #endregion
            
            
            // Nullable IDs for the description lookup. A DBNull diagnosis leaves its slot null and
            // is not cast.
            int? EncounterClaimDiagID1 = null;
            int? EncounterClaimDiagID2 = null;
            int? EncounterClaimDiagID3 = null;
            int? EncounterClaimDiagID4 = null;

            if (diagnosisRequest.Diag1 != DBNull.Value)
                EncounterClaimDiagID1 = (int?)diagnosisRequest.Diag1;

            if (diagnosisRequest.Diag2 != DBNull.Value)
                EncounterClaimDiagID2 = (int?)diagnosisRequest.Diag2;

            if (diagnosisRequest.Diag3 != DBNull.Value)
                EncounterClaimDiagID3 = (int?)diagnosisRequest.Diag3;

            if (diagnosisRequest.Diag4 != DBNull.Value)
                EncounterClaimDiagID4 = (int?)diagnosisRequest.Diag4;

            ResolveDescriptionsInBackground(null, EncounterClaimDiagID1, EncounterClaimDiagID2, EncounterClaimDiagID3, EncounterClaimDiagID4);
            CalcTotalOrphanDiagCodes(defaultProcedureCodes);
        }
        /// <summary>
        /// Asks the _feeRequest subscriber for the fee of one procedure line and returns the
        /// contract, anesthesia increment, RVU and base units it fills into the request args. With
        /// no subscriber, every out value and the fee stay zero. A null or DBNull diagnosis is sent
        /// as -1.
        /// </summary>
        protected virtual decimal OnFeeRequest(DateTime ServiceDT, int ProcedureID, 
                                               string ProcedureModifier, object DiagnosisID,
                                               out int ContractID, out int AnesthesiaTimeInc,
                                               out decimal RVU, out int BaseUnits)
        {
            ContractID = 0;
            AnesthesiaTimeInc = 0;
            RVU = 0;
            BaseUnits = 0;
            decimal fee = 0;

            if (this._feeRequest != null)
            {
                if (DiagnosisID == null || DiagnosisID == DBNull.Value)
                    DiagnosisID = -1;

                var rqst = new FeeRequestEventArgs(ServiceDT, ProcedureID, ProcedureModifier, (int)DiagnosisID);
                fee = this._feeRequest(this, rqst);
                ContractID = rqst.ContractID;
                AnesthesiaTimeInc = rqst.AnesthesiaTimeInc;
                RVU = rqst.RVU;
                BaseUnits = rqst.BaseUnits;
                return fee;
            }
            return 0;
        }
        /// <summary>
        /// Adds the total-charge cell of every grid row and shows the sum in lblTotal. A cell that
        /// Convert.ToDecimal rejects, such as DBNull, adds nothing.
        /// </summary>
        private void CalcTotalForEncounter()
        {
            decimal t = 0;
            for (int x = 0; x <= this._gridView.RowCount - 1; x++)
            {
                try
                {
                    t += Convert.ToDecimal(this._gridView.GetRowCellValue(x, this.colTotalCharge));
                }
                catch
                { } //gracefully exit
            }
            this.EncounterTotal = t;
        }
        /// <summary>
        /// Counts the distinct, non-empty diagnosis values across the four diagnosis columns of all
        /// rows, plus any extra codes passed in. For example, rows (A,B) and (B,C) with defaults
        /// (C,D) give 4. The values are compared as strings.
        /// </summary>
        private int CalcTotalUniqueDiagnosisCodes(List<string> defaultProcedureCodes = null)
        {            
            List<string> diagnosisCodes = new List<string>();
            for (int x = 0; x <= this._gridView.RowCount - 1; x++)
            {
                string diag1 = Convert.ToString(this._gridView.GetRowCellValue(x, this.colDiag1));
                string diag2 = Convert.ToString(this._gridView.GetRowCellValue(x, this.colDiag2));
                string diag3 = Convert.ToString(this._gridView.GetRowCellValue(x, this.colDiag3));
                string diag4 = Convert.ToString(this._gridView.GetRowCellValue(x, this.colDiag4));

                if (!string.IsNullOrEmpty(diag1) && !diagnosisCodes.Contains(diag1))
                    diagnosisCodes.Add(diag1);

                if (!string.IsNullOrEmpty(diag2) && !diagnosisCodes.Contains(diag2))
                    diagnosisCodes.Add(diag2);

                if (!string.IsNullOrEmpty(diag3) && !diagnosisCodes.Contains(diag3))
                    diagnosisCodes.Add(diag3);

                if (!string.IsNullOrEmpty(diag4) && !diagnosisCodes.Contains(diag4))
                    diagnosisCodes.Add(diag4);
            }
            //if this control is being used on the native dialog being populated to the database there is no data in the grid until the window closes.
            //we therefore make sure the default procedure codes are being counted.
            if (defaultProcedureCodes != null)
            {
                for (int i = 0; i<defaultProcedureCodes.Count; i++)
                {
                    if (!string.IsNullOrEmpty(defaultProcedureCodes[i]) && !diagnosisCodes.Contains(defaultProcedureCodes[i]))
                        diagnosisCodes.Add(defaultProcedureCodes[i]);
                }
            }

            return diagnosisCodes.Count;
        }
        /// <summary>
        /// Calculates total for current line only
        /// </summary>
        private void CalcTotalForLine()
        {
            // Uses the focused row, so callers must focus the row they edit before calling.
            this.CalcTotalForLine(this._gridView.FocusedRowHandle);
        }
        /// <summary>
        /// Recomputes one line: total charge = units × amount. It caps the applied payment, then
        /// sets patient responsibility from the residual copay or from the applied payment. The
        /// RowHandle is turned into a visible index before any cell is read or written.
        /// </summary>
        private void CalcTotalForLine(int RowHandle) 
        {
            // SetRowCellValue raises CellValueChanged; while this flag is true, that handler does
            // not record a patient-responsibility write as a user edit.
            _patientResponsibilityAutoModified = true;
            int linenum = this._gridView.GetVisibleIndex(RowHandle);
            ResidualPatientResp = GetResidualCopayAmount(linenum);
            decimal t = new decimal(0);
            
            try
            {
                // If units or amount cannot be converted, the total stays 0 and 0 is written back.
                t = Convert.ToDecimal(this._gridView.GetRowCellValue(linenum, this.colUnits)) * Convert.ToDecimal(this._gridView.GetRowCellValue(linenum, this.colAmount));
            }
            catch { } //gracefully exit
            
            this._gridView.SetRowCellValue(linenum, this.colTotalCharge, t);

            // The payment amount GetProcedurePaymentAmounts reports for this line. It is
            // subtracted from ApplyPaymentAmount to give the room left for this line's applied
            // payment.
            decimal amount = GetProcedurePaymentAmounts(linenum);
            decimal applyPayment = new decimal(0);

            if (this._gridView.GetRowCellValue(linenum, this.colApplyPayment) != DBNull.Value)
            {
                applyPayment = Convert.ToDecimal(this._gridView.GetRowCellValue(linenum, this.colApplyPayment));

                // Lowers the applied payment to what is left, never below zero: with
                // ApplyPaymentAmount 100 and amount 70, an entry of 50 becomes 30.
                if (applyPayment > (ApplyPaymentAmount - amount))
                {
                    decimal autoAmount = (ApplyPaymentAmount - amount) > 0 ? (ApplyPaymentAmount - amount) : 0;

                    if (autoAmount != applyPayment)
                    {
                        this._gridView.SetRowCellValue(linenum, this.colApplyPayment, autoAmount);
                    }
                    _patientResponsibilityAutoModified = true;
                }

                // Also keeps the applied payment from exceeding the line total. The test uses the
                // value as read, before any change made above.
                if (applyPayment > t)
                {
                    this._gridView.SetRowCellValue(linenum, this.colApplyPayment, t);
                }
            }

            // With the patient-responsibility column visible, the amount follows the residual
            // copay, unless the user has typed one in.
            if (PatientRespVisible)
            {
                decimal gridPatientRespAmount = new decimal(0);

                if (this._gridView.GetRowCellValue(linenum, this.colPatientResponsibility) != DBNull.Value)
                {
                    gridPatientRespAmount = Convert.ToDecimal(this._gridView.GetRowCellValue(RowHandle, this.colPatientResponsibility));
                }

                // Edit not from the Apply Payment column: responsibility is the smaller of the
                // residual copay and the line total. A residual of 25 on a 20 line gives 20. The
                // later rows are then rebalanced.
                if (!_patientResponsibilityUserModified && !_fromApplyPaymentColumn)
                {
                    decimal autoAmount = ResidualPatientResp <= t ? ResidualPatientResp : t;

                    if (gridPatientRespAmount != autoAmount)
                    {
                        this._gridView.SetRowCellValue(linenum, this.colPatientResponsibility, autoAmount);
                    }
                    RedistributeResidualCopay(linenum, fromApplyPaymentCol: false);
                }
                else if (!_patientResponsibilityUserModified && _fromApplyPaymentColumn)
                {
                    decimal autoAmount = 0;
                    
                    if (applyPayment <= ResidualPatientResp)
                    {
                        autoAmount = applyPayment;
                        if (gridPatientRespAmount != autoAmount)
                        {
                            this._gridView.SetRowCellValue(linenum, this.colPatientResponsibility, autoAmount);
                        }
                    }
                    else
                    {
                        // The applied payment exceeds the residual copay, so later rows are
                        // rebalanced first and the residual is read again. Responsibility then
                        // takes the residual when it fits under both the line total and the
                        // applied payment, and the applied payment otherwise.
                        RedistributeResidualCopay(linenum, fromApplyPaymentCol: true);
                        ResidualPatientResp = GetResidualCopayAmount(linenum); //Refresh to get latest balance
                        autoAmount = ResidualPatientResp <= t && ResidualPatientResp <= applyPayment ? ResidualPatientResp : applyPayment;

                        if (autoAmount != gridPatientRespAmount)
                        {
                            _patientResponsibilityAutoModified = true;
                            this._gridView.SetRowCellValue(linenum, this.colPatientResponsibility, autoAmount);
                            this._fromApplyPaymentColumn = true;
                        }
                    }
                    // Cleared so the next edit is not treated as coming from the Apply Payment
                    // column, then every row is rebalanced against its residual copay.
                    _fromApplyPaymentColumn = false;
                    RedistributeResidualCopay(linenum, fromApplyPaymentCol: false);
                }
            }
            else
            {
                // Adjust patient responsibility amount when Apply Payment amount was auto-adjusted
                decimal savedApplyPaymentAmt = new decimal(0);
                // With the column hidden, the stored patient responsibility is set to match the
                // applied payment whenever both cells hold values.
                if (this._gridView.GetRowCellValue(linenum, this.colApplyPayment) != DBNull.Value)
                {
                    savedApplyPaymentAmt = Convert.ToDecimal(this._gridView.GetRowCellValue(linenum, this.colApplyPayment));
                }

                if (this._gridView.GetRowCellValue(linenum, this.colPatientResponsibility) != DBNull.Value)
                {
                    decimal savedPatientResponsibility = Convert.ToDecimal(this._gridView.GetRowCellValue(linenum, this.colPatientResponsibility));
                    if (savedPatientResponsibility != savedApplyPaymentAmt)
                    {
                        this._gridView.SetRowCellValue(linenum, this.colPatientResponsibility, savedApplyPaymentAmt);
                    }
                }
            }
            // Back to false, so later patient-responsibility edits count as user edits again.
            _patientResponsibilityAutoModified = false;
        }

        /// <summary>
        /// Method recalculates PatientResp column in the grid, making best-effort to keep a running balance of copay across all procedures rendered
        ///  in the currently open encounter.
        /// </summary>
        /// <param name="excludeRow">Row indicating the currently-active row in the encounter charges grid being processed.</param>
        /// <param name="fromApplyPaymentCol">Flag indicating if this method was called from the Apply Payment column event handler</param>
        private void RedistributeResidualCopay(int excludeRow, bool fromApplyPaymentCol)
        {
            // Walks every row with the auto flag set, so its own writes are not taken for user
            // edits.
            _patientResponsibilityAutoModified = true;
            for (int x = 0; x < _gridView.RowCount; x++)
            {
                decimal gridPatientResponsibility = new decimal(0);
                decimal lineTotalCharge = new decimal(0);
                decimal lineApplyPayment = new decimal(0);
                // GetResidualCopayAmount gives the copay still open at row x; every branch below
                // is measured against this value or the row's applied payment.
                decimal runningPatientResponsibilityAmt = GetResidualCopayAmount(x);

                if (_gridView.GetRowCellValue(x, colPatientResponsibility) != DBNull.Value)
                {
                    gridPatientResponsibility = Convert.ToDecimal(_gridView.GetRowCellValue(x, colPatientResponsibility));
                }

                if (this._gridView.GetRowCellValue(x, this.colApplyPayment) != DBNull.Value)
                {
                    lineApplyPayment = Convert.ToDecimal(this._gridView.GetRowCellValue(x, this.colApplyPayment));
                }


                if (_gridView.GetRowCellValue(x, colTotalCharge) != DBNull.Value)
                {
                    lineTotalCharge = Convert.ToDecimal(_gridView.GetRowCellValue(x, colTotalCharge));
                }
                else
                {
                    // No stored total yet, so units × amount is used. If that fails too, the total
                    // stays 0.
                    try
                    {
                        lineTotalCharge = Convert.ToDecimal(this._gridView.GetRowCellValue(x, this.colUnits)) * Convert.ToDecimal(this._gridView.GetRowCellValue(x, this.colAmount));
                    }
                    catch
                    { }
                }

                if (!fromApplyPaymentCol)
                {
                    // Caps responsibility at the line total, so a line never owes more copay than
                    // it charges.
                    decimal correctedAmount = (runningPatientResponsibilityAmt <= lineTotalCharge) ? runningPatientResponsibilityAmt : lineTotalCharge;
                    if (correctedAmount != gridPatientResponsibility)
                    {
                        _gridView.SetRowCellValue(x, colPatientResponsibility, correctedAmount);
                    }
                }
                else // Redistribute from Apply Payment column event handler (called from CalcTotalForLine())
                {
                    // Redistribute on rows up to and including the row being changed...
                    if (gridPatientResponsibility < lineApplyPayment)
                    {
                        // Stops at the first row whose responsibility is below its applied
                        // payment; the rows after it are not touched.
                        break;
                    }

                    // On rows after the row being changed...
                    if (gridPatientResponsibility > lineApplyPayment)
                    {
                        // Lowers responsibility to the applied payment where it is higher.
                        _gridView.SetRowCellValue(x, colPatientResponsibility, lineApplyPayment);
                    }
                }
            }
            _patientResponsibilityAutoModified = false;
        }

        /// <summary>
        /// Write-only: setting it only updates the label, formatted as currency with two decimals.
        /// </summary>
        private decimal EncounterTotal
        {
            set
            {
                this.lblTotal.Text = string.Format("Total Charges: {0:c2}", value);
            }
        }
        /// <summary>
        /// Reads the applied payment of every row, trims the array from the last row backwards so
        /// it sums to no more than amount, and writes it back.
        /// </summary>
        private void DistributeAmountToApply(decimal amount)
        {
            
            decimal[] data = new decimal[this._gridView.RowCount];
            //get existing applied amounts
            RetrieveAmountPaid(ref data);
            //redistribute appled amounts
            AdjArray(ref data, amount);
            //update applied amounts
            SetAmountPaid(data);
        }
        /// <summary>
        /// Removes the excess over total, starting from the last element. With [30, 20, 10] and
        /// total 45, the excess is 15: the last element drops to 0, leaving 5, and the middle one
        /// becomes 15. If the sum is already below total, nothing changes.
        /// </summary>
        private void AdjArray(ref decimal[] data, decimal total)
        {
            //test for equal total or less than total
            decimal r = SumArray(data) - total;
            if (r < 0)
                return; //total is defined total amount
            for (int x = data.Length - 1; x >= 0;x--)
            {
                if (data[x] < r)
                {
                    r -= data[x];
                    data[x] = 0;
                }
                else
                {
                    data[x] -= r;
                    return;
                }
            }
        }
        private decimal SumArray(decimal[] data)
        {
            decimal t = 0;
            foreach (decimal d in data)
                t +=d;
            return t;
        }
        /// <summary>
        /// Rows whose cell cannot be converted keep 0, the array's default, and so take no part in
        /// the trimming.
        /// </summary>
        private void RetrieveAmountPaid(ref decimal[] data)
        {
            for (int x = 0; x <= this._gridView.RowCount - 1; x++)
            {
                try
                {
                    data[x] = Convert.ToDecimal(this._gridView.GetRowCellValue(x, this.colApplyPayment));
                }
                catch
                { } //gracefully exit
            }
        }
        /// <summary>
        /// Writes every element back, including unchanged ones; each write goes through
        /// SetRowCellValue.
        /// </summary>
        private void SetAmountPaid(decimal[] data)
        {
            for (int x = 0; x <= this._gridView.RowCount - 1; x++)
            {
                try
                {
                    this._gridView.SetRowCellValue(x, this.colApplyPayment, data[x]);
                }
                catch { } //gracefully exit
            }
        }
        /// <summary>
        /// Handles every cell edit: it records where a payment or responsibility change came from,
        /// keeps anesthesia times consistent, refreshes fees and macros, and recomputes totals. The
        /// recalculation steps run only in Encounter mode.
        /// </summary>
        private void _gridView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            
            // reposProcedure.DataSource is set only by AdjustDataSource in Encounter mode, so in
            // other modes this handler leaves at once.
            if (this.reposProcedure.DataSource == null || e == null || e.Value == null)
                return;

            // Visible index of the focused row, passed to RefreshProcedureFee as a fallback when
            // e.RowHandle has no data row.
            int RowHandle = this._gridView.GetVisibleIndex(this._gridView.FocusedRowHandle);

            //edited line
            System.Data.DataRow dr = this._gridView.GetDataRow(e.RowHandle);


            // A change to this column made outside the auto-adjust code counts as a user edit,
            // which stops CalcTotalForLine from overwriting it.
            if (e.Column == colPatientResponsibility && !_patientResponsibilityAutoModified)
            {
                _patientResponsibilityUserModified = true;
            }

            if (e.Column == colApplyPayment)
            {
                _fromApplyPaymentColumn = true;
            }

            // Editing the anesthesia minutes moves the end time; editing start or end time
            // recomputes the minutes. These two steps feed each other.
            if (this._entryMode == FeeEntryMode.Encounter && e.Column == this.colAnesthesiaTime)
                UpdateEndTime(dr);
            if (this._entryMode == FeeEntryMode.Encounter && (e.Column == this.colStartTime || e.Column == this.colEndTime))
                CalcAnesthesiaTime(dr);

            if (this._entryMode == FeeEntryMode.Encounter)
            {
                if (e.Column == this.colServiceDateFrom || e.Column == this.colProcedure || e.Column == this.colModifier1 ||
                    e.Column == this.colDiag1 || e.Column == this.colAnesthesiaTime || e.Column == this.colTypeOfServiceCode ||
                    e.Column == this.colStartTime || e.Column == this.colEndTime || e.Column == this.colConcurrentProcedures)
                {
                    bool isMacroLoaded = false; //if we load a macro we don't want HandleAnesthesia or CalcTotalForLine logic to execute

                    if (e.Column == this.colProcedure)
                    {
                        int? ProcedureID = (int?)e.Value; 

                        // A negative procedure ID names a macro: -12 loads macro 12, which
                        // ExplodeMacro spreads over rows from this one on.
                        if (ProcedureID.HasValue && ProcedureID < 0) //procedure is a macro
                        {
                            ProcedureID = -ProcedureID;
                            System.Data.DataSet macroData = this.LoadMacro(ProcedureID.Value);
                            // LoadMacro returns null when the broker call fails, and the edit then
                            // stops here.
                            if (macroData == null)
                                return;
                            System.Data.DataTable dt = macroData.Tables[0];
                            ExplodeMacro(e.RowHandle, dt);

                            // Recomputes line totals for each row from the first up to, but not
                            // including, the last.
                            for (int x = 0; x < this._gridView.RowCount - 1; x++)
                                this.CalcTotalForLine(x);

                            isMacroLoaded = true;
                        }
                        else
                            if (ProcedureID.HasValue && ProcedureID > 0) //procedure is a procedure dictionary ID
                            {
                                // A positive ID is a procedure dictionary entry, whose defaults
                                // are loaded into the row.
                                SetDefaultProcedureData(e.RowHandle, ProcedureID.Value);
                            }
                    }

                    //the assignment of default values causes an early execution of the cell changed event.
                    //we therefor want to query the event with the new procedure id
                    int AnesthesiaTimeInc, BaseUnits;
                    decimal RVU;
                    // Looks up the fee with the row's current procedure, date, modifier and
                    // diagnosis, and returns the anesthesia figures used just below.
                    RefreshProcedureFee(e.RowHandle, out RVU, out AnesthesiaTimeInc, out BaseUnits, RowHandle);
                    if (!isMacroLoaded)
                    {
                        HandleAnesthesia(dr, RVU, AnesthesiaTimeInc, BaseUnits);
                    }
                    CalcTotalForLine();
                    // Commits the edited row before the encounter total is summed from the grid.
                    this._gridView.UpdateCurrentRow();
                    CalcTotalForEncounter();
                }
            }

            if (this._entryMode == FeeEntryMode.Encounter)
            {
                // Money and quantity edits need only the line and encounter totals, not a new fee
                // lookup.
                if (e.Column == this.colUnits || e.Column == this.colAmount || e.Column == this.colApplyPayment || e.Column == this.colPatientResponsibility)
                {                    
                    CalcTotalForLine();
                    this._gridView.UpdateCurrentRow();
                    CalcTotalForEncounter();
                }
            }

            // Any diagnosis change can change the distinct-code count, so it is recounted on every
            // mode.
            if (e.Column == this.colDiag1 || e.Column == this.colDiag2 ||
                e.Column == this.colDiag3 || e.Column == this.colDiag4)
            {
                CalcTotalOrphanDiagCodes();
            }
        }

        /// <summary>
        /// Raises _showOrHideOrphanDiagCodes with the distinct diagnosis count, including the given
        /// default codes. Without a subscriber, nothing is counted.
        /// </summary>
        public void CalcTotalOrphanDiagCodes(List<string> defaultProcedureCodes = null)
        {
            if (this._showOrHideOrphanDiagCodes != null)
            {
                int uniqueDiagnosisCodesCount = this.CalcTotalUniqueDiagnosisCodes(defaultProcedureCodes);
                ShowOrHideOrphanDiagnosisCodesEventArgs e = new ShowOrHideOrphanDiagnosisCodesEventArgs();
                e.UniqueDiagnosisCodesCount = uniqueDiagnosisCodesCount;
                this._showOrHideOrphanDiagCodes(this, e);
            }
        }

        /// <summary>
        /// Sets ServiceUnitCount to base units plus anesthesia minutes divided by the increment,
        /// rounded to one decimal. An increment of 0 becomes 15. For example, 50 minutes at 15
        /// gives 3.3 units, and with 4 base units the row gets 7.3.
        /// </summary>
        private void HandleAnesthesia(System.Data.DataRow row, decimal RVU, int AnesthesiaTimeInc, int BaseUnits)
        {
            if (row == null)
                return;
            
            //anesthesia times only counted for surgical procedures
            if (row["TypeOfServiceCode"].ToString() == "7")
            {
                int anesthesiaTime;

                if (int.TryParse(row["AnesthesiaTime"].ToString(), out anesthesiaTime))
                {
                    int concurrentProcedures;
                    // An unparsable concurrent-procedures value falls back to 1, but the value is
                    // not used in the unit formula below.
                    if (!int.TryParse(row["ConcurrentProcedures"].ToString(), out concurrentProcedures))
                        concurrentProcedures = 1;

                    if (AnesthesiaTimeInc == 0)
                        AnesthesiaTimeInc = 15;
                    double addUnits = (double)anesthesiaTime / (double)AnesthesiaTimeInc;
                    addUnits = System.Math.Round(addUnits, 1);

                    double newUnits = BaseUnits + addUnits;
                    row["ServiceUnitCount"] = System.Math.Round(newUnits, 2);
                }
            }

        }

        /// <summary>
        /// Derives AnesthesiaTime in minutes from StartTime and EndTime. Both are moved onto
        /// today's date, and an end earlier than the start is taken as the next day: 23:30 to 00:45
        /// gives 75 minutes. The normalized times are written back.
        /// </summary>
        private void CalcAnesthesiaTime(System.Data.DataRow row)
        {
            if (row == null)
                return;
            
            //check time fields
            if (row["StartTime"] != DBNull.Value && row["EndTime"] != DBNull.Value)
            {
                string sStartTime, sEndTime;
                sStartTime = row["StartTime"].ToString();
                sEndTime = row["EndTime"].ToString();

                DateTime startDateTime = DateTime.MinValue;
                DateTime endDateTime = DateTime.MinValue;

                if (DateTime.TryParse(sStartTime, out startDateTime) && 
                    DateTime.TryParse(sEndTime, out endDateTime))
                {
                    DateTime now = DateTime.Now;
                    startDateTime = NormalizeStartEndTimeToDate(startDateTime, now);
                    endDateTime = NormalizeStartEndTimeToDate(endDateTime, now);        

                    if (startDateTime > endDateTime)
                        endDateTime = endDateTime.AddDays(1);

                    TimeSpan t = endDateTime - startDateTime;

                    row["StartTime"] = startDateTime;
                    row["EndTime"] = endDateTime;
                    row["AnesthesiaTime"] = t.Duration().TotalMinutes;
                }
            }
        }

        /// <summary>
        /// Strips out the date part from one DateTime and replaces with the time from another
        /// </summary>
        /// <param name="time">the DateTime to strip the date part out of (the "time" to keep but normalize)</param>
        /// <param name="date">the DateTime to strip the time part out of (the "date" to keep)</param>
        private DateTime NormalizeStartEndTimeToDate(DateTime time, DateTime date)
        {
            // Keeps hours, minutes and seconds from time and the calendar day from date;
            // milliseconds are dropped.
            return new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second);
        }

        /// <summary>
        /// Sets EndTime to StartTime plus the anesthesia minutes, taken modulo one day, so 1500
        /// minutes adds 60. Nothing happens unless the start parses and the minutes are positive.
        /// The row is written only when the end differs or cannot be parsed.
        /// </summary>
        private void UpdateEndTime(System.Data.DataRow row) 
        {
            if (row == null)
                return;

            //check time fields
            DateTime startDateTime, endDateTime;
            int iAnesthesiaTimeMinutes;
            if (DateTime.TryParse(row["StartTime"].ToString(), out startDateTime) &&
                int.TryParse(row["AnesthesiaTime"].ToString(), out iAnesthesiaTimeMinutes) &&
                iAnesthesiaTimeMinutes > 0)
            {
                DateTime newEndDateTime = startDateTime.AddMinutes(iAnesthesiaTimeMinutes % TimeSpan.FromDays(1).TotalMinutes);

                if (!DateTime.TryParse(row["EndTime"].ToString(), out endDateTime) ||
                     newEndDateTime != endDateTime)
                {
                    row["EndTime"] = newEndDateTime;
                }
            }
        }

        /// <summary>
        /// Binds the procedure lookup only in Encounter mode; Macro and any other mode leave the
        /// editor's source as it is.
        /// </summary>
        private void AdjustDataSource()
        {
            switch (this._entryMode)
            {
                case FeeEntryMode.Macro:
                    {
                        break;
                    }
                case FeeEntryMode.Encounter:
                    {
                        reposProcedure.DataSource = this._procedureLookupDataSource;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }
        private void RefreshProcedureFee(int RowHandle, out decimal RVU, out int AnesthesiaTimeInc, out int BaseUnits)
        {
            // Passes -1, so no focused-row fallback is tried.
            RefreshProcedureFee(RowHandle, out RVU, out AnesthesiaTimeInc, out BaseUnits,-1);
        }
        /// <summary>
        /// Builds a fee request from the row: a missing or unparsable date becomes now, and a
        /// missing procedure or diagnosis becomes -1. It stores the returned fee and contract. With
        /// no data row, all outputs stay zero.
        /// </summary>
        private void RefreshProcedureFee(int RowHandle, out decimal RVU, out int AnesthesiaTimeInc, out int BaseUnits, int focusedIndex)
        {
            var dr = this._gridView.GetDataRow(RowHandle);
            if (dr == null && focusedIndex > -1)//macro validation logic executes 
                dr = this._gridView.GetDataRow(focusedIndex);
            decimal fee = new decimal(0);
            RVU = new decimal(0);
            AnesthesiaTimeInc = 0;
            BaseUnits = 0;
            if (dr == null)
                return;
            if (dr != null)
            {

                int ContractID;
                DateTime ServiceDT;
                object val = dr["ProcedureDateOfService"];
                if (val == null || val == DBNull.Value || !DateTime.TryParse(val.ToString(), out ServiceDT))
                {
                    ServiceDT = DateTime.Now;
                }
                int ProcedureID;
                val = dr["ProcedureCodeDictionaryID"];
                if (val == null || !int.TryParse(val.ToString(), out ProcedureID))
                {
                    ProcedureID = -1;
                }
                string ProcedureModifier;
                val = dr["ProcedureModifier1"];
                ProcedureModifier = val == null ? "" : val.ToString();

                int DiagnosisID;
                val = dr["EncounterDiagnosisID1"];
                if (val == null || !int.TryParse(val.ToString(), out DiagnosisID))
                {
                    DiagnosisID = -1;
                }
               
                fee = this.OnFeeRequest(ServiceDT, ProcedureID, ProcedureModifier, DiagnosisID,
                                        out ContractID, out AnesthesiaTimeInc, out RVU, out BaseUnits);

            

                // A positive fee is saved to ServiceChargeAmount. With a contract, anesthesia
                // minutes and units are recomputed using the returned increment and base units.
                if (fee > 0)
                {
                    dr["ServiceChargeAmount"] = fee;
                    if (ContractID > 0)
                    {
                        dr["ContractID"] = ContractID;
                        this.CalcAnesthesiaTime(dr);
                        this.HandleAnesthesia(dr, RVU, AnesthesiaTimeInc, BaseUnits);
                    }
                    else
                    {
                        dr["ContractID"] = DBNull.Value;
                    }
                }
                //for visual update only
                this._gridView.SetRowCellValue(RowHandle, this.colAmount, fee);
            }
        }
        /// <summary>
        /// When the table is empty and no edit or SkipEnter is active, entering the control adds
        /// and focuses a new row, which runs _gridView_InitNewRow.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            if (((System.Data.DataTable)DataSource).Rows.Count == 0 && !this._gridView.IsEditing && !SkipEnter)
            {
                this._gridView.AddNewRow();
                this._gridView.FocusedRowHandle = DevExpress.XtraGrid.GridControl.NewItemRowHandle;
            }
            base.OnEnter(e);

        }
        protected override void OnLeave(EventArgs e)
        {
            // Commits any pending cell edit first, so the distribution below sees the latest
            // applied payments.
            this.EndCurrentEdit();

            //hide open column customization window
            if (this._gridView.CustomizationForm != null)
                this._gridView.CustomizationForm.Close();

            //distribute amounts to apply
            this.DistributeAmountToApply(this.ApplyPaymentAmount);

            base.OnLeave(e);
        }
        /// <summary>
        /// Fetches a macro's detail rows through the encounter broker. A thrown exception goes to
        /// ExceptionHandler and the method returns null, as it does when the response is null.
        /// </summary>
        private System.Data.DataSet LoadMacro(int MacroID)
        {

            Norvavo.Superbill.BrokerServer.Definition.IEncounterBroker broker = Norvavo.Superbill.BrokerServer.Definition.BrokerFactory.GetEncounterBroker();
            Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse response = null;

            try
            {
                response = broker.GetProcedureMacroDetail(MacroID);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }

            return response != null ? response.Data : null;
        }
    }
}
