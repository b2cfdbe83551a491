namespace Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement.Controls
{
    partial class ActivateDetailGeneral
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.mainPanel = new System.Windows.Forms.Panel();
            this.ActivateTable = new System.Windows.Forms.TableLayoutPanel();
            this.introText = new System.Windows.Forms.Label();
            this._activationTypeDetail = new System.Windows.Forms.Panel();
            this.policyControl = new Norvavo.Superbill.Windows.UI.Controls.PolicyControl();
            this.mainPanel.SuspendLayout();
            this.ActivateTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mainPanel.Controls.Add(this.ActivateTable);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Margin = new System.Windows.Forms.Padding(0);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Padding = new System.Windows.Forms.Padding(5);
            this.mainPanel.Size = new System.Drawing.Size(150, 77);
            this.mainPanel.TabIndex = 2;
            // 
            // ActivateTable
            // 
            this.ActivateTable.AutoSize = true;
            this.ActivateTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ActivateTable.ColumnCount = 1;
            this.ActivateTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ActivateTable.Controls.Add(this.introText, 0, 0);
            this.ActivateTable.Controls.Add(this._activationTypeDetail, 0, 2);
            this.ActivateTable.Controls.Add(this.policyControl, 0, 3);
            this.ActivateTable.Dock = System.Windows.Forms.DockStyle.Top;
            this.ActivateTable.Location = new System.Drawing.Point(5, 5);
            this.ActivateTable.Margin = new System.Windows.Forms.Padding(0);
            this.ActivateTable.Name = "ActivateTable";
            this.ActivateTable.RowCount = 4;
            this.ActivateTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.ActivateTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.ActivateTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.ActivateTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ActivateTable.Size = new System.Drawing.Size(140, 67);
            this.ActivateTable.TabIndex = 0;
            // 
            // introText
            // 
            this.introText.AutoSize = true;
            this.introText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.introText.Location = new System.Drawing.Point(0, 0);
            this.introText.Margin = new System.Windows.Forms.Padding(0);
            this.introText.Name = "introText";
            this.introText.Size = new System.Drawing.Size(140, 13);
            this.introText.TabIndex = 0;
            this.introText.Text = "IntroText";
            // 
            // activationTypeDetail
            // 
            this._activationTypeDetail.AutoSize = true;
            this._activationTypeDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this._activationTypeDetail.Location = new System.Drawing.Point(0, 18);
            this._activationTypeDetail.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this._activationTypeDetail.Name = "_activationTypeDetail";
            this._activationTypeDetail.Size = new System.Drawing.Size(140, 0);
            this._activationTypeDetail.TabIndex = 1;
            this._activationTypeDetail.Visible = false;
            // 
            // policyControl
            // 
            this.policyControl.AutoSize = true;
            this.policyControl.BackColor = System.Drawing.Color.LightYellow;
            this.policyControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.policyControl.Location = new System.Drawing.Point(0, 28);
            this.policyControl.Margin = new System.Windows.Forms.Padding(0);
            this.policyControl.Name = "policyControl";
            this.policyControl.Padding = new System.Windows.Forms.Padding(10);
            this.policyControl.Size = new System.Drawing.Size(140, 39);
            this.policyControl.TabIndex = 2;
            // 
            // ActivateDetailGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.mainPanel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ActivateDetailGeneral";
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.ActivateTable.ResumeLayout(false);
            this.ActivateTable.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Panel mainPanel;
        internal System.Windows.Forms.TableLayoutPanel ActivateTable;
        internal System.Windows.Forms.Label introText;
        internal System.Windows.Forms.Panel _activationTypeDetail;
        internal Norvavo.Superbill.Windows.UI.Controls.PolicyControl policyControl;
    }
}
