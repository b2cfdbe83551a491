namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    partial class EligibilityCheckGeneral
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel topLeftPanel;
        internal System.Windows.Forms.Button PatientBtn;
        private System.Windows.Forms.Panel topRightPanel;
        internal System.Windows.Forms.Button CheckEligibility;
        private Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription separatorDescription1;
        private System.Windows.Forms.Panel rightRightTopPanel;
        private System.Windows.Forms.Panel rightLeftTopPanel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        internal Norvavo.Windows.Forms.LookupBox Patient;
        internal System.Windows.Forms.Label labelPolicy;
        private System.Windows.Forms.Label labelCase;
        internal System.Windows.Forms.Label DOB;
        internal System.Windows.Forms.Label patientRelation;
        internal System.Windows.Forms.Label patientName;
        internal System.Windows.Forms.Label policyNumber;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox Policies;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox Cases;
        internal System.Windows.Forms.WebBrowser htmlResponse;
        internal System.Windows.Forms.Panel htmlPanel;
        internal System.Windows.Forms.Panel topPanel;
        internal System.Windows.Forms.Panel bottomPanel;

        public System.Windows.Forms.WebBrowser ResponseControl
        {
            get
            {
                return htmlResponse;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.topLeftPanel = new System.Windows.Forms.Panel();
            this.Cases = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.Policies = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.Patient = new Norvavo.Windows.Forms.LookupBox();
            this.labelCase = new System.Windows.Forms.Label();
            this.labelPolicy = new System.Windows.Forms.Label();
            this.PatientBtn = new System.Windows.Forms.Button();
            this.ServiceTypeEdit = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.ProviderEdit = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.DoctorLabel = new System.Windows.Forms.Label();
            this.DateOfServiceLabel = new System.Windows.Forms.Label();
            this.DateOfServiceEdit = new Norvavo.Superbill.Windows.UI.Controls.DevExWrapper.DateEditEx();
            this.CheckEligibility = new System.Windows.Forms.Button();
            this.topPanel = new System.Windows.Forms.Panel();
            this.topRightPanel = new System.Windows.Forms.Panel();
            this.rightRightTopPanel = new System.Windows.Forms.Panel();
            this.DOB = new System.Windows.Forms.Label();
            this.patientRelation = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.rightLeftTopPanel = new System.Windows.Forms.Panel();
            this.policyNumber = new System.Windows.Forms.Label();
            this.patientName = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.separatorDescription1 = new Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription();
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.htmlPanel = new System.Windows.Forms.Panel();
            this.htmlResponse = new System.Windows.Forms.WebBrowser();
            this.panelProvider = new System.Windows.Forms.Panel();
            this.middleLeftPanel = new System.Windows.Forms.Panel();
            this.topLeftPanel.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.topRightPanel.SuspendLayout();
            this.rightRightTopPanel.SuspendLayout();
            this.rightLeftTopPanel.SuspendLayout();
            this.bottomPanel.SuspendLayout();
            this.htmlPanel.SuspendLayout();
            this.panelProvider.SuspendLayout();
            this.middleLeftPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // topLeftPanel
            // 
            this.topLeftPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.topLeftPanel.Controls.Add(this.Cases);
            this.topLeftPanel.Controls.Add(this.Policies);
            this.topLeftPanel.Controls.Add(this.Patient);
            this.topLeftPanel.Controls.Add(this.labelCase);
            this.topLeftPanel.Controls.Add(this.labelPolicy);
            this.topLeftPanel.Controls.Add(this.PatientBtn);
            this.topLeftPanel.Location = new System.Drawing.Point(0, 0);
            this.topLeftPanel.Name = "topLeftPanel";
            this.topLeftPanel.Size = new System.Drawing.Size(390, 72);
            this.topLeftPanel.TabIndex = 1;
            // 
            // Cases
            // 
            this.Cases.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Cases.FormattingEnabled = true;
            this.Cases.Location = new System.Drawing.Point(88, 25);
            this.Cases.Name = "Cases";
            this.Cases.Size = new System.Drawing.Size(305, 21);
            this.Cases.TabIndex = 3;
            // 
            // Policies
            // 
            this.Policies.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Policies.FormattingEnabled = true;
            this.Policies.Location = new System.Drawing.Point(88, 50);
            this.Policies.Name = "Policies";
            this.Policies.Size = new System.Drawing.Size(305, 21);
            this.Policies.TabIndex = 5;
            // 
            // Patient
            // 
            this.Patient.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Patient.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.Patient.Location = new System.Drawing.Point(88, 0);
            this.Patient.Name = "Patient";
            this.Patient.ReadOnlyMode = false;
            this.Patient.Size = new System.Drawing.Size(305, 20);
            this.Patient.TabIndex = 1;
            // 
            // labelCase
            // 
            this.labelCase.AutoSize = true;
            this.labelCase.Location = new System.Drawing.Point(0, 28);
            this.labelCase.Name = "labelCase";
            this.labelCase.Size = new System.Drawing.Size(34, 13);
            this.labelCase.TabIndex = 2;
            this.labelCase.Text = "Case:";
            // 
            // labelPolicy
            // 
            this.labelPolicy.AutoSize = true;
            this.labelPolicy.Location = new System.Drawing.Point(0, 53);
            this.labelPolicy.Name = "labelPolicy";
            this.labelPolicy.Size = new System.Drawing.Size(38, 13);
            this.labelPolicy.TabIndex = 4;
            this.labelPolicy.Text = "Policy:";
            // 
            // PatientBtn
            // 
            this.PatientBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.PatientBtn.Location = new System.Drawing.Point(0, 0);
            this.PatientBtn.Name = "PatientBtn";
            this.PatientBtn.Size = new System.Drawing.Size(66, 20);
            this.PatientBtn.TabIndex = 0;
            this.PatientBtn.Text = "Patient...";
            // 
            // ServiceTypeEdit
            // 
            this.ServiceTypeEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ServiceTypeEdit.FormattingEnabled = true;
            this.ServiceTypeEdit.Location = new System.Drawing.Point(88, 25);
            this.ServiceTypeEdit.Name = "ServiceTypeEdit";
            this.ServiceTypeEdit.Size = new System.Drawing.Size(305, 21);
            this.ServiceTypeEdit.TabIndex = 9;
            // 
            // ProviderEdit
            // 
            this.ProviderEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ProviderEdit.FormattingEnabled = true;
            this.ProviderEdit.Location = new System.Drawing.Point(88, 0);
            this.ProviderEdit.Name = "ProviderEdit";
            this.ProviderEdit.Size = new System.Drawing.Size(305, 21);
            this.ProviderEdit.TabIndex = 8;
            // 
            // DateOfServiceEdit
            // 
            this.DateOfServiceEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DateOfServiceEdit.DefaultToCurrentYear = true;
            this.DateOfServiceEdit.EditValue = null;
            this.DateOfServiceEdit.Location = new System.Drawing.Point(88, 50);
            this.DateOfServiceEdit.Name = "DateOfServiceEdit";
            this.DateOfServiceEdit.Properties.Mask.AutoComplete = DevExpress.XtraEditors.Mask.AutoCompleteType.Optimistic;
            this.DateOfServiceEdit.Properties.Mask.EditMask = "(0?[1-9]|1[012])/([012]?[1-9]|[123]0|31)/([123][0-9])?[0-9][0-9]";
            this.DateOfServiceEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.DateOfServiceEdit.Properties.NullText = "None";
            this.DateOfServiceEdit.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.DateOfServiceEdit.Size = new System.Drawing.Size(305, 21);
            this.DateOfServiceEdit.TabIndex = 10;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(-1, 28);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(73, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "Service Type:";
            // 
            // DoctorLabel
            // 
            this.DoctorLabel.AutoSize = true;
            this.DoctorLabel.Location = new System.Drawing.Point(-1, 3);
            this.DoctorLabel.Name = "DoctorLabel";
            this.DoctorLabel.Size = new System.Drawing.Size(49, 13);
            this.DoctorLabel.TabIndex = 6;
            this.DoctorLabel.Text = "Provider:";
            // 
            // DateOfServiceLabel
            // 
            this.DateOfServiceLabel.AutoSize = true;
            this.DateOfServiceLabel.Location = new System.Drawing.Point(-1, 53);
            this.DateOfServiceLabel.Name = "DateOfServiceLabel";
            this.DateOfServiceLabel.Size = new System.Drawing.Size(73, 13);
            this.DateOfServiceLabel.TabIndex = 10;
            this.DateOfServiceLabel.Text = "Date of Service:";
            // 
            // CheckEligibility
            // 
            this.CheckEligibility.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CheckEligibility.Location = new System.Drawing.Point(80, 80);
            this.CheckEligibility.Name = "CheckEligibility";
            this.CheckEligibility.Size = new System.Drawing.Size(120, 23);
            this.CheckEligibility.TabIndex = 11;
            this.CheckEligibility.Text = "Check Eligibility Now";
            // 
            // topPanel
            // 
            this.topPanel.Controls.Add(this.topRightPanel);
            this.topPanel.Controls.Add(this.topLeftPanel);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(5, 5);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(790, 74);
            this.topPanel.TabIndex = 1;
            // 
            // topRightPanel
            // 
            this.topRightPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.topRightPanel.Controls.Add(this.rightRightTopPanel);
            this.topRightPanel.Controls.Add(this.rightLeftTopPanel);
            this.topRightPanel.Controls.Add(this.separatorDescription1);
            this.topRightPanel.Location = new System.Drawing.Point(400, 0);
            this.topRightPanel.Name = "topRightPanel";
            this.topRightPanel.Size = new System.Drawing.Size(390, 124);
            this.topRightPanel.TabIndex = 1;
            // 
            // rightRightTopPanel
            // 
            this.rightRightTopPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rightRightTopPanel.Controls.Add(this.DOB);
            this.rightRightTopPanel.Controls.Add(this.patientRelation);
            this.rightRightTopPanel.Controls.Add(this.label4);
            this.rightRightTopPanel.Controls.Add(this.label3);
            this.rightRightTopPanel.Location = new System.Drawing.Point(200, 25);
            this.rightRightTopPanel.Name = "rightRightTopPanel";
            this.rightRightTopPanel.Size = new System.Drawing.Size(190, 101);
            this.rightRightTopPanel.TabIndex = 4;
            // 
            // DOB
            // 
            this.DOB.AutoSize = true;
            this.DOB.Location = new System.Drawing.Point(114, 25);
            this.DOB.Name = "DOB";
            this.DOB.Size = new System.Drawing.Size(0, 13);
            this.DOB.TabIndex = 3;
            // 
            // patientRelation
            // 
            this.patientRelation.AutoSize = true;
            this.patientRelation.Location = new System.Drawing.Point(114, 0);
            this.patientRelation.Name = "patientRelation";
            this.patientRelation.Size = new System.Drawing.Size(0, 13);
            this.patientRelation.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(0, 25);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(69, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Date of Birth:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Patient Relationship:";
            // 
            // rightLeftTopPanel
            // 
            this.rightLeftTopPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rightLeftTopPanel.Controls.Add(this.policyNumber);
            this.rightLeftTopPanel.Controls.Add(this.patientName);
            this.rightLeftTopPanel.Controls.Add(this.label2);
            this.rightLeftTopPanel.Controls.Add(this.label1);
            this.rightLeftTopPanel.Location = new System.Drawing.Point(0, 25);
            this.rightLeftTopPanel.Name = "rightLeftTopPanel";
            this.rightLeftTopPanel.Size = new System.Drawing.Size(190, 101);
            this.rightLeftTopPanel.TabIndex = 3;
            // 
            // policyNumber
            // 
            this.policyNumber.AutoSize = true;
            this.policyNumber.Location = new System.Drawing.Point(58, 25);
            this.policyNumber.Name = "policyNumber";
            this.policyNumber.Size = new System.Drawing.Size(0, 13);
            this.policyNumber.TabIndex = 3;
            // 
            // patientName
            // 
            this.patientName.AutoSize = true;
            this.patientName.Location = new System.Drawing.Point(58, 0);
            this.patientName.Name = "patientName";
            this.patientName.Size = new System.Drawing.Size(0, 13);
            this.patientName.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(5, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Policy #:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name:";
            // 
            // separatorDescription1
            // 
            this.separatorDescription1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.separatorDescription1.DescriptionText = "Insured";
            this.separatorDescription1.DisplayDescription = true;
            this.separatorDescription1.FlushLeft = true;
            this.separatorDescription1.Location = new System.Drawing.Point(5, 0);
            this.separatorDescription1.Name = "separatorDescription1";
            this.separatorDescription1.Size = new System.Drawing.Size(390, 16);
            this.separatorDescription1.TabIndex = 2;
            this.separatorDescription1.TabStop = false;
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.htmlPanel);
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bottomPanel.Location = new System.Drawing.Point(5, 164);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Padding = new System.Windows.Forms.Padding(0, 2, 0, 1);
            this.bottomPanel.Size = new System.Drawing.Size(790, 371);
            this.bottomPanel.TabIndex = 2;
            // 
            // htmlPanel
            // 
            this.htmlPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.htmlPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.htmlPanel.Controls.Add(this.htmlResponse);
            this.htmlPanel.Location = new System.Drawing.Point(0, 10);
            this.htmlPanel.Name = "htmlPanel";
            this.htmlPanel.Size = new System.Drawing.Size(790, 370);
            this.htmlPanel.TabIndex = 3;
            // 
            // htmlResponse
            // 
            this.htmlResponse.Dock = System.Windows.Forms.DockStyle.Fill;
            this.htmlResponse.Location = new System.Drawing.Point(0, 0);
            this.htmlResponse.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.htmlResponse.MinimumSize = new System.Drawing.Size(20, 20);
            this.htmlResponse.Name = "htmlResponse";
            this.htmlResponse.Size = new System.Drawing.Size(788, 368);
            this.htmlResponse.TabIndex = 0;
            // 
            // panelProvider
            // 
            this.panelProvider.Controls.Add(this.middleLeftPanel);
            this.panelProvider.Controls.Add(this.CheckEligibility);
            this.panelProvider.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelProvider.Location = new System.Drawing.Point(5, 84);
            this.panelProvider.Name = "panelProvider";
            this.panelProvider.Size = new System.Drawing.Size(790, 105);
            this.panelProvider.TabIndex = 1;
            // 
            // middleLeftPanel
            // 
            this.middleLeftPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.middleLeftPanel.Controls.Add(this.ProviderEdit);
            this.middleLeftPanel.Controls.Add(this.ServiceTypeEdit);
            this.middleLeftPanel.Controls.Add(this.DoctorLabel);
            this.middleLeftPanel.Controls.Add(this.label5);
            this.middleLeftPanel.Controls.Add(this.DateOfServiceEdit);
            this.middleLeftPanel.Controls.Add(this.DateOfServiceLabel);
            this.middleLeftPanel.Location = new System.Drawing.Point(1, 3);
            this.middleLeftPanel.Name = "middleLeftPanel";
            this.middleLeftPanel.Size = new System.Drawing.Size(390, 76);
            this.middleLeftPanel.TabIndex = 12;
            // 
            // EligibilityCheckGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.bottomPanel);
            this.Controls.Add(this.panelProvider);
            this.Controls.Add(this.topPanel);
            this.Name = "EligibilityCheckGeneral";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(800, 540);
            this.topLeftPanel.ResumeLayout(false);
            this.topLeftPanel.PerformLayout();
            this.topPanel.ResumeLayout(false);
            this.topRightPanel.ResumeLayout(false);
            this.rightRightTopPanel.ResumeLayout(false);
            this.rightRightTopPanel.PerformLayout();
            this.rightLeftTopPanel.ResumeLayout(false);
            this.rightLeftTopPanel.PerformLayout();
            this.bottomPanel.ResumeLayout(false);
            this.htmlPanel.ResumeLayout(false);
            this.panelProvider.ResumeLayout(false);
            this.panelProvider.PerformLayout();
            this.middleLeftPanel.ResumeLayout(false);
            this.middleLeftPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label DoctorLabel;
        private System.Windows.Forms.Label label5;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox ProviderEdit;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox ServiceTypeEdit;
        private System.Windows.Forms.Panel panelProvider;
        private System.Windows.Forms.Panel middleLeftPanel;
        internal Norvavo.Superbill.Windows.UI.Controls.DevExWrapper.DateEditEx DateOfServiceEdit;
        internal System.Windows.Forms.Label DateOfServiceLabel;

        #endregion
    }
}
