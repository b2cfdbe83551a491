namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls
{
    public class PaymentEOBPluginSimpleTab : System.Windows.Forms.UserControl
    {
        public UI.Controls.UnderlinedTooltips SyncTooltip;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.bottomPanel = new System.Windows.Forms.TableLayoutPanel();
            this.lblSecondAdjustment = new System.Windows.Forms.Label();
            this.SecondAdjustmentTextbox = new System.Windows.Forms.TextBox();
            this.CopayTextbox = new System.Windows.Forms.TextBox();
            this.SecondAdjustmentCombobox = new Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.lblCopay = new System.Windows.Forms.Label();
            this.lblPaid = new System.Windows.Forms.Label();
            this.CoinsuranceTextbox = new System.Windows.Forms.TextBox();
            this.PaidTextbox = new System.Windows.Forms.TextBox();
            this.lblCoinsurance = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.DeductibleTextbox = new System.Windows.Forms.TextBox();
            this.StatusCombobox = new Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.lblDeductible = new System.Windows.Forms.Label();
            this.StatusCombobox2 = new Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.lblNote = new System.Windows.Forms.Label();
            this.AllowedTextbox = new System.Windows.Forms.TextBox();
            this.NoteTextbox = new System.Windows.Forms.TextBox();
            this.lblAllowed = new System.Windows.Forms.Label();
            this.DefaultAdjustmentLabel = new System.Windows.Forms.Label();
            this.ContractAdjustmentText = new System.Windows.Forms.TextBox();
            this.ContractAdjustmentCombobox = new Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.topPanel = new System.Windows.Forms.TableLayoutPanel();
            this.PayerCombobox = new Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.lblPayer = new System.Windows.Forms.Label();
            this.lblExpAllowed = new System.Windows.Forms.Label();
            this.ExpectedReimbursed = new System.Windows.Forms.Label();
            this.ExpectedReimbursedLabel = new System.Windows.Forms.Label();
            this.ExpectedAllowed = new System.Windows.Forms.Label();
            this.mainPanel.SuspendLayout();
            this.bottomPanel.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // Initialize bottom panel inner controls
            // 
            this.InitializeBottomPanel();
            // 
            // bottomPanel
            // 
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.bottomPanel.Margin = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.TabIndex = 1;
            this.bottomPanel.ColumnCount = 4;
            this.bottomPanel.AutoSize = true;
            this.bottomPanel.RowCount = 7;
            this.bottomPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            // 
            // mainPanel
            // 
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Controls.Add(this.bottomPanel);
            this.mainPanel.Controls.Add(this.topPanel);
            this.mainPanel.Margin = new System.Windows.Forms.Padding(5);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(770, 350);
            this.mainPanel.TabIndex = 3;
            // 
            // lblSecondAdjustment
            // 
            this.lblSecondAdjustment.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.lblSecondAdjustment.Name = "lblSecondAdjustment";
            this.lblSecondAdjustment.Size = new System.Drawing.Size(68, 13);
            this.lblSecondAdjustment.TabIndex = 3;
            this.lblSecondAdjustment.Text = "Second Adj:";
            this.lblSecondAdjustment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SecondAdjustmentTextbox
            // 
            this.SecondAdjustmentTextbox.Margin = new System.Windows.Forms.Padding(0, 0, 5, 5);
            this.SecondAdjustmentTextbox.MaxLength = 8;
            this.SecondAdjustmentTextbox.Name = "SecondAdjustmentTextbox";
            this.SecondAdjustmentTextbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SecondAdjustmentTextbox.TabIndex = 5;
            // 
            // CopayTextbox
            // 
            this.CopayTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.CopayTextbox.Margin = new System.Windows.Forms.Padding(0, 0, 5, 5);
            this.CopayTextbox.MaxLength = 8;
            this.CopayTextbox.Name = "CopayTextbox";
            this.CopayTextbox.Size = new System.Drawing.Size(489, 20);
            this.CopayTextbox.TabIndex = 10;
            // 
            // SecondAdjustmentCombobox
            // 
            this.SecondAdjustmentCombobox.Name = "SecondAdjustmentCombobox";
            this.SecondAdjustmentCombobox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SecondAdjustmentCombobox.TabIndex = 6;
            // 
            // lblCopay
            // 
            this.lblCopay.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.lblCopay.Name = "lblCopay";
            this.lblCopay.Size = new System.Drawing.Size(40, 13);
            this.lblCopay.TabIndex = 29;
            this.lblCopay.Text = "Copay:";
            this.lblCopay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPaid
            // 
            this.lblPaid.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.lblPaid.Name = "lblPaid";
            this.lblPaid.TabIndex = 6;
            this.lblPaid.Text = "Paid:";
            this.lblPaid.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CoinsuranceTextbox
            // 
            this.CoinsuranceTextbox.Margin = new System.Windows.Forms.Padding(0, 0, 5, 5);
            this.CoinsuranceTextbox.MaxLength = 8;
            this.CoinsuranceTextbox.Name = "CoinsuranceTextbox";
            this.CoinsuranceTextbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CoinsuranceTextbox.TabIndex = 9;
            // 
            // PaidTextbox
            // 
            this.PaidTextbox.Margin = new System.Windows.Forms.Padding(0, 0, 5, 5);
            this.PaidTextbox.MaxLength = 8;
            this.PaidTextbox.Name = "PaidTextbox";
            this.PaidTextbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PaidTextbox.TabIndex = 7;
            // 
            // lblCoinsurance
            // 
            this.lblCoinsurance.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.lblCoinsurance.Name = "lblCoinsurance";
            this.lblCoinsurance.Size = new System.Drawing.Size(78, 13);
            this.lblCoinsurance.TabIndex = 27;
            this.lblCoinsurance.Text = "Coinsurance:";
            this.lblCoinsurance.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblStatus
            // 
            this.lblStatus.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblStatus.TabIndex = 12;
            this.lblStatus.Text = "Status:";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DeductibleTextbox
            // 
            this.DeductibleTextbox.Margin = new System.Windows.Forms.Padding(0, 0, 5, 5);
            this.DeductibleTextbox.MaxLength = 8;
            this.DeductibleTextbox.Name = "DeductibleTextbox";
            this.DeductibleTextbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DeductibleTextbox.TabIndex = 8;
            // 
            // StatusCombobox
            // 
            this.StatusCombobox.DropDownWidth = 150;
            this.StatusCombobox.Margin = new System.Windows.Forms.Padding(0, 0, 5, 5);
            this.StatusCombobox.Name = "StatusCombobox";
            this.StatusCombobox.Size = new System.Drawing.Size(137, 21);
            this.StatusCombobox.TabIndex = 11;
            // 
            // lblDeductible
            // 
            this.lblDeductible.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.lblDeductible.Name = "lblDeductible";
            this.lblDeductible.TabIndex = 25;
            this.lblDeductible.Text = "Deductible:";
            this.lblDeductible.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // StatusCombobox2
            // 
            this.StatusCombobox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.StatusCombobox2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.StatusCombobox2.Name = "StatusCombobox2";
            this.StatusCombobox2.Size = new System.Drawing.Size(552, 21);
            this.StatusCombobox2.TabIndex = 12;
            // 
            // lblNote
            // 
            this.lblNote.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new System.Drawing.Size(33, 13);
            this.lblNote.TabIndex = 15;
            this.lblNote.Text = "Note:";
            this.lblNote.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // AllowedTextbox
            // 
            this.AllowedTextbox.Margin = new System.Windows.Forms.Padding(0, 0, 5, 5);
            this.AllowedTextbox.MaxLength = 8;
            this.AllowedTextbox.Name = "AllowedTextbox";
            this.AllowedTextbox.TabIndex = 1;
            this.AllowedTextbox.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // NoteTextbox
            // 
            this.NoteTextbox.Margin = new System.Windows.Forms.Padding(0, 0, 5, 5);
            this.NoteTextbox.MaxLength = 250;
            this.NoteTextbox.Name = "NoteTextbox";
            this.NoteTextbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NoteTextbox.TabIndex = 13;
            // 
            // lblAllowed
            // 
            this.lblAllowed.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.lblAllowed.Name = "lblAllowed";
            this.lblAllowed.TabIndex = 22;
            this.lblAllowed.Text = "Allowed:";
            this.lblAllowed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DefaultAdjustmentLabel
            // 
            this.DefaultAdjustmentLabel.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.DefaultAdjustmentLabel.Name = "DefaultAdjustmentLabel";
            this.DefaultAdjustmentLabel.TabIndex = 0;
            this.DefaultAdjustmentLabel.Text = "Contract Adj:";
            this.DefaultAdjustmentLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ContractAdjustmentText
            // 
            this.ContractAdjustmentText.Margin = new System.Windows.Forms.Padding(0, 0, 5, 5);
            this.ContractAdjustmentText.MaxLength = 8;
            this.ContractAdjustmentText.Name = "ContractAdjustmentText";
            this.ContractAdjustmentText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ContractAdjustmentText.TabIndex = 3;
            // 
            // ContractAdjustmentCombobox
            // 
            this.ContractAdjustmentCombobox.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.ContractAdjustmentCombobox.Name = "ContractAdjustmentCombobox";
            this.ContractAdjustmentCombobox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ContractAdjustmentCombobox.TabIndex = 4;
            // 
            // topPanel
            // 
            this.topPanel.RowCount = 2;
            this.topPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.topPanel.Controls.Add(this.lblPayer, 0, 0);
            this.topPanel.Controls.Add(this.PayerCombobox, 1, 0);
            this.topPanel.SetColumnSpan(this.PayerCombobox, 3);
            this.topPanel.Controls.Add(this.lblExpAllowed, 0, 1);
            this.topPanel.Controls.Add(this.ExpectedAllowed, 1, 1);
            this.topPanel.Controls.Add(this.ExpectedReimbursed, 2, 1);
            this.topPanel.Controls.Add(this.ExpectedReimbursedLabel, 3, 1);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(770, 46);
            this.topPanel.TabIndex = 0;
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            // 
            // PayerCombobox
            // 
            this.PayerCombobox.Margin = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.PayerCombobox.Name = "PayerCombobox";
            this.PayerCombobox.TabIndex = 0;
            this.PayerCombobox.AutoSize = true;
            this.PayerCombobox.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // lblPayer
            // 
            this.lblPayer.Margin = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.lblPayer.Name = "lblPayer";
            this.lblPayer.Size = new System.Drawing.Size(37, 13);
            this.lblPayer.TabIndex = 18;
            this.lblPayer.Text = "Payer:";
            this.lblPayer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblExpAllowed
            // 
            this.lblExpAllowed.Margin = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.lblExpAllowed.Name = "lblExpAllowed";
            this.lblExpAllowed.Size = new System.Drawing.Size(76, 13);
            this.lblExpAllowed.TabIndex = 20;
            this.lblExpAllowed.Text = "Exp Allowed:";
            this.lblExpAllowed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ExpectedReimbursed
            // 
            this.ExpectedReimbursed.Margin = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.ExpectedReimbursed.Name = "ExpectedReimbursed";
            this.ExpectedReimbursed.Size = new System.Drawing.Size(438, 20);
            this.ExpectedReimbursed.TabIndex = 32;
            this.ExpectedReimbursed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ExpectedReimbursedLabel
            // 
            this.ExpectedReimbursedLabel.Margin = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.ExpectedReimbursedLabel.Name = "ExpectedReimbursedLabel";
            this.ExpectedReimbursedLabel.Size = new System.Drawing.Size(110, 13);
            this.ExpectedReimbursedLabel.TabIndex = 31;
            this.ExpectedReimbursedLabel.Text = "Exp Reimbursement:";
            this.ExpectedReimbursedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ExpectedAllowed
            // 
            this.ExpectedAllowed.AutoSize = true;
            this.ExpectedAllowed.Margin = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.ExpectedAllowed.Name = "ExpectedAllowed";
            this.ExpectedAllowed.Size = new System.Drawing.Size(0, 13);
            this.ExpectedAllowed.TabIndex = 21;
            this.ExpectedAllowed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PaymentEOBPluginSimpleTab
            // 
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Padding = new System.Windows.Forms.Padding(5);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainPanel);
            this.Name = "PaymentEOBPluginSimpleTab";
            this.Size = new System.Drawing.Size(780, 230);
            this.mainPanel.ResumeLayout(false);
            this.bottomPanel.ResumeLayout(false);
            this.bottomPanel.PerformLayout();
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        public object DataSource { get; set; }

        public PaymentEOBPluginSimpleTab()
        {
            this.InitializeComponent();
            //   are "contracts and fees enhancements" enabled?
            if (Controllers.CustomerSettingsController.AreContractsFeesEnhancementsEnabled)
            {
                //  hide the "reimbursement" internal option...
                this.ExpectedReimbursedLabel.Visible = false;
                this.ExpectedReimbursed.Visible = false;
                //   make the "ExpectedAllowed" align to the left...
                this.ExpectedAllowed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                //   attach the "validate_allowedValue_Changed" event handler to the "AllowedTextbox" textbox.
                this.AllowedTextbox.TextChanged += this.validate_allowedValue_Changed;
                //   create the tooltip item...
                this.createsTooltipItem();
            }
        }

        protected void validate_allowedValue_Changed(object obj, System.EventArgs e)
        {
            //   "expected allowed" equals "allowed textbox"?
            if (this.ExpectedAllowed.Text == this.AllowedTextbox.Text || this.ExpectedAllowed.Text == "-")
            {
                this.ExpectedAllowed.ForeColor = System.Drawing.Color.Black;
            }
            else
            {
                //   show "expected allowed" in red.
                this.ExpectedAllowed.ForeColor = System.Drawing.Color.Red;
            }
            this.SyncTooltip.Location = new System.Drawing.Point(this.ExpectedAllowed.Location.X + this.ExpectedAllowed.Width, this.ExpectedAllowed.Location.Y);
        }

        public void createsTooltipItem()
        {
            //   create a tooltip item...
            this.SyncTooltip = new Norvavo.Superbill.Windows.UI.Controls.UnderlinedTooltips() 
            {
                PipedText = "|(What is this?)|",
                AlternativeTitle = "Expected Allowed ",
                TooltipText = new string[]{"This is the allowed amount per your contract with the insurance company. \r\n\r\nTo populate this value, set up a Contract Rate in Contracts and Fees for this payer with the corresponding procedure codes and allowed amounts.\r\n\r\nPlease note: The expected allowed amount may differ when posting secondary or tertiary insurance payments."}
            };
            this.SyncTooltip.Location = new System.Drawing.Point(this.ExpectedAllowed.Location.X + this.ExpectedAllowed.Width, this.ExpectedAllowed.Location.Y);
            this.SyncTooltip.Visible = true;
            this.SyncTooltip.TooltipControls[0].Text = "Expected Allowed";
            this.topPanel.Controls.Add(this.SyncTooltip);
            this.SyncTooltip.Show();
        }

        private void InitializeBottomPanel()
        {
            //  inner columns dimensions.
            this.bottomPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.bottomPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
            this.bottomPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.bottomPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            
            //  insertion row to bottom panel.
            int ROW = 0;
            this.bottomPanel.Controls.Add(this.lblAllowed, 0, ROW);
            this.bottomPanel.Controls.Add(this.AllowedTextbox, 1, ROW);

            ROW++;
            //  insertion row to bottom panel.
            this.bottomPanel.Controls.Add(this.DefaultAdjustmentLabel, 0, ROW);
            this.bottomPanel.Controls.Add(this.ContractAdjustmentText, 1, ROW);
            this.bottomPanel.Controls.Add(this.ContractAdjustmentCombobox, 2, ROW);
            this.bottomPanel.SetColumnSpan(this.ContractAdjustmentCombobox, 2);

            ROW++;
            //  insertion row to bottom panel.
            this.bottomPanel.Controls.Add(this.lblSecondAdjustment, 0, ROW);
            this.bottomPanel.Controls.Add(this.SecondAdjustmentTextbox, 1, ROW);
            this.bottomPanel.Controls.Add(this.SecondAdjustmentCombobox, 2, ROW);
            this.bottomPanel.SetColumnSpan(this.SecondAdjustmentCombobox, 2);

            ROW++;
            //  insertion row to bottom panel.
            this.bottomPanel.Controls.Add(this.lblPaid, 0, ROW);
            this.bottomPanel.Controls.Add(this.PaidTextbox, 1, ROW);
            this.bottomPanel.Controls.Add(this.lblDeductible, 2, ROW);
            this.bottomPanel.Controls.Add(this.DeductibleTextbox, 3, ROW);

            ROW++;
            //  insertion row to bottom panel.
            this.bottomPanel.Controls.Add(this.lblCoinsurance, 0, ROW);
            this.bottomPanel.Controls.Add(this.CoinsuranceTextbox, 1, ROW);
            this.bottomPanel.Controls.Add(this.lblCopay, 2, ROW);
            this.bottomPanel.Controls.Add(this.CopayTextbox, 3, ROW);

            ROW++;
            //  insertion row to bottom panel.
            this.bottomPanel.Controls.Add(this.lblStatus, 0, ROW);
            this.bottomPanel.Controls.Add(this.StatusCombobox, 1, ROW);
            this.bottomPanel.Controls.Add(this.StatusCombobox2, 2, ROW);
            this.bottomPanel.SetColumnSpan(this.StatusCombobox2, 2);

            ROW++;
            //  insertion row to bottom panel.
            this.bottomPanel.Controls.Add(this.lblNote, 0, ROW);
            this.bottomPanel.Controls.Add(this.NoteTextbox, 1, ROW);
            this.bottomPanel.SetColumnSpan(this.NoteTextbox, 3);
        }

        private System.Windows.Forms.Panel mainPanel;
        internal UI.Controls.AutoCompleteComboBox ContractAdjustmentCombobox;
        internal System.Windows.Forms.TextBox ContractAdjustmentText;
        internal System.Windows.Forms.Label DefaultAdjustmentLabel;
        internal System.Windows.Forms.TextBox NoteTextbox;
        internal System.Windows.Forms.Label lblNote;
        internal UI.Controls.AutoCompleteComboBox StatusCombobox2;
        internal UI.Controls.AutoCompleteComboBox StatusCombobox;
        private System.Windows.Forms.Label lblStatus;
        internal System.Windows.Forms.TextBox PaidTextbox;
        private System.Windows.Forms.Label lblPaid;
        internal UI.Controls.AutoCompleteComboBox SecondAdjustmentCombobox;
        internal System.Windows.Forms.TextBox SecondAdjustmentTextbox;
        private System.Windows.Forms.Label lblSecondAdjustment;
        internal System.Windows.Forms.TextBox AllowedTextbox;
        internal System.Windows.Forms.Label lblAllowed;
        internal System.Windows.Forms.TextBox DeductibleTextbox;
        private System.Windows.Forms.Label lblDeductible;
        internal System.Windows.Forms.TextBox CopayTextbox;
        private System.Windows.Forms.Label lblCopay;
        internal System.Windows.Forms.TextBox CoinsuranceTextbox;
        private System.Windows.Forms.Label lblCoinsurance;
        private System.Windows.Forms.TableLayoutPanel bottomPanel;
        private System.Windows.Forms.TableLayoutPanel topPanel;
        internal UI.Controls.AutoCompleteComboBox PayerCombobox;
        internal System.Windows.Forms.Label lblPayer;
        private System.Windows.Forms.Label lblExpAllowed;
        internal System.Windows.Forms.Label ExpectedReimbursed;
        private System.Windows.Forms.Label ExpectedReimbursedLabel;
        internal System.Windows.Forms.Label ExpectedAllowed;
    }
}
