/*
 * Builds a patient-entry form that stacks general, contact, provider, responsible-party,
 * insurance, alert and notes sections top to bottom, most as docked panels with a caption and a
 * one-pixel rule line. Sub-controls are public fields for hosting code to use.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    public class PatientDetailNewGeneral : UserControl
    {
        private int practiceId;

        #region Initialization

        public PatientDetailNewGeneral(int PracticeId)
        {
            // Must be assigned before InitializeComponent, which passes it to the contact-info
            // control.
            practiceId = PracticeId;
            InitializeComponent();
        }

        private void PatientDetailNewGeneral_Load(object sender, EventArgs e)
        {

        }

        #endregion

        #region Realize container components

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        public PatientDetailGeneralInfo GeneralInfoCtrl;

        Panel ContactInfoPanel;
        Label label1;
        Label label2;
        public PatientDetailContactInfo ContactInfoCtrl;

        Panel ProvidersInfoPanel;
        Label label3;
        Label ProvidersLine;

        Panel GuarantorInfoPanel;
        Panel panel1;
        Label label4;
        Label label5;
        Panel panel2;
        public PatientDetailInsuranceInfo InsuranceInfoCtrl;

        Panel InsuranceInfoPanel;
        Label label6;
        Label label7;


        Panel AlertInfoPanel;

        Panel NotesInfoPanel;
        Label label8;
        Label label9;
        public PatientDetailGuarantorInfo GuarantorInfoCtrl;
        public CheckBox GuarantorCheckbox;
        public PatientDetailProvidersInfo ProvidersInfoCtrl;
        public JournalNotes journalNotes;

        /// <summary>
        /// Top-docked sections stack in reverse of the order they are added, so GeneralInfoCtrl,
        /// added last, sits first. The guarantor control starts hidden and is 110 or 76 pixels tall
        /// depending on the practice feature flag.
        /// </summary>
        private void InitializeComponent()
        {
            ContactInfoPanel = new Panel();
            label1 = new Label();
            label2 = new Label();
            ProvidersInfoPanel = new Panel();
            label3 = new Label();
            ProvidersLine = new Label();
            GuarantorInfoPanel = new Panel();
            panel2 = new Panel();
            GuarantorCheckbox = new CheckBox();
            panel1 = new Panel();
            label4 = new Label();
            label5 = new Label();
            InsuranceInfoPanel = new Panel();
            label6 = new Label();
            label7 = new Label();
            AlertInfoPanel = new Panel();
            NotesInfoPanel = new Panel();
            journalNotes = new JournalNotes();
            label8 = new Label();
            label9 = new Label();

            // Controls ========================================================
            InsuranceInfoCtrl = new PatientDetailInsuranceInfo();
            GuarantorInfoCtrl = new PatientDetailGuarantorInfo();
            ProvidersInfoCtrl = new PatientDetailProvidersInfo();
            ContactInfoCtrl = new PatientDetailContactInfo(practiceId);
            GeneralInfoCtrl = PatientDetailGeneralInfo.BuildGeneralInfoControl();

            ContactInfoPanel.SuspendLayout();
            ProvidersInfoPanel.SuspendLayout();
            GuarantorInfoPanel.SuspendLayout();
            panel2.SuspendLayout();
            panel1.SuspendLayout();
            InsuranceInfoPanel.SuspendLayout();
            NotesInfoPanel.SuspendLayout();
            SuspendLayout();
            // 
            // ContactInfoPanel
            // 
            ContactInfoPanel.AutoSize = true;
            ContactInfoPanel.Controls.Add(ContactInfoCtrl);
            ContactInfoPanel.Controls.Add(label1);
            ContactInfoPanel.Controls.Add(label2);
            ContactInfoPanel.Dock = DockStyle.Top;
            ContactInfoPanel.Location = new Point(3, 140);
            ContactInfoPanel.Margin = new Padding(0);
            ContactInfoPanel.Name = "ContactInfoPanel";
            ContactInfoPanel.Size = new Size(592, 120);
            ContactInfoPanel.TabIndex = 1;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(0, 0);
            label1.Name = "label1";
            label1.Size = new Size(99, 13);
            label1.TabIndex = 0;
            label1.Text = "Contact Information";
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label2.BorderStyle = BorderStyle.FixedSingle;
            label2.Location = new Point(0, 6);
            label2.Name = "label2";
            label2.Size = new Size(592, 1);
            label2.TabIndex = 1;
            // 
            // ProvidersInfoPanel
            // 
            ProvidersInfoPanel.Controls.Add(ProvidersInfoCtrl);
            ProvidersInfoPanel.Controls.Add(label3);
            ProvidersInfoPanel.Controls.Add(ProvidersLine);
            ProvidersInfoPanel.Dock = DockStyle.Top;
            ProvidersInfoPanel.Location = new Point(3, 260);
            ProvidersInfoPanel.Name = "ProvidersInfoPanel";
            ProvidersInfoPanel.Size = new Size(592, 75);
            ProvidersInfoPanel.TabIndex = 2;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(0, 0);
            label3.Name = "label3";
            label3.Size = new Size(51, 13);
            label3.TabIndex = 1;
            label3.Text = "Providers";
            // 
            // ProvidersLine
            // 
            ProvidersLine.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ProvidersLine.BorderStyle = BorderStyle.FixedSingle;
            ProvidersLine.Location = new Point(0, 7);
            ProvidersLine.Name = "ProvidersLine";
            ProvidersLine.Size = new Size(592, 1);
            ProvidersLine.TabIndex = 2;
            // 
            // GuarantorInfoPanel
            // 
            GuarantorInfoPanel.AutoSize = true;
            GuarantorInfoPanel.Controls.Add(GuarantorInfoCtrl);
            GuarantorInfoPanel.Controls.Add(panel2);
            GuarantorInfoPanel.Controls.Add(panel1);
            GuarantorInfoPanel.Dock = DockStyle.Top;
            GuarantorInfoPanel.Location = new Point(3, 334);
            GuarantorInfoPanel.Name = "GuarantorInfoPanel";
            GuarantorInfoPanel.Size = new Size(592, 116);
            GuarantorInfoPanel.TabIndex = 3;
            // 
            // panel2
            // 
            panel2.Controls.Add(GuarantorCheckbox);
            panel2.Dock = DockStyle.Top;
            panel2.Location = new Point(0, 20);
            panel2.Margin = new Padding(0);
            panel2.Name = "panel2";
            panel2.Size = new Size(592, 20);
            panel2.TabIndex = 1;
            // 
            // GuarantorCheckbox
            // 
            GuarantorCheckbox.AutoSize = true;
            GuarantorCheckbox.Location = new Point(160, 2);
            GuarantorCheckbox.Margin = new Padding(0);
            GuarantorCheckbox.Name = "GuarantorCheckbox";
            GuarantorCheckbox.Size = new Size(360, 17);
            GuarantorCheckbox.TabIndex = 0;
            GuarantorCheckbox.Text = "Person financially responsible (a.k.a. Responsible Party) is different than patient";
            GuarantorCheckbox.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            panel1.Controls.Add(label4);
            panel1.Controls.Add(label5);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(592, 20);
            panel1.TabIndex = 0;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(0, 2);
            label4.Name = "label4";
            label4.Size = new Size(54, 13);
            label4.TabIndex = 3;
            label4.Text = "Responsible Party";
            // 
            // label5
            // 
            label5.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label5.BorderStyle = BorderStyle.FixedSingle;
            label5.Location = new Point(0, 9);
            label5.Name = "label5";
            label5.Size = new Size(592, 1);
            label5.TabIndex = 4;
            // 
            // InsuranceInfoPanel
            // 
            InsuranceInfoPanel.Controls.Add(InsuranceInfoCtrl);
            InsuranceInfoPanel.Controls.Add(label6);
            InsuranceInfoPanel.Controls.Add(label7);
            InsuranceInfoPanel.Dock = DockStyle.Top;
            InsuranceInfoPanel.Location = new Point(3, 450);
            InsuranceInfoPanel.Name = "InsuranceInfoPanel";
            InsuranceInfoPanel.Size = new Size(592, 55);
            InsuranceInfoPanel.TabIndex = 4;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(0, 4);
            label6.Name = "label6";
            label6.Size = new Size(54, 13);
            label6.TabIndex = 3;
            label6.Text = "Insurance";
            // 
            // label7
            // 
            label7.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label7.BorderStyle = BorderStyle.FixedSingle;
            label7.Location = new Point(0, 11);
            label7.Name = "label7";
            label7.Size = new Size(592, 1);
            label7.TabIndex = 4;
            // 
            // AlertInfoPanel
            // 
            AlertInfoPanel.Dock = DockStyle.Top;
            AlertInfoPanel.Location = new Point(3, 505);
            AlertInfoPanel.Margin = new Padding(0);
            AlertInfoPanel.Name = "AlertInfoPanel";
            AlertInfoPanel.Size = new Size(592, 23);
            AlertInfoPanel.TabIndex = 5;
            AlertInfoPanel.Visible = false;
            // 
            // NotesInfoPanel
            // 
            NotesInfoPanel.Controls.Add(journalNotes);
            NotesInfoPanel.Controls.Add(label8);
            NotesInfoPanel.Controls.Add(label9);
            NotesInfoPanel.Dock = DockStyle.Top;
            NotesInfoPanel.Location = new Point(3, 528);
            NotesInfoPanel.Margin = new Padding(0);
            NotesInfoPanel.Name = "NotesInfoPanel";
            NotesInfoPanel.Padding = new Padding(0, 0, 0, 5);
            NotesInfoPanel.Size = new Size(592, 105);
            NotesInfoPanel.TabIndex = 6;
            // 
            // journalNotes
            //
            journalNotes.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            journalNotes.ApplicationType = 'B';
            journalNotes.DataSource = null;
            journalNotes.Location = new Point(2, 19);
            journalNotes.Name = "journalNotes";
            journalNotes.Size = new Size(585, 85);
            journalNotes.TabIndex = 7;
            journalNotes.TabStop = false;
            journalNotes.Text = "journalNotes1";
            journalNotes.UserName = "";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new Point(0, 2);
            label8.Name = "label8";
            label8.Size = new Size(35, 13);
            label8.TabIndex = 5;
            label8.Text = "Notes";
            // 
            // label9
            // 
            label9.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label9.BorderStyle = BorderStyle.FixedSingle;
            label9.Location = new Point(0, 9);
            label9.Name = "label9";
            label9.Size = new Size(592, 1);
            label9.TabIndex = 6;
            // 
            // InsuranceInfoCtrl
            // 
            InsuranceInfoCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            InsuranceInfoCtrl.LeftLabelColumnWidth = 154F;
            InsuranceInfoCtrl.Location = new Point(0, 23);
            InsuranceInfoCtrl.Margin = new Padding(0);
            InsuranceInfoCtrl.Name = "InsuranceInfoCtrl";
            InsuranceInfoCtrl.Size = new Size(592, 26);
            InsuranceInfoCtrl.TabIndex = 5;
            // 
            // GuarantorInfoCtrl
            // 
            GuarantorInfoCtrl.Dock = DockStyle.Top;
            GuarantorInfoCtrl.LeftLabelColumnWidth = 160F;
            GuarantorInfoCtrl.Location = new Point(0, 40);
            GuarantorInfoCtrl.Margin = new Padding(0);
            GuarantorInfoCtrl.Name = "GuarantorInfoCtrl";
            GuarantorInfoCtrl.Padding = new Padding(4, 0, 0, 0);
            GuarantorInfoCtrl.RightLabelColumnWidth = 170F;
            if (PracticeController.GuarantorInfoFeatureEnabled)
            {
                GuarantorInfoCtrl.Size = new Size(592, 110);
            }
            else
            {
                GuarantorInfoCtrl.Size = new Size(592, 76);
            }
            GuarantorInfoCtrl.TabIndex = 2;
            GuarantorInfoCtrl.Visible = false;
            // 
            // ProvidersInfoCtrl
            // 
            ProvidersInfoCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ProvidersInfoCtrl.LeftLabelColumnWidth = 151F;
            ProvidersInfoCtrl.Location = new Point(3, 16);
            ProvidersInfoCtrl.Margin = new Padding(0);
            ProvidersInfoCtrl.Name = "ProvidersInfoCtrl";
            ProvidersInfoCtrl.Padding = new Padding(1, 0, 0, 0);
            ProvidersInfoCtrl.RightLabelColumnWidth = 170F;
            ProvidersInfoCtrl.Size = new Size(589, 57);
            ProvidersInfoCtrl.TabIndex = 3;
            // 
            // ContactInfoCtrl
            // 
            ContactInfoCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ContactInfoCtrl.LeftLabelColumnWidth = 155F;
            ContactInfoCtrl.Location = new Point(0, 15);
            ContactInfoCtrl.Margin = new Padding(0);
            ContactInfoCtrl.Name = "ContactInfoCtrl";
            ContactInfoCtrl.RightLabelColumnWidth = 172F;
            ContactInfoCtrl.Size = new Size(592, 180);
            ContactInfoCtrl.TabIndex = 2;
            // 
            // GeneralInfoCtrl
            // 
            GeneralInfoCtrl.Dock = DockStyle.Top;
            GeneralInfoCtrl.LeftLabelColumnWidth = 155F;
            GeneralInfoCtrl.Location = new Point(3, 5);
            GeneralInfoCtrl.Margin = new Padding(0);
            GeneralInfoCtrl.Name = "GeneralInfoCtrl";
            GeneralInfoCtrl.RightLabelColumnWidth = 172F;
            GeneralInfoCtrl.Size = new Size(592, 165);
            GeneralInfoCtrl.TabIndex = 0;
            // 
            // PatientDetailNewGeneral
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            Controls.Add(NotesInfoPanel);
            Controls.Add(AlertInfoPanel);
            Controls.Add(InsuranceInfoPanel);
            Controls.Add(GuarantorInfoPanel);
            Controls.Add(ProvidersInfoPanel);
            Controls.Add(ContactInfoPanel);
            Controls.Add(GeneralInfoCtrl);
            DoubleBuffered = true;
            Margin = new Padding(0);
            MinimumSize = new Size(600, 300);
            Name = "PatientDetailNewGeneral";
            Padding = new Padding(3, 5, 5, 0);
            Size = new Size(600, 635);
            Load += new EventHandler(PatientDetailNewGeneral_Load);
            ContactInfoPanel.ResumeLayout(false);
            ContactInfoPanel.PerformLayout();
            ProvidersInfoPanel.ResumeLayout(false);
            ProvidersInfoPanel.PerformLayout();
            GuarantorInfoPanel.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            InsuranceInfoPanel.ResumeLayout(false);
            InsuranceInfoPanel.PerformLayout();
            NotesInfoPanel.ResumeLayout(false);
            NotesInfoPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }






        #endregion
    }
}
