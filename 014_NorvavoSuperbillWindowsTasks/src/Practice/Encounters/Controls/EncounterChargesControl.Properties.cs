/*
 * Exposes the charges grid's settings and data as designer-hidden properties, events and helper
 * methods. Lookup tables are handed to the grid's repository editors. The Type Of Service and EDI
 * reference-code lookups first get an extra "None" row with a null code, sorted to the top.
 * Assigning a DataTable to DataSource maps each column to its field, then computes descriptions
 * and totals. EntryMode and ICDMode decide which fields the date, amount and diagnosis columns
 * bind to. The NDC column and its two detail columns are kept visible together and side by side,
 * and several setters reconfigure columns or reload the saved grid layout as a side effect.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraGrid.Columns;
using Infragistics.Win.UltraWinGrid;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls.DevExWrapper;
using DevExpress.Data.Filtering;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.Handler;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Skins;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public partial class EncounterChargesControl : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Handles column moves and visibility changes. If the changed column is one of the two NDC
        /// detail columns, its visibility is copied to the main NDC column first.
        /// CheckShowStatusNDC then brings the other detail column into line, so hiding either
        /// detail column hides all three.
        /// </summary>
        private void GridViewOnColumnPositionChanged(object sender, EventArgs e)
        {
            if (sender == _colNdcUnitCount || sender == _colNdcUnitOfMeasure)
            {
                _colNdc.Visible = ((GridColumn) sender).Visible;
            }
            CheckShowStatusNDC();
        }

        /// <summary>
        /// Makes the main NDC column the master: both detail columns take its visibility and, when
        /// shown, sit right after it. For example, with NDC at visible index 5, the unit count goes
        /// to 6 and the unit of measure to 7.
        /// </summary>
        private void CheckShowStatusNDC()
        {
            _colNdcUnitCount.Visible = _colNdc.Visible;
            _colNdcUnitOfMeasure.Visible = _colNdc.Visible;
            if (_colNdc.Visible)
            {
                _colNdcUnitCount.VisibleIndex = _colNdc.VisibleIndex + 1;
                _colNdcUnitOfMeasure.VisibleIndex = _colNdc.VisibleIndex + 2;
            }
        }
        /// <summary>
        /// Shifts the customization window 178 pixels left and 20 down from the given point. For
        /// example, (400, 100) becomes (222, 120). Point is a struct, so the caller's value is not
        /// changed.
        /// </summary>
        internal void ShowCustomizationMenu(Point location)
        {

            // update menu position
            location.X -= 178;
            location.Y += 20;
            _gridView.ColumnsCustomization(location);

        }

        internal void ShowCustomizationMenu()
        {
            _gridView.ColumnsCustomization();
        }

        /// <summary>
        /// Setting the mode first shows or hides the mode-dependent columns and then rebinds the
        /// lookup data.
        /// </summary>
        [DefaultValue(FeeEntryMode.Encounter),
        Category("Behavior"),
        Description("Switches control to the appropriate mode"),
         Browsable(true)]
        public FeeEntryMode EntryMode
        {
            get { return _entryMode; }
            set
            {
                _entryMode = value;
                AdjustView();
                AdjustDataSource();
            }
        }

        [Browsable(false),
         DefaultValue(null),
         Description("Providers lookup data for the procedure selector")]
        public DataTable ProcedureLookupDataSource
        {
            get { return _procedureLookupDataSource; }
            // Besides storing the table, the setter calls AdjustDataSource so the procedure editor
            // is rebound with it.
            set
            {
                _procedureLookupDataSource = value;
                AdjustDataSource();
            }
        }

        [Description("Provides lookup data for the modifiers selector"),
         Browsable(false),
         DefaultValue(null)]
        public DataTable ModifierLookupDataSource
        {
            get { return _modifierLookupDataSource; }
            // Unlike the Type Of Service and EDI reference-code lookups, this table goes to the
            // editor as is, with no "None" row added.
            set
            {
                _modifierLookupDataSource = value;
                reposModifier.DataSource = _modifierLookupDataSource;
            }

        }

        [DefaultValue(null),
         Browsable(false)]
        public DataTable DiagnosesLookupDataSource
        {
            get { return _diagnoseDataSource; }
            set
            {
                _diagnoseDataSource = value;
                reposDiagnosis.DataSource = _diagnoseDataSource;
            }
        }

        [Description("Provides lookup data for the EDI service note reference code selector"),
         Browsable(false),
         DefaultValue(null)]
        public DataTable EDIServiceNoteReferenceCodeLookupDataSource
        {
            get
            {
                return _eDIServiceNoteReferenceCodeDataSource;
            }
            // The getter keeps returning the table exactly as supplied. Only a copy gets the extra
            // row, so the caller's table is left unchanged.
            set
            {
                _eDIServiceNoteReferenceCodeDataSource = value;
                // Add blank to Top of data
                if (_eDIServiceNoteReferenceCodeDataSource != null)
                {
                    DataTable dt = _eDIServiceNoteReferenceCodeDataSource.Copy();

                    // SortOrder defaults to 0 for every copied row, and Code is made nullable so
                    // the blank row can hold DBNull.
                    dt.Columns.Add("SortOrder", typeof(int));
                    dt.Columns["SortOrder"].DefaultValue = 0;
                    dt.Columns["Code"].AllowDBNull = true;

                    DataRow row = dt.NewRow();
                    row["Code"] = DBNull.Value;
                    row["Definition"] = "None";
                    row["SortOrder"] = 1;
                    dt.Rows.Add(row);

                    DataView dv = new DataView(dt);
                    // The "None" row has SortOrder 1 and every other row has 0, so sorting
                    // descending puts "None" first in the dropdown.
                    dv.Sort = "SortOrder DESC";

                    this.reposEDIServiceNoteReferenceCode.DataSource = dv;
                }
                else
                {
                    // With a null table the editor gets null directly, since there is nothing to
                    // copy.
                    this.reposEDIServiceNoteReferenceCode.DataSource = _eDIServiceNoteReferenceCodeDataSource;
                }
            }
        }

        [Description("Provides lookup data for the Type Of Service code selector"),
         Browsable(false),
         DefaultValue(null)]
        public DataTable TypeOfServiceCodeLookupDataSource
        {
            get
            {
                return _typeOfServiceCodeDataSource;
            }
            set
            {
                _typeOfServiceCodeDataSource = value;
                // Add blank to Top of data
                if (_typeOfServiceCodeDataSource != null)
                {
                    // Built the same way as the EDI reference-code lookup, except the display text
                    // goes into the "Description" column instead of "Definition".
                    DataTable dt = _typeOfServiceCodeDataSource.Copy();

                    dt.Columns.Add("SortOrder", typeof(int));
                    dt.Columns["SortOrder"].DefaultValue = 0;
                    dt.Columns["Code"].AllowDBNull = true;

                    DataRow row = dt.NewRow();
                    row["Code"] = DBNull.Value;
                    row["Description"] = "None";
                    row["SortOrder"] = 1;
                    dt.Rows.Add(row);

                    DataView dv = new DataView(dt);
                    dv.Sort = "SortOrder DESC";

                    this.reposTypeOfServiceCode.DataSource = dv;
                }
                else
                {
                    this.reposTypeOfServiceCode.DataSource = _typeOfServiceCodeDataSource;
                }
            }
        }

        [Description("Provides lookup data for the Revenue Codes code selector"),
        Browsable(false),
        DefaultValue(null)]
        public DataTable RevenueCodesLookupData
        {
            get
            {
                return _revenueCodesDataSource;
            }
            set
            {
                // Revenue codes go to the editor unchanged, with no blank row.
                _revenueCodesDataSource = value;
                this.reposRevenueCode.DataSource = _revenueCodesDataSource;
            }
        }

        [DefaultValue(null),
         Browsable(false),
         Description("Unit Of Measure lookup data for the procedure selector")]
        public DataTable UnitOfMeasureLookupDataSource
        {
            get { return _unitOfMeasureLookupDataSource; }
            set
            {
                _unitOfMeasureLookupDataSource = value;
                _reposUnitOfMeasure.DataSource = _unitOfMeasureLookupDataSource;
            }

        }

        [Description("Data Source"),
         Browsable(false)]
        public object DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                // Any object is handed to the grid. The column mapping and the description and
                // total calculations only run when the value is a DataTable.
                _dataSource = value;
                _grid.DataSource = _dataSource;

                if (this.DataSource is DataTable)
                {
                    // Descriptions are worked out before BindData assigns the column field names,
                    // and the encounter total and orphan-diagnosis count are computed last.
                    CalculateDescriptions();
                    BindData();
                    CalcTotalForEncounter();
                    CalcTotalOrphanDiagCodes(null);
                }
            }
        }

        [Description("Doctors Data Source"),
         Browsable(false)]
        public DataTable DoctorsSource
        {
            get
            {
                return _doctorsDataTable;
            }
            set
            {
                _doctorsDataTable = value;
                // A null value is stored, but the doctor editor is not rebound, so it keeps its
                // previous table.
                if (value != null)
                {
                    BindDoctorsData();
                }
            }
        }


        [Browsable(false)]
        public int PracticeID
        {
            get
            {
                return _practiceID;
            }
            set
            {
                _practiceID = value;
                // The saved layout is only loaded for a positive practice ID; zero or a negative
                // ID just stores the value.
                if (_practiceID > 0)
                {
                    LoadGridLayout();
                }
            }
        }

        [Browsable(false)]
        public int DefaultRevenueCodeID
        {
            get
            {
                return _defaultRevenueCodeID;
            }
            set
            {
                _defaultRevenueCodeID = value;
            }
        }

        [Browsable(false),
         Description("Flag Indicating that Procedure Description should be resolved")]
        public bool ResolveProcDescription
        {
            get
            {
                return _resolveProcedureDescription;
            }
            set
            {
                _resolveProcedureDescription = value;
            }
        }

        [Description("Flag Indicating that Diagnosis Description should be resolved"),
        Browsable(false)]
        public bool ResolveDiagnDescription
        {
            get
            {
                return _resolveDiagnosisDescription;
            }
            set
            {
                _resolveDiagnosisDescription = value;
            }
        }

        [Browsable(false)]
        public bool PatientRespVisible
        {
            get
            {
                return _patientResponsibilityVisible;
            }
            set
            {
                _patientResponsibilityVisible = value;
                this.UpdatePatientResponsibilityVisibility();
            }
        }

        [Browsable(false)]
        public int TimeFormat
        {
            get { return _timeFormat; }
            set
            {
                _timeFormat = value;
                UpdateStartAndEndTimeFormats();
            }
        }

        /// <summary>
        /// The 24-hour "HH:mm" pattern is used only when the encounter time-format feature is on
        /// and TimeFormat equals the 24-hour enum value. Otherwise the 12-hour "hh:mm tt" pattern
        /// with an AM/PM marker is used. The start-time editor gets display, edit and mask formats,
        /// while the end-time editor gets only its mask.
        /// </summary>
        private void UpdateStartAndEndTimeFormats()
        {
            // Start Time
            if (PracticeController.EncounterTimeFormatFeatureEnabled && TimeFormat == (int)TimeElementsFormat.TwentyFourHourFormat)
            {
                colStartTime.DisplayFormat.FormatString = "HH:mm";
            }
            else
            {
                colStartTime.DisplayFormat.FormatString = "hh:mm tt";
            }

            if (PracticeController.EncounterTimeFormatFeatureEnabled && TimeFormat == (int)TimeElementsFormat.TwentyFourHourFormat)
            {
                reposStartTime.DisplayFormat.FormatString = "HH:mm";
                reposStartTime.EditFormat.FormatString = "HH:mm";
                reposStartTime.Mask.EditMask = "HH:mm";
            }
            else
            {
                reposStartTime.DisplayFormat.FormatString = "hh:mm tt";
                reposStartTime.EditFormat.FormatString = "hh:mm tt";
                reposStartTime.Mask.EditMask = "hh:mm tt";
            }

            // End Time
            if (PracticeController.EncounterTimeFormatFeatureEnabled && TimeFormat == (int)TimeElementsFormat.TwentyFourHourFormat)
            {
                colEndTime.DisplayFormat.FormatString = "HH:mm";
            }
            else
            {
                colEndTime.DisplayFormat.FormatString = "hh:mm tt";
            }

            if (PracticeController.EncounterTimeFormatFeatureEnabled && TimeFormat == (int)TimeElementsFormat.TwentyFourHourFormat)
            {
                reposEndTime.Mask.EditMask = "HH:mm";
            }
            else
            {
                reposEndTime.Mask.EditMask = "hh:mm tt";
            }
        }

        [Browsable(false),
        Description("Amount that should be applied within the charges grid")]
        public decimal ApplyPaymentAmount
        {
            get
            {
                return _applyPaymentAmount;
            }
            set
            {
                // When the amount goes down on an encounter that is not finalized, the user is
                // warned and the existing application is spread over the new, lower amount. For
                // example, 100 to 60 calls DistributeAmountToApply(60) while the field still holds
                // 100. The new value is stored in every case.
                if (value < _applyPaymentAmount && EncounterStatus != EncounterStatus.Finalized)
                {
                    MessageBox.Show("Apply Amount will be reduced to accomodate new Amount.");
                    DistributeAmountToApply(value);
                }

                _applyPaymentAmount = value;
            }
        }

        [Browsable(false)]
        public decimal CurrentPaymentAppliedAmount
        {
            get
            {
                return _currentPaymentAppliedAmount;
            }
            set
            {
                _currentPaymentAppliedAmount = value;
            }
        }

        [Browsable(true)]
        public event FeeRequestEventHandler FeeRequest
        {
            add { _feeRequest += value; }
            remove { _feeRequest -= value; }
        }

        public event ServiceDatesRequestEventHandler ServiceDatesRequest
        {
            add { _serviceDatesRequest += value; }
            remove { _serviceDatesRequest -= value; }
        }

        public event DiagnosesRequestEventHandler DiagnosesRequest
        {
            add { _diagnosesRequest += value; }
            remove { _diagnosesRequest -= value; }
        }

        public event ShowProcedureSelectorEventHandler ShowProcedureSelector
        {
            add { _showProcedureSelector += value; }
            remove { _showProcedureSelector -= value; }
        }

        public event ShowDiagnosisSelectorEventHandler ShowDiagnosisSelector
        {
            add { _showDiagnosisSelector += value; }
            remove { _showDiagnosisSelector -= value; }
        }

        public event MoveToTheNextControlEventHandler MoveToTheNextControl
        {
            add { _moveToTheNextControl += value; }
            remove { _moveToTheNextControl -= value; }
        }

        public event ValidateDatesOfServiceEventHandler ValidateDatesOfService
        {
            add { _validateDatesOfServiceFirst += value; }
            remove { _validateDatesOfServiceFirst -= value; }
        }

        /// <summary>
        /// Same handler type as ValidateDatesOfService, but a separate delegate field, so
        /// subscribers to one are not called for the other.
        /// </summary>
        public event ValidateDatesOfServiceEventHandler ValidateProcedureDateOfService
        {
            add { _validateDatesOfServiceSecond += value; }
            remove { _validateDatesOfServiceSecond -= value; }
        }

        /// <summary>
        /// Writes the dates into the grid's new-item row. If that row has no data row behind it,
        /// nothing happens.
        /// </summary>
        public void SetServiceDT(DateTime StartDT, DateTime EndDT)
        {
            DataRow dr = _gridView.GetDataRow(DevExpress.XtraGrid.GridControl.NewItemRowHandle);
            if (dr == null) return;
            dr["ProcedureDateOfService"] = StartDT;
            dr["ServiceEndDate"] = EndDT;
        }

        /// <summary>
        /// The editor value is posted to its cell first, so the row commit that follows includes a
        /// value the user is still typing.
        /// </summary>
        public void EndCurrentEdit()
        {
            _gridView.PostEditor();
            _gridView.DataController.EndCurrentRowEdit();
        }

        /// <summary>
        /// Always succeeds, with an empty message.
        /// </summary>
        public bool Validate(out string ErrorMsg)
        {
            ErrorMsg = "";
            return true;
        }

        public void RecalulateAllFees()
        {
            Decimal fee = 0.00M;
            Int32 units = 0, unbundledID = 0;

            // Posts the value being edited so the recalculation sees it.
            _gridView.PostEditor();
            // The loop covers every row up to RowCount. The fee, units and unbundled ID outputs are
            // discarded; only the per-line total is recalculated.
            for (int i = 0; i < _gridView.RowCount; i++)
            {
                RefreshProcedureFee(_gridView.GetRowHandle(i), out fee, out units, out unbundledID);
                CalcTotalForLine(_gridView.GetRowHandle(i));
            }

            // Refreshes the view so the recalculated line values are shown.
            _gridView.RefreshData();
        }

        /// <summary>
        /// Collects the service date of each visible data row, read from the table's default view
        /// by position. Rows whose value can't be parsed as a date, such as an empty cell, are
        /// skipped, so the list can be shorter than the row count.
        /// </summary>
        public List<DateTime> GetProcedureDates()
        {
            System.Data.DataTable chargesTable = (System.Data.DataTable)this.DataSource;
            List<DateTime> procedureDates = new List<DateTime>();

            for (int i = 0; i < _gridView.DataRowCount; i++)
            {
                DateTime procedureDate;
                try
                {
                    procedureDate = DateTime.Parse(chargesTable.DefaultView[i]["ProcedureDateOfService"].ToString());
                    procedureDates.Add(procedureDate);
                }
                catch
                {
                }

            }

            return procedureDates;
        }

        public int EncounterID
        {
            get { return _encounterID; }
            set { _encounterID = value; }
        }

        [DefaultValue(true)]
        public bool Enabled
        {
            // Reads and writes the grid's Enabled setting, not a field of this control.
            get
            {
                return _grid.Enabled;
            }
            set
            {
                _grid.Enabled = value;
            }
        }

        [DefaultValue(false)]
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            // Storing the flag also updates the context menu and the new-item row.
            set
            {
                _readOnly = value;
                SetReadOnly();
            }
        }

        public decimal PatientResponsibilityAmount
        {
            get { return _PatientResponsibilityAmount; }
            set { _PatientResponsibilityAmount = value; }
        }

        public decimal ResidualPatientResp
        {
            get { return _residualPatientResp; }
            set { _residualPatientResp = value; }
        }


        /// <summary>
        /// No backing field: the value lives only in the grid view's options.
        /// </summary>
        public bool ChargesGridIsEditable
        {
            get
            {
                return this._gridView.OptionsBehavior.Editable;
            }
            set
            {
                this._gridView.OptionsBehavior.Editable = value;
            }
        }

        [DefaultValue(0)]
        public int ClaimTypeID
        {
            get
            {
                return _claimTypeID;
            }
            set
            {
                // Unlike PracticeID, any value, including 0, reloads the layout.
                _claimTypeID = value;
                LoadGridLayout();
            }
        }

        /// <summary>
        /// In read-only mode the remove and refresh-all-fees menu items are disabled and the blank
        /// row for adding charges is hidden. Otherwise that row is shown at the bottom.
        /// </summary>
        void SetReadOnly()
        {
            mnuProcedureRemove.Enabled =
            mnuRefreshAllFees.Enabled = !_readOnly;

            _gridView.OptionsView.NewItemRowPosition = (_readOnly) ? NewItemRowPosition.None : NewItemRowPosition.Bottom;
        }

        /// <summary>
        /// Both customization menu items are shown only when the current user has the
        /// CustomizeChargesGrid permission.
        /// </summary>
        void EnforceSecurity()
        {
            menuItem2.Visible =
            mnuCustomize.Visible = SystemSettingsController.HasPermission(SecurityPermission.CustomizeChargesGrid);
        }

        #region view/data source
        void AdjustView()
        {
            // The service-from and amount columns are shown only in Encounter mode. The service-to
            // column also needs hybrid mode to be off.
            colServiceDateFrom.Visible = colAmount.Visible = EntryMode == FeeEntryMode.Encounter;
            colServiceDateTo.Visible = (EntryMode != FeeEntryMode.Encounter || IsHybridMode == true) ? false : true;
        }

        void BindData()
        {
            // Outside Encounter mode the date and amount columns get an empty field name, which
            // leaves them unbound.
            if (_entryMode == FeeEntryMode.Encounter)
            {
                colServiceDateFrom.FieldName = "ProcedureDateOfService";
                colServiceDateTo.FieldName = "ServiceEndDate";
                colAmount.FieldName = "ServiceChargeAmount";
            }
            else
            {
                colServiceDateFrom.FieldName = "";
                colServiceDateTo.FieldName = "";
                colAmount.FieldName = "";
            }
            colProcedure.FieldName = "ProcedureCodeDictionaryID";
            colModifier1.FieldName = "ProcedureModifier1";
            colModifier2.FieldName = "ProcedureModifier2";
            colModifier3.FieldName = "ProcedureModifier3";
            colModifier4.FieldName = "ProcedureModifier4";
            colUnits.FieldName = "ServiceUnitCount";

            // A null, empty or "ICD-9" mode binds the diagnosis columns to fields 1–4. Any other
            // value, such as "ICD-10", binds them to fields 5–8.
            if (string.IsNullOrEmpty(ICDMode) || ICDMode == "ICD-9")
            {
                colDiag1.FieldName = "EncounterDiagnosisID1";
                colDiag2.FieldName = "EncounterDiagnosisID2";
                colDiag3.FieldName = "EncounterDiagnosisID3";
                colDiag4.FieldName = "EncounterDiagnosisID4";
            }
            else
            {
                colDiag1.FieldName = "EncounterDiagnosisID5";
                colDiag2.FieldName = "EncounterDiagnosisID6";
                colDiag3.FieldName = "EncounterDiagnosisID7";
                colDiag4.FieldName = "EncounterDiagnosisID8";
            }

            colEDIServiceNote.FieldName = "EDIServiceNote";
            colEDIServiceNoteReferenceCode.FieldName = "EDIServiceNoteReferenceCode";
            colTypeOfServiceCode.FieldName = "TypeOfServiceCode";
            colAnesthesiaTime.FieldName = "AnesthesiaTime";
            colDoctor.FieldName = "DoctorID";
            colStartTime.FieldName = "StartTime";
            colEndTime.FieldName = "EndTime";
            colConcurrentProcedures.FieldName = "ConcurrentProcedures";
            colRevenue.FieldName = "RevenueCodeID";

            this._colNdc.FieldName = "NDC";
            this._colNdcUnitCount.FieldName = "NdcUnitCount";
            this._colNdcUnitOfMeasure.FieldName = "CodeNdcUnitOfMeasure";
        }

        void BindDoctorsData()
        {

            // Display and value members are set before the table is attached, so the editor shows
            // doctor names and stores DoctorID.
            this.reposDoctor.DisplayMember = "Name";
            this.reposDoctor.ValueMember = "DoctorID";
            this.reposDoctor.DataSource = _doctorsDataTable;

        }

        #endregion

        #region Events

        private void menuItem1_Click(object sender, EventArgs e)
        {
            ShowCustomizationMenu();
        }

        void SelectDiagnosis_Click(object sender, EventArgs e)
        {
            // Does nothing when no handler is attached or the procedure column has focus.
            // Otherwise the handler is called with null event args.
            if (_selectDiagnosis != null)
                if (_gridView.FocusedColumn == this.colProcedure)
                    return;
                else
                    _selectDiagnosis.Invoke(this, null);
        }

        #endregion
    }
}
