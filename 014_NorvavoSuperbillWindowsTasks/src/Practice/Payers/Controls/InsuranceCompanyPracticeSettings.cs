/*
 * Lays out a user control for one payer's settings in the open practice, with an enrollment status
 * list, option checkboxes and ICD-10 date controls that start hidden. Nothing here loads or saves
 * values: the controls are internal, so other code in the same assembly fills and reads them.
 * Resizing keeps the ICD description panel at about half the control's width.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls
{
    #region InsuranceCompanyPracticeSettings

    public class InsuranceCompanyPracticeSettings : System.Windows.Forms.UserControl
    {
        #region Private Variables

        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.CheckBox UseSecondaryElectronicBilling;
        internal System.Windows.Forms.CheckBox UseCoordinationOfBenefits;
        internal System.Windows.Forms.CheckBox AcceptAssignment;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox EClaimsEnrollmentStatus;
        internal System.Windows.Forms.CheckBox EClaimsDisable;
        internal System.Windows.Forms.CheckBox ExcludePatientPayment;
        internal System.Windows.Forms.CheckBox BalanceTransfer;
        internal Norvavo.Windows.Forms.DatePicker ICDDatePicker;
        internal System.Windows.Forms.Label lblICDDate;
        internal System.Windows.Forms.Label lblICDDateDescription;
        internal System.Windows.Forms.Panel panelICD;

        #endregion

        #region Constructor

        public InsuranceCompanyPracticeSettings()
        {
            InitializeComponent();
        }

        #endregion
        
        #region Event Handler

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            
        }

        #endregion Event Handler

        #region protected override void Dispose(bool disposing)
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region #region Initialize

        /// <summary>
        /// The description label is docked to fill panelICD, so it takes the panel's size and wraps
        /// its text within the 532 by 100 maximum.
        /// </summary>
        private void InitializeComponent()
        {
            UseSecondaryElectronicBilling = new System.Windows.Forms.CheckBox();
            UseCoordinationOfBenefits = new System.Windows.Forms.CheckBox();
            AcceptAssignment = new System.Windows.Forms.CheckBox();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            EClaimsEnrollmentStatus = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            EClaimsDisable = new System.Windows.Forms.CheckBox();
            ExcludePatientPayment = new System.Windows.Forms.CheckBox();
            BalanceTransfer = new System.Windows.Forms.CheckBox();
            ICDDatePicker = new Norvavo.Windows.Forms.DatePicker();
            lblICDDate = new System.Windows.Forms.Label();
            lblICDDateDescription = new System.Windows.Forms.Label();
            panelICD = new System.Windows.Forms.Panel();
            panelICD.SuspendLayout();
            this.SuspendLayout();
            // 
            // UseSecondaryElectronicBilling
            // 
            UseSecondaryElectronicBilling.AutoSize = true;
            UseSecondaryElectronicBilling.Location = new System.Drawing.Point(102, 71);
            UseSecondaryElectronicBilling.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            UseSecondaryElectronicBilling.Name = "UseSecondaryElectronicBilling";
            UseSecondaryElectronicBilling.Size = new System.Drawing.Size(262, 17);
            UseSecondaryElectronicBilling.TabIndex = 2;
            UseSecondaryElectronicBilling.Text = "Use electronic billing when this payer is secondary";
            UseSecondaryElectronicBilling.UseVisualStyleBackColor = true;
            // 
            // UseCoordinationOfBenefits
            // 
            UseCoordinationOfBenefits.AutoSize = true;
            UseCoordinationOfBenefits.Location = new System.Drawing.Point(102, 94);
            UseCoordinationOfBenefits.Name = "UseCoordinationOfBenefits";
            UseCoordinationOfBenefits.Size = new System.Drawing.Size(251, 17);
            UseCoordinationOfBenefits.TabIndex = 3;
            UseCoordinationOfBenefits.Text = "Send Coordination of Benefits (COB) information";
            UseCoordinationOfBenefits.UseVisualStyleBackColor = true;
            // 
            // AcceptAssignment
            // 
            AcceptAssignment.AutoSize = true;
            AcceptAssignment.Location = new System.Drawing.Point(102, 117);
            AcceptAssignment.Name = "AcceptAssignment";
            AcceptAssignment.Size = new System.Drawing.Size(214, 17);
            AcceptAssignment.TabIndex = 4;
            AcceptAssignment.Text = "Provider accepts assignment of benefits";
            AcceptAssignment.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(5, 5);
            label1.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(260, 13);
            label1.TabIndex = 3;
            label1.Text = "These settings apply to the currently opened practice:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(5, 26);
            label2.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(92, 13);
            label2.TabIndex = 4;
            label2.Text = "Enrollment Status:";
            // 
            // EClaimsDisable
            // 
            EClaimsDisable.AutoSize = true;
            EClaimsDisable.Location = new System.Drawing.Point(102, 49);
            EClaimsDisable.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            EClaimsDisable.Name = "EClaimsDisable";
            EClaimsDisable.Size = new System.Drawing.Size(205, 17);
            EClaimsDisable.TabIndex = 1;
            EClaimsDisable.Text = "Disable electronic claims for this payer";
            EClaimsDisable.UseVisualStyleBackColor = true;
            // 
            // ExcludePatientPayment
            // 
            ExcludePatientPayment.AutoSize = true;
            ExcludePatientPayment.Location = new System.Drawing.Point(102, 140);
            ExcludePatientPayment.Name = "ExcludePatientPayment";
            ExcludePatientPayment.Size = new System.Drawing.Size(286, 17);
            ExcludePatientPayment.TabIndex = 5;
            ExcludePatientPayment.Text = "Exclude patient payments from claims sent to insurance";
            ExcludePatientPayment.UseVisualStyleBackColor = true;
            // 
            // BalanceTransfer
            // 
            BalanceTransfer.AutoSize = true;
            BalanceTransfer.Location = new System.Drawing.Point(102, 163);
            BalanceTransfer.Name = "BalanceTransfer";
            BalanceTransfer.Size = new System.Drawing.Size(205, 17);
            BalanceTransfer.TabIndex = 6;
            BalanceTransfer.Text = "Allow zero balance transfers on claims";
            BalanceTransfer.UseVisualStyleBackColor = true;
            // 
            // EClaimsEnrollmentStatus
            // 
            EClaimsEnrollmentStatus.FormattingEnabled = true;
            EClaimsEnrollmentStatus.Location = new System.Drawing.Point(102, 23);
            EClaimsEnrollmentStatus.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            EClaimsEnrollmentStatus.Name = "EClaimsEnrollmentStatus";
            EClaimsEnrollmentStatus.Size = new System.Drawing.Size(188, 21);
            EClaimsEnrollmentStatus.TabIndex = 0;
            // 
            // ICDDatePicker
            // 
            ICDDatePicker.Location = new System.Drawing.Point(102, 217);
            ICDDatePicker.Name = "ICDDatePicker";
            ICDDatePicker.Size = new System.Drawing.Size(152, 20);
            ICDDatePicker.TabIndex = 7;
            ICDDatePicker.Visible = false;
            // 
            // lblICDDate
            // 
            lblICDDate.AutoSize = true;
            lblICDDate.Location = new System.Drawing.Point(8, 220);
            lblICDDate.Name = "lblICDDate";
            lblICDDate.Size = new System.Drawing.Size(69, 13);
            lblICDDate.TabIndex = 8;
            lblICDDate.Text = "ICD-10 Date:";
            lblICDDate.Visible = false;
            // 
            // lblICDDateDescription
            // 
            lblICDDateDescription.MaximumSize = new System.Drawing.Size(532, 100);
            lblICDDateDescription.AutoSize = false;
            lblICDDateDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            lblICDDateDescription.Location = new System.Drawing.Point(101, 247);
            lblICDDateDescription.Name = "lblICDDateDescription";
            lblICDDateDescription.TabIndex = 9;
            lblICDDateDescription.Text = "Claims with a date of service on or after this date will require ICD-10 diagnosis codes. Please note that for " +
                                         "electronic connections, this date will automatically be set and cannot be edited.";
            lblICDDateDescription.Visible = false;
            // 
            // panelICD
            // 
            panelICD.Controls.Add(lblICDDateDescription);
            panelICD.Location = new System.Drawing.Point(101, 247);
            panelICD.MaximumSize = new System.Drawing.Size(532,100);
            panelICD.Name = "panelICD";
            panelICD.Size = new System.Drawing.Size(532,100);
            panelICD.TabIndex = 9;
            panelICD.Visible = false;
            // 
            // InsuranceCompanyPracticeSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(lblICDDate);
            this.Controls.Add(panelICD);
            this.Controls.Add(ICDDatePicker);
            this.Controls.Add(BalanceTransfer);
            this.Controls.Add(ExcludePatientPayment);
            this.Controls.Add(EClaimsDisable);
            this.Controls.Add(EClaimsEnrollmentStatus);
            this.Controls.Add(label2);
            this.Controls.Add(label1);
            this.Controls.Add(AcceptAssignment);
            this.Controls.Add(UseCoordinationOfBenefits);
            this.Controls.Add(UseSecondaryElectronicBilling);
            this.Name = "InsuranceCompanyPracticeSettings";
            this.Size = new System.Drawing.Size(458, 308);
            panelICD.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region protected override void OnResize(EventArgs e)

        protected override void OnResize(EventArgs e)
        {
            // The panel is resized before base.OnResize raises the Resize event, so any handler
            // sees the new width.
            ResizePanels();
            base.OnResize(e);
        }

        #endregion

        #region ResizePanels

        private void ResizePanels()
        {
            SuspendLayout();
            // This uses integer division, so a width of 458 gives (458 - 10) / 2 = 224.
            panelICD.Width = (Width - 10)/2;
            ResumeLayout(true);
        }

        #endregion ResizePanels


    }

    #endregion
}
