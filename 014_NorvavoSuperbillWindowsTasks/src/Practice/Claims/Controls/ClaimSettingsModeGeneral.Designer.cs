namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    using System.Windows.Forms;
    using System.Drawing;

    partial class ClaimSettingsModeGeneral : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private Label ClaimSettingLabel;
        private Panel LeftPanel;
        internal ComboBox ClaimSettingEdit;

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

        private void InitializeComponent()
        {
            ClaimSettingLabel = new Label();
            ClaimSettingEdit = new ComboBox();
            LeftPanel = new Panel();
            LeftPanel.SuspendLayout();
            SuspendLayout();
            // 
            // ClaimSettingLabel
            // 
            ClaimSettingLabel.AutoSize = true;
            ClaimSettingLabel.Location = new Point(3, 6);
            ClaimSettingLabel.Name = "ClaimSettingLabel";
            ClaimSettingLabel.Size = new Size(106, 13);
            ClaimSettingLabel.TabIndex = 0;
            ClaimSettingLabel.Text = "Claim Settings Mode:";
            // 
            // ClaimSettingEdit
            // 
            ClaimSettingEdit.Anchor = (AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right));
            ClaimSettingEdit.DropDownStyle = ComboBoxStyle.DropDownList;
            ClaimSettingEdit.FormattingEnabled = true;
            ClaimSettingEdit.Location = new Point(115, 3);
            ClaimSettingEdit.Name = "ClaimSettingEdit";
            ClaimSettingEdit.Size = new Size(156, 21);
            ClaimSettingEdit.TabIndex = 1;
            // 
            // LeftPanel
            // 
            LeftPanel.Controls.Add(ClaimSettingEdit);
            LeftPanel.Controls.Add(ClaimSettingLabel);
            LeftPanel.Location = new Point(0, 3);
            LeftPanel.Name = "LeftPanel";
            LeftPanel.Size = new Size(274, 76);
            LeftPanel.TabIndex = 2;
            // 
            // ClaimSettingsModeGeneral
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(LeftPanel);
            Name = "ClaimSettingsModeGeneral";
            Size = new Size(530, 440);
            Resize += ClaimSettingsModeGeneral_Resize;
            LeftPanel.ResumeLayout(false);
            LeftPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
