using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    partial class CaseWorkersCompDetailGeneral
    {
        #region Component Designer generated code
        private System.Windows.Forms.Panel LeftPanel;
        private System.Windows.Forms.Panel MainPanel;
        internal System.Windows.Forms.Button OfficeNameBtn;
        private System.Windows.Forms.Label label1;
        internal Norvavo.Windows.Forms.LinkEditDeletable OfficeName;
        private System.Windows.Forms.Panel RightPanel;
        internal System.Windows.Forms.TextBox CaseNumber;
        #endregion

        #region Windows Form Designer generated code
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private void InitializeComponent()
        { 
            this.MainPanel = new System.Windows.Forms.Panel();
            this.RightPanel = new System.Windows.Forms.Panel();
            this.CaseNumber = new System.Windows.Forms.TextBox();
            this.OfficeName = new Norvavo.Windows.Forms.LinkEditDeletable();
            this.LeftPanel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.OfficeNameBtn = new System.Windows.Forms.Button();
            this.MainPanel.SuspendLayout();
            this.RightPanel.SuspendLayout();
            this.LeftPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainPanel
            // 
            this.MainPanel.Controls.Add(this.RightPanel);
            this.MainPanel.Controls.Add(this.LeftPanel);
            this.MainPanel.Location = new System.Drawing.Point(5, 5);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new System.Drawing.Size(490, 131);
            this.MainPanel.TabIndex = 2;
            // 
            // RightPanel
            // 
            this.RightPanel.Controls.Add(this.CaseNumber);
            this.RightPanel.Controls.Add(this.OfficeName);
            this.RightPanel.Location = new System.Drawing.Point(170, 5);
            this.RightPanel.Name = "RightPanel";
            this.RightPanel.Size = new System.Drawing.Size(280, 125);
            this.RightPanel.TabIndex = 4;
            // 
            // CaseNumber
            // 
            this.CaseNumber.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.CaseNumber.Location = new System.Drawing.Point(0, 25);
            this.CaseNumber.Name = "CaseNumber";
            this.CaseNumber.Size = new System.Drawing.Size(280, 20);
            this.CaseNumber.TabIndex = 22;
            this.CaseNumber.Text = "";
            // 
            // OfficeName
            // 
            this.OfficeName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.OfficeName.HighlightText = true;
            this.OfficeName.LinkText = "";
            this.OfficeName.Location = new System.Drawing.Point(0, 0);
            this.OfficeName.Name = "OfficeName";
            this.OfficeName.ReadOnly = true;
            this.OfficeName.Size = new System.Drawing.Size(280, 20);
            this.OfficeName.TabIndex = 24;
            // 
            // LeftPanel
            // 
            this.LeftPanel.Controls.Add(this.label1);
            this.LeftPanel.Controls.Add(this.OfficeNameBtn);
            this.LeftPanel.Location = new System.Drawing.Point(0, 5);
            this.LeftPanel.Name = "LeftPanel";
            this.LeftPanel.Size = new System.Drawing.Size(170, 126);
            this.LeftPanel.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(5, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(170, 20);
            this.label1.TabIndex = 23;
            this.label1.Text = "Workers\' Comp Case Number:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OfficeNameBtn
            // 
            this.OfficeNameBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OfficeNameBtn.Location = new System.Drawing.Point(0, 0);
            this.OfficeNameBtn.Name = "OfficeNameBtn";
            this.OfficeNameBtn.Size = new System.Drawing.Size(170, 20);
            this.OfficeNameBtn.TabIndex = 21;
            this.OfficeNameBtn.Text = "Workers\' Comp Office Name...";
            // 
            // CaseWorkersCompDetailGeneral
            // 
            this.Controls.Add(this.MainPanel);
            this.Name = "CaseWorkersCompDetailGeneral";
            this.Size = new System.Drawing.Size(470, 141);
            this.MainPanel.ResumeLayout(false);
            this.RightPanel.ResumeLayout(false);
            this.LeftPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
