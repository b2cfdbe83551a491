namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    partial class PatientDetailAlerts
    {
        private System.ComponentModel.Container components;

        private System.Windows.Forms.Panel AlertsPanel;
        private System.Windows.Forms.Panel AlertMsgPanel;
        private System.Windows.Forms.Panel AlertLocPanel;
        private Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription AlertMsgHeader;
        internal System.Windows.Forms.TextBox AlertMessageText;
        private Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription separatorDescription1;
        internal System.Windows.Forms.CheckBox ShowInEncounter;
        internal System.Windows.Forms.CheckBox ShowInAppointment;
        internal System.Windows.Forms.CheckBox ShowInPatientDetail;
        internal System.Windows.Forms.CheckBox ShowInClaim;
        internal System.Windows.Forms.CheckBox ShowInPayment;
        internal System.Windows.Forms.CheckBox ShowInPatientStatement;
        internal System.Windows.Forms.CheckBox SelectAll;

        private void InitializeComponent()
        {
            this.AlertsPanel = new System.Windows.Forms.Panel();
            this.AlertLocPanel = new System.Windows.Forms.Panel();
            this.SelectAll = new System.Windows.Forms.CheckBox();
            this.ShowInClaim = new System.Windows.Forms.CheckBox();
            this.ShowInPayment = new System.Windows.Forms.CheckBox();
            this.ShowInPatientStatement = new System.Windows.Forms.CheckBox();
            this.ShowInEncounter = new System.Windows.Forms.CheckBox();
            this.ShowInAppointment = new System.Windows.Forms.CheckBox();
            this.ShowInPatientDetail = new System.Windows.Forms.CheckBox();
            this.separatorDescription1 = new Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription();
            this.AlertMsgPanel = new System.Windows.Forms.Panel();
            this.AlertMessageText = new System.Windows.Forms.TextBox();
            this.AlertMsgHeader = new Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription();
            this.AlertsPanel.SuspendLayout();
            this.AlertLocPanel.SuspendLayout();
            this.AlertMsgPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // AlertsPanel
            // 
            this.AlertsPanel.Controls.Add(this.AlertLocPanel);
            this.AlertsPanel.Controls.Add(this.AlertMsgPanel);
            this.AlertsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AlertsPanel.Location = new System.Drawing.Point(0, 0);
            this.AlertsPanel.Name = "AlertsPanel";
            this.AlertsPanel.Size = new System.Drawing.Size(880, 584);
            this.AlertsPanel.TabIndex = 0;
            // 
            // AlertLocPanel
            // 
            this.AlertLocPanel.Controls.Add(this.SelectAll);
            this.AlertLocPanel.Controls.Add(this.ShowInClaim);
            this.AlertLocPanel.Controls.Add(this.ShowInPayment);
            this.AlertLocPanel.Controls.Add(this.ShowInPatientStatement);
            this.AlertLocPanel.Controls.Add(this.ShowInEncounter);
            this.AlertLocPanel.Controls.Add(this.ShowInAppointment);
            this.AlertLocPanel.Controls.Add(this.ShowInPatientDetail);
            this.AlertLocPanel.Controls.Add(this.separatorDescription1);
            this.AlertLocPanel.Location = new System.Drawing.Point(584, 0);
            this.AlertLocPanel.Name = "AlertLocPanel";
            this.AlertLocPanel.Size = new System.Drawing.Size(296, 584);
            this.AlertLocPanel.TabIndex = 1;
            // 
            // SelectAll
            // 
            this.SelectAll.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.SelectAll.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.SelectAll.Location = new System.Drawing.Point(5, 26);
            this.SelectAll.Name = "SelectAll";
            this.SelectAll.Size = new System.Drawing.Size(264, 28);
            this.SelectAll.TabIndex = 36;
            this.SelectAll.Text = "Select All";
            this.SelectAll.CheckedChanged += new System.EventHandler(this.SelectAll_CheckedChanged);
            this.SelectAll.CheckStateChanged += new System.EventHandler(this.SelectAll_CheckedChanged);
            // 
            // ShowInClaim
            // 
            this.ShowInClaim.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ShowInClaim.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.ShowInClaim.Location = new System.Drawing.Point(5, 162);
            this.ShowInClaim.Name = "ShowInClaim";
            this.ShowInClaim.Size = new System.Drawing.Size(264, 28);
            this.ShowInClaim.TabIndex = 33;
            this.ShowInClaim.Text = "Viewing claim details";
            this.ShowInClaim.CheckedChanged += new System.EventHandler(this.CheckBoxChangeCheck);
            // 
            // ShowInPayment
            // 
            this.ShowInPayment.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ShowInPayment.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.ShowInPayment.Location = new System.Drawing.Point(5, 196);
            this.ShowInPayment.Name = "ShowInPayment";
            this.ShowInPayment.Size = new System.Drawing.Size(264, 28);
            this.ShowInPayment.TabIndex = 34;
            this.ShowInPayment.Text = "Posting payments";
            this.ShowInPayment.CheckedChanged += new System.EventHandler(this.CheckBoxChangeCheck);
            // 
            // ShowInPatientStatement
            // 
            this.ShowInPatientStatement.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ShowInPatientStatement.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.ShowInPatientStatement.Location = new System.Drawing.Point(5, 230);
            this.ShowInPatientStatement.Name = "ShowInPatientStatement";
            this.ShowInPatientStatement.Size = new System.Drawing.Size(264, 28);
            this.ShowInPatientStatement.TabIndex = 35;
            this.ShowInPatientStatement.Text = "Preparing patient statements";
            this.ShowInPatientStatement.CheckedChanged += new System.EventHandler(this.CheckBoxChangeCheck);
            // 
            // ShowInEncounter
            // 
            this.ShowInEncounter.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ShowInEncounter.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.ShowInEncounter.Location = new System.Drawing.Point(5, 128);
            this.ShowInEncounter.Name = "ShowInEncounter";
            this.ShowInEncounter.Size = new System.Drawing.Size(264, 28);
            this.ShowInEncounter.TabIndex = 32;
            this.ShowInEncounter.Text = "Entering encounters";
            this.ShowInEncounter.CheckedChanged += new System.EventHandler(this.CheckBoxChangeCheck);
            // 
            // ShowInAppointment
            // 
            this.ShowInAppointment.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ShowInAppointment.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.ShowInAppointment.Location = new System.Drawing.Point(5, 94);
            this.ShowInAppointment.Name = "ShowInAppointment";
            this.ShowInAppointment.Size = new System.Drawing.Size(264, 28);
            this.ShowInAppointment.TabIndex = 31;
            this.ShowInAppointment.Text = "Scheduling appointments";
            this.ShowInAppointment.CheckedChanged += new System.EventHandler(this.CheckBoxChangeCheck);
            // 
            // ShowInPatientDetail
            // 
            this.ShowInPatientDetail.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ShowInPatientDetail.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.ShowInPatientDetail.Location = new System.Drawing.Point(5, 60);
            this.ShowInPatientDetail.Name = "ShowInPatientDetail";
            this.ShowInPatientDetail.Size = new System.Drawing.Size(264, 28);
            this.ShowInPatientDetail.TabIndex = 30;
            this.ShowInPatientDetail.Text = "Displaying patient details";
            this.ShowInPatientDetail.CheckedChanged += new System.EventHandler(this.CheckBoxChangeCheck);
            // 
            // separatorDescription1
            // 
            this.separatorDescription1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.separatorDescription1.DescriptionMargin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.separatorDescription1.DescriptionText = "Show Alert Message When...";
            this.separatorDescription1.FlushLeft = true;
            this.separatorDescription1.Location = new System.Drawing.Point(0, 8);
            this.separatorDescription1.Name = "separatorDescription1";
            this.separatorDescription1.Size = new System.Drawing.Size(200, 16);
            this.separatorDescription1.TabIndex = 29;
            this.separatorDescription1.TabStop = false;
            // 
            // AlertMsgPanel
            // 
            this.AlertMsgPanel.Controls.Add(this.AlertMessageText);
            this.AlertMsgPanel.Controls.Add(this.AlertMsgHeader);
            this.AlertMsgPanel.Location = new System.Drawing.Point(0, 0);
            this.AlertMsgPanel.Name = "AlertMsgPanel";
            this.AlertMsgPanel.Size = new System.Drawing.Size(584, 584);
            this.AlertMsgPanel.TabIndex = 0;
            // 
            // AlertMessageText
            // 
            this.AlertMessageText.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.AlertMessageText.Location = new System.Drawing.Point(5, 32);
            this.AlertMessageText.MaxLength = 1024;
            this.AlertMessageText.Multiline = true;
            this.AlertMessageText.Name = "AlertMessageText";
            this.AlertMessageText.Size = new System.Drawing.Size(568, 547);
            this.AlertMessageText.TabIndex = 29;
            // 
            // AlertMsgHeader
            // 
            this.AlertMsgHeader.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.AlertMsgHeader.DescriptionMargin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.AlertMsgHeader.DescriptionText = "Alert Message";
            this.AlertMsgHeader.FlushLeft = true;
            this.AlertMsgHeader.Location = new System.Drawing.Point(5, 8);
            this.AlertMsgHeader.Name = "AlertMsgHeader";
            this.AlertMsgHeader.Size = new System.Drawing.Size(200, 16);
            this.AlertMsgHeader.TabIndex = 28;
            this.AlertMsgHeader.TabStop = false;
            // 
            // PatientDetailAlerts
            // 
            this.Controls.Add(this.AlertsPanel);
            this.Name = "PatientDetailAlerts";
            this.Size = new System.Drawing.Size(880, 584);
            this.Load += new System.EventHandler(this.PatientDetailAlerts_Load);
            this.AlertsPanel.ResumeLayout(false);
            this.AlertLocPanel.ResumeLayout(false);
            this.AlertMsgPanel.ResumeLayout(false);
            this.AlertMsgPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
