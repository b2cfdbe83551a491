using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Styling;
using Norvavo.Superbill.Windows.Tasks.Practice;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
    partial class AppointmentPrintingWizardStep1General
    {
        #region Controls

        internal AutoCompleteComboBox PayerScenarioCombobox;
        internal AutoCompleteComboBox EncounterOrderCombobox;
        private Label PayerScenarioLabel;
        internal Label EncounterOrderLabel;
        internal Button PatientButton;
        internal LinkEditDeletable Patient;
        internal Panel panelOptions;
        private Panel panelMain;
        private Label label1;
        private Label label2;
        internal Panel panelTop;
        internal RichTextBox AppointmentInstruction;
        private Label label3;
        internal LinkEditDeletable Provider;
        internal Button ProviderButton;
        internal AutoCompleteComboBox ServiceLocation;
        internal Norvavo.Windows.Forms.DatePicker StartDatePicker;
        private Label label4;
        private Label label5;
        internal Norvavo.Windows.Forms.DatePicker EndDatePicker;
        private Panel panelRight;
        private Container components = null;
        #endregion Controls

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.panelOptions = new Panel();
            this.label5 = new Label();
            this.EndDatePicker = new Norvavo.Windows.Forms.DatePicker();
            this.label4 = new Label();
            this.StartDatePicker = new Norvavo.Windows.Forms.DatePicker();
            this.ServiceLocation = new AutoCompleteComboBox();
            this.label3 = new Label();
            this.Provider = new LinkEditDeletable();
            this.Patient = new LinkEditDeletable();
            this.ProviderButton = new Button();
            this.PatientButton = new Button();
            this.PayerScenarioCombobox = new AutoCompleteComboBox();
            this.EncounterOrderCombobox = new AutoCompleteComboBox();
            this.PayerScenarioLabel = new Label();
            this.EncounterOrderLabel = new Label();
            this.panelMain = new Panel();
            this.panelRight = new Panel();
            this.panelTop = new Panel();
            this.AppointmentInstruction = new RichTextBox();
            this.label2 = new Label();
            this.label1 = new Label();
            this.panelOptions.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelOptions
            // 
            this.panelOptions.Controls.Add(this.label5);
            this.panelOptions.Controls.Add(this.EndDatePicker);
            this.panelOptions.Controls.Add(this.label4);
            this.panelOptions.Controls.Add(this.StartDatePicker);
            this.panelOptions.Controls.Add(this.ServiceLocation);
            this.panelOptions.Controls.Add(this.label3);
            this.panelOptions.Controls.Add(this.Provider);
            this.panelOptions.Controls.Add(this.Patient);
            this.panelOptions.Controls.Add(this.ProviderButton);
            this.panelOptions.Controls.Add(this.PatientButton);
            this.panelOptions.Controls.Add(this.PayerScenarioCombobox);
            this.panelOptions.Controls.Add(this.PayerScenarioLabel);
            this.panelOptions.Controls.Add(this.EncounterOrderCombobox);
            this.panelOptions.Controls.Add(this.EncounterOrderLabel);
            this.panelOptions.Location = new Point(0, 50);
            this.panelOptions.Name = "panelOptions";
            this.panelOptions.Size = new Size(250, 177);
            this.panelOptions.TabIndex = 0;
            // 
            // label5
            // 
            this.label5.Location = new Point(0, 28);
            this.label5.Name = "label5";
            this.label5.Size = new Size(85, 15);
            this.label5.TabIndex = 23;
            this.label5.Text = "End Date:";
            this.label5.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // EndDatePicker
            // 
            this.EndDatePicker.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.EndDatePicker.Drop = false;
            this.EndDatePicker.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.EndDatePicker.Location = new Point(95, 25);
            this.EndDatePicker.MaxLength = 32767;
            this.EndDatePicker.Name = "EndDatePicker";
            this.EndDatePicker.NoneAllowed = true;
            this.EndDatePicker.ObjectValue = new DateTime(2005, 8, 4, 0, 0, 0, 0);
            this.EndDatePicker.Size = new Size(155, 20);
            this.EndDatePicker.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.Location = new Point(0, 3);
            this.label4.Name = "label4";
            this.label4.Size = new Size(85, 15);
            this.label4.TabIndex = 21;
            this.label4.Text = "Start Date:";
            this.label4.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // StartDatePicker
            // 
            this.StartDatePicker.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.StartDatePicker.Drop = false;
            this.StartDatePicker.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.StartDatePicker.Location = new Point(95, 0);
            this.StartDatePicker.MaxLength = 32767;
            this.StartDatePicker.Name = "StartDatePicker";
            this.StartDatePicker.NoneAllowed = true;
            this.StartDatePicker.ObjectValue = new DateTime(2005, 8, 4, 0, 0, 0, 0);
            this.StartDatePicker.Size = new Size(155, 20);
            this.StartDatePicker.TabIndex = 0;
            // 
            // ServiceLocation
            // 
            this.ServiceLocation.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ServiceLocation.Location = new Point(95, 50);
            this.ServiceLocation.Name = "ServiceLocation";
            this.ServiceLocation.Size = new Size(155, 21);
            this.ServiceLocation.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.Location = new Point(0, 53);
            this.label3.Name = "label3";
            this.label3.Size = new Size(95, 15);
            this.label3.TabIndex = 18;
            this.label3.Text = "Service Location:";
            this.label3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // Provider
            // 
            this.Provider.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.Provider.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
            this.Provider.ForeColor = SystemColors.HotTrack;
            this.Provider.HighlightText = true;
            this.Provider.LinkText = "";
            this.Provider.Location = new Point(95, 76);
            this.Provider.Name = "Provider";
            this.Provider.ReadOnly = true;
            this.Provider.Size = new Size(155, 20);
            this.Provider.TabIndex = 4;
            this.Provider.TabStop = false;
            // 
            // Patient
            // 
            this.Patient.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.Patient.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
            this.Patient.ForeColor = SystemColors.HotTrack;
            this.Patient.HighlightText = true;
            this.Patient.LinkText = "";
            this.Patient.Location = new Point(95, 101);
            this.Patient.Name = "Patient";
            this.Patient.ReadOnly = true;
            this.Patient.Size = new Size(155, 20);
            this.Patient.TabIndex = 6;
            this.Patient.TabStop = false;
            // 
            // ProviderButton
            // 
            this.ProviderButton.FlatStyle = FlatStyle.Flat;
            this.ProviderButton.Location = new Point(0, 76);
            this.ProviderButton.Name = "ProviderButton";
            this.ProviderButton.Size = new Size(75, 21);
            this.ProviderButton.TabIndex = 3;
            this.ProviderButton.Text = "Provider..";
            // 
            // PatientButton
            // 
            this.PatientButton.FlatStyle = FlatStyle.Flat;
            this.PatientButton.Location = new Point(0, 101);
            this.PatientButton.Name = "PatientButton";
            this.PatientButton.Size = new Size(75, 21);
            this.PatientButton.TabIndex = 5;
            this.PatientButton.Text = "Patient...";
            // 
            // PayerScenarioCombobox
            // 
            this.PayerScenarioCombobox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.PayerScenarioCombobox.Location = new Point(95, 126);
            this.PayerScenarioCombobox.Name = "PayerScenarioCombobox";
            this.PayerScenarioCombobox.Size = new Size(155, 21);
            this.PayerScenarioCombobox.TabIndex = 7;
            // 
            // PayerScenarioLabel
            // 
            this.PayerScenarioLabel.Location = new Point(0, 129);
            this.PayerScenarioLabel.Name = "PayerScenarioLabel";
            this.PayerScenarioLabel.Size = new Size(85, 15);
            this.PayerScenarioLabel.TabIndex = 1;
            this.PayerScenarioLabel.Text = "Payer Scenario:";
            this.PayerScenarioLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // EncounterOrderCombobox
            // 
            this.EncounterOrderCombobox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.EncounterOrderCombobox.Location = new Point(95, 151);
            this.EncounterOrderCombobox.Name = "EncounterOrderCombobox";
            this.EncounterOrderCombobox.Size = new Size(155, 21);
            this.EncounterOrderCombobox.TabIndex = 7;
            // 
            // EncounterOrderLabel
            // 
            this.EncounterOrderLabel.Location = new Point(0, 154);
            this.EncounterOrderLabel.Name = "EncounterOrderLabel";
            this.EncounterOrderLabel.Size = new Size(85, 15);
            this.EncounterOrderLabel.TabIndex = 1;
            this.EncounterOrderLabel.Text = "Order By:";
            this.EncounterOrderLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // panelMain
            // 
            this.panelMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelMain.Controls.Add(this.panelRight);
            this.panelMain.Controls.Add(this.panelTop);
            this.panelMain.Controls.Add(this.label2);
            this.panelMain.Controls.Add(this.label1);
            this.panelMain.Controls.Add(this.panelOptions);
            this.panelMain.Location = new Point(5, 5);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new Size(500, 202);
            this.panelMain.TabIndex = 1;
            // 
            // panelRight
            // 
            this.panelRight.Location = new Point(250, 50);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new Size(250, 152);
            this.panelRight.TabIndex = 4;
            // 
            // panelTop
            // 
            this.panelTop.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panelTop.Controls.Add(this.AppointmentInstruction);
            this.panelTop.Location = new Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new Size(500, 30);
            this.panelTop.TabIndex = 3;
            // 
            // AppointmentInstruction
            // 
            this.AppointmentInstruction.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.AppointmentInstruction.BackColor = SystemColors.Control;
            this.AppointmentInstruction.BorderStyle = BorderStyle.None;
            this.AppointmentInstruction.Location = new Point(-1, 0);
            this.AppointmentInstruction.Name = "AppointmentInstruction";
            this.AppointmentInstruction.ReadOnly = true;
            this.AppointmentInstruction.ScrollBars = RichTextBoxScrollBars.None;
            this.AppointmentInstruction.Size = new Size(500, 30);
            this.AppointmentInstruction.TabIndex = 0;
            this.AppointmentInstruction.TabStop = false;
            this.AppointmentInstruction.Text = "";
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label2.BackColor = Color.Black;
            this.label2.Location = new Point(145, 39);
            this.label2.Name = "label2";
            this.label2.Size = new Size(355, 1);
            this.label2.TabIndex = 2;
            this.label2.Text = "label2";
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Location = new Point(-2, 30);
            this.label1.Name = "label1";
            this.label1.Size = new Size(147, 15);
            this.label1.TabIndex = 1;
            this.label1.Text = "Select Appointments to Print";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // AppointmentPrintingWizardStep1General
            // 
            this.Controls.Add(this.panelMain);
            this.Name = "AppointmentPrintingWizardStep1General";
            this.Size = new Size(510, 212);
            this.panelOptions.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
