namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls
{
    partial class PaymentTransactionPluginGeneral
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        internal System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.Panel EditTransactionItemPanel;
        private System.Windows.Forms.Panel BottomPanel;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox TransactionTypes;
        internal System.Windows.Forms.TextBox TransactionAmount;
        internal System.Windows.Forms.Button PostItemButton;
        internal System.Windows.Forms.Button ClearItemButton;
        internal System.Windows.Forms.Button ShowEditItemButton;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox AdjustmentCodes;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox TransferOptions;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox InsurancePayers;
        internal System.Windows.Forms.TextBox TransactionNotes;
        private System.Windows.Forms.Panel TransactionsGridPanel;
        internal System.Windows.Forms.Label ServiceLineMessageLabel;
        internal System.Windows.Forms.Panel ServiceLineMessagePanel;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox ChangeStatusReasons2;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox ChangeStatusReasons1;
        internal Norvavo.Windows.Forms.DatePicker TransactionDatePicker;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                this.MainToolTip.Dispose();

                if (components != null) {
                    components.Dispose();
                }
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
            this.TransactionsGridPanel = new System.Windows.Forms.Panel();
            this.ServiceLineMessagePanel = new System.Windows.Forms.Panel();
            this.ServiceLineMessageLabel = new System.Windows.Forms.Label();
            this.EditTransactionItemPanel = new System.Windows.Forms.Panel();
            this.ChangeStatusReasons1 = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.ChangeStatusReasons2 = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.TransactionNotes = new System.Windows.Forms.TextBox();
            this.InsurancePayers = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.TransferOptions = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.TransactionAmount = new System.Windows.Forms.TextBox();
            this.AdjustmentCodes = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.TransactionTypes = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.PostItemButton = new System.Windows.Forms.Button();
            this.ClearItemButton = new System.Windows.Forms.Button();
            this.BottomPanel = new System.Windows.Forms.Panel();
            this.ShowEditItemButton = new System.Windows.Forms.Button();
            this.TransactionDatePicker = new Norvavo.Windows.Forms.DatePicker();
            this.mainPanel.SuspendLayout();
            this.ServiceLineMessagePanel.SuspendLayout();
            this.EditTransactionItemPanel.SuspendLayout();
            this.BottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.TransactionsGridPanel);
            this.mainPanel.Controls.Add(this.ServiceLineMessagePanel);
            this.mainPanel.Controls.Add(this.EditTransactionItemPanel);
            this.mainPanel.Controls.Add(this.BottomPanel);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Padding = new System.Windows.Forms.Padding(5, 4, 0, 0);
            this.mainPanel.Size = new System.Drawing.Size(700, 500);
            this.mainPanel.TabIndex = 1;
            // 
            // TransactionsGridPanel
            // 
            this.TransactionsGridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TransactionsGridPanel.Location = new System.Drawing.Point(5, 45);
            this.TransactionsGridPanel.Name = "TransactionsGridPanel";
            this.TransactionsGridPanel.Padding = new System.Windows.Forms.Padding(4, 4, 3, 0);
            this.TransactionsGridPanel.Size = new System.Drawing.Size(695, 369);
            this.TransactionsGridPanel.TabIndex = 1;
            // 
            // ServiceLineMessagePanel
            // 
            this.ServiceLineMessagePanel.Controls.Add(this.ServiceLineMessageLabel);
            this.ServiceLineMessagePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ServiceLineMessagePanel.Location = new System.Drawing.Point(5, 4);
            this.ServiceLineMessagePanel.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.ServiceLineMessagePanel.Name = "ServiceLineMessagePanel";
            this.ServiceLineMessagePanel.Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.ServiceLineMessagePanel.Size = new System.Drawing.Size(695, 41);
            this.ServiceLineMessagePanel.TabIndex = 0;
            this.ServiceLineMessagePanel.Visible = false;
            // 
            // ServiceLineMessageLabel
            // 
            this.ServiceLineMessageLabel.AutoEllipsis = true;
            this.ServiceLineMessageLabel.BackColor = System.Drawing.SystemColors.Info;
            this.ServiceLineMessageLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ServiceLineMessageLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ServiceLineMessageLabel.Location = new System.Drawing.Point(4, 0);
            this.ServiceLineMessageLabel.Name = "ServiceLineMessageLabel";
            this.ServiceLineMessageLabel.Size = new System.Drawing.Size(687, 41);
            this.ServiceLineMessageLabel.TabIndex = 1;
            this.ServiceLineMessageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // EditTransactionItemPanel
            // 
            this.EditTransactionItemPanel.Controls.Add(this.TransactionDatePicker);
            this.EditTransactionItemPanel.Controls.Add(this.ChangeStatusReasons1);
            this.EditTransactionItemPanel.Controls.Add(this.ChangeStatusReasons2);
            this.EditTransactionItemPanel.Controls.Add(this.TransactionNotes);
            this.EditTransactionItemPanel.Controls.Add(this.InsurancePayers);
            this.EditTransactionItemPanel.Controls.Add(this.TransferOptions);
            this.EditTransactionItemPanel.Controls.Add(this.TransactionAmount);
            this.EditTransactionItemPanel.Controls.Add(this.AdjustmentCodes);
            this.EditTransactionItemPanel.Controls.Add(this.TransactionTypes);
            this.EditTransactionItemPanel.Controls.Add(this.PostItemButton);
            this.EditTransactionItemPanel.Controls.Add(this.ClearItemButton);
            this.EditTransactionItemPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.EditTransactionItemPanel.Location = new System.Drawing.Point(5, 414);
            this.EditTransactionItemPanel.Name = "EditTransactionItemPanel";
            this.EditTransactionItemPanel.Size = new System.Drawing.Size(695, 56);
            this.EditTransactionItemPanel.TabIndex = 2;
            this.EditTransactionItemPanel.Visible = false;
            // 
            // ChangeStatusReasons1
            // 
            this.ChangeStatusReasons1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ChangeStatusReasons1.DropDownWidth = 300;
            this.ChangeStatusReasons1.FormattingEnabled = true;
            this.ChangeStatusReasons1.Location = new System.Drawing.Point(5, 30);
            this.ChangeStatusReasons1.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.ChangeStatusReasons1.Name = "ChangeStatusReasons1";
            this.ChangeStatusReasons1.Size = new System.Drawing.Size(442, 21);
            this.ChangeStatusReasons1.TabIndex = 6;
            this.ChangeStatusReasons1.Visible = false;
            // 
            // ChangeStatusReasons2
            // 
            this.ChangeStatusReasons2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChangeStatusReasons2.DropDownWidth = 300;
            this.ChangeStatusReasons2.FormattingEnabled = true;
            this.ChangeStatusReasons2.Location = new System.Drawing.Point(457, 30);
            this.ChangeStatusReasons2.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.ChangeStatusReasons2.Name = "ChangeStatusReasons2";
            this.ChangeStatusReasons2.Size = new System.Drawing.Size(150, 21);
            this.ChangeStatusReasons2.TabIndex = 7;
            this.ChangeStatusReasons2.Visible = false;
            // 
            // TransactionNotes
            // 
            this.TransactionNotes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TransactionNotes.Location = new System.Drawing.Point(5, 30);
            this.TransactionNotes.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.TransactionNotes.MaxLength = 500;
            this.TransactionNotes.Name = "TransactionNotes";
            this.TransactionNotes.Size = new System.Drawing.Size(442, 20);
            this.TransactionNotes.TabIndex = 5;
            // 
            // InsurancePayers
            // 
            this.InsurancePayers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.InsurancePayers.DropDownWidth = 300;
            this.InsurancePayers.FormattingEnabled = true;
            this.InsurancePayers.Location = new System.Drawing.Point(5, 30);
            this.InsurancePayers.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.InsurancePayers.Name = "InsurancePayers";
            this.InsurancePayers.Size = new System.Drawing.Size(442, 21);
            this.InsurancePayers.TabIndex = 4;
            // 
            // TransferOptions
            // 
            this.TransferOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TransferOptions.DropDownWidth = 300;
            this.TransferOptions.FormattingEnabled = true;
            this.TransferOptions.Location = new System.Drawing.Point(5, 30);
            this.TransferOptions.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.TransferOptions.Name = "TransferOptions";
            this.TransferOptions.Size = new System.Drawing.Size(442, 21);
            this.TransferOptions.TabIndex = 3;
            // 
            // TransactionAmount
            // 
            this.TransactionAmount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TransactionAmount.Location = new System.Drawing.Point(457, 5);
            this.TransactionAmount.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.TransactionAmount.MaxLength = 20;
            this.TransactionAmount.Name = "TransactionAmount";
            this.TransactionAmount.Size = new System.Drawing.Size(150, 20);
            this.TransactionAmount.TabIndex = 1;
            // 
            // AdjustmentCodes
            // 
            this.AdjustmentCodes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.AdjustmentCodes.DropDownWidth = 300;
            this.AdjustmentCodes.FormattingEnabled = true;
            this.AdjustmentCodes.Location = new System.Drawing.Point(5, 30);
            this.AdjustmentCodes.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.AdjustmentCodes.Name = "AdjustmentCodes";
            this.AdjustmentCodes.Size = new System.Drawing.Size(442, 21);
            this.AdjustmentCodes.TabIndex = 2;
            // 
            // TransactionTypes
            // 
            this.TransactionTypes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TransactionTypes.DropDownWidth = 300;
            this.TransactionTypes.FormattingEnabled = true;
            this.TransactionTypes.Location = new System.Drawing.Point(5, 5);
            this.TransactionTypes.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.TransactionTypes.Name = "TransactionTypes";
            this.TransactionTypes.Size = new System.Drawing.Size(442, 21);
            this.TransactionTypes.TabIndex = 0;
            // 
            // PostItemButton
            // 
            this.PostItemButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PostItemButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.PostItemButton.Location = new System.Drawing.Point(617, 5);
            this.PostItemButton.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.PostItemButton.Name = "PostItemButton";
            this.PostItemButton.Size = new System.Drawing.Size(74, 21);
            this.PostItemButton.TabIndex = 8;
            this.PostItemButton.Text = "Post";
            this.PostItemButton.UseVisualStyleBackColor = true;
            // 
            // ClearItemButton
            // 
            this.ClearItemButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ClearItemButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ClearItemButton.Location = new System.Drawing.Point(617, 31);
            this.ClearItemButton.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.ClearItemButton.Name = "ClearItemButton";
            this.ClearItemButton.Size = new System.Drawing.Size(74, 21);
            this.ClearItemButton.TabIndex = 9;
            this.ClearItemButton.Text = "Clear";
            this.ClearItemButton.UseVisualStyleBackColor = true;
            // 
            // BottomPanel
            // 
            this.BottomPanel.Controls.Add(this.ShowEditItemButton);
            this.BottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomPanel.Location = new System.Drawing.Point(5, 470);
            this.BottomPanel.Name = "BottomPanel";
            this.BottomPanel.Size = new System.Drawing.Size(695, 30);
            this.BottomPanel.TabIndex = 3;
            // 
            // ShowEditItemButton
            // 
            this.ShowEditItemButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ShowEditItemButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ShowEditItemButton.Location = new System.Drawing.Point(617, 5);
            this.ShowEditItemButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.ShowEditItemButton.Name = "ShowEditItemButton";
            this.ShowEditItemButton.Size = new System.Drawing.Size(74, 21);
            this.ShowEditItemButton.TabIndex = 0;
            this.ShowEditItemButton.Text = BUTTON_TEXT_HIDE_EDIT_ITEM;
            this.ShowEditItemButton.UseVisualStyleBackColor = true;
            this.ShowEditItemButton.Click += new System.EventHandler(this.ShowEditItemButton_Click);
            // 
            // TransactionDatePicker
            // 
            this.TransactionDatePicker.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TransactionDatePicker.Drop = false;
            this.TransactionDatePicker.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.TransactionDatePicker.Location = new System.Drawing.Point(457, 30);
            this.TransactionDatePicker.MaxLength = 32767;
            this.TransactionDatePicker.Name = "TransactionDatePicker";
            this.TransactionDatePicker.NoneAllowed = true;
            this.TransactionDatePicker.ObjectValue = new System.DateTime(2010, 7, 30, 0, 0, 0, 0);
            this.TransactionDatePicker.Size = new System.Drawing.Size(150, 21);
            this.TransactionDatePicker.TabIndex = 0;
            this.TransactionDatePicker.Visible = false;
            // 
            // PaymentTransactionPluginGeneral
            // 
            this.Controls.Add(this.mainPanel);
            this.Name = "PaymentTransactionPluginGeneral";
            this.Size = new System.Drawing.Size(700, 500);
            this.mainPanel.ResumeLayout(false);
            this.ServiceLineMessagePanel.ResumeLayout(false);
            this.EditTransactionItemPanel.ResumeLayout(false);
            this.EditTransactionItemPanel.PerformLayout();
            this.BottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
