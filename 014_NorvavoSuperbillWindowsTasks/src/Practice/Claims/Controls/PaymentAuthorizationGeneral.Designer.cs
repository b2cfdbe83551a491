namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls {
    partial class PaymentAuthorizationGeneral {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.TablePanel = new System.Windows.Forms.TableLayoutPanel();
            this.ValidationMessage = new Norvavo.Superbill.Windows.UI.Controls.MessagePanel();
            this.AVSSeparator = new Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription();
            this.TransactionInformationSeparator = new Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription();
            this.AmountLabel = new System.Windows.Forms.Label();
            this.AccountLabel = new System.Windows.Forms.Label();
            this.RoutingNumberLabel = new System.Windows.Forms.Label();
            this.AccountTypeLabel = new System.Windows.Forms.Label();
            this.AccountHolderFirstNameLabel = new System.Windows.Forms.Label();
            this.AccountHolderLastNameLabel = new System.Windows.Forms.Label();
            this.CheckNumberLabel = new System.Windows.Forms.Label();
            this.AccountNumberEdit = new DevExpress.XtraEditors.TextEdit();
            this.RoutingNumberEdit = new DevExpress.XtraEditors.TextEdit();
            this.AccountTypeEdit = new DevExpress.XtraEditors.LookUpEdit();
            this.AccountHolderFirstNameEdit = new DevExpress.XtraEditors.TextEdit();
            this.AccountHolderLastNameEdit = new DevExpress.XtraEditors.TextEdit();
            this.CheckNumberEdit = new DevExpress.XtraEditors.TextEdit();
            this.AmountEdit = new DevExpress.XtraEditors.CalcEdit();
            this.CardholderNameLabel = new System.Windows.Forms.Label();
            this.CreditCardNumberLabel = new System.Windows.Forms.Label();
            this.ExpirationDateLabel = new System.Windows.Forms.Label();
            this.CardSecurityCodeLabel = new System.Windows.Forms.Label();
            this.CommentLabel = new System.Windows.Forms.Label();
            this.CardholderBillingStreetAddressLabel = new System.Windows.Forms.Label();
            this.CardholderBillingZipCodeLabel = new System.Windows.Forms.Label();
            this.RequiredFieldLabel = new System.Windows.Forms.Label();
            this.CardholderNameEdit = new DevExpress.XtraEditors.TextEdit();
            this.CreditCardNumberEdit = new DevExpress.XtraEditors.TextEdit();
            this.ExpirationMonthEdit = new DevExpress.XtraEditors.LookUpEdit();
            this.CardSecurityCodeEdit = new DevExpress.XtraEditors.TextEdit();
            this.CommentEdit = new DevExpress.XtraEditors.TextEdit();
            this.CardholderBillingStreetEdit = new DevExpress.XtraEditors.TextEdit();
            this.CardholderBillingZipEdit = new DevExpress.XtraEditors.TextEdit();
            this.ExpirationYearEdit = new DevExpress.XtraEditors.LookUpEdit();
            this.SwipeCardRadio = new System.Windows.Forms.RadioButton();
            this.EnterInfoRadio = new System.Windows.Forms.RadioButton();
            this.IntroLabel = new System.Windows.Forms.Label();
            this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.TablePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AccountNumberEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RoutingNumberEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AccountTypeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AccountHolderFirstNameEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AccountHolderLastNameEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CheckNumberEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AmountEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CardholderNameEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CreditCardNumberEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExpirationMonthEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CardSecurityCodeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CommentEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CardholderBillingStreetEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CardholderBillingZipEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExpirationYearEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // TablePanel
            // 
            this.TablePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TablePanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.TablePanel.ColumnCount = 3;
            this.TablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 186F));
            this.TablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 65F));
            this.TablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TablePanel.Controls.Add(this.ValidationMessage, 0, 0);
            this.TablePanel.Controls.Add(this.AVSSeparator, 0, 18);
            this.TablePanel.Controls.Add(this.TransactionInformationSeparator, 0, 12);
            this.TablePanel.Controls.Add(this.AmountLabel, 0, 2);
            this.TablePanel.Controls.Add(this.AccountLabel, 0, 5);
            this.TablePanel.Controls.Add(this.RoutingNumberLabel, 0, 6);
            this.TablePanel.Controls.Add(this.AccountTypeLabel, 0, 7);
            this.TablePanel.Controls.Add(this.AccountHolderFirstNameLabel, 0, 8);
            this.TablePanel.Controls.Add(this.AccountHolderLastNameLabel, 0, 9);
            this.TablePanel.Controls.Add(this.CheckNumberLabel, 0, 10);
            this.TablePanel.Controls.Add(this.AccountNumberEdit, 1, 5);
            this.TablePanel.Controls.Add(this.RoutingNumberEdit, 1, 6);
            this.TablePanel.Controls.Add(this.AccountTypeEdit, 1, 7);
            this.TablePanel.Controls.Add(this.AccountHolderFirstNameEdit, 1, 8);
            this.TablePanel.Controls.Add(this.AccountHolderLastNameEdit, 1, 9);
            this.TablePanel.Controls.Add(this.CheckNumberEdit, 1, 10);
            this.TablePanel.Controls.Add(this.AmountEdit, 1, 2);
            this.TablePanel.Controls.Add(this.CardholderNameLabel, 0, 13);
            this.TablePanel.Controls.Add(this.CreditCardNumberLabel, 0, 14);
            this.TablePanel.Controls.Add(this.ExpirationDateLabel, 0, 15);
            this.TablePanel.Controls.Add(this.CardSecurityCodeLabel, 0, 16);
            this.TablePanel.Controls.Add(this.CommentLabel, 0, 17);
            this.TablePanel.Controls.Add(this.CardholderBillingStreetAddressLabel, 0, 19);
            this.TablePanel.Controls.Add(this.CardholderBillingZipCodeLabel, 0, 20);
            this.TablePanel.Controls.Add(this.RequiredFieldLabel, 0, 21);
            this.TablePanel.Controls.Add(this.CardholderNameEdit, 1, 13);
            this.TablePanel.Controls.Add(this.CreditCardNumberEdit, 1, 14);
            this.TablePanel.Controls.Add(this.ExpirationMonthEdit, 1, 15);
            this.TablePanel.Controls.Add(this.CardSecurityCodeEdit, 1, 16);
            this.TablePanel.Controls.Add(this.CommentEdit, 1, 17);
            this.TablePanel.Controls.Add(this.CardholderBillingStreetEdit, 1, 19);
            this.TablePanel.Controls.Add(this.CardholderBillingZipEdit, 1, 20);
            this.TablePanel.Controls.Add(this.ExpirationYearEdit, 2, 15);
            this.TablePanel.Controls.Add(this.SwipeCardRadio, 1, 3);
            this.TablePanel.Controls.Add(this.EnterInfoRadio, 1, 4);
            this.TablePanel.Controls.Add(this.IntroLabel, 0, 1);
            this.TablePanel.Location = new System.Drawing.Point(0, 0);
            this.TablePanel.Name = "TablePanel";
            this.TablePanel.RowCount = 23;
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TablePanel.Size = new System.Drawing.Size(674, 618);
            this.TablePanel.TabIndex = 0;
            // 
            // ValidationMessage
            // 
            this.ValidationMessage.AlertMode = false;
            this.TablePanel.SetColumnSpan(this.ValidationMessage, 3);
            this.ValidationMessage.Dock = System.Windows.Forms.DockStyle.Top;
            this.ValidationMessage.Location = new System.Drawing.Point(3, 3);
            this.ValidationMessage.Message = "";
            this.ValidationMessage.MessageTextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ValidationMessage.Name = "ValidationMessage";
            this.ValidationMessage.Padding = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.ValidationMessage.Size = new System.Drawing.Size(668, 10);
            this.ValidationMessage.TabIndex = 41;
            this.ValidationMessage.Visible = false;
            // 
            // AVSSeparator
            // 
            this.TablePanel.SetColumnSpan(this.AVSSeparator, 3);
            this.AVSSeparator.DescriptionMargin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.AVSSeparator.DescriptionText = "Address Verification System Information";
            this.AVSSeparator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AVSSeparator.FlushLeft = true;
            this.AVSSeparator.Location = new System.Drawing.Point(1, 413);
            this.AVSSeparator.Margin = new System.Windows.Forms.Padding(1, 3, 1, 3);
            this.AVSSeparator.Name = "AVSSeparator";
            this.AVSSeparator.Size = new System.Drawing.Size(672, 16);
            this.AVSSeparator.TabIndex = 29;
            this.AVSSeparator.TabStop = false;
            // 
            // TransactionInformationSeparator
            // 
            this.TablePanel.SetColumnSpan(this.TransactionInformationSeparator, 3);
            this.TransactionInformationSeparator.DescriptionMargin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.TransactionInformationSeparator.DescriptionText = "Transaction Information";
            this.TransactionInformationSeparator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TransactionInformationSeparator.FlushLeft = true;
            this.TransactionInformationSeparator.Location = new System.Drawing.Point(1, 265);
            this.TransactionInformationSeparator.Margin = new System.Windows.Forms.Padding(1, 3, 1, 3);
            this.TransactionInformationSeparator.Name = "TransactionInformationSeparator";
            this.TransactionInformationSeparator.Size = new System.Drawing.Size(672, 16);
            this.TransactionInformationSeparator.TabIndex = 17;
            this.TransactionInformationSeparator.TabStop = false;
            // 
            // AmountLabel
            // 
            this.AmountLabel.AutoSize = true;
            this.AmountLabel.Location = new System.Drawing.Point(5, 35);
            this.AmountLabel.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.AmountLabel.Name = "AmountLabel";
            this.AmountLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.AmountLabel.Size = new System.Drawing.Size(53, 19);
            this.AmountLabel.TabIndex = 1;
            this.AmountLabel.Text = "Amount: *";
            // 
            // AccountLabel
            // 
            this.AccountLabel.AutoSize = true;
            this.AccountLabel.Location = new System.Drawing.Point(5, 111);
            this.AccountLabel.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.AccountLabel.Name = "AccountLabel";
            this.AccountLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.AccountLabel.Size = new System.Drawing.Size(97, 19);
            this.AccountLabel.TabIndex = 5;
            this.AccountLabel.Text = "Account Number: *";
            // 
            // RoutingNumberLabel
            // 
            this.RoutingNumberLabel.AutoSize = true;
            this.RoutingNumberLabel.Location = new System.Drawing.Point(5, 136);
            this.RoutingNumberLabel.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.RoutingNumberLabel.Name = "RoutingNumberLabel";
            this.RoutingNumberLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.RoutingNumberLabel.Size = new System.Drawing.Size(94, 19);
            this.RoutingNumberLabel.TabIndex = 7;
            this.RoutingNumberLabel.Text = "Routing Number: *";
            // 
            // AccountTypeLabel
            // 
            this.AccountTypeLabel.AutoSize = true;
            this.AccountTypeLabel.Location = new System.Drawing.Point(5, 161);
            this.AccountTypeLabel.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.AccountTypeLabel.Name = "AccountTypeLabel";
            this.AccountTypeLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.AccountTypeLabel.Size = new System.Drawing.Size(84, 19);
            this.AccountTypeLabel.TabIndex = 9;
            this.AccountTypeLabel.Text = "Account Type: *";
            // 
            // AccountHolderFirstNameLabel
            // 
            this.AccountHolderFirstNameLabel.AutoSize = true;
            this.AccountHolderFirstNameLabel.Location = new System.Drawing.Point(5, 187);
            this.AccountHolderFirstNameLabel.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.AccountHolderFirstNameLabel.Name = "AccountHolderFirstNameLabel";
            this.AccountHolderFirstNameLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.AccountHolderFirstNameLabel.Size = new System.Drawing.Size(144, 19);
            this.AccountHolderFirstNameLabel.TabIndex = 11;
            this.AccountHolderFirstNameLabel.Text = "Account Holder First Name: *";
            // 
            // AccountHolderLastNameLabel
            // 
            this.AccountHolderLastNameLabel.AutoSize = true;
            this.AccountHolderLastNameLabel.Location = new System.Drawing.Point(5, 212);
            this.AccountHolderLastNameLabel.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.AccountHolderLastNameLabel.Name = "AccountHolderLastNameLabel";
            this.AccountHolderLastNameLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.AccountHolderLastNameLabel.Size = new System.Drawing.Size(145, 19);
            this.AccountHolderLastNameLabel.TabIndex = 13;
            this.AccountHolderLastNameLabel.Text = "Account Holder Last Name: *";
            // 
            // CheckNumberLabel
            // 
            this.CheckNumberLabel.AutoSize = true;
            this.CheckNumberLabel.Location = new System.Drawing.Point(5, 237);
            this.CheckNumberLabel.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.CheckNumberLabel.Name = "CheckNumberLabel";
            this.CheckNumberLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.CheckNumberLabel.Size = new System.Drawing.Size(81, 19);
            this.CheckNumberLabel.TabIndex = 15;
            this.CheckNumberLabel.Text = "Check Number:";
            // 
            // AccountNumberEdit
            // 
            this.TablePanel.SetColumnSpan(this.AccountNumberEdit, 2);
            this.AccountNumberEdit.EnterMoveNextControl = true;
            this.AccountNumberEdit.Location = new System.Drawing.Point(189, 113);
            this.AccountNumberEdit.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.AccountNumberEdit.Name = "AccountNumberEdit";
            this.AccountNumberEdit.Properties.Mask.EditMask = "\\d{1,30}";
            this.AccountNumberEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.AccountNumberEdit.Properties.Mask.ShowPlaceHolders = false;
            this.AccountNumberEdit.Properties.MaxLength = 30;
            this.AccountNumberEdit.Size = new System.Drawing.Size(366, 20);
            this.AccountNumberEdit.TabIndex = 6;
            this.AccountNumberEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.AccountNumberEdit_KeyPress);
            // 
            // RoutingNumberEdit
            // 
            this.TablePanel.SetColumnSpan(this.RoutingNumberEdit, 2);
            this.RoutingNumberEdit.EnterMoveNextControl = true;
            this.RoutingNumberEdit.Location = new System.Drawing.Point(189, 138);
            this.RoutingNumberEdit.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.RoutingNumberEdit.Name = "RoutingNumberEdit";
            this.RoutingNumberEdit.Properties.Mask.EditMask = "\\d{1,9}";
            this.RoutingNumberEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.RoutingNumberEdit.Properties.MaxLength = 9;
            this.RoutingNumberEdit.Size = new System.Drawing.Size(366, 20);
            this.RoutingNumberEdit.TabIndex = 8;
            // 
            // AccountTypeEdit
            // 
            this.TablePanel.SetColumnSpan(this.AccountTypeEdit, 2);
            this.AccountTypeEdit.EnterMoveNextControl = true;
            this.AccountTypeEdit.Location = new System.Drawing.Point(189, 164);
            this.AccountTypeEdit.Name = "AccountTypeEdit";
            this.AccountTypeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.AccountTypeEdit.Properties.NullText = "";
            this.AccountTypeEdit.Properties.ShowFooter = false;
            this.AccountTypeEdit.Properties.ShowHeader = false;
            this.AccountTypeEdit.Size = new System.Drawing.Size(166, 20);
            this.AccountTypeEdit.TabIndex = 10;
            // 
            // AccountHolderFirstNameEdit
            // 
            this.TablePanel.SetColumnSpan(this.AccountHolderFirstNameEdit, 2);
            this.AccountHolderFirstNameEdit.EnterMoveNextControl = true;
            this.AccountHolderFirstNameEdit.Location = new System.Drawing.Point(189, 189);
            this.AccountHolderFirstNameEdit.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.AccountHolderFirstNameEdit.Name = "AccountHolderFirstNameEdit";
            this.AccountHolderFirstNameEdit.Properties.MaxLength = 25;
            this.AccountHolderFirstNameEdit.Size = new System.Drawing.Size(366, 20);
            this.AccountHolderFirstNameEdit.TabIndex = 12;
            // 
            // AccountHolderLastNameEdit
            // 
            this.TablePanel.SetColumnSpan(this.AccountHolderLastNameEdit, 2);
            this.AccountHolderLastNameEdit.EnterMoveNextControl = true;
            this.AccountHolderLastNameEdit.Location = new System.Drawing.Point(189, 214);
            this.AccountHolderLastNameEdit.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.AccountHolderLastNameEdit.Name = "AccountHolderLastNameEdit";
            this.AccountHolderLastNameEdit.Properties.MaxLength = 25;
            this.AccountHolderLastNameEdit.Size = new System.Drawing.Size(366, 20);
            this.AccountHolderLastNameEdit.TabIndex = 14;
            // 
            // CheckNumberEdit
            // 
            this.TablePanel.SetColumnSpan(this.CheckNumberEdit, 2);
            this.CheckNumberEdit.EnterMoveNextControl = true;
            this.CheckNumberEdit.Location = new System.Drawing.Point(189, 239);
            this.CheckNumberEdit.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.CheckNumberEdit.Name = "CheckNumberEdit";
            this.CheckNumberEdit.Properties.MaxLength = 50;
            this.CheckNumberEdit.Size = new System.Drawing.Size(366, 20);
            this.CheckNumberEdit.TabIndex = 16;
            // 
            // AmountEdit
            // 
            this.TablePanel.SetColumnSpan(this.AmountEdit, 2);
            this.AmountEdit.EnterMoveNextControl = true;
            this.AmountEdit.Location = new System.Drawing.Point(189, 37);
            this.AmountEdit.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.AmountEdit.Name = "AmountEdit";
            this.AmountEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.AmountEdit.Properties.EditFormat.FormatString = "c2";
            this.AmountEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.AmountEdit.Properties.Mask.EditMask = "c2";
            this.AmountEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.AmountEdit.Size = new System.Drawing.Size(166, 20);
            this.AmountEdit.TabIndex = 2;
            // 
            // CardholderNameLabel
            // 
            this.CardholderNameLabel.AutoSize = true;
            this.CardholderNameLabel.Location = new System.Drawing.Point(5, 284);
            this.CardholderNameLabel.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.CardholderNameLabel.Name = "CardholderNameLabel";
            this.CardholderNameLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.CardholderNameLabel.Size = new System.Drawing.Size(99, 19);
            this.CardholderNameLabel.TabIndex = 18;
            this.CardholderNameLabel.Text = "Cardholder Name: *";
            // 
            // CreditCardNumberLabel
            // 
            this.CreditCardNumberLabel.AutoSize = true;
            this.CreditCardNumberLabel.Location = new System.Drawing.Point(5, 309);
            this.CreditCardNumberLabel.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.CreditCardNumberLabel.Name = "CreditCardNumberLabel";
            this.CreditCardNumberLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.CreditCardNumberLabel.Size = new System.Drawing.Size(109, 19);
            this.CreditCardNumberLabel.TabIndex = 20;
            this.CreditCardNumberLabel.Text = "Credit Card Number: *";
            // 
            // ExpirationDateLabel
            // 
            this.ExpirationDateLabel.AutoSize = true;
            this.ExpirationDateLabel.Location = new System.Drawing.Point(5, 334);
            this.ExpirationDateLabel.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.ExpirationDateLabel.Name = "ExpirationDateLabel";
            this.ExpirationDateLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.ExpirationDateLabel.Size = new System.Drawing.Size(89, 19);
            this.ExpirationDateLabel.TabIndex = 22;
            this.ExpirationDateLabel.Text = "Expiration Date: *";
            // 
            // CardSecurityCodeLabel
            // 
            this.CardSecurityCodeLabel.AutoSize = true;
            this.CardSecurityCodeLabel.Location = new System.Drawing.Point(5, 360);
            this.CardSecurityCodeLabel.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.CardSecurityCodeLabel.Name = "CardSecurityCodeLabel";
            this.CardSecurityCodeLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.CardSecurityCodeLabel.Size = new System.Drawing.Size(101, 19);
            this.CardSecurityCodeLabel.TabIndex = 25;
            this.CardSecurityCodeLabel.Text = "Card Security Code:";
            // 
            // CommentLabel
            // 
            this.CommentLabel.AutoSize = true;
            this.CommentLabel.Location = new System.Drawing.Point(5, 385);
            this.CommentLabel.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.CommentLabel.Name = "CommentLabel";
            this.CommentLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.CommentLabel.Size = new System.Drawing.Size(54, 19);
            this.CommentLabel.TabIndex = 27;
            this.CommentLabel.Text = "Comment:";
            // 
            // CardholderBillingStreetAddressLabel
            // 
            this.CardholderBillingStreetAddressLabel.AutoSize = true;
            this.CardholderBillingStreetAddressLabel.Location = new System.Drawing.Point(5, 432);
            this.CardholderBillingStreetAddressLabel.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.CardholderBillingStreetAddressLabel.Name = "CardholderBillingStreetAddressLabel";
            this.CardholderBillingStreetAddressLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.CardholderBillingStreetAddressLabel.Size = new System.Drawing.Size(163, 19);
            this.CardholderBillingStreetAddressLabel.TabIndex = 30;
            this.CardholderBillingStreetAddressLabel.Text = "Cardholder Billing Street Address:";
            // 
            // CardholderBillingZipCodeLabel
            // 
            this.CardholderBillingZipCodeLabel.AutoSize = true;
            this.CardholderBillingZipCodeLabel.Location = new System.Drawing.Point(5, 457);
            this.CardholderBillingZipCodeLabel.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.CardholderBillingZipCodeLabel.Name = "CardholderBillingZipCodeLabel";
            this.CardholderBillingZipCodeLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.CardholderBillingZipCodeLabel.Size = new System.Drawing.Size(137, 19);
            this.CardholderBillingZipCodeLabel.TabIndex = 32;
            this.CardholderBillingZipCodeLabel.Text = "Cardholder Billing Zip Code:";
            // 
            // RequiredFieldLabel
            // 
            this.RequiredFieldLabel.AutoSize = true;
            this.RequiredFieldLabel.Location = new System.Drawing.Point(5, 482);
            this.RequiredFieldLabel.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.RequiredFieldLabel.Name = "RequiredFieldLabel";
            this.RequiredFieldLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.RequiredFieldLabel.Size = new System.Drawing.Size(88, 19);
            this.RequiredFieldLabel.TabIndex = 34;
            this.RequiredFieldLabel.Text = "* = Required field";
            // 
            // CardholderNameEdit
            // 
            this.TablePanel.SetColumnSpan(this.CardholderNameEdit, 2);
            this.CardholderNameEdit.EnterMoveNextControl = true;
            this.CardholderNameEdit.Location = new System.Drawing.Point(189, 286);
            this.CardholderNameEdit.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.CardholderNameEdit.Name = "CardholderNameEdit";
            this.CardholderNameEdit.Properties.MaxLength = 121;
            this.CardholderNameEdit.Size = new System.Drawing.Size(366, 20);
            this.CardholderNameEdit.TabIndex = 19;
            // 
            // CreditCardNumberEdit
            // 
            this.TablePanel.SetColumnSpan(this.CreditCardNumberEdit, 2);
            this.CreditCardNumberEdit.EnterMoveNextControl = true;
            this.CreditCardNumberEdit.Location = new System.Drawing.Point(189, 311);
            this.CreditCardNumberEdit.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.CreditCardNumberEdit.Name = "CreditCardNumberEdit";
            this.CreditCardNumberEdit.Properties.Mask.EditMask = "\\d+";
            this.CreditCardNumberEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.CreditCardNumberEdit.Properties.MaxLength = 19;
            this.CreditCardNumberEdit.Size = new System.Drawing.Size(366, 20);
            this.CreditCardNumberEdit.TabIndex = 21;
            // 
            // ExpirationMonthEdit
            // 
            this.ExpirationMonthEdit.EnterMoveNextControl = true;
            this.ExpirationMonthEdit.Location = new System.Drawing.Point(189, 337);
            this.ExpirationMonthEdit.Name = "ExpirationMonthEdit";
            this.ExpirationMonthEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ExpirationMonthEdit.Properties.NullText = "";
            this.ExpirationMonthEdit.Properties.ShowFooter = false;
            this.ExpirationMonthEdit.Properties.ShowHeader = false;
            this.ExpirationMonthEdit.Size = new System.Drawing.Size(59, 20);
            this.ExpirationMonthEdit.TabIndex = 23;
            // 
            // CardSecurityCodeEdit
            // 
            this.TablePanel.SetColumnSpan(this.CardSecurityCodeEdit, 2);
            this.CardSecurityCodeEdit.EnterMoveNextControl = true;
            this.CardSecurityCodeEdit.Location = new System.Drawing.Point(189, 362);
            this.CardSecurityCodeEdit.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.CardSecurityCodeEdit.Name = "CardSecurityCodeEdit";
            this.CardSecurityCodeEdit.Properties.Mask.EditMask = "\\d{3,4}";
            this.CardSecurityCodeEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.CardSecurityCodeEdit.Properties.Mask.ShowPlaceHolders = false;
            this.CardSecurityCodeEdit.Properties.MaxLength = 4;
            this.CardSecurityCodeEdit.Size = new System.Drawing.Size(59, 20);
            this.CardSecurityCodeEdit.TabIndex = 26;
            // 
            // CommentEdit
            // 
            this.TablePanel.SetColumnSpan(this.CommentEdit, 2);
            this.CommentEdit.EnterMoveNextControl = true;
            this.CommentEdit.Location = new System.Drawing.Point(189, 387);
            this.CommentEdit.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.CommentEdit.Name = "CommentEdit";
            this.CommentEdit.Properties.MaxLength = 128;
            this.CommentEdit.Size = new System.Drawing.Size(366, 20);
            this.CommentEdit.TabIndex = 28;
            // 
            // CardholderBillingStreetEdit
            // 
            this.TablePanel.SetColumnSpan(this.CardholderBillingStreetEdit, 2);
            this.CardholderBillingStreetEdit.EnterMoveNextControl = true;
            this.CardholderBillingStreetEdit.Location = new System.Drawing.Point(189, 434);
            this.CardholderBillingStreetEdit.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.CardholderBillingStreetEdit.Name = "CardholderBillingStreetEdit";
            this.CardholderBillingStreetEdit.Size = new System.Drawing.Size(366, 20);
            this.CardholderBillingStreetEdit.TabIndex = 31;
            // 
            // CardholderBillingZipEdit
            // 
            this.TablePanel.SetColumnSpan(this.CardholderBillingZipEdit, 2);
            this.CardholderBillingZipEdit.EnterMoveNextControl = true;
            this.CardholderBillingZipEdit.Location = new System.Drawing.Point(189, 459);
            this.CardholderBillingZipEdit.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.CardholderBillingZipEdit.Name = "CardholderBillingZipEdit";
            this.CardholderBillingZipEdit.Properties.Mask.EditMask = "\\d\\d\\d\\d\\d";
            this.CardholderBillingZipEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.CardholderBillingZipEdit.Properties.Mask.ShowPlaceHolders = false;
            this.CardholderBillingZipEdit.Properties.MaxLength = 5;
            this.CardholderBillingZipEdit.Size = new System.Drawing.Size(59, 20);
            this.CardholderBillingZipEdit.TabIndex = 33;
            // 
            // ExpirationYearEdit
            // 
            this.ExpirationYearEdit.EnterMoveNextControl = true;
            this.ExpirationYearEdit.Location = new System.Drawing.Point(254, 337);
            this.ExpirationYearEdit.Name = "ExpirationYearEdit";
            this.ExpirationYearEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ExpirationYearEdit.Properties.NullText = "";
            this.ExpirationYearEdit.Properties.ShowFooter = false;
            this.ExpirationYearEdit.Properties.ShowHeader = false;
            this.ExpirationYearEdit.Size = new System.Drawing.Size(96, 20);
            this.ExpirationYearEdit.TabIndex = 24;
            // 
            // SwipeCardRadio
            // 
            this.SwipeCardRadio.AutoSize = true;
            this.SwipeCardRadio.Checked = true;
            this.TablePanel.SetColumnSpan(this.SwipeCardRadio, 2);
            this.SwipeCardRadio.Location = new System.Drawing.Point(189, 68);
            this.SwipeCardRadio.Name = "SwipeCardRadio";
            this.SwipeCardRadio.Size = new System.Drawing.Size(78, 17);
            this.SwipeCardRadio.TabIndex = 3;
            this.SwipeCardRadio.TabStop = true;
            this.SwipeCardRadio.Text = "Swipe card";
            this.SwipeCardRadio.UseVisualStyleBackColor = true;
            // 
            // EnterInfoRadio
            // 
            this.EnterInfoRadio.AutoSize = true;
            this.TablePanel.SetColumnSpan(this.EnterInfoRadio, 2);
            this.EnterInfoRadio.Location = new System.Drawing.Point(189, 91);
            this.EnterInfoRadio.Name = "EnterInfoRadio";
            this.EnterInfoRadio.Size = new System.Drawing.Size(104, 17);
            this.EnterInfoRadio.TabIndex = 4;
            this.EnterInfoRadio.Text = "Enter information";
            this.EnterInfoRadio.UseVisualStyleBackColor = true;
            // 
            // IntroLabel
            // 
            this.IntroLabel.AutoSize = true;
            this.TablePanel.SetColumnSpan(this.IntroLabel, 3);
            this.IntroLabel.Location = new System.Drawing.Point(5, 16);
            this.IntroLabel.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.IntroLabel.Name = "IntroLabel";
            this.IntroLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.IntroLabel.Size = new System.Drawing.Size(54, 19);
            this.IntroLabel.TabIndex = 0;
            this.IntroLabel.Text = "IntroLabel";
            // 
            // defaultLookAndFeel1
            // 
            this.defaultLookAndFeel1.LookAndFeel.SkinName = "Norvavo";
            // 
            // PaymentAuthorizationGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.TablePanel);
            this.Name = "PaymentAuthorizationGeneral";
            this.Size = new System.Drawing.Size(677, 621);
            this.TablePanel.ResumeLayout(false);
            this.TablePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AccountNumberEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RoutingNumberEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AccountTypeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AccountHolderFirstNameEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AccountHolderLastNameEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CheckNumberEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AmountEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CardholderNameEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CreditCardNumberEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExpirationMonthEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CardSecurityCodeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CommentEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CardholderBillingStreetEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CardholderBillingZipEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExpirationYearEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel TablePanel;
        protected internal Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription TransactionInformationSeparator;
        protected internal Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription AVSSeparator;
        protected internal System.Windows.Forms.Label AmountLabel;
        protected internal System.Windows.Forms.Label AccountLabel;
        protected internal System.Windows.Forms.Label RoutingNumberLabel;
        protected internal System.Windows.Forms.Label AccountTypeLabel;
        protected internal System.Windows.Forms.Label AccountHolderFirstNameLabel;
        protected internal System.Windows.Forms.Label AccountHolderLastNameLabel;
        protected internal System.Windows.Forms.Label CheckNumberLabel;
        protected internal DevExpress.XtraEditors.TextEdit AccountNumberEdit;
        protected internal DevExpress.XtraEditors.TextEdit RoutingNumberEdit;
        protected internal DevExpress.XtraEditors.LookUpEdit AccountTypeEdit;
        protected internal DevExpress.XtraEditors.TextEdit AccountHolderFirstNameEdit;
        protected internal DevExpress.XtraEditors.TextEdit AccountHolderLastNameEdit;
        protected internal DevExpress.XtraEditors.TextEdit CheckNumberEdit;
        protected internal DevExpress.XtraEditors.CalcEdit AmountEdit;
        protected internal System.Windows.Forms.Label CardholderNameLabel;
        protected internal System.Windows.Forms.Label CreditCardNumberLabel;
        protected internal System.Windows.Forms.Label ExpirationDateLabel;
        protected internal System.Windows.Forms.Label CardSecurityCodeLabel;
        protected internal System.Windows.Forms.Label CommentLabel;
        protected internal System.Windows.Forms.Label CardholderBillingStreetAddressLabel;
        protected internal System.Windows.Forms.Label CardholderBillingZipCodeLabel;
        protected internal System.Windows.Forms.Label RequiredFieldLabel;
        protected internal DevExpress.XtraEditors.TextEdit CardholderNameEdit;
        protected internal DevExpress.XtraEditors.TextEdit CreditCardNumberEdit;
        protected internal DevExpress.XtraEditors.LookUpEdit ExpirationMonthEdit;
        protected internal DevExpress.XtraEditors.TextEdit CardSecurityCodeEdit;
        protected internal DevExpress.XtraEditors.TextEdit CommentEdit;
        protected internal DevExpress.XtraEditors.TextEdit CardholderBillingStreetEdit;
        protected internal DevExpress.XtraEditors.TextEdit CardholderBillingZipEdit;
        protected internal DevExpress.XtraEditors.LookUpEdit ExpirationYearEdit;
        protected internal System.Windows.Forms.RadioButton SwipeCardRadio;
        protected internal System.Windows.Forms.RadioButton EnterInfoRadio;
        protected internal System.Windows.Forms.Label IntroLabel;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
        protected internal Norvavo.Superbill.Windows.UI.Controls.MessagePanel ValidationMessage;
    }
}
