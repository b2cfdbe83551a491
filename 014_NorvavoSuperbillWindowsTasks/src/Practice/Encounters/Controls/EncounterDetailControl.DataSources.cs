/*
 * Binds an encounter DataSet and its lookup views to the encounter detail editors, and keeps the
 * entered payment amount consistent with the charges control. The Data setter is the main path. It
 * clears old bindings and hooks the encounter table's column events. It then builds DataViews over
 * the ambulance, encounter, procedure, diagnosis and orphan code tables, binds them, sets up
 * Precedence numbering for procedures and hands the views to the charges control and the base
 * class. The doctor and supervising views are only stored, and the Data setter reads them while
 * filtering providers, so they must be assigned before Data; most other lookup setters rebind
 * their editor at once.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win.UltraWinSchedule;
using DevExpress.XtraEditors.Controls;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using BizBroker = Norvavo.Superbill.BrokerServer.Facade;
using BusRuleEngine = Norvavo.BusinessRule.Engine;
using Definition = Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Windows.Forms;



namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public partial class EncounterDetailControl : TemplateFormControl, IPatientAlertDetailControl
    {
        #region Public Variables

        /// <summary>
        /// Assigning null only clears the bindings and stores null; a non-null set must hold at
        /// least one encounter row, because the provider filters read EncounterDataSource[0].
        /// </summary>
        public DataSet Data
        {
            set
            {
                // Raised for the whole rebind and lowered again at the end of the setter, so other
                // code can tell that field changes come from binding rather than from the user.
                _bindingData = true;

                // Runs before _data is replaced, while it still refers to the previous set.
                ClearBindings();

                _data = value;

                if (_data != null)
                {
                    // Removing before adding keeps each handler attached once, even when the same
                    // DataSet is assigned again; removing a handler that was never attached does
                    // nothing.
                    _data.Tables[_EncounterTable].ColumnChanging -= EncounterDetailControl_ColumnChanging;
                    _data.Tables[_EncounterTable].ColumnChanging += EncounterDetailControl_ColumnChanging;
                    _data.Tables[_EncounterTable].ColumnChanged -= EncounterDetailControl_ColumnChanged;
                    _data.Tables[_EncounterTable].ColumnChanged += EncounterDetailControl_ColumnChanged;

                    AddNewAmbulanceTransportRow(_data);
                    // The computed column joins code and trimmed definition, for example Code "X1"
                    // and Definition "Sample  " give "X1 - Sample".
                    DataHelper.AddExpressionColumn(_data.Tables[_AmbulanceCertificationInformationTable], "CodeDefinition", typeof(string), "Code + ' - ' + TRIM(Definition)");

                    _ambulanceCertificationInfoDV = new DataView(_data.Tables[_AmbulanceCertificationInformationTable]);
                    DataHelper.AddExpressionColumn(_data.Tables[_AmbulanceCertificationCodeTable], "CodeDefinition", typeof(string), "Code + ' - ' + TRIM(Definition)");

                    _ambulanceCertificationCodeDV = new DataView(_data.Tables[_AmbulanceCertificationCodeTable]);
                    DataHelper.AddExpressionColumn(_data.Tables[_AmbulanceTransportCodeTable], "CodeDefinition", typeof(string), "Code + ' - ' + TRIM(Definition)");

                    _ambulanceTransportCodeDV = new DataView(_data.Tables[_AmbulanceTransportCodeTable]);
                    _ambulanceTransportDV = new DataView(_data.Tables[_AmbulanceTransportInformationTable]);

                    DataHelper.AddExpressionColumn(_data.Tables[_AmbulanceTransportReasonCodeTable], "CodeDefinition", typeof(string), "Code + ' - ' + TRIM(Definition)");

                    _ambulanceTransportReasonCodeDV = new DataView(_data.Tables[_AmbulanceTransportReasonCodeTable]);
                    // The CurrencyManager from BindingContext tracks the current row of the
                    // ambulance transport view for the bound editors.
                    _ambulanceTransportBM = (CurrencyManager)BindingContext[_ambulanceTransportDV];

                    BindAmbulance(_data);

                    // For a patient update whose first encounter row has no place of service, the
                    // value is carried over from the previous EncounterDataSource. This must
                    // happen before that view is replaced below, since the old view still points
                    // at the prior set's encounter table.
                    if (_data.ExtendedProperties["IsPatientUpdate"] != null && (bool)_data.ExtendedProperties["IsPatientUpdate"]
                        && _data.Tables[_EncounterTable].Rows.Count > 0 && Convert.IsDBNull(_data.Tables[_EncounterTable].Rows[0]["PlaceOfServiceCode"]) &&
                        this.EncounterDataSource != null && this.EncounterDataSource.Count > 0)
                    {
                        _data.Tables[_EncounterTable].Rows[0]["PlaceOfServiceCode"] = this.EncounterDataSource[0]["PlaceOfServiceCode"];
                    }

                    // Clearing the flag on the set means the carry-over runs once, even if the
                    // same set is assigned again.
                    _data.ExtendedProperties["IsPatientUpdate"] = null;
                    this.EncounterDataSource = new DataView(_data.Tables[_EncounterTable]);
                    this.ProcedureDataSource = new DataView(_data.Tables[_ProceduresTable]);
                    this.DiagnosisDataSource = new DataView(this._data.Tables[_DiagnosesTable]);
                    _diagnosisPointerDV = CreateDiagnosisPointerDataView(this.DiagnosisDataSource);
                    _orphanDxCodesDV = new DataView(this._data.Tables[_OrphanDxCodesTable]);

                    // Taken after EncounterDataSource is rebuilt, so it follows the new encounter
                    // view and not the old one.
                    _encounterBM = (CurrencyManager)BindingContext[this.EncounterDataSource];

                    // Needs EncounterDataSource to be set already, since it reads the first
                    // encounter row to keep the assigned providers visible.
                    FilterEncounterProviderLists();
                    BindDoctors();
                    BindSchedulingDoctors();
                    BindPTADoctors();
                    BindInstitutionalProviders();
                    BindGeneral();

                    // Special database requirement makes 'Procedures' a special case; it begin seeded at 1
                    _data.Tables[_ProceduresTable].Columns["Precedence"].DataType = typeof(int);
                    // The default view orders procedures by Precedence, so the numbering below
                    // also sets their display order.
                    _data.Tables[_ProceduresTable].DefaultView.Sort = "Precedence ASC";

                    // With seed 1 and step 1, procedure rows added to an empty table get
                    // Precedence 1, 2, 3 in order.
                    _data.Tables[_ProceduresTable].Columns["Precedence"].AutoIncrement = true;
                    _data.Tables[_ProceduresTable].Columns["Precedence"].AutoIncrementStep = 1;
                    _data.Tables[_ProceduresTable].Columns["Precedence"].AutoIncrementSeed = 1;
                    BindOrphanDxCodes();

                    // The charges control gets the procedures table itself rather than a view, so
                    // its edits land directly in the encounter set.
                    _generalView.encounterChargesControl.DataSource = _data.Tables[_ProceduresTable];
                    // The rendering provider list is a filtered copy, so removing inactive doctors
                    // there leaves the shared doctor table untouched.
                    _generalView.encounterChargesControl.DoctorsSource = FilterRenderingProviderView();
                    _generalView.HealthGrid.DataSource = _data.Tables["ENCOUNTERHEALTHINFO"];
                    EnforceSecurity();
                    TogglePaymentFields();
                    // Runs last, after all binding and security steps, with the five main views
                    // the base control tracks.
                    base.OnControlDataSourceChanged(
                        new DataView[]
                            {
                                EncounterDataSource, DiagnosisDataSource, ProcedureDataSource, this._ambulanceTransportDV,
                                this._ambulanceCertificationInfoDV
                            }, true);
                }

                _bindingData = false;
            }
        }

        /// <summary>
        /// A proposed AmountPaid below the amount already applied is rejected. For example, with 50
        /// applied, entering 30 shows the message and keeps the old value. A non-decimal proposal
        /// such as DBNull counts as 0, so clearing the field is refused while any amount is
        /// applied.
        /// </summary>
        void EncounterDetailControl_ColumnChanging(object sender, DataColumnChangeEventArgs e)
        {
            // The column name is upper-cased, so the match ignores case.
            if (e.Column.ColumnName.ToUpper() == "AMOUNTPAID")
            {
                if (this._generalView.encounterChargesControl.CurrentPaymentAppliedAmount > 0 &&
                    this._generalView.encounterChargesControl.CurrentPaymentAppliedAmount > (e.ProposedValue is decimal ? (decimal)e.ProposedValue : 0m))
                {
                    MessageBox.Show("Sorry, you can't set the payment amount to an amount less than the currently applied amount of " + this._generalView.encounterChargesControl.CurrentPaymentAppliedAmount.ToString("C"));
                    // Replacing ProposedValue with the row's current value cancels the edit
                    // without throwing, and the editor text is then reset to match.
                    e.ProposedValue = e.Row[e.Column];
                    // Shown as currency in the current culture; a stored DBNull shows as empty
                    // text.
                    this._generalView.AmountPaidEdit.Text = e.ProposedValue is decimal ? ((decimal)e.ProposedValue).ToString("C") : string.Empty;
                }
            }
        }

        /// <summary>
        /// Fires after ColumnChanging. When that handler reverted the value, the charges control
        /// receives the old amount again.
        /// </summary>
        void EncounterDetailControl_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (e.Column.ColumnName.ToUpper() == "AMOUNTPAID")
            {
                this._generalView.encounterChargesControl.ApplyPaymentAmount = Convert.ToDecimal(e.ProposedValue);
            }
        }

        /// <summary>
        /// Works on a copy of the doctor table and deletes inactive doctors, except the one already
        /// assigned as rendering provider. For example, with doctors 5 (active), 7 and 9 (inactive)
        /// and rendering provider 9, only 7 is deleted. With no rendering provider, every inactive
        /// doctor is deleted.
        /// </summary>
        DataTable FilterRenderingProviderView()
        {
            DataRowView row = this.EncounterDataSource[0];
            DataTable tbl = this._doctorListDV.Table.Copy();
            foreach (DataRow dr in tbl.Rows)
            {
                bool isDoctorActive = Convert.ToBoolean(dr["Active"]);
                int drDoctorId = Convert.ToInt32(dr["DoctorID"]);

                // Remove inactive doctors to prevent selection unless
                // the doctor was already assigned to the rendering provider drop down
                if (!isDoctorActive)
                {
                    if (row["RenderingProviderID"] is System.DBNull || drDoctorId != Convert.ToInt32(row["RenderingProviderID"]))
                    {
                        dr.Delete();
                    }
                }
            }

            return tbl;
        }

        /// <summary>
        /// Limits the scheduling and supervising lists to active doctors and the 'None' entry, plus
        /// whoever is already assigned. For example, SchedulingProviderID 12 yields "[Active] = 1
        /// OR [FirstName] = 'None' OR [DoctorID] = 12". Each call assigns the base filter before
        /// appending, so repeated calls do not pile up clauses.
        /// </summary>
        void FilterEncounterProviderLists()
        {
            DataRowView row = this.EncounterDataSource[0];

            _schedulingDoctorListDV.RowFilter = "[Active] = 1 OR [FirstName] = 'None'";
            this.Supervizing.RowFilter = "[Active] = 1 OR [FirstName] = 'None'";
            this.Supervizing.Sort = "ListOrder ASC";

            if (row["SchedulingProviderID"] != System.DBNull.Value)
            {
                _schedulingDoctorListDV.RowFilter += string.Format(" OR [DoctorID] = {0}", Convert.ToString(row["SchedulingProviderID"]));
            }

            if (row["SupervisingProviderID"] != System.DBNull.Value)
            {
                this.Supervizing.RowFilter += string.Format(" OR [DoctorID] = {0}", Convert.ToString(row["SupervisingProviderID"]));
            }
        }

        /// <summary>
        /// The caption is the active form's title, or the application name when no form is active.
        /// </summary>
        void DisplayErrorMessage(string prompt)
        {
            MessageBox.Show(prompt, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"]);
        }

        /// <summary>
        /// Only stored; the Data setter reads it when filtering providers, so it must be set first.
        /// </summary>
        public DataView SchedulingDoctors
        {
            set
            {
                _schedulingDoctorListDV = value;
            }
        }

        public DataView PTADoctors
        {
            set
            {
                _PTADoctorListDV = value;
            }
        }

        public DataView Doctors
        {
            set
            {
                this._doctorListDV = value;
            }
        }

        /// <summary>
        /// The Data setter overwrites RowFilter and Sort on this view, so filters set by the caller
        /// are lost when Data is assigned.
        /// </summary>
        public DataView Supervizing { get; set; }

        /// <summary>
        /// This setter and the lookup setters after it rebind their editor as soon as a view is
        /// assigned.
        /// </summary>
        public DataView ServiceLocations
        {
            set
            {
                this._serviceLocationsDV = value;
                BindServiceLocations();
            }
        }

        public DataView ProcedureModifiers
        {
            set
            {
                this._procedureModifiersDV = value;
                BindProcedureModifiers();
            }
        }

        public DataView PlacesOfService
        {
            set
            {
                this._posDV = value;
                BindPOS();
            }
        }

        public DataView EncounterModes
        {
            set
            {
                this._encounterModesDv = value;
                BindEncounterMode();
            }

        }

        public DataView ICDmode
        {
            set
            {
                this._IDCMode = value;
                BindICdMode();
            }
        }

        public DataView PaymentMethod
        {
            set
            {
                this._paymentMethodsDV = value;
                BindPaymentMethod();
            }
        }

        public DataView PaymentCategory
        {
            set
            {
                this._paymentCategoryDV = value;
                BindPaymentCategory();
            }
        }

        /// <summary>
        /// This setter and the UB04 one call the same bind method, so it runs after each assignment
        /// with whichever of the two views has been set so far.
        /// </summary>
        public DataView EDINoteReferenceTypeCMS1500
        {
            set
            {
                this._ediNoteReferenceTypeDVCMS1500 = value;
                BindEDINoteReferenceTypes();
            }
        }

        public DataView EDINoteReferenceTypeUB04
        {
            set
            {
                this._ediNoteReferenceTypeDVUB04 = value;
                BindEDINoteReferenceTypes();
            }
        }

        /// <summary>
        /// The column definitions below are only stored and are not applied here.
        /// </summary>
        public XmlDocument ProcedureColumns
        {
            set
            {
                this._procedureColumns = value;
            }
        }

        public DataSet DiagnosisColumns
        {
            set
            {
                this._diagnosisColumns = value;
            }
        }

        public DataSet PayerColumns
        {
            set
            {
                this._payerColumns = value;
            }
        }

        #endregion

        #region Protected Variables

        public DataView EncounterDataSource { get; private set; }

        public DataView DiagnosisDataSource { get; private set; }

        public DataView ProcedureDataSource { get; private set; }

        /// <summary>
        /// Backed by a plain field, with no side effects on the editors.
        /// </summary>
        public override bool Editing
        {
            get
            {
                return this._editing;
            }
            set
            {
                this._editing = value;
            }
        }
        /// <summary>
        /// Forwarded to the charges control only when the general view exists, so a status set
        /// before that view is created does not reach it here.
        /// </summary>
        public EncounterStatus EncounterStatus
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                if (_generalView != null)
                {
                    _generalView.encounterChargesControl.EncounterStatus = _status;
                }
            }
        }


        /// <summary>
        /// Values 1 to 4 are kept and anything else becomes 1, for example 3 stays 3, while 0 or 5
        /// both give 1.
        /// </summary>
        public int ProcedureModifiersNum
        {
            get
            {
                return _ProcedureModifiersNum;
            }
            set
            {
                if (value >= 1 && value <= 4)
                {
                    _ProcedureModifiersNum = value;
                }
                else
                {
                    _ProcedureModifiersNum = 1;
                }
            }
        }


        protected bool Dirty { get; set; }


        #endregion

        #region Private Variables

        // Panels
        public System.Windows.Forms.Panel LogControlPluginPanel { get; private set; }

        public System.Windows.Forms.Panel ICDControlPluginPanel
        {
            get
            {
                return this._ICDPanel;
            }
        }

        public System.Windows.Forms.Panel DocumentControlPluginPanel { get; private set; }

        public System.Windows.Forms.Panel UserTaskControlPluginPanel { get; private set; }

        #endregion


        public DataTable ICD10DiagnosesData { get; set; }
        public DataTable ICD9DiagnosesData { get; set; }
        public int DiagnosisMapSourceinDB { get; set; }
        public int PrincipalDiagnosisCodeDictionaryID { get; set; }
        public int AdmittingDiagnosisCodeDictionaryID { get; set; }
        public bool OnLoadEncounter { get; set; }
        public bool UBDiagcodesRemoved { get; set; }
        public DataTable OtherDiagCodes { get; set; }

        /// <summary>
        /// True only for the Approved status.
        /// </summary>
        private bool EncounterApproved
        {
            get
            {
                return (this._status == EncounterStatus.Approved);
            }
        }

        #region Set Columns


        // public
        public DataSet ProfessionalLookupData
        {
            // Expects tables both by name and by position: 0 procedures, 1 diagnoses (also kept as
            // ICD9DiagnosesData), 2 the source of active ICD10 rows, 3 modifiers, 4 EDI service
            // note reference codes and 5 type of service codes. Reordering the lookup set changes
            // which editor gets which list.
            set
            {
                _generalView.ClaimTypeEdit.Properties.DisplayMember = "Caption";
                _generalView.ClaimTypeEdit.Properties.ValueMember = "ClaimTypeID";
                _generalView.ClaimTypeEdit.Properties.DataSource = value.Tables["ClaimType"];

                _generalView.secondaryClaimTypeEdit.Properties.DisplayMember = "Caption";
                _generalView.secondaryClaimTypeEdit.Properties.ValueMember = "ClaimTypeID";
                _generalView.secondaryClaimTypeEdit.Properties.DataSource = value.Tables["ClaimType"];
                _generalView.encounterChargesControl.ProcedureLookupDataSource = value.Tables[0];
                _generalView.encounterChargesControl.ModifierLookupDataSource = value.Tables[3];
                _generalView.encounterChargesControl.DiagnosesLookupDataSource = value.Tables[1];
                _generalView.encounterChargesControl.UnitOfMeasureLookupDataSource = value.Tables["UnitOfMeasure"];
                ICD9DiagnosesData = value.Tables[1];
                // Only rows whose Active is true are copied into a clone of table 2.
                // ICD10DiagnosesData is therefore a separate table with the same columns and only
                // active codes.
                DataRow[] rowsFilteredByStatus = value.Tables[2].Select("Active = True");
                ICD10DiagnosesData = new DataTable();
                ICD10DiagnosesData = value.Tables[2].Clone();
                foreach (DataRow row in rowsFilteredByStatus)
                {
                    Object[] items = row.ItemArray;
                    ICD10DiagnosesData.Rows.Add(items);
                }
                _generalView.encounterChargesControl.EDIServiceNoteReferenceCodeLookupDataSource = value.Tables[4];
                _generalView.encounterChargesControl.TypeOfServiceCodeLookupDataSource = value.Tables[5];

                _generalView.PrincipalDiagnosisEdit.Properties.DisplayMember = "DiagnosisCode";
                _generalView.PrincipalDiagnosisEdit.Properties.ValueMember = "DiagnosisCodedictionaryID";
                _generalView.PrincipalDiagnosisEdit.Properties.DataSource = value.Tables["DIAGNOSISCODEDICTIONARY"];


                _generalView.AdmittingDiagnosis.Properties.DisplayMember = "DiagnosisCode";
                _generalView.AdmittingDiagnosis.Properties.ValueMember = "DiagnosisCodedictionaryID";
                _generalView.AdmittingDiagnosis.Properties.DataSource = value.Tables["DIAGNOSISCODEDICTIONARY"];

                _generalView.PrincipalProcedureEdit.Properties.DisplayMember = "ProcedureCode";
                _generalView.PrincipalProcedureEdit.Properties.ValueMember = "ProcedureCodeDictionaryID";
                // The filter drops procedure rows whose ID is zero or below; the empty sort keeps
                // table order.
                _generalView.PrincipalProcedureEdit.Properties.DataSource =
                    new DataView(value.Tables["PROCEDURECODEDICTIONARY"], "ProcedureCodeDictionaryID>0",
                            "", System.Data.DataViewRowState.CurrentRows);

                _generalView.DiagnosisRepositoryItem.DisplayMember = "DiagnosisCode";
                _generalView.DiagnosisRepositoryItem.ValueMember = "DiagnosisCodedictionaryID";
                _generalView.DiagnosisRepositoryItem.DataSource = value.Tables["DIAGNOSISCODEDICTIONARY"];

                // All twelve orphan diagnosis editors share the same ICD10 dictionary table.
                _generalView.orphanDiagCode1.Properties.DisplayMember = "DisplayMember";
                _generalView.orphanDiagCode1.Properties.ValueMember = "DiagnosisCodedictionaryID";
                _generalView.orphanDiagCode1.Properties.DataSource = value.Tables["ICD10DIAGNOSISCODEDICTIONARY"];
                _generalView.orphanDiagCode2.Properties.DisplayMember = "DisplayMember";
                _generalView.orphanDiagCode2.Properties.ValueMember = "DiagnosisCodedictionaryID";
                _generalView.orphanDiagCode2.Properties.DataSource = value.Tables["ICD10DIAGNOSISCODEDICTIONARY"];
                _generalView.orphanDiagCode3.Properties.DisplayMember = "DisplayMember";
                _generalView.orphanDiagCode3.Properties.ValueMember = "DiagnosisCodedictionaryID";
                _generalView.orphanDiagCode3.Properties.DataSource = value.Tables["ICD10DIAGNOSISCODEDICTIONARY"];
                _generalView.orphanDiagCode4.Properties.DisplayMember = "DisplayMember";
                _generalView.orphanDiagCode4.Properties.ValueMember = "DiagnosisCodedictionaryID";
                _generalView.orphanDiagCode4.Properties.DataSource = value.Tables["ICD10DIAGNOSISCODEDICTIONARY"];
                _generalView.orphanDiagCode5.Properties.DisplayMember = "DisplayMember";
                _generalView.orphanDiagCode5.Properties.ValueMember = "DiagnosisCodedictionaryID";
                _generalView.orphanDiagCode5.Properties.DataSource = value.Tables["ICD10DIAGNOSISCODEDICTIONARY"];
                _generalView.orphanDiagCode6.Properties.DisplayMember = "DisplayMember";
                _generalView.orphanDiagCode6.Properties.ValueMember = "DiagnosisCodedictionaryID";
                _generalView.orphanDiagCode6.Properties.DataSource = value.Tables["ICD10DIAGNOSISCODEDICTIONARY"];
                _generalView.orphanDiagCode7.Properties.DisplayMember = "DisplayMember";
                _generalView.orphanDiagCode7.Properties.ValueMember = "DiagnosisCodedictionaryID";
                _generalView.orphanDiagCode7.Properties.DataSource = value.Tables["ICD10DIAGNOSISCODEDICTIONARY"];
                _generalView.orphanDiagCode8.Properties.DisplayMember = "DisplayMember";
                _generalView.orphanDiagCode8.Properties.ValueMember = "DiagnosisCodedictionaryID";
                _generalView.orphanDiagCode8.Properties.DataSource = value.Tables["ICD10DIAGNOSISCODEDICTIONARY"];
                _generalView.orphanDiagCode9.Properties.DisplayMember = "DisplayMember";
                _generalView.orphanDiagCode9.Properties.ValueMember = "DiagnosisCodedictionaryID";
                _generalView.orphanDiagCode9.Properties.DataSource = value.Tables["ICD10DIAGNOSISCODEDICTIONARY"];
                _generalView.orphanDiagCode10.Properties.DisplayMember = "DisplayMember";
                _generalView.orphanDiagCode10.Properties.ValueMember = "DiagnosisCodedictionaryID";
                _generalView.orphanDiagCode10.Properties.DataSource = value.Tables["ICD10DIAGNOSISCODEDICTIONARY"];
                _generalView.orphanDiagCode11.Properties.DisplayMember = "DisplayMember";
                _generalView.orphanDiagCode11.Properties.ValueMember = "DiagnosisCodedictionaryID";
                _generalView.orphanDiagCode11.Properties.DataSource = value.Tables["ICD10DIAGNOSISCODEDICTIONARY"];
                _generalView.orphanDiagCode12.Properties.DisplayMember = "DisplayMember";
                _generalView.orphanDiagCode12.Properties.ValueMember = "DiagnosisCodedictionaryID";
                _generalView.orphanDiagCode12.Properties.DataSource = value.Tables["ICD10DIAGNOSISCODEDICTIONARY"];

                // This view sits on the shared SubmitReason table, so setting the Name expression
                // changes that table's column. The row filter then keeps only the four listed
                // codes for the CMS1500 editor.
                _submitReasonDVCMS1500 = new DataView(value.Tables["SubmitReason"]);
                _submitReasonDVCMS1500.Table.Columns["Name"].Expression = "ProfessionalName";
                _submitReasonDVCMS1500.RowFilter = "Code = '1' OR Code = '6' OR Code = '7' OR Code = '8'";
                _generalView.SubmitReasonEditCMS1500.Properties.DisplayMember = "Code";
                _generalView.SubmitReasonEditCMS1500.Properties.ValueMember = "SubmitReasonID";
                _generalView.SubmitReasonEditCMS1500.Properties.DataSource = _submitReasonDVCMS1500;

                // The UB04 view uses a copy of the table, so its InstitutionalName expression does
                // not overwrite the ProfessionalName expression the CMS1500 view relies on. No row
                // filter is applied, so every submit reason appears.
                _submitReasonDVUB04 = new DataView(value.Tables["SubmitReason"].Copy());
                _submitReasonDVUB04.Table.Columns["Name"].Expression = "InstitutionalName";
                _generalView.SubmitReasonEditUB04.Properties.DisplayMember = "Code";
                _generalView.SubmitReasonEditUB04.Properties.ValueMember = "SubmitReasonID";
                _generalView.SubmitReasonEditUB04.Properties.DataSource = _submitReasonDVUB04;
            }
        }
        #endregion
    }
}
