/*
 * Shows one mobile encounter in a task form, with its general fields, a list of its procedures and
 * Save, Cancel and Convert buttons. OnLoadTask builds the general view and the buttons once, and
 * the Data setter must run after it. The setter clears the old bindings, builds views over the
 * encounter and procedures tables and takes the encounter's currency manager. It then fills the
 * procedure list, applies permission rules and binds the fields. Button clicks and patient actions
 * are passed on as events, and Save and Convert commit the current row edit first. UpdatePatient
 * writes a chosen patient into the current encounter row.
 */
#region Directives
using System;
using System.Data;
using System.Drawing;
using System.Xml;

using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.BrokerServer.Definition;
#endregion

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
	public class MobileEncounterDetailControl : Norvavo.Windows.UI.Controls.Tasks.TemplateFormControl
	{
        #region Constants

        /// <summary>
        /// Table names looked up in the DataSet given to Data; a missing table gives a null table
        /// to the DataView constructor.
        /// </summary>
        private const string _EncounterTable = "MOBILEENCOUNTER";   // Primary table
		private const string _DiagnosesTable = "ENCOUNTERDIAGNOSES";	// Secondary table
		private const string _ProceduresTable = "ENCOUNTERPROCEDURES";	// Secondary table
		#endregion

		#region EventHandlers

		/// <summary>
		/// Raised after the current encounter edit has been committed, with this control as sender
		/// and null event args.
		/// </summary>
		public event EventHandler Save;
		public event EventHandler Convert;
		public event EventHandler Cancel;
		public event EventHandler ShowPatientDetail;
		public event EventHandler ShowPatientSelect;

		#endregion

		#region Controls

		private SaveButton _btnSave;
		private Button _btnConvert;
		private Button _btnCancel;
		private Panel  _generalPanel;
		private MobileEncounterDetailGeneral _generalView;

		#endregion

		#region Overloaded constructors

		public MobileEncounterDetailControl()
		{
			MainDockPadding.Top = 10;
			MainDockPadding.Left = 5;
			MainDockPadding.Right = 5;

			_generalPanel = new Panel();
		}
		#endregion

		#region Properties

        /// <summary>
        /// ClearBindings uses the buttons and general view that OnLoadTask creates, so setting this
        /// before OnLoadTask fails. On null, only the bindings are cleared; the old views, currency
        /// manager and procedure list stay as they were.
        /// </summary>
        public DataSet Data
        {
            set
            {
                ClearBindings();
                _data = value;

                if (_data != null)
                {
                    _encounterDV = new DataView(_data.Tables[_EncounterTable]);
                    _proceduresDV = new DataView(_data.Tables[_ProceduresTable]);

                    // The currency manager tracks the current encounter row, which
                    // EnforceSecurity, UpdatePatient and UpdateDataSet read or commit.
                    _encounterBM = (CurrencyManager)BindingContext[_encounterDV];

                    PopulateGrid();
                    // EnforceSecurity must come before BindGeneral, because it sets
                    // _readPatientPermission, which BindGeneral uses to enable the Patient field.
                    EnforceSecurity();
                    BindGeneral();
                }
            }
        }

		public XmlDocument ProcedureColumns
		{
			set
			{
				_procedureColumns = value;
			}
		}

		public DataSet DiagnosisColumns
		{
			set
			{
				_diagnosisColumns = value;
			}
		}

		public DataView EncounterDataSource
		{
			get
			{
				return _encounterDV;
			}
		}

		public DataView DiagnosisDataSource
		{
			get
			{
				return _diagnosesDV;
			}
		}

		public DataView ProcedureDataSource
		{
			get
			{
				return _proceduresDV;
			}
		}

		protected bool Dirty
		{
			get
			{
				return _dirty;
			}

			set
			{
				_dirty = value;
			}
		}

        /// <summary>
        /// Read by EnforceSecurity: when false, the form is forced read-only whatever the write
        /// permission says.
        /// </summary>
        public override bool Editing
        {
            get
            {
                return _editing;
            }

            set
            {
                _editing = value;
            }
        }

		#endregion

		#region internal methods

		/// <summary>
		/// Each action flag starts from a permission and is then ANDed with the current row's
		/// Editable column. For example, with WriteEncounter granted, Editing true and Editable
		/// false, Save, practice notes and the patient button are all disabled. Convert ignores
		/// ReadOnly and depends only on ProcessClaim and Editable.
		/// </summary>
		protected override void EnforceSecurity()
		{
			if (Editing)
			{
				ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.WriteEncounter);
            }
			else
			{
				ReadOnly = true;
            }

            // start out assuming that we have all rights
            Boolean CanSaveEncounter    = true;
            Boolean CanConvert          = SystemSettingsController.HasPermission(SecurityPermission.ProcessClaim);
            Boolean CanEditPracticeNote = true;
            Boolean CanReadPatient      = SystemSettingsController.HasPermission(SecurityPermission.ReadPatient);

            // Kept in a field because BindGeneral enables the Patient field from it after this
            // method returns.
            _readPatientPermission = SystemSettingsController.HasPermission(SecurityPermission.ViewPatient);

			DataRowView viewEncounter = _encounterBM.Current as DataRowView;

			if (viewEncounter != null)
            {
				// A direct cast, so the Editable column must hold a non-null boolean.
				Boolean editable = (bool) viewEncounter["Editable"];

                CanSaveEncounter    &= editable;
                CanConvert          &= editable;
				CanEditPracticeNote &= editable;
				CanReadPatient      &= editable;
            }

            _btnSave.Enabled                    = CanSaveEncounter    && !ReadOnly;
            _btnConvert.Enabled                 = CanConvert;
			_generalView.txtPracticeNotes.Enabled = CanEditPracticeNote && !ReadOnly;
			_generalView.PatientBtn.Enabled       = CanReadPatient      && !ReadOnly;

            base.EnforceSecurity();
		}

		/// <summary>
		/// The _loadedBehavior guard creates the controls and attaches the click handlers only on
		/// the first load, so later loads add no second set of buttons or handlers.
		/// </summary>
		public override void OnLoadTask()
		{
			if (!_loadedBehavior)
			{
				// Initialize non-designer controls
				InitGeneral();

				_generalPanel.Dock = DockStyle.Fill;
				AddControl(_generalPanel);

				_btnSave = new SaveButton();
				_btnSave.Text = "Save";
				_btnSave.Click += new EventHandler(Save_Click);
				AddButton(_btnSave);

				_btnCancel = new Button();
				_btnCancel.Text = "Cancel";
				_btnCancel.Click += new EventHandler(Cancel_Click);
				AddButton(_btnCancel);

				AddButton(new Separator());

				_btnConvert = new Button();
				_btnConvert.Text = "Convert to Encounter...";
				_btnConvert.Click += new EventHandler(Convert_Click);
				AddButton(_btnConvert);

				_loadedBehavior = true;
			}
			base.OnLoadTask();
		}

		/// <summary>
		/// If the chosen patient is already on the encounter, only the display name is refreshed.
		/// For example, with encounter PatientID 7 and new patient 7, only PATIENTDISPLAYNAME
		/// changes. With new patient 9, PatientID becomes 9 and both authorization fields are
		/// cleared. EndEdit commits the row change, and Refresh pushes it to the bound controls.
		/// </summary>
		public void UpdatePatient(DataRowView newPatient)
		{
			DataRowView viewEncounter = null;

			// Adds the computed Name column to the patient table if it is absent, since Name is
			// read from newPatient below.
			EnsureNameAvailable(newPatient.DataView);
			// we have to make sure the Name column is available

			if (_encounterBM.Count > 0 && _encounterBM.Position >=0 )
			{
				viewEncounter = _encounterBM.Current as DataRowView;
			}


			if (viewEncounter != null && (int) viewEncounter["PatientID"] == (int)newPatient["PatientID"])
			{
				// Just update the displayed name
				viewEncounter["PATIENTDISPLAYNAME"] = newPatient["Name"];
				viewEncounter.EndEdit();
				_encounterBM.Refresh();

				return;
			}

			// Update encounter with patient's information

			// We purposly DO NOT update the encounter's ProviderID, service location info, primary insurer
			// anything else.  Do not put things that we don't want updated into patient detail view query!

			viewEncounter["PatientID"] = newPatient["PatientID"];
			viewEncounter["PATIENTDISPLAYNAME"] = newPatient["Name"];

			// The authorization is cleared because it is not carried over to a different patient.
			viewEncounter["AuthorizationID"] = DBNull.Value;
			viewEncounter["AuthorizationNumber"] = DBNull.Value;

			viewEncounter.EndEdit();
			_encounterBM.Refresh();
		}
		#endregion

		#region initialize methods

		/// <summary>
		/// Must run before ClearBindings or BindGeneral, which use _generalView.
		/// </summary>
		private void InitGeneral()
		{
			_generalView = new MobileEncounterDetailGeneral();

			_generalPanel.Font = new Font(_generalPanel.Font.FontFamily, 10.0F, GraphicsUnit.Point);
			_generalView.Dock = DockStyle.Fill;
			_generalPanel.Controls.Add(_generalView);

			_generalView.Patient.DoubleClicked += new EventHandler(General_PatientDetail);
			_generalView.PatientBtn.Click += new EventHandler(General_PatientSelect);
		}

		/// <summary>
		/// Removes every binding that BindGeneral adds, plus any on the two buttons, so rebinding
		/// to a new DataSet does not throw duplicate-binding errors.
		/// </summary>
		private void ClearBindings()
		{
			_btnSave.DataBindings.Clear();
			_btnConvert.DataBindings.Clear();

			_generalView.Patient.DataBindings.Clear();
			_generalView.Doctor.DataBindings.Clear();
			_generalView.SSN.DataBindings.Clear();
			_generalView.DateOfService.DataBindings.Clear();
			_generalView.DateCreated.DataBindings.Clear();
			_generalView.DateSync.DataBindings.Clear();
			_generalView.ServiceLocation.DataBindings.Clear();
			_generalView.txtPracticeNotes.DataBindings.Clear();
		}

		/// <summary>
		/// AddBinding is inherited; the SSN and date fields get format converters, and each date
		/// field builds its own KDate converter.
		/// </summary>
		private void BindGeneral()
		{
			AddBinding(_generalView.Patient,				"Text",		_encounterDV,	"PATIENTDISPLAYNAME");
			AddBinding(_generalView.SSN,					"Text",		_encounterDV,	"SSN",
					   new ConvertEventHandler(ConversionUtil.FormatSSN));
			AddBinding(_generalView.Doctor,					"Text",		_encounterDV,	"RENDERINGPROVIDERDISPLAYNAME");															   
			AddBinding(_generalView.DateOfService,			"Text",		_encounterDV,	"DateOfService",
					   new KDate("N/A").GetFormatConverter());
			AddBinding(_generalView.DateCreated,			"Text",		_encounterDV,	"DateCreated",
					   new KDate("N/A").GetFormatConverter());
			AddBinding(_generalView.DateSync,			    "Text",		_encounterDV,	"DateSync",
					   new KDate("N/A").GetFormatConverter());
			AddBinding(_generalView.ServiceLocation,		"Text",		_encounterDV,	"FacilityName");
			AddBinding(_generalView.txtPracticeNotes,		"Text",     _encounterDV,	"PracticeNotes");

			_generalView.Patient.Enabled = !ReadOnly && _readPatientPermission;
		}

		/// <summary>
		/// One list item per procedure row, with the sub-items added in the order units, charges,
		/// modifiers and diagnoses. That order must match the columns of lvProc.
		/// </summary>
		private void PopulateGrid()
		{
			// Populate the Procedures box
			_generalView.lvProc.Items.Clear();
			foreach (DataRow eachPro in _data.Tables[_ProceduresTable].Rows)
			{
				ListViewItem item = new ListViewItem(eachPro["ProcedureCode"] + " " + eachPro["ProcedureName"]);

				string modifiers = String.Empty;
				// DBNull converts to an empty string, so missing codes add only a separator. For
				// example, codes 25, 59, null, null give "25, 59, , , ", which Trim reduces to
				// "25, 59".
				for (int i = 1; i <= 4; i++)
				{
					modifiers = modifiers + eachPro["ModifierCode" + i] + ", ";
				}
				modifiers = modifiers.Trim(',', ' ');

				string diagnoses = String.Empty;
				for (int i = 1; i <= 4; i++)
				{
					diagnoses = diagnoses + eachPro["DiagnosisCode" + i] + ", ";
				}
				diagnoses = diagnoses.Trim(',', ' ');

				// A null unit count or charge is shown as 0; units use two decimals and charges
				// use the current culture's currency format.
				decimal units = 0;
				if (!(eachPro["ServiceUnitCount"] is DBNull))
				{
					units = System.Convert.ToDecimal(eachPro["ServiceUnitCount"]);
				}

				decimal charges = 0;
				if (!(eachPro["ServiceChargeAmount"] is DBNull))
				{
					charges = System.Convert.ToDecimal(eachPro["ServiceChargeAmount"]);
				}

				item.SubItems.Add(String.Format("{0:n2}", units));
				item.SubItems.Add(String.Format("{0:c}", charges));
				item.SubItems.Add(modifiers);
				item.SubItems.Add(diagnoses);
				_generalView.lvProc.Items.Add(item);
			}
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// UpdateDataSet comes first, so listeners see values typed into the bound controls in the
		/// DataSet.
		/// </summary>
		private void Save_Click(object sender, EventArgs e)
		{
			UpdateDataSet();

			if (Save != null)
			{
				Save(this, null);
			}
		}

		private void Convert_Click(object sender, EventArgs e)
		{
			UpdateDataSet();

			if (Convert != null)
			{
				Convert(this, null);
			}
		}

		/// <summary>
		/// Cancel commits nothing; pending edits are left on the currency manager for the listener
		/// to handle.
		/// </summary>
		private void Cancel_Click(object sender, EventArgs e)
		{
			if (Cancel != null)
			{
				Cancel(this, null);
			}
		}

		private void General_PatientDetail(object sender, EventArgs e)
		{
			if (ShowPatientDetail != null)
			{
				ShowPatientDetail(this, null);
			}
		}

		private void General_PatientSelect(object sender, EventArgs e)
		{
			if (ShowPatientSelect != null)
			{
				ShowPatientSelect(this, null);
			}
		}

		private void General_DataColumnChanged(object sender, DataColumnChangeEventArgs e)
		{
		}

		#endregion

		#region private methods

		/// <summary>
		/// EndCurrentEdit pushes pending control values into the current encounter row.
		/// </summary>
		private void UpdateDataSet()
		{
			_encounterBM.EndCurrentEdit();
		}

		/// <summary>
		/// The Contains check makes repeat calls harmless; adding an existing column name again
		/// would throw.
		/// </summary>
		private void EnsureNameAvailable(DataView view)
		{
			DataTable table = view.Table;

			// Name column is a computed column
			if (table.Columns.Contains("Name") == false)
			{
				table.Columns.Add(
					"Name",
					typeof(string),
					DataHelper.NameExpression);
			}
		}
        #endregion

        #region Designer Code

        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // MobileEncounterDetailControl
            // 
            MainPanel.AutoScroll = false;
            this.Name = "MobileEncounterDetailControl";
            this.ResumeLayout(false);
        }
        #endregion
        #region private member functions
		
		/// <summary>
		/// When expression is null or empty, a plain stored column is added instead of a computed
		/// one; an existing column is never replaced.
		/// </summary>
		private void EnsureColumnAvailable(DataView view, string column, Type type, string expression)
		{
			DataTable table = view.Table;

			if (table.Columns.Contains(column) == false)
			{
				// If it is computed, then it has an expression already; just add to the table
				if (expression != null && expression.Length > 0)
				{
					table.Columns.Add(column, type, expression);
				}
				else	// Otherwise it has no build-in expression
				{
					table.Columns.Add(column, type);
				}
			}
		}

		#region Diagnoses

		/// <summary>
		/// The result starts with one blank row, followed by copies of ID, code and sequence for
		/// each diagnosis in view order. Three diagnoses give four rows.
		/// </summary>
		private DataView CreateDiagnosisPointerDataView(DataView diagnosisDV)
		{
			DataTable table = new DataTable();

			table.Columns.Add("EncounterDiagnosisID", typeof(int));
			table.Columns.Add("DiagnosisCode", typeof(string));
			table.Columns.Add("ListSequence", typeof(int));

			table.Rows.Add(table.NewRow()); // Add a blank row at the beginning

			DataRow row;

			foreach (DataRowView eachDiag in diagnosisDV)
			{
				row = table.NewRow();

				row["EncounterDiagnosisID"] = eachDiag["EncounterDiagnosisID"];
				row["DiagnosisCode"] = eachDiag["DiagnosisCode"];
				row["ListSequence"] = eachDiag["ListSequence"];

				table.Rows.Add(row);
			}

			return table.DefaultView;
		}

		/// <summary>
		/// Appends after the existing rows, so the blank row stays first.
		/// </summary>
		private void UpdateDiagnosisPointerDataView(DataView diagnosisPointerDV, DataRowView row)
		{
			DataTable table = diagnosisPointerDV.Table;
			DataRow newRow = table.NewRow();

			newRow["EncounterDiagnosisID"] = row["EncounterDiagnosisID"];
			newRow["DiagnosisCode"] = row["DiagnosisCode"];
			newRow["ListSequence"] = row["ListSequence"];

			table.Rows.Add(newRow);
		}

		/// <summary>
		/// After a row is added or deleted, ListSequence is renumbered from zero in view order. For
		/// example, deleting the middle row of three leaves sequences 0 and 1. Binding is suspended
		/// so bound controls do not refresh on each assignment, and the finally block resumes it
		/// even if an assignment throws.
		/// </summary>
		private void DiagnosesDV_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
		{
			DataView diagnosisDV = sender as DataView;

			if (diagnosisDV == null)
			{
				return;
			}

			switch(e.ListChangedType)
			{
				case System.ComponentModel.ListChangedType.ItemAdded:
				case System.ComponentModel.ListChangedType.ItemDeleted:
					_diagnosesBM.SuspendBinding();
					try
					{
						for (int i=0; i<diagnosisDV.Count; i++)
						{
							diagnosisDV[i]["ListSequence"] = i;
						}

					}
					finally
					{
						_diagnosesBM.ResumeBinding();
					}
					break;
			}
		}

		#endregion

		#endregion

		#region private/protected members

		/// <summary>
		/// Set and read only through the Dirty property.
		/// </summary>
		private bool				_dirty;
		private bool				_editing;

		// Get from client
		private DataSet				_data;
		private DataView			_encounterDV;
		private DataView			_diagnosesDV;
		private DataView			_proceduresDV;
		private CurrencyManager		_encounterBM;
		private CurrencyManager		_diagnosesBM;
		private XmlDocument			_procedureColumns;
		private DataSet				_diagnosisColumns;

		/// <summary>
		/// Set from the ViewPatient permission in EnforceSecurity.
		/// </summary>
		private bool				_readPatientPermission;

		/// <summary>
		/// Becomes true after the first OnLoadTask and stays true.
		/// </summary>
		private bool				_loadedBehavior;

        internal System.Xml.XmlElement _configuration;

		#endregion
	}
}
