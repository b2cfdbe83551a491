using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    partial class CaseToAttorneyDetailGeneral
    {
        private System.Windows.Forms.Panel MainPanel;
        private System.Windows.Forms.Panel LeftPanel;
        private System.Windows.Forms.Panel TopPanel;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox TypeCombobox;
        private System.Windows.Forms.Label label1;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox InsurancePolicyCombobox;
        internal Norvavo.Windows.Forms.LookupBox edtAttorney;
        public System.Windows.Forms.Button btnAttorney;
        internal System.Windows.Forms.Label InsurancePolicyLabel;

        private void InitializeComponent()
        {
            this.MainPanel = new System.Windows.Forms.Panel();
            this.TopPanel = new System.Windows.Forms.Panel();
            this.LeftPanel = new System.Windows.Forms.Panel();
            this.edtAttorney = new Norvavo.Windows.Forms.LookupBox();
            this.btnAttorney = new System.Windows.Forms.Button();
            this.TypeCombobox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.InsurancePolicyCombobox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.InsurancePolicyLabel = new System.Windows.Forms.Label();
            this.MainPanel.SuspendLayout();
            this.TopPanel.SuspendLayout();
            this.LeftPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainPanel
            // 
            this.MainPanel.Controls.Add(this.TopPanel);
            this.MainPanel.Location = new System.Drawing.Point(5, 10);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new System.Drawing.Size(490, 375);
            this.MainPanel.TabIndex = 0;
            // 
            // TopPanel
            // 
            this.TopPanel.Controls.Add(this.LeftPanel);
            this.TopPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopPanel.Location = new System.Drawing.Point(0, 0);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Size = new System.Drawing.Size(490, 100);
            this.TopPanel.TabIndex = 1;
            // 
            // LeftPanel
            // 
            this.LeftPanel.Controls.Add(this.edtAttorney);
            this.LeftPanel.Controls.Add(this.btnAttorney);
            this.LeftPanel.Controls.Add(this.TypeCombobox);
            this.LeftPanel.Controls.Add(this.label1);
            this.LeftPanel.Controls.Add(this.InsurancePolicyCombobox);
            this.LeftPanel.Controls.Add(this.InsurancePolicyLabel);
            this.LeftPanel.Location = new System.Drawing.Point(0, 0);
            this.LeftPanel.Name = "LeftPanel";
            this.LeftPanel.Size = new System.Drawing.Size(255, 80);
            this.LeftPanel.TabIndex = 0;
            // 
            // edtAttorney
            // 
            this.edtAttorney.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edtAttorney.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.edtAttorney.Location = new System.Drawing.Point(80, 25);
            this.edtAttorney.Name = "edtAttorney";
            this.edtAttorney.Size = new System.Drawing.Size(160, 20);
            this.edtAttorney.TabIndex = 3;
            // 
            // btnAttorney
            // 
            this.btnAttorney.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAttorney.Location = new System.Drawing.Point(1, 25);
            this.btnAttorney.Name = "btnAttorney";
            this.btnAttorney.Size = new System.Drawing.Size(70, 20);
            this.btnAttorney.TabIndex = 2;
            this.btnAttorney.Text = "Attorney...";
            // 
            // TypeCombobox
            // 
            this.TypeCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TypeCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TypeCombobox.Location = new System.Drawing.Point(80, 0);
            this.TypeCombobox.Name = "TypeCombobox";
            this.TypeCombobox.Size = new System.Drawing.Size(160, 21);
            this.TypeCombobox.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(1, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Type:";
            // 
            // InsurancePolicyCombobox
            // 
            this.InsurancePolicyCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.InsurancePolicyCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.InsurancePolicyCombobox.Location = new System.Drawing.Point(80, 50);
            this.InsurancePolicyCombobox.Name = "InsurancePolicyCombobox";
            this.InsurancePolicyCombobox.Size = new System.Drawing.Size(160, 21);
            this.InsurancePolicyCombobox.TabIndex = 5;
            // 
            // InsurancePolicyLabel
            // 
            this.InsurancePolicyLabel.Location = new System.Drawing.Point(0, 55);
            this.InsurancePolicyLabel.Name = "InsurancePolicyLabel";
            this.InsurancePolicyLabel.Size = new System.Drawing.Size(59, 15);
            this.InsurancePolicyLabel.TabIndex = 4;
            this.InsurancePolicyLabel.Text = "Insurance:";
            // 
            // CaseToAttorneyDetailGeneral
            // 
            this.Controls.Add(this.MainPanel);
            this.Name = "CaseToAttorneyDetailGeneral";
            this.Size = new System.Drawing.Size(500, 395);
            this.MainPanel.ResumeLayout(false);
            this.TopPanel.ResumeLayout(false);
            this.LeftPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
