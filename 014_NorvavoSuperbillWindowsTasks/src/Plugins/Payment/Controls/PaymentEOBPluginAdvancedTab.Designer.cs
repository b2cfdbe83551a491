namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls
{
    partial class PaymentEOBPluginAdvancedTab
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
            this.gridPanel = new System.Windows.Forms.Panel();
            this.postingPanel = new System.Windows.Forms.Panel();
            this.AdjudicationDatePicker = new Norvavo.Windows.Forms.DatePicker();
            this.AmountTextbox = new System.Windows.Forms.TextBox();
            this.PostButton = new System.Windows.Forms.Button();
            this.ClearButton = new System.Windows.Forms.Button();
            this.CategoryCombobox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.DescriptionAdjustmentCombobox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.TypeCombobox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.topPanel = new System.Windows.Forms.Panel();
            this.PayerCombobox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.ExpectedAllowed = new System.Windows.Forms.Label();
            this.ExpectedReimbursed = new System.Windows.Forms.Label();
            this.ExpectedReimbursedLabel = new System.Windows.Forms.Label();
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.ToggleButton = new System.Windows.Forms.Button();
            this.mainPanel.SuspendLayout();
            this.postingPanel.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mainPanel.Controls.Add(this.gridPanel);
            this.mainPanel.Controls.Add(this.postingPanel);
            this.mainPanel.Controls.Add(this.topPanel);
            this.mainPanel.Controls.Add(this.bottomPanel);
            this.mainPanel.Location = new System.Drawing.Point(5, 5);
            this.mainPanel.Margin = new System.Windows.Forms.Padding(5);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(770, 273);
            this.mainPanel.TabIndex = 4;
            // 
            // gridPanel
            // 
            this.gridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridPanel.Location = new System.Drawing.Point(0, 46);
            this.gridPanel.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.gridPanel.Name = "gridPanel";
            this.gridPanel.Size = new System.Drawing.Size(770, 148);
            this.gridPanel.TabIndex = 1;
            // 
            // postingPanel
            // 
            this.postingPanel.Controls.Add(this.AdjudicationDatePicker);
            this.postingPanel.Controls.Add(this.AmountTextbox);
            this.postingPanel.Controls.Add(this.PostButton);
            this.postingPanel.Controls.Add(this.ClearButton);
            this.postingPanel.Controls.Add(this.CategoryCombobox);
            this.postingPanel.Controls.Add(this.DescriptionAdjustmentCombobox);
            this.postingPanel.Controls.Add(this.TypeCombobox);
            this.postingPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.postingPanel.Location = new System.Drawing.Point(0, 194);
            this.postingPanel.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.postingPanel.Name = "postingPanel";
            this.postingPanel.Size = new System.Drawing.Size(770, 53);
            this.postingPanel.TabIndex = 2;
            this.postingPanel.Visible = false;
            // 
            // AdjudicationDatePicker
            // 
            this.AdjudicationDatePicker.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.AdjudicationDatePicker.Drop = false;
            this.AdjudicationDatePicker.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.AdjudicationDatePicker.Location = new System.Drawing.Point(526, 6);
            this.AdjudicationDatePicker.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.AdjudicationDatePicker.MaxLength = 32767;
            this.AdjudicationDatePicker.Name = "AdjudicationDatePicker";
            this.AdjudicationDatePicker.NoneAllowed = false;
            this.AdjudicationDatePicker.ObjectValue = new System.DateTime(2006, 12, 12, 0, 0, 0, 0);
            this.AdjudicationDatePicker.Size = new System.Drawing.Size(159, 20);
            this.AdjudicationDatePicker.TabIndex = 8;
            this.AdjudicationDatePicker.Visible = false;
            // 
            // AmountTextbox
            // 
            this.AmountTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.AmountTextbox.Location = new System.Drawing.Point(526, 5);
            this.AmountTextbox.Margin = new System.Windows.Forms.Padding(5);
            this.AmountTextbox.Name = "AmountTextbox";
            this.AmountTextbox.Size = new System.Drawing.Size(159, 20);
            this.AmountTextbox.TabIndex = 6;
            // 
            // PostButton
            // 
            this.PostButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PostButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.PostButton.Location = new System.Drawing.Point(695, 5);
            this.PostButton.Margin = new System.Windows.Forms.Padding(5, 5, 0, 5);
            this.PostButton.Name = "PostButton";
            this.PostButton.Size = new System.Drawing.Size(75, 21);
            this.PostButton.TabIndex = 10;
            this.PostButton.Text = "Post";
            this.PostButton.UseVisualStyleBackColor = true;
            // 
            // ClearButton
            // 
            this.ClearButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ClearButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ClearButton.Location = new System.Drawing.Point(695, 31);
            this.ClearButton.Margin = new System.Windows.Forms.Padding(5, 5, 0, 5);
            this.ClearButton.Name = "ClearButton";
            this.ClearButton.Size = new System.Drawing.Size(75, 21);
            this.ClearButton.TabIndex = 11;
            this.ClearButton.Text = "Clear";
            this.ClearButton.UseVisualStyleBackColor = true;
            // 
            // CategoryCombobox
            // 
            this.CategoryCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CategoryCombobox.Location = new System.Drawing.Point(526, 31);
            this.CategoryCombobox.Margin = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.CategoryCombobox.Name = "CategoryCombobox";
            this.CategoryCombobox.Size = new System.Drawing.Size(159, 21);
            this.CategoryCombobox.TabIndex = 3;
            // 
            // DescriptionAdjustmentCombobox
            // 
            this.DescriptionAdjustmentCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DescriptionAdjustmentCombobox.Location = new System.Drawing.Point(0, 31);
            this.DescriptionAdjustmentCombobox.Margin = new System.Windows.Forms.Padding(0, 0, 5, 5);
            this.DescriptionAdjustmentCombobox.Name = "DescriptionAdjustmentCombobox";
            this.DescriptionAdjustmentCombobox.Size = new System.Drawing.Size(516, 21);
            this.DescriptionAdjustmentCombobox.TabIndex = 2;
            // 
            // TypeCombobox
            // 
            this.TypeCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TypeCombobox.Location = new System.Drawing.Point(0, 5);
            this.TypeCombobox.Margin = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.TypeCombobox.Name = "TypeCombobox";
            this.TypeCombobox.Size = new System.Drawing.Size(516, 21);
            this.TypeCombobox.TabIndex = 1;
            // 
            // topPanel
            // 
            this.topPanel.Controls.Add(this.PayerCombobox);
            this.topPanel.Controls.Add(this.label1);
            this.topPanel.Controls.Add(this.label3);
            this.topPanel.Controls.Add(this.ExpectedAllowed);
            this.topPanel.Controls.Add(this.ExpectedReimbursed);
            this.topPanel.Controls.Add(this.ExpectedReimbursedLabel);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(770, 46);
            this.topPanel.TabIndex = 0;
            // 
            // PayerCombobox
            // 
            this.PayerCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PayerCombobox.Location = new System.Drawing.Point(75, 0);
            this.PayerCombobox.Margin = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.PayerCombobox.Name = "PayerCombobox";
            this.PayerCombobox.Size = new System.Drawing.Size(699, 21);
            this.PayerCombobox.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 3);
            this.label1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 13);
            this.label1.TabIndex = 18;
            this.label1.Text = "Payer:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(0, 24);
            this.label3.Margin = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(68, 13);
            this.label3.TabIndex = 20;
            this.label3.Text = "Exp Allowed:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ExpectedAllowed
            // 
            this.ExpectedAllowed.AutoSize = true;
            this.ExpectedAllowed.Location = new System.Drawing.Point(75, 25);
            this.ExpectedAllowed.Margin = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.ExpectedAllowed.Name = "ExpectedAllowed";
            this.ExpectedAllowed.Size = new System.Drawing.Size(0, 13);
            this.ExpectedAllowed.TabIndex = 21;
            this.ExpectedAllowed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ExpectedReimbursed
            // 
            this.ExpectedReimbursed.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ExpectedReimbursed.Location = new System.Drawing.Point(332, 21);
            this.ExpectedReimbursed.Margin = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.ExpectedReimbursed.Name = "ExpectedReimbursed";
            this.ExpectedReimbursed.Size = new System.Drawing.Size(438, 20);
            this.ExpectedReimbursed.TabIndex = 32;
            this.ExpectedReimbursed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ExpectedReimbursedLabel
            // 
            this.ExpectedReimbursedLabel.Location = new System.Drawing.Point(218, 25);
            this.ExpectedReimbursedLabel.Margin = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.ExpectedReimbursedLabel.Name = "ExpectedReimbursedLabel";
            this.ExpectedReimbursedLabel.Size = new System.Drawing.Size(110, 13);
            this.ExpectedReimbursedLabel.TabIndex = 31;
            this.ExpectedReimbursedLabel.Text = "Exp Reimbursement:";
            this.ExpectedReimbursedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.ToggleButton);
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Location = new System.Drawing.Point(0, 247);
            this.bottomPanel.Margin = new System.Windows.Forms.Padding(5);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Size = new System.Drawing.Size(770, 26);
            this.bottomPanel.TabIndex = 3;
            // 
            // ToggleButton
            // 
            this.ToggleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ToggleButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ToggleButton.Location = new System.Drawing.Point(695, 5);
            this.ToggleButton.Margin = new System.Windows.Forms.Padding(0);
            this.ToggleButton.Name = "ToggleButton";
            this.ToggleButton.Size = new System.Drawing.Size(75, 21);
            this.ToggleButton.TabIndex = 0;
            this.ToggleButton.Text = _ToggleMore;
            this.ToggleButton.UseVisualStyleBackColor = true;
            this.ToggleButton.Click += new System.EventHandler(this.ToggleButton_Click);
            // 
            // PaymentEOBPluginAdvancedTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainPanel);
            this.Name = "PaymentEOBPluginAdvancedTab";
            this.Size = new System.Drawing.Size(780, 283);
            this.mainPanel.ResumeLayout(false);
            this.postingPanel.ResumeLayout(false);
            this.postingPanel.PerformLayout();
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel mainPanel;
        internal System.Windows.Forms.Label ExpectedReimbursed;
        private System.Windows.Forms.Label ExpectedReimbursedLabel;
        internal System.Windows.Forms.Label ExpectedAllowed;
        private System.Windows.Forms.Label label3;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox PayerCombobox;
        internal System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel postingPanel;
        private System.Windows.Forms.Panel bottomPanel;
        private System.Windows.Forms.Button ToggleButton;
        private System.Windows.Forms.Panel topPanel;
        internal System.Windows.Forms.Button PostButton;
        internal System.Windows.Forms.Button ClearButton;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox CategoryCombobox;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox DescriptionAdjustmentCombobox;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox TypeCombobox;
        internal System.Windows.Forms.TextBox AmountTextbox;
        internal System.Windows.Forms.Panel gridPanel;
        internal Norvavo.Windows.Forms.DatePicker AdjudicationDatePicker;
    }
}
