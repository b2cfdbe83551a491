/*
 * Edits one procedure macro: a single header row (name, description, active flag, doctor,
 * diagnosis code set) plus a grid of detail lines with procedure, modifiers, diagnoses, revenue
 * code, service notes and NDC fields. The constructor builds the general panel, message panel and
 * buttons; the host then assigns doctorData, data and lookupData. When Editing, lookupData reads
 * the header row, so data has to be set before it. The header's DiagnosisMapSource flag picks the
 * diagnosis lookup and grid columns: true means ICD-10 and columns 5–8, anything else means ICD-9
 * and columns 1–4. Save and Cancel only raise events; the host calls ValidateProcedureMacro and
 * EndEditProcedureMacro.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Data;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Repository;

using Norvavo.BusinessRule.Engine;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Styling;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Forms;
using Norvavo.Superbill.Windows.Tasks.Domain;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
	/// <summary>
	/// Members such as _mainPanel, AddControl, AddButton, AddBinding, Editing and ReadOnly are used
	/// here but not declared in this class.
	/// </summary>
	public class ProcedureMacroControl : TemplateFormControl
	{
		#region Variables

			/// <summary>
			/// Holds the header table at index 0, whose first row is the macro being edited, and
			/// the detail lines table at index 1.
			/// </summary>
			private DataSet _data = null;
			private DataSet _lookupData = null;				
			private DataTable		_tblProcedureMacro = null;

			/// <summary>
			/// Active ICD-10 codes, copied and sorted by DiagnosisCode when lookupData is set.
			/// </summary>
			private DataTable		_icd10DiagnosisTable = null;
			private DataTable		_icd9DiagnosisTable = null;

			private DataTable		_tblProcedureMacroDetail = null;

			private DataSet _doctorData = null;

			private ProcedureMacroGeneral _cntrGeneral;

			private MessagePanel _messagePanel;

			private SaveButton _btnSave;
			private Button _btnCancel;

			//Control Events
			public event EventHandler Save;
			public event EventHandler Cancel;

			//Model Events
			public event EventHandler ProcedureBrowserRequested;
			public event EventHandler DiagnosisBrowserRequested;
			public event StringEventHandler CaptionChanged;

			/// <summary>
			/// Choice list for the ICD mode editor; its "ICDMode" column supplies both the text
			/// shown and the edit value.
			/// </summary>
			private DataView _icdMode;
		#endregion

		#region Properties

		//Model Properties
		public DataSet data
		{
			get { 
				return _data;
			}
			set
			{
				_data = value;

				// Assumes the header table has at least one row; Rows[0] throws on an empty table.
				_tblProcedureMacro = _data.Tables[0];
				_tblProcedureMacroDetail = _data.Tables[1];

				// Detail rows added in the grid take the parent's ProcedureMacroID as their
				// default, so new lines belong to this macro without extra code.
				_tblProcedureMacroDetail.Columns["ProcedureMacroID"].DefaultValue = _tblProcedureMacro.Rows[0]["ProcedureMacroID"];

				// BindGeneral reads Editing and DiagnosisMapSource, so Editing must already be set
				// when data is assigned.
				BindGeneral();
			}
		}


		public ProcedureMacroGeneral ProcedureMacroGeneral
		{
			get { return _cntrGeneral; }
		}
			public DataSet doctorData 
			{ 
				get { return _doctorData; }
				set
				{
					_doctorData = value;

					DataTable tblDoctors = _doctorData.Tables[0];
					// Adds a computed display-name column; the column must not already exist, so
					// assigning the same DataSet twice throws on the duplicate column name.
					tblDoctors.Columns.Add("FullDisplayName", typeof(string), Norvavo.Superbill.Windows.Tasks.Controllers.DataHelper.DoctorNameExpression);

					// A blank row with a null DoctorID goes at index 0, so the doctor list starts
					// with an empty choice that clears the macro's doctor.
					DataRow dr = tblDoctors.NewRow();
					dr["DoctorID"] = DBNull.Value;
					tblDoctors.Rows.InsertAt(dr, 0);

					_cntrGeneral.DoctorEdit.DataSource = value.Tables[0];
					_cntrGeneral.DoctorEdit.ValueMember = "DoctorID";
					_cntrGeneral.DoctorEdit.DisplayMember = "FullDisplayName";
				}
			}
			public DataSet lookupData
			{
				get { return _lookupData; }
				set {
					_lookupData = value;

					#region Bind Data to Lookups

					// Bind lookup to procedure code list excluding macros
					_cntrGeneral.reposProcedure.DataSource = new DataView(_lookupData.Tables["ProcedureCodeDictionary"], "IsMacro=0", "", DataViewRowState.CurrentRows);

					// The unit-of-measure lookup is bound only while the NDC feature flag is on,
					// matching the NDC columns bound in BindGeneral.
					if(CustomerSettingsController.IsFeatureEnabled("dark-feature.ndc-phase-1"))
						(this.ProcedureMacroGeneral.reposUnitOfMeasure).DataSource = _lookupData.Tables["UnitOfMeasure"];
					
					// Builds a same-schema copy holding only active ICD-10 rows, then sorts it;
					// e.g. active codes "Z00" and "A01" come out as "A01", "Z00".
					DataRow[] iDiag10DiagnosisActiveRows = _lookupData.Tables["ICD10DiagnosisCodeDictionary"].Select("Active = True");
					DataTable icd10DiagnosisTemp = new DataTable();
					icd10DiagnosisTemp = _lookupData.Tables["ICD10DiagnosisCodeDictionary"].Clone();
					foreach (DataRow row in iDiag10DiagnosisActiveRows)
					{
						object[] ary = row.ItemArray;
                        icd10DiagnosisTemp.Rows.Add(ary);
                    }

                    DataView sortedView = icd10DiagnosisTemp.DefaultView;
                    sortedView.Sort = "DiagnosisCode";
                    // ToTable makes a new table in the view's sort order, so the lookup lists
                    // codes sorted regardless of the dictionary's order.
                    _icd10DiagnosisTable = sortedView.ToTable();

					_icd9DiagnosisTable = _lookupData.Tables["DiagnosisCodeDictionary"];

					// New macros start on ICD-9; existing ones follow the saved
					// DiagnosisMapSource. true.Equals is false for DBNull or false, so those fall
					// back to ICD-9.
					if (this.Editing)
					{
						if (true.Equals(_tblProcedureMacro.Rows[0]["DiagnosisMapSource"]))
						{
							_cntrGeneral.reposDiagnosis.DataSource = _icd10DiagnosisTable;
							// Null text shows "ICD-10" in the mode editor when it holds no value
							// yet, matching the lookup just chosen.
							_cntrGeneral.ICDModeEdit.Properties.NullText = "ICD-10";
						}
						else
						{
							_cntrGeneral.reposDiagnosis.DataSource = _icd9DiagnosisTable;
						}
					}
					else
					{
						_cntrGeneral.reposDiagnosis.DataSource = _icd9DiagnosisTable;
					}
					
					_cntrGeneral.reposModifier.DataSource = _lookupData.Tables["ProcedureModifiers"];
					_cntrGeneral.reposEDIServiceNoteReferenceCode.DataSource = _lookupData.Tables["EDISERVICENOTEREFERENCETYPES"];			

					// bind repository lookup to RevenueCode data
					_cntrGeneral.reposRevenueCode.DataSource = _lookupData.Tables["RevenueCode"];
					#endregion
				}
			}
			
			/// <summary>
			/// Write-only: the view goes straight into the grid's type-of-service lookup and is not
			/// kept.
			/// </summary>
			public DataView TypeOfServiceCodeData
			{
				set
				{
					// bind repository lookup to TypeOfServiceCodes data
					_cntrGeneral.reposTypeOfServiceCode.DataSource = value;
				}
			}
            
			public DataView ICDMode
			{
				get { return _icdMode; }
				set
				{
					_icdMode = value;

					// The value member is the mode text itself, so EditValue holds a string such
					// as "ICD-10", which BindDataonModeChange compares against.
					_cntrGeneral.ICDModeEdit.Properties.DisplayMember = "ICDMode";
					_cntrGeneral.ICDModeEdit.Properties.ValueMember = "ICDMode";
					_cntrGeneral.ICDModeEdit.Properties.DataSource = _icdMode;
				}
			}
		#endregion

	    #region Constructor

	    	public ProcedureMacroControl()
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();

				// InitGeneral runs first because the data setters and handlers all use
				// _cntrGeneral; InitButtons creates _btnSave, which EnforceSecurity later enables
				// or disables.
				InitGeneral();
				InitMessagePanel();
				InitButtons();
			}

		#endregion

		#region Initializers

			public void InitGeneral()
			{	
				_cntrGeneral = new ProcedureMacroGeneral();
				_cntrGeneral.Dock = DockStyle.Fill;
				_mainPanel.Controls.Add(_cntrGeneral);
				// The caption updates when focus leaves the name box, not on each keystroke.
				_cntrGeneral.edtName.Leave += new EventHandler(Event_CaptionChanged);
				_cntrGeneral.ICDModeEdit.EditValueChanged += new EventHandler(General_ICDModeChanged);

				//Called when the user wants to view the procedure code browser
				_cntrGeneral.ShowProcedureSelector += new EventHandler(_cntrGeneral_ShowProcedureSelector);

				//Called when the user wants to view the diagnostic code browser
				_cntrGeneral.ShowDiagnosisSelector += new EventHandler(_cntrGeneral_ShowDiagnosisSelector);

				//Called when a users enters or changes the procedure code on the grid
				_cntrGeneral.gridView.CellValueChanged += GridView_CellValueChanged;
			}

			public void InitMessagePanel() 
			{
				_messagePanel = new MessagePanel();
				// Starts hidden; ValidateProcedureMacro sets its text but does not change its
				// visibility.
				_messagePanel.Visible = false;
				_messagePanel.Dock = DockStyle.Top;
				AddControl(_messagePanel);
			}

		#endregion

		#region Misc Methods

			/// <summary>
			/// Adds messages to the caller's list and returns true when the list holds any error,
			/// including errors the caller had already added.
			/// </summary>
			public bool ValidateProcedureMacro(List<string> errors)
			{
				#region Validation

				if (_cntrGeneral.edtName.Text.Trim() == string.Empty)
				{
					errors.Add("Please specify the Procedure Macro Name.");
				}

				// A view row count below 2 is reported as no procedure lines, so a single counted
				// row fails this check.
				if (_cntrGeneral.gridView.RowCount < 2)
				{
					errors.Add("Please enter at least one procedure line.");
				}
				else
				{
					if (CustomerSettingsController.IsFeatureEnabled("dark-feature.ndc-phase-1"))
					{
						bool isNdcInvalid = false;
						bool isNdcUInvalid = false;
						bool isNdcUOmInvalid = false;
						bool isNdcInvalidDep = false;
						
						// Unit count allows 1–8 whole digits and up to 3 decimals, e.g. "12.500"
						// matches and "123456789" does not; NDC must be exactly 11 digits, e.g.
						// "00123456789" matches and "0012-3456-789" does not.
						Regex rxNDCUC = new Regex(@"^(\d{1,8})(?:\.\d{1,3})?$");
						Regex rxNDC = new Regex(@"^[0-9]{11}$");
						for (int i = 0; i < this.ProcedureMacroGeneral.gridView.RowCount; i++)
						{
							DataRow row = this.ProcedureMacroGeneral.gridView.GetDataRow(i);
							// The scan stops at the first row handle with no data row behind it.
							if (row == null)
								break;
							string sNdcUC = (row["NdcUnitCount"] != DBNull.Value ? row["NdcUnitCount"].ToString() : string.Empty);
							string sNdcUOM = (row["CodeNdcUnitOfMeasure"] != DBNull.Value ? row["CodeNdcUnitOfMeasure"].ToString() : string.Empty);
							string sNdc = (row["NDC"] != DBNull.Value ? row["NDC"].ToString() : string.Empty);

							// The unit count is rounded to three decimals before the regex, so
							// "2.5" becomes "2.500"; Decimal.Parse throws FormatException on text
							// that is not a number.
							sNdcUC = (sNdcUC != string.Empty ? Decimal.Round(Decimal.Parse(sNdcUC), 3).ToString("0.000") : string.Empty);
					
							string sRevCode = (row["RevenueCodeID"] != DBNull.Value ? row["RevenueCodeID"].ToString() : string.Empty);
							string sPx = (row["ProcedureCodeDictionaryID"] != DBNull.Value ? row["ProcedureCodeDictionaryID"].ToString() : string.Empty);
							// A line with no revenue code and no procedure (empty or "0") sets the
							// flag; once set, later lines are not checked for this.
							if (!isNdcInvalidDep && string.IsNullOrEmpty(sRevCode))
							{
								if (string.IsNullOrEmpty(sPx) || sPx.Equals("0"))
								{
									isNdcInvalidDep = true;
								}
							}
							
							// The NDC checks apply only to lines where at least one NDC field has
							// a value. Flags accumulate across lines, so each message is added
							// once however many lines fail.
							if (!string.IsNullOrEmpty(sNdc) ||
								!string.IsNullOrEmpty(sNdcUC) ||
								!string.IsNullOrEmpty(sNdcUOM))
							{
								// An empty NDC also fails the 11-digit regex, so it is flagged
								// whether or not the flag is already set.
								if ((!isNdcInvalid && string.IsNullOrEmpty(sNdc)) || !rxNDC.IsMatch(sNdc))
								{
									isNdcInvalid = true;
								}

								if ((!isNdcUInvalid && string.IsNullOrEmpty(sNdcUC)) || !rxNDCUC.IsMatch(sNdcUC))
								{
									isNdcUInvalid = true;
								}

								if (!isNdcUOmInvalid && string.IsNullOrEmpty(sNdcUOM))
								{
									isNdcUOmInvalid = true;
								}

							}
						}
						if (isNdcInvalidDep)
						{
							errors.Add("You must enter either a Procedure or a Rev Code for each line.");
						}
						if (isNdcInvalid)
						{
							errors.Add("You must enter a valid 11 digits format for NDC. (Get more information about format <a href=\"https://help.example/codes/ndc-format-conversion\"> here)</a>.");
						}
						if (isNdcUInvalid)
						{
							errors.Add(string.Format("You must enter a valid {0}.", "unit count (UC)"));
						}
						if (isNdcUOmInvalid)
						{
							errors.Add(string.Format("You must enter a valid {0}.", "unit of measure (UM)"));
						}
					}
				}

				#endregion
				
				//Update the error panel
				_messagePanel.Message = String.Empty;
				foreach (string error in errors)
				{
					// Each error goes on its own line, ended with carriage return and line feed.
					_messagePanel.Message += error + Convert.ToChar(13) + Convert.ToChar(10);
				}

				return errors.Count > 0;
			}

			public void SetCurrentValue(object value)
			{
				// When the new-item row has focus, AddNewRow first creates a real row so the value
				// goes into a data row.
				if (_cntrGeneral.gridView.FocusedRowHandle == GridControl.NewItemRowHandle)
				{
					_cntrGeneral.gridView.AddNewRow();
				}

				_cntrGeneral.gridView.SetFocusedValue(value);
				
			}

			/// <summary>
			/// Passes the general control's sender through unchanged, while Save and Cancel pass
			/// this control.
			/// </summary>
			private void _cntrGeneral_ShowProcedureSelector(object sender, EventArgs e)
			{
				if (this.ProcedureBrowserRequested != null)
				{
					this.ProcedureBrowserRequested(sender, e);
				}
			}

			private void _cntrGeneral_ShowDiagnosisSelector(object sender, EventArgs e)
			{
				if (this.DiagnosisBrowserRequested != null)
				{
					this.DiagnosisBrowserRequested(sender, e);
				}
			}

			private void GridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
			{
				// A null procedure DataSource means lookupData has not been set yet, and
				// SetDefaultValues needs _lookupData.
				if (_cntrGeneral.reposProcedure.DataSource == null || e == null || e.Value == null)
				{
					return;
				}

				//If this is the procedure change, we grab default data from the procedure lookup
				if (e.Column == _cntrGeneral.colProcedure)
				{
					// The value is unboxed as int?; a value of another type throws
					// InvalidCastException.
					int? procedureId = (int?)e.Value;

					if (procedureId.HasValue && procedureId.GetValueOrDefault() > 0)
						SetDefaultValues(e.RowHandle, procedureId.Value);
				}
			}
		#endregion

		#region Event Handlers

			private void BindGeneral()
			{
				// Header fields bind to the first row of the header table; the grid below binds to
				// the detail table.
				AddBinding(_cntrGeneral.edtName, "Text", _tblProcedureMacro, "Name");
				AddBinding(_cntrGeneral.edtDescription, "Text", _tblProcedureMacro, "Description");
				AddBinding(_cntrGeneral.edtActive, "Checked", _tblProcedureMacro, "Active");
				AddBinding(_cntrGeneral.DoctorEdit, "SelectedValue", _tblProcedureMacro, "DoctorID");
		
				_cntrGeneral.grid.DataSource = _tblProcedureMacroDetail;

				if (CaptionChanged != null)
                {
					// Raises the initial caption from the stored name, before the user edits it.
					CaptionChanged(_tblProcedureMacro.Rows[0]["Name"].ToString());				
				}

				_cntrGeneral.colProcedure.FieldName = "ProcedureCodeDictionaryID";
				_cntrGeneral.colModifier1.FieldName = "ProcedureModifier1";
				_cntrGeneral.colModifier2.FieldName = "ProcedureModifier2";
				_cntrGeneral.colModifier3.FieldName = "ProcedureModifier3";
				_cntrGeneral.colModifier4.FieldName = "ProcedureModifier4";
				_cntrGeneral.colUnits.FieldName = "Units";
				// Uses the same ICD choice as the lookupData setter, so the columns match the
				// diagnosis lookup bound there.
				if (this.Editing)
				{
					if (true.Equals(_tblProcedureMacro.Rows[0]["DiagnosisMapSource"]))
					{
						_cntrGeneral.colDiag1.FieldName = "DiagnosisCodeDictionaryID5";
						_cntrGeneral.colDiag2.FieldName = "DiagnosisCodeDictionaryID6";
						_cntrGeneral.colDiag3.FieldName = "DiagnosisCodeDictionaryID7";
						_cntrGeneral.colDiag4.FieldName = "DiagnosisCodeDictionaryID8";
					}
					else
					{
						_cntrGeneral.colDiag1.FieldName = "DiagnosisCodeDictionaryID1";
						_cntrGeneral.colDiag2.FieldName = "DiagnosisCodeDictionaryID2";
						_cntrGeneral.colDiag3.FieldName = "DiagnosisCodeDictionaryID3";
						_cntrGeneral.colDiag4.FieldName = "DiagnosisCodeDictionaryID4";
					}
				}
				else
				{
					_cntrGeneral.colDiag1.FieldName = "DiagnosisCodeDictionaryID1";
					_cntrGeneral.colDiag2.FieldName = "DiagnosisCodeDictionaryID2";
					_cntrGeneral.colDiag3.FieldName = "DiagnosisCodeDictionaryID3";
					_cntrGeneral.colDiag4.FieldName = "DiagnosisCodeDictionaryID4";
				}

				_cntrGeneral.colRevCode.FieldName = "RevenueCodeID";
				_cntrGeneral.colEDIServiceNoteReferenceCode.FieldName = "EDIServiceNoteReferenceCode";
				_cntrGeneral.colEDIServiceNote.FieldName = "EDIServiceNote";

				_cntrGeneral.colTypeOfServiceCode.FieldName = "TypeOfServiceCode";

				if (CustomerSettingsController.IsFeatureEnabled("dark-feature.ndc-phase-1"))
				{
					this.ProcedureMacroGeneral.colNdc.FieldName = "NDC";
					this.ProcedureMacroGeneral.colNdcUnitCount.FieldName = "NdcUnitCount";
					this.ProcedureMacroGeneral.colNdcUnitOfMeasure.FieldName = "CodeNdcUnitOfMeasure";
				}
			}

			private void InitButtons()
			{
				_btnSave = new SaveButton();
				_btnSave.Text = "Save";
				_btnSave.Click += new EventHandler(Event_Save);

				_btnCancel = new Button();
				_btnCancel.Text = "Cancel";
				_btnCancel.Click += new EventHandler(Event_Cancel);

				AddButton(_btnSave);
				AddButton(_btnCancel);		
			}

			/// <summary>
			/// Editing needs the edit permission and adding needs the add permission; without it
			/// the control is read-only and Save is disabled before the base class applies its own
			/// rules.
			/// </summary>
			protected override void EnforceSecurity()
			{
				if (Editing == true)
				{
					ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.EditProcedureMacro);
				}
				else
				{
					ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.AddProcedureMacro);
				}

				_btnSave.Enabled = !ReadOnly;

				base.EnforceSecurity();
			}

			/// <summary>
			/// Copies defaults from the chosen dictionary procedure into the grid row; null
			/// dictionary values leave the row's current values alone. E.g. DefaultUnits 2 sets
			/// Units to 2.
			/// </summary>
			private void SetDefaultValues(int gridRow, int procedureID)
			{

				DataRow dr = _cntrGeneral.gridView.GetDataRow(gridRow);
				
				//Get the selected Procedure
				DataRow[] procedureRows = _lookupData.Tables["ProcedureCodeDictionary"].Select(string.Format("ProcedureCodeDictionaryID={0}", procedureID));

				if (procedureRows.Length > 0)
				{
					if ((procedureRows[0]["TypeOfServiceCode"] != DBNull.Value))
						dr["TypeOfServiceCode"] = Convert.ToString(procedureRows[0]["TypeOfServiceCode"]);
					if ((procedureRows[0]["DefaultUnits"] != DBNull.Value))
						dr["Units"] = Convert.ToDecimal(procedureRows[0]["DefaultUnits"]);
					// The three NDC fields are copied together, and only when the flag is on and
					// the dictionary NDC is non-empty, so a line does not get one NDC field
					// without the others.
					if (CustomerSettingsController.IsFeatureEnabled("dark-feature.ndc-phase-1") && (procedureRows[0]["NDC"] != DBNull.Value && !string.IsNullOrEmpty(procedureRows[0]["NDC"].ToString())))
					{
						dr["NDC"] = procedureRows[0]["NDC"];
						dr["NdcUnitCount"] = procedureRows[0]["NdcUnitCount"];
						dr["CodeNdcUnitOfMeasure"] = procedureRows[0]["CodeNdcUnitOfMeasure"];
					}
				}

			}

			public void EndEditProcedureMacro()
			{
				// Ends any pending edit on the header row so values from the bound controls become
				// the row's current values.
				_tblProcedureMacro.Rows[0].EndEdit();
			}
		#endregion

		#region Event Handlers

			/// <summary>
			/// Only raises Save; validation and ending edits are left to the handler.
			/// </summary>
			private void Event_Save(object sender, System.EventArgs e)
			{
				if (Save != null)
				{
					Save(this, EventArgs.Empty);
				}
			}

			private void Event_Cancel(object sender, System.EventArgs e)
			{
				if (Cancel != null)
				{
					Cancel(this, EventArgs.Empty);
				}
			}

			private void Event_CaptionChanged(object sender, EventArgs a)
			{
				if (CaptionChanged != null)
				{
					CaptionChanged(_cntrGeneral.edtName.Text);
				}				
			}

			private void General_ICDModeChanged(object sender, EventArgs e)
			{
				try
				{
					// Reacts only while the mode editor is visible, re-setting EditValue from the
					// selected row's ICDMode text before switching lookups.
					if (_cntrGeneral.ICDModeEdit.Visible)
					{
						var objSelectedRow = (sender as Norvavo.Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx).GetSelectedDataRow();
						var refRow = objSelectedRow as System.Data.DataRowView;
						if (refRow != null)
						{
							this._cntrGeneral.ICDModeEdit.EditValue = refRow["ICDMode"].ToString();
							BindDataonModeChange();
						}
					}
				}
				catch(Exception ex)
				{
					throw ex;
				}
			}

			private void BindDataonModeChange()
			{
				// Switching changes only the lookup and the column mapping and records the choice
				// in DiagnosisMapSource; values already stored in the other set's columns stay in
				// the row but are hidden.
				if (_cntrGeneral.ICDModeEdit != null && _cntrGeneral.ICDModeEdit.EditValue.ToString() == "ICD-10")
				{
					_cntrGeneral.reposDiagnosis.DataSource = _icd10DiagnosisTable;
					_cntrGeneral.colDiag1.FieldName = "DiagnosisCodeDictionaryID5";
					_cntrGeneral.colDiag2.FieldName = "DiagnosisCodeDictionaryID6";
					_cntrGeneral.colDiag3.FieldName = "DiagnosisCodeDictionaryID7";
					_cntrGeneral.colDiag4.FieldName = "DiagnosisCodeDictionaryID8";
					_tblProcedureMacro.Rows[0]["DiagnosisMapSource"] = true;
				}
				else
				{
					_cntrGeneral.reposDiagnosis.DataSource = _icd9DiagnosisTable;
					_cntrGeneral.colDiag1.FieldName = "DiagnosisCodeDictionaryID1";
					_cntrGeneral.colDiag2.FieldName = "DiagnosisCodeDictionaryID2";
					_cntrGeneral.colDiag3.FieldName = "DiagnosisCodeDictionaryID3";
					_cntrGeneral.colDiag4.FieldName = "DiagnosisCodeDictionaryID4";
					_tblProcedureMacro.Rows[0]["DiagnosisMapSource"] = false;
				}
			}

		#endregion

	    #region Windows Designer generated code

	    /// <summary>
	    /// required designer variable.
	    /// </summary>
		private System.ComponentModel.IContainer components = null;

	    /// <summary>
	    /// clean up any resources being used.
	    /// </summary>
	    protected override void Dispose(bool disposing)
	    {
	      // Disposes designer components only on an explicit dispose, then lets the base class
	      // release its own resources.
	      if (disposing && (components != null)) 
	      {
	        components.Dispose();
	      }
	      base.Dispose(disposing);
	    }

        #region InitializeComponent
        /// <summary>
        /// required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ProcedureMacroControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ProcedureMacroControl";
            this.Size = new System.Drawing.Size(658, 502);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
	}
}
