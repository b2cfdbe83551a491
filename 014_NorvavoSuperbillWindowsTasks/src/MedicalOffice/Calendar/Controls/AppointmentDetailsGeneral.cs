/*
 * A WinForms user control for entering an appointment's general details, laid out as two columns.
 * The left column holds the appointment type, patient or subject, location, reasons and resources;
 * the right column holds confirmation status, case, authorization, date/time and notes.
 * InitializeComponent builds the fixed layout, and the constructor then adds two read-only grids
 * and makes both date pickers require a value. The patient radio button, or the PatientAppointment
 * setter, shows patient-only controls and hides the subject, while the all-day checkbox hides the
 * time inputs. OnResize splits the width into two equal columns, and Dispose unhooks the two
 * handlers wired in InitializeComponent.
 */
#region Imports

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;
using System.Web;

#endregion Imports

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
	public class AppointmentDetailsGeneral : UserControl
	{
		internal MultilineGrid ReasonsGrid;
		internal Norvavo.Superbill.Windows.UI.Controls.MultilineGrid ResourcesGrid;
		private Panel _resourcesPanel;
		private Panel _reasonsPanel;
		private Panel _datePanel;
		private Panel _reasonsTitlePanel;
		private Panel _dateTitlePanel;
		private Panel _resourcesTitlePanel;
		private Panel _reasonsComboBoxPanel;
		private Panel _resourcesComboBoxPanel;
		private Label label1;
		private Label label2;
		internal Norvavo.Windows.Forms.LookupBox PatientText;
		internal Button PatientButton;
		internal AutoCompleteComboBox ResourcesComboBox;
		internal Button ResourcesAddButton;
		internal Button ReasonsAddButton;
		private Panel _reasonsGridPanel;
		private Panel _resourcesGridPanel;
		private SeparatorDescription _reasonsSeparator;
		private SeparatorDescription _dateSeparator;
		private SeparatorDescription _resourcesSeparator;
		private Label lblStartTime;
		private Label lblEndTime;
		internal Norvavo.Windows.Forms.DatePicker StartDatePicker;
		internal Norvavo.Windows.Forms.DatePicker EndDatePicker;
		internal Norvavo.Windows.Forms.TimePicker StartTimePicker;
		internal Norvavo.Windows.Forms.TimePicker EndTimePicker;
		internal CheckBox AllDayCheckBox;
		internal Button RecalculateButton;
		internal MultiColumnComboBox ReasonsComboBox;
		internal AutoCompleteComboBox LocationsComboBox;
		private Label label3;
		internal AutoCompleteComboBox ConfirmationStatusComboBox;
		internal Button AuthorizationButton;
		private Panel _leftPanel;
		private Panel _leftTopPanel;
		private Panel _rightPanel;
		private Panel _rightTopPanel;
		internal RadioButton PatientAppointmentRadioButton;
		internal RadioButton OtherAppointmentRadioButton;
		internal TextBox SubjectText;
		private Label SubjectLabel;
		private Panel _mainPanel;
		private Panel _panelLeftRight;
		internal Norvavo.Windows.Forms.LinkEditDeletable Authorization;
		internal Button RecurrenceButton;
		internal Panel DateNonRecurrencePanel;
		private Label lblRecurrence;
		internal Panel DateRecurrencePanel;
		internal Label RecurrenceDescription;
		internal Norvavo.Windows.Forms.LinkEditDeletable Case;
		internal Button CaseButton;
		private bool _disposed;
		private Panel _notesPanel;
		internal TextBox NotesText;
		private Panel _notesTitlePanel;
		private SeparatorDescription _notesSeparator;
		private IContainer components = null;

		/// <summary>
		/// The setter calls TogglePatientMode itself because assigning Checked the value it already
		/// holds raises no CheckedChanged, so the visibility would otherwise not be reapplied.
		/// </summary>
		public bool PatientAppointment
		{
			get
			{
				return this.PatientAppointmentRadioButton.Checked;
			}
			set
			{
				this.PatientAppointmentRadioButton.Checked = value;
				this.TogglePatientMode(value);
			}
		}

		public AppointmentDetailsGeneral()
			: base()
		{
			InitializeComponent();

			// The grids are created after InitializeComponent because their holder panels must
			// already exist; high TabIndex values put them after the combo boxes and Add buttons
			// in tab order.
			ReasonsGrid = new MultilineGrid();
			this.ReasonsGrid.AlternateRowBackColor = Color.Empty;
			this.ReasonsGrid.Dock = DockStyle.Fill;
			this.ReasonsGrid.DataSource = null;
			this.ReasonsGrid.GridLineStyle = DataGridLineStyle.None;
			this.ReasonsGrid.Name = "ReasonsGrid";
			this.ReasonsGrid.ReadOnly = true;
			this.ReasonsGrid.TabIndex = 200;
			this._reasonsGridPanel.Controls.Add(this.ReasonsGrid);

			ResourcesGrid = new Norvavo.Superbill.Windows.UI.Controls.MultilineGrid();
			this.ResourcesGrid.AlternateRowBackColor = Color.Empty;
			this.ResourcesGrid.Dock = DockStyle.Fill;
			this.ResourcesGrid.DataSource = null;
			this.ResourcesGrid.GridLineStyle = DataGridLineStyle.None;
			this.ResourcesGrid.Name = "ResourcesGrid";
			this.ResourcesGrid.ReadOnly = true;
			this.ResourcesGrid.TabIndex = 201;
			this._resourcesGridPanel.Controls.Add(this.ResourcesGrid);

			// This overrides the designer's NoneAllowed = true, so a start and end date must
			// always be present.
			this.StartDatePicker.NoneAllowed = false;
			this.EndDatePicker.NoneAllowed = false;

			this.StartTimePicker.DatePicker = this.StartDatePicker;
			this.EndTimePicker.DatePicker = this.EndDatePicker;
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				// The flag stops a repeat call from unhooking handlers and disposing the grids
				// twice, while the finally block still passes every call on to the base class.
				if (!this._disposed)
				{
					if (disposing)
					{
						this.AllDayCheckBox.CheckedChanged -= new System.EventHandler(this.Event_AllDayEventCheckedChanged);
						this.PatientAppointmentRadioButton.CheckedChanged -= new System.EventHandler(this.Event_PatientAppointmentRadioButton_CheckedChanged);
						this.ReasonsGrid.Dispose();
						this.ResourcesGrid.Dispose();
						if (components != null)
							components.Dispose();
					}
				}
				this._disposed = true;
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		#region Generated

		private void InitializeComponent()
		{
			this._resourcesPanel = new System.Windows.Forms.Panel();
			this._resourcesGridPanel = new System.Windows.Forms.Panel();
			this._resourcesComboBoxPanel = new System.Windows.Forms.Panel();
			this.ResourcesComboBox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
			this.ResourcesAddButton = new System.Windows.Forms.Button();
			this._resourcesTitlePanel = new System.Windows.Forms.Panel();
			this._resourcesSeparator = new Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription();
			this._reasonsPanel = new System.Windows.Forms.Panel();
			this._reasonsGridPanel = new System.Windows.Forms.Panel();
			this._reasonsComboBoxPanel = new System.Windows.Forms.Panel();
			this.ReasonsComboBox = new Norvavo.Superbill.Windows.UI.Controls.MultiColumnComboBox();
			this.ReasonsAddButton = new System.Windows.Forms.Button();
			this._reasonsTitlePanel = new System.Windows.Forms.Panel();
			this._reasonsSeparator = new Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription();
			this._datePanel = new System.Windows.Forms.Panel();
			this._dateTitlePanel = new System.Windows.Forms.Panel();
			this._dateSeparator = new Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription();
			this.DateNonRecurrencePanel = new System.Windows.Forms.Panel();
			this.StartTimePicker = new Norvavo.Windows.Forms.TimePicker();
			this.StartDatePicker = new Norvavo.Windows.Forms.DatePicker();
			this.lblEndTime = new System.Windows.Forms.Label();
			this.lblStartTime = new System.Windows.Forms.Label();
			this.AllDayCheckBox = new System.Windows.Forms.CheckBox();
			this.RecurrenceButton = new System.Windows.Forms.Button();
			this.RecalculateButton = new System.Windows.Forms.Button();
			this.EndTimePicker = new Norvavo.Windows.Forms.TimePicker();
			this.EndDatePicker = new Norvavo.Windows.Forms.DatePicker();
			this.DateRecurrencePanel = new System.Windows.Forms.Panel();
			this.RecurrenceDescription = new System.Windows.Forms.Label();
			this.lblRecurrence = new System.Windows.Forms.Label();
			this.Case = new Norvavo.Windows.Forms.LinkEditDeletable();
			this.CaseButton = new System.Windows.Forms.Button();
			this.OtherAppointmentRadioButton = new System.Windows.Forms.RadioButton();
			this.PatientAppointmentRadioButton = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.PatientText = new Norvavo.Windows.Forms.LookupBox();
			this.PatientButton = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this._leftPanel = new System.Windows.Forms.Panel();
			this._leftTopPanel = new System.Windows.Forms.Panel();
			this.SubjectLabel = new System.Windows.Forms.Label();
			this.LocationsComboBox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
			this.SubjectText = new System.Windows.Forms.TextBox();
			this._rightPanel = new System.Windows.Forms.Panel();
			this._notesPanel = new System.Windows.Forms.Panel();
			this.NotesText = new System.Windows.Forms.TextBox();
			this._notesTitlePanel = new System.Windows.Forms.Panel();
			this._notesSeparator = new Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription();
			this._rightTopPanel = new System.Windows.Forms.Panel();
			this.Authorization = new Norvavo.Windows.Forms.LinkEditDeletable();
			this.AuthorizationButton = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.ConfirmationStatusComboBox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
			this._mainPanel = new System.Windows.Forms.Panel();
			this._panelLeftRight = new System.Windows.Forms.Panel();
			this._resourcesPanel.SuspendLayout();
			this._resourcesComboBoxPanel.SuspendLayout();
			this._resourcesTitlePanel.SuspendLayout();
			this._reasonsPanel.SuspendLayout();
			this._reasonsComboBoxPanel.SuspendLayout();
			this._reasonsTitlePanel.SuspendLayout();
			this._datePanel.SuspendLayout();
			this._dateTitlePanel.SuspendLayout();
			this.DateNonRecurrencePanel.SuspendLayout();
			this.DateRecurrencePanel.SuspendLayout();
			this._leftPanel.SuspendLayout();
			this._leftTopPanel.SuspendLayout();
			this._rightPanel.SuspendLayout();
			this._notesPanel.SuspendLayout();
			this._notesTitlePanel.SuspendLayout();
			this._rightTopPanel.SuspendLayout();
			this._mainPanel.SuspendLayout();
			this._panelLeftRight.SuspendLayout();
			this.SuspendLayout();
			// 
			// _resourcesPanel
			// 
			this._resourcesPanel.Controls.Add(this._resourcesGridPanel);
			this._resourcesPanel.Controls.Add(this._resourcesComboBoxPanel);
			this._resourcesPanel.Controls.Add(this._resourcesTitlePanel);
			this._resourcesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._resourcesPanel.Location = new System.Drawing.Point(0, 187);
			this._resourcesPanel.Name = "_resourcesPanel";
			this._resourcesPanel.Size = new System.Drawing.Size(324, 379);
			this._resourcesPanel.TabIndex = 8;
			// 
			// _resourcesGridPanel
			// 
			this._resourcesGridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._resourcesGridPanel.Location = new System.Drawing.Point(0, 51);
			this._resourcesGridPanel.Name = "_resourcesGridPanel";
			this._resourcesGridPanel.Size = new System.Drawing.Size(324, 328);
			this._resourcesGridPanel.TabIndex = 1000;
			// 
			// _resourcesComboBoxPanel
			// 
			this._resourcesComboBoxPanel.Controls.Add(this.ResourcesComboBox);
			this._resourcesComboBoxPanel.Controls.Add(this.ResourcesAddButton);
			this._resourcesComboBoxPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._resourcesComboBoxPanel.Location = new System.Drawing.Point(0, 24);
			this._resourcesComboBoxPanel.Name = "_resourcesComboBoxPanel";
			this._resourcesComboBoxPanel.Size = new System.Drawing.Size(324, 27);
			this._resourcesComboBoxPanel.TabIndex = 0;
			// 
			// ResourcesComboBox
			// 
			this.ResourcesComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ResourcesComboBox.Location = new System.Drawing.Point(0, 0);
			this.ResourcesComboBox.Name = "ResourcesComboBox";
			this.ResourcesComboBox.Size = new System.Drawing.Size(260, 21);
			this.ResourcesComboBox.TabIndex = 0;
			// 
			// ResourcesAddButton
			// 
			this.ResourcesAddButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ResourcesAddButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ResourcesAddButton.Location = new System.Drawing.Point(268, 0);
			this.ResourcesAddButton.Name = "ResourcesAddButton";
			this.ResourcesAddButton.Size = new System.Drawing.Size(56, 22);
			this.ResourcesAddButton.TabIndex = 1;
			this.ResourcesAddButton.Text = "Add...";
			// 
			// _resourcesTitlePanel
			// 
			this._resourcesTitlePanel.Controls.Add(this._resourcesSeparator);
			this._resourcesTitlePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._resourcesTitlePanel.Location = new System.Drawing.Point(0, 0);
			this._resourcesTitlePanel.Name = "_resourcesTitlePanel";
			this._resourcesTitlePanel.Size = new System.Drawing.Size(324, 24);
			this._resourcesTitlePanel.TabIndex = 0;
			// 
			// _resourcesSeparator
			// 
			this._resourcesSeparator.DescriptionMargin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this._resourcesSeparator.DescriptionText = "Resources";
			this._resourcesSeparator.Dock = System.Windows.Forms.DockStyle.Fill;
			this._resourcesSeparator.FlushLeft = true;
			this._resourcesSeparator.Location = new System.Drawing.Point(0, 0);
			this._resourcesSeparator.Name = "_resourcesSeparator";
			this._resourcesSeparator.Size = new System.Drawing.Size(324, 16);
			this._resourcesSeparator.TabIndex = 0;
			this._resourcesSeparator.TabStop = false;
			// 
			// _reasonsPanel
			// 
			this._reasonsPanel.Controls.Add(this._reasonsGridPanel);
			this._reasonsPanel.Controls.Add(this._reasonsComboBoxPanel);
			this._reasonsPanel.Controls.Add(this._reasonsTitlePanel);
			this._reasonsPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._reasonsPanel.Location = new System.Drawing.Point(0, 80);
			this._reasonsPanel.Name = "_reasonsPanel";
			this._reasonsPanel.Size = new System.Drawing.Size(324, 107);
			this._reasonsPanel.TabIndex = 7;
			// 
			// _reasonsGridPanel
			// 
			this._reasonsGridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._reasonsGridPanel.Location = new System.Drawing.Point(0, 51);
			this._reasonsGridPanel.Name = "_reasonsGridPanel";
			this._reasonsGridPanel.Size = new System.Drawing.Size(324, 56);
			this._reasonsGridPanel.TabIndex = 1000;
			// 
			// _reasonsComboBoxPanel
			// 
			this._reasonsComboBoxPanel.Controls.Add(this.ReasonsComboBox);
			this._reasonsComboBoxPanel.Controls.Add(this.ReasonsAddButton);
			this._reasonsComboBoxPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._reasonsComboBoxPanel.Location = new System.Drawing.Point(0, 24);
			this._reasonsComboBoxPanel.Name = "_reasonsComboBoxPanel";
			this._reasonsComboBoxPanel.Size = new System.Drawing.Size(324, 27);
			this._reasonsComboBoxPanel.TabIndex = 0;
			// 
			// ReasonsComboBox
			// 
			this.ReasonsComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ReasonsComboBox.ColumnSetup = null;
			this.ReasonsComboBox.DataSource = null;
			this.ReasonsComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.ReasonsComboBox.Location = new System.Drawing.Point(0, 0);
			this.ReasonsComboBox.Name = "ReasonsComboBox";
			this.ReasonsComboBox.Size = new System.Drawing.Size(260, 21);
			this.ReasonsComboBox.TabIndex = 0;
			// 
			// ReasonsAddButton
			// 
			this.ReasonsAddButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ReasonsAddButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ReasonsAddButton.Location = new System.Drawing.Point(268, 0);
			this.ReasonsAddButton.Name = "ReasonsAddButton";
			this.ReasonsAddButton.Size = new System.Drawing.Size(56, 22);
			this.ReasonsAddButton.TabIndex = 1;
			this.ReasonsAddButton.Text = "Add...";
			// 
			// _reasonsTitlePanel
			// 
			this._reasonsTitlePanel.Controls.Add(this._reasonsSeparator);
			this._reasonsTitlePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._reasonsTitlePanel.Location = new System.Drawing.Point(0, 0);
			this._reasonsTitlePanel.Name = "_reasonsTitlePanel";
			this._reasonsTitlePanel.Size = new System.Drawing.Size(324, 24);
			this._reasonsTitlePanel.TabIndex = 0;
			// 
			// _reasonsSeparator
			// 
			this._reasonsSeparator.DescriptionMargin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this._reasonsSeparator.DescriptionText = "Reasons";
			this._reasonsSeparator.Dock = System.Windows.Forms.DockStyle.Fill;
			this._reasonsSeparator.FlushLeft = true;
			this._reasonsSeparator.Location = new System.Drawing.Point(0, 0);
			this._reasonsSeparator.Name = "_reasonsSeparator";
			this._reasonsSeparator.Size = new System.Drawing.Size(324, 16);
			this._reasonsSeparator.TabIndex = 0;
			this._reasonsSeparator.TabStop = false;
			// 
			// _datePanel
			// 
			this._datePanel.Controls.Add(this._dateTitlePanel);
			this._datePanel.Controls.Add(this.DateNonRecurrencePanel);
			this._datePanel.Controls.Add(this.DateRecurrencePanel);
			this._datePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._datePanel.Location = new System.Drawing.Point(0, 80);
			this._datePanel.Name = "_datePanel";
			this._datePanel.Size = new System.Drawing.Size(352, 108);
			this._datePanel.TabIndex = 10;
			// 
			// _dateTitlePanel
			// 
			this._dateTitlePanel.Controls.Add(this._dateSeparator);
			this._dateTitlePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._dateTitlePanel.Location = new System.Drawing.Point(0, 0);
			this._dateTitlePanel.Name = "_dateTitlePanel";
			this._dateTitlePanel.Size = new System.Drawing.Size(352, 24);
			this._dateTitlePanel.TabIndex = 0;
			// 
			// _dateSeparator
			// 
			this._dateSeparator.DescriptionMargin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this._dateSeparator.DescriptionText = "Date/Time";
			this._dateSeparator.Dock = System.Windows.Forms.DockStyle.Fill;
			this._dateSeparator.FlushLeft = true;
			this._dateSeparator.Location = new System.Drawing.Point(0, 0);
			this._dateSeparator.Name = "_dateSeparator";
			this._dateSeparator.Size = new System.Drawing.Size(352, 16);
			this._dateSeparator.TabIndex = 0;
			this._dateSeparator.TabStop = false;
			// 
			// DateNonRecurrencePanel
			// 
			this.DateNonRecurrencePanel.Controls.Add(this.StartTimePicker);
			this.DateNonRecurrencePanel.Controls.Add(this.StartDatePicker);
			this.DateNonRecurrencePanel.Controls.Add(this.lblEndTime);
			this.DateNonRecurrencePanel.Controls.Add(this.lblStartTime);
			this.DateNonRecurrencePanel.Controls.Add(this.AllDayCheckBox);
			this.DateNonRecurrencePanel.Controls.Add(this.RecurrenceButton);
			this.DateNonRecurrencePanel.Controls.Add(this.RecalculateButton);
			this.DateNonRecurrencePanel.Controls.Add(this.EndTimePicker);
			this.DateNonRecurrencePanel.Controls.Add(this.EndDatePicker);
			this.DateNonRecurrencePanel.Location = new System.Drawing.Point(0, 24);
			this.DateNonRecurrencePanel.Name = "DateNonRecurrencePanel";
			this.DateNonRecurrencePanel.Size = new System.Drawing.Size(349, 72);
			this.DateNonRecurrencePanel.TabIndex = 7;
			// 
			// StartTimePicker
			// 
			this.StartTimePicker.Date = new System.DateTime(2005, 8, 4, 0, 0, 0, 0);
			this.StartTimePicker.DatePicker = this.StartDatePicker;
			this.StartTimePicker.Location = new System.Drawing.Point(168, 0);
			this.StartTimePicker.Name = "StartTimePicker";
			this.StartTimePicker.Size = new System.Drawing.Size(77, 21);
			this.StartTimePicker.TabIndex = 1;
			// 
			// StartDatePicker
			// 
			this.StartDatePicker.Drop = false;
			this.StartDatePicker.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.StartDatePicker.Location = new System.Drawing.Point(72, 0);
			this.StartDatePicker.MaxLength = 32767;
			this.StartDatePicker.Name = "StartDatePicker";
			this.StartDatePicker.NoneAllowed = true;
			this.StartDatePicker.ObjectValue = new System.DateTime(2005, 8, 4, 0, 0, 0, 0);
			this.StartDatePicker.Size = new System.Drawing.Size(88, 20);
			this.StartDatePicker.TabIndex = 0;
			// 
			// lblEndTime
			// 
			this.lblEndTime.AutoSize = true;
			this.lblEndTime.Location = new System.Drawing.Point(0, 28);
			this.lblEndTime.Name = "lblEndTime";
			this.lblEndTime.Size = new System.Drawing.Size(51, 13);
			this.lblEndTime.TabIndex = 0;
			this.lblEndTime.Text = "End time:";
			// 
			// lblStartTime
			// 
			this.lblStartTime.AutoSize = true;
			this.lblStartTime.Location = new System.Drawing.Point(0, 4);
			this.lblStartTime.Name = "lblStartTime";
			this.lblStartTime.Size = new System.Drawing.Size(54, 13);
			this.lblStartTime.TabIndex = 0;
			this.lblStartTime.Text = "Start time:";
			// 
			// AllDayCheckBox
			// 
			this.AllDayCheckBox.Location = new System.Drawing.Point(253, 0);
			this.AllDayCheckBox.Name = "AllDayCheckBox";
			this.AllDayCheckBox.Size = new System.Drawing.Size(88, 24);
			this.AllDayCheckBox.TabIndex = 4;
			this.AllDayCheckBox.Text = "All day event";
			this.AllDayCheckBox.CheckedChanged += new System.EventHandler(this.Event_AllDayEventCheckedChanged);
			// 
			// RecurrenceButton
			// 
			this.RecurrenceButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.RecurrenceButton.Location = new System.Drawing.Point(72, 48);
			this.RecurrenceButton.Name = "RecurrenceButton";
			this.RecurrenceButton.Size = new System.Drawing.Size(88, 22);
			this.RecurrenceButton.TabIndex = 6;
			this.RecurrenceButton.Text = "Recurrence...";
			// 
			// RecalculateButton
			// 
			this.RecalculateButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.RecalculateButton.Location = new System.Drawing.Point(253, 24);
			this.RecalculateButton.Name = "RecalculateButton";
			this.RecalculateButton.Size = new System.Drawing.Size(88, 22);
			this.RecalculateButton.TabIndex = 5;
			this.RecalculateButton.Text = "Recalculate";
			// 
			// EndTimePicker
			// 
			this.EndTimePicker.Date = new System.DateTime(2005, 8, 4, 0, 0, 0, 0);
			this.EndTimePicker.DatePicker = this.EndDatePicker;
			this.EndTimePicker.Location = new System.Drawing.Point(168, 24);
			this.EndTimePicker.Name = "EndTimePicker";
			this.EndTimePicker.Size = new System.Drawing.Size(77, 21);
			this.EndTimePicker.TabIndex = 3;
			// 
			// EndDatePicker
			// 
			this.EndDatePicker.Drop = false;
			this.EndDatePicker.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.EndDatePicker.Location = new System.Drawing.Point(72, 24);
			this.EndDatePicker.MaxLength = 32767;
			this.EndDatePicker.Name = "EndDatePicker";
			this.EndDatePicker.NoneAllowed = true;
			this.EndDatePicker.ObjectValue = new System.DateTime(2005, 8, 4, 0, 0, 0, 0);
			this.EndDatePicker.Size = new System.Drawing.Size(88, 20);
			this.EndDatePicker.TabIndex = 2;
			// 
			// DateRecurrencePanel
			// 
			this.DateRecurrencePanel.Controls.Add(this.RecurrenceDescription);
			this.DateRecurrencePanel.Controls.Add(this.lblRecurrence);
			this.DateRecurrencePanel.Location = new System.Drawing.Point(0, 24);
			this.DateRecurrencePanel.Name = "DateRecurrencePanel";
			this.DateRecurrencePanel.Size = new System.Drawing.Size(349, 72);
			this.DateRecurrencePanel.TabIndex = 8;
			// 
			// RecurrenceDescription
			// 
			this.RecurrenceDescription.Location = new System.Drawing.Point(80, 5);
			this.RecurrenceDescription.Name = "RecurrenceDescription";
			this.RecurrenceDescription.Size = new System.Drawing.Size(264, 56);
			this.RecurrenceDescription.TabIndex = 1;
			// 
			// lblRecurrence
			// 
			this.lblRecurrence.AutoSize = true;
			this.lblRecurrence.Location = new System.Drawing.Point(0, 4);
			this.lblRecurrence.Name = "lblRecurrence";
			this.lblRecurrence.Size = new System.Drawing.Size(66, 13);
			this.lblRecurrence.TabIndex = 0;
			this.lblRecurrence.Text = "Recurrence:";
			// 
			// Case
			// 
			this.Case.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.Case.Cursor = System.Windows.Forms.Cursors.Default;
			this.Case.ForeColor = SystemColors.HotTrack;
			this.Case.HighlightText = true;
			this.Case.LinkText = "";
			this.Case.Location = new System.Drawing.Point(112, 26);
			this.Case.Name = "Case";
			this.Case.ReadOnly = true;
			this.Case.Size = new System.Drawing.Size(240, 20);
			this.Case.TabIndex = 3;
			this.Case.TabStop = false;
			this.Case.Visible = false;
			// 
			// CaseButton
			// 
			this.CaseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.CaseButton.Location = new System.Drawing.Point(0, 26);
			this.CaseButton.Name = "CaseButton";
			this.CaseButton.Size = new System.Drawing.Size(104, 22);
			this.CaseButton.TabIndex = 2;
			this.CaseButton.Text = "Case...";
			// 
			// OtherAppointmentRadioButton
			// 
			this.OtherAppointmentRadioButton.Checked = true;
			this.OtherAppointmentRadioButton.Location = new System.Drawing.Point(203, -2);
			this.OtherAppointmentRadioButton.Name = "OtherAppointmentRadioButton";
			this.OtherAppointmentRadioButton.Size = new System.Drawing.Size(120, 24);
			this.OtherAppointmentRadioButton.TabIndex = 1;
			this.OtherAppointmentRadioButton.TabStop = true;
			this.OtherAppointmentRadioButton.Text = "Other Appointment";
			// 
			// PatientAppointmentRadioButton
			// 
			this.PatientAppointmentRadioButton.Location = new System.Drawing.Point(72, -2);
			this.PatientAppointmentRadioButton.Name = "PatientAppointmentRadioButton";
			this.PatientAppointmentRadioButton.Size = new System.Drawing.Size(128, 24);
			this.PatientAppointmentRadioButton.TabIndex = 0;
			this.PatientAppointmentRadioButton.Text = "Patient Appointment";
			this.PatientAppointmentRadioButton.CheckedChanged += new System.EventHandler(this.Event_PatientAppointmentRadioButton_CheckedChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(0, 2);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(34, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Type:";
			// 
			// PatientText
			// 
			this.PatientText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.PatientText.ForeColor = SystemColors.HotTrack;
			this.PatientText.Location = new System.Drawing.Point(72, 26);
			this.PatientText.Name = "PatientText";
			this.PatientText.ReadOnlyMode = false;
			this.PatientText.Size = new System.Drawing.Size(252, 21);
			this.PatientText.TabIndex = 3;
			this.PatientText.Visible = false;
			// 
			// PatientButton
			// 
			this.PatientButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.PatientButton.Location = new System.Drawing.Point(0, 26);
			this.PatientButton.Name = "PatientButton";
			this.PatientButton.Size = new System.Drawing.Size(64, 22);
			this.PatientButton.TabIndex = 2;
			this.PatientButton.Text = "Patient...";
			this.PatientButton.Visible = false;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(0, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(51, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Location:";
			// 
			// _leftPanel
			// 
			this._leftPanel.Controls.Add(this._resourcesPanel);
			this._leftPanel.Controls.Add(this._reasonsPanel);
			this._leftPanel.Controls.Add(this._leftTopPanel);
			this._leftPanel.Location = new System.Drawing.Point(0, 0);
			this._leftPanel.Name = "_leftPanel";
			this._leftPanel.Size = new System.Drawing.Size(324, 566);
			this._leftPanel.TabIndex = 0;
			// 
			// _leftTopPanel
			// 
			this._leftTopPanel.Controls.Add(this.SubjectLabel);
			this._leftTopPanel.Controls.Add(this.PatientText);
			this._leftTopPanel.Controls.Add(this.PatientButton);
			this._leftTopPanel.Controls.Add(this.label2);
			this._leftTopPanel.Controls.Add(this.LocationsComboBox);
			this._leftTopPanel.Controls.Add(this.SubjectText);
			this._leftTopPanel.Controls.Add(this.PatientAppointmentRadioButton);
			this._leftTopPanel.Controls.Add(this.label1);
			this._leftTopPanel.Controls.Add(this.OtherAppointmentRadioButton);
			this._leftTopPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._leftTopPanel.Location = new System.Drawing.Point(0, 0);
			this._leftTopPanel.Name = "_leftTopPanel";
			this._leftTopPanel.Size = new System.Drawing.Size(324, 80);
			this._leftTopPanel.TabIndex = 6;
			// 
			// SubjectLabel
			// 
			this.SubjectLabel.AutoSize = true;
			this.SubjectLabel.Location = new System.Drawing.Point(0, 30);
			this.SubjectLabel.Name = "SubjectLabel";
			this.SubjectLabel.Size = new System.Drawing.Size(46, 13);
			this.SubjectLabel.TabIndex = 0;
			this.SubjectLabel.Text = "Subject:";
			// 
			// LocationsComboBox
			// 
			this.LocationsComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.LocationsComboBox.Location = new System.Drawing.Point(72, 53);
			this.LocationsComboBox.Name = "LocationsComboBox";
			this.LocationsComboBox.Size = new System.Drawing.Size(252, 21);
			this.LocationsComboBox.TabIndex = 4;
			// 
			// SubjectText
			// 
			this.SubjectText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.SubjectText.Location = new System.Drawing.Point(72, 26);
			this.SubjectText.Name = "SubjectText";
			this.SubjectText.Size = new System.Drawing.Size(252, 20);
			this.SubjectText.TabIndex = 3;
			// 
			// _rightPanel
			// 
			this._rightPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._rightPanel.Controls.Add(this._notesPanel);
			this._rightPanel.Controls.Add(this._datePanel);
			this._rightPanel.Controls.Add(this._rightTopPanel);
			this._rightPanel.Location = new System.Drawing.Point(328, 0);
			this._rightPanel.Name = "_rightPanel";
			this._rightPanel.Size = new System.Drawing.Size(352, 566);
			this._rightPanel.TabIndex = 0;
			// 
			// _notesPanel
			// 
			this._notesPanel.Controls.Add(this.NotesText);
			this._notesPanel.Controls.Add(this._notesTitlePanel);
			this._notesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._notesPanel.Location = new System.Drawing.Point(0, 188);
			this._notesPanel.Name = "_notesPanel";
			this._notesPanel.Size = new System.Drawing.Size(352, 378);
			this._notesPanel.TabIndex = 13;
			// 
			// NotesText
			// 
			this.NotesText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.NotesText.Location = new System.Drawing.Point(0, 24);
			this.NotesText.Multiline = true;
			this.NotesText.Name = "NotesText";
			this.NotesText.Size = new System.Drawing.Size(352, 354);
			this.NotesText.TabIndex = 0;
			// 
			// _notesTitlePanel
			// 
			this._notesTitlePanel.Controls.Add(this._notesSeparator);
			this._notesTitlePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._notesTitlePanel.Location = new System.Drawing.Point(0, 0);
			this._notesTitlePanel.Name = "_notesTitlePanel";
			this._notesTitlePanel.Size = new System.Drawing.Size(352, 24);
			this._notesTitlePanel.TabIndex = 0;
			// 
			// _notesSeparator
			// 
			this._notesSeparator.DescriptionMargin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this._notesSeparator.DescriptionText = "Notes";
			this._notesSeparator.Dock = System.Windows.Forms.DockStyle.Fill;
			this._notesSeparator.FlushLeft = true;
			this._notesSeparator.Location = new System.Drawing.Point(0, 0);
			this._notesSeparator.Name = "_notesSeparator";
			this._notesSeparator.Size = new System.Drawing.Size(352, 16);
			this._notesSeparator.TabIndex = 0;
			this._notesSeparator.TabStop = false;
			// 
			// _rightTopPanel
			// 
			this._rightTopPanel.Controls.Add(this.Authorization);
			this._rightTopPanel.Controls.Add(this.AuthorizationButton);
			this._rightTopPanel.Controls.Add(this.label3);
			this._rightTopPanel.Controls.Add(this.ConfirmationStatusComboBox);
			this._rightTopPanel.Controls.Add(this.Case);
			this._rightTopPanel.Controls.Add(this.CaseButton);
			this._rightTopPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._rightTopPanel.Location = new System.Drawing.Point(0, 0);
			this._rightTopPanel.Name = "_rightTopPanel";
			this._rightTopPanel.Size = new System.Drawing.Size(352, 80);
			this._rightTopPanel.TabIndex = 9;
			// 
			// Authorization
			// 
			this.Authorization.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.Authorization.Cursor = System.Windows.Forms.Cursors.Default;
			this.Authorization.ForeColor = SystemColors.HotTrack;
			this.Authorization.HighlightText = true;
			this.Authorization.LinkText = "";
			this.Authorization.Location = new System.Drawing.Point(112, 53);
			this.Authorization.Name = "Authorization";
			this.Authorization.ReadOnly = true;
			this.Authorization.RespondToDoubleClick = false;
			this.Authorization.Size = new System.Drawing.Size(240, 20);
			this.Authorization.TabIndex = 5;
			this.Authorization.TabStop = false;
			this.Authorization.Visible = false;
			// 
			// AuthorizationButton
			// 
			this.AuthorizationButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.AuthorizationButton.Location = new System.Drawing.Point(0, 53);
			this.AuthorizationButton.Name = "AuthorizationButton";
			this.AuthorizationButton.Size = new System.Drawing.Size(104, 22);
			this.AuthorizationButton.TabIndex = 4;
			this.AuthorizationButton.Text = "Authorization...";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(0, 3);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(101, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Confirmation Status:";
			// 
			// ConfirmationStatusComboBox
			// 
			this.ConfirmationStatusComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ConfirmationStatusComboBox.Location = new System.Drawing.Point(112, 0);
			this.ConfirmationStatusComboBox.Name = "ConfirmationStatusComboBox";
			this.ConfirmationStatusComboBox.Size = new System.Drawing.Size(240, 21);
			this.ConfirmationStatusComboBox.TabIndex = 1;
			// 
			// _mainPanel
			// 
			this._mainPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._mainPanel.Controls.Add(this._panelLeftRight);
			this._mainPanel.Location = new System.Drawing.Point(5, 5);
			this._mainPanel.Name = "_mainPanel";
			this._mainPanel.Size = new System.Drawing.Size(686, 566);
			this._mainPanel.TabIndex = 0;
			// 
			// _panelLeftRight
			// 
			this._panelLeftRight.Controls.Add(this._leftPanel);
			this._panelLeftRight.Controls.Add(this._rightPanel);
			this._panelLeftRight.Dock = System.Windows.Forms.DockStyle.Fill;
			this._panelLeftRight.Location = new System.Drawing.Point(0, 0);
			this._panelLeftRight.Name = "_panelLeftRight";
			this._panelLeftRight.Size = new System.Drawing.Size(686, 566);
			this._panelLeftRight.TabIndex = 1;
			// 
			// AppointmentDetailsGeneral
			// 
			this.Controls.Add(this._mainPanel);
			this.Name = "AppointmentDetailsGeneral";
			this.Size = new System.Drawing.Size(696, 576);
			this._resourcesPanel.ResumeLayout(false);
			this._resourcesComboBoxPanel.ResumeLayout(false);
			this._resourcesTitlePanel.ResumeLayout(false);
			this._reasonsPanel.ResumeLayout(false);
			this._reasonsComboBoxPanel.ResumeLayout(false);
			this._reasonsTitlePanel.ResumeLayout(false);
			this._datePanel.ResumeLayout(false);
			this._dateTitlePanel.ResumeLayout(false);
			this.DateNonRecurrencePanel.ResumeLayout(false);
			this.DateNonRecurrencePanel.PerformLayout();
			this.DateRecurrencePanel.ResumeLayout(false);
			this.DateRecurrencePanel.PerformLayout();
			this._leftPanel.ResumeLayout(false);
			this._leftTopPanel.ResumeLayout(false);
			this._leftTopPanel.PerformLayout();
			this._rightPanel.ResumeLayout(false);
			this._notesPanel.ResumeLayout(false);
			this._notesPanel.PerformLayout();
			this._notesTitlePanel.ResumeLayout(false);
			this._rightTopPanel.ResumeLayout(false);
			this._rightTopPanel.PerformLayout();
			this._mainPanel.ResumeLayout(false);
			this._panelLeftRight.ResumeLayout(false);
			this.ResumeLayout(false);

        }

        #endregion Generated

        /// <summary>
        /// Checking the box disables and hides the start time and hides the end date, end time, end
        /// label and Recalculate button. The start date and its label stay visible, and unchecking
        /// restores every one of these controls.
        /// </summary>
        private void Event_AllDayEventCheckedChanged(object sender, System.EventArgs e)
		{
            this.StartTimePicker.Enabled = this.StartTimePicker.Visible = this.EndTimePicker.Visible = this.EndDatePicker.Visible = this.lblEndTime.Visible = this.RecalculateButton.Visible = !this.AllDayCheckBox.Checked;
		}

		protected override void OnResize(EventArgs e)
		{
			ResizePanels();
			base.OnResize(e);
		}

		/// <summary>
		/// Example: a control 696 wide and 576 high gives a main panel of 686 × 566 and columns of
		/// (686 − 5) / 2 = 340, with integer division dropping the half pixel. The right column
		/// then starts at 0 + 340 + 5 = 345, and the left column's height is 566 − 0 − 5 = 561.
		/// </summary>
		private void ResizePanels()
		{
			this.SuspendLayout();
			_mainPanel.Width = this.Width - 10;
			_mainPanel.Height = this.Height - 10;
			int panelsWidth = (_mainPanel.Width - 5) / 2;
			_leftPanel.Width = panelsWidth;
			_leftPanel.Height = _mainPanel.Height - _leftPanel.Top - 5;
			_rightPanel.Left = _leftPanel.Left + _leftPanel.Width + 5;
			_rightPanel.Width = panelsWidth;
			_rightPanel.Height = _mainPanel.Height - _rightPanel.Top - 5;
			this.ResumeLayout(true);
		}

		private void Event_PatientAppointmentRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			this.TogglePatientMode(this.PatientAppointmentRadioButton.Checked);
		}

		/// <summary>
		/// In non-patient mode the right top panel keeps only the confirmation-status row, which
		/// sits at y 0 and is 21 high, so its height shrinks to 28. The date panel is docked Top
		/// below it, so it moves up. Hiding the reasons panel lets the Fill-docked resources panel
		/// take over its space.
		/// </summary>
		private void TogglePatientMode(bool patient)
		{
			this.PatientButton.Visible = patient;
			this.PatientText.Visible = patient;
			this.AuthorizationButton.Visible = patient;
			this.Authorization.Visible = patient;
			this.CaseButton.Visible = patient;
			this.Case.Visible = patient;
			this._reasonsPanel.Visible = patient;
			this.SubjectText.Visible = !patient;
			this.SubjectLabel.Visible = !patient;

			// Get the right panel to collapse
			this._rightTopPanel.Height = patient ? 80 : 28;
		}
	}
}
