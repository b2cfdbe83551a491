/*
 * A Windows Forms tab that shows and edits a customer account's settings. InitializeComponent
 * builds a main panel with left, right and bottom sections (the bottom split into left and right
 * halves), and places further settings below it. On resize, ResizePanels splits the main panel
 * into two equal columns. Three handlers tie controls together: the Cancelled box can't be ticked
 * by a click, its state shows or hides the cancellation fields, and unlocking the account clears
 * the past-due lock. Most inputs are internal or protected internal so other code can fill and
 * read them.
 */
using System;
using System.Windows.Forms;

using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.Controls
{
    public class CustomerDetailAccountTab : UserControl
    {
        #region Fields

        private Panel _bottomPanel;
        private Panel _leftPanel;
        private Panel _rightPanel;
        private Panel _mainPanel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label _customerType;
        private Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription _dataSourceDescription;
        internal System.Windows.Forms.TextBox CreatedDate;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox TypeComboBox;
        internal System.Windows.Forms.CheckBox AccountLocked;
        private System.Windows.Forms.Panel _bottomLeftPanel;
        private System.Windows.Forms.Panel _bottomRightPanel;
        private System.Windows.Forms.Label label2;
        internal System.Windows.Forms.TextBox Server;
        private System.Windows.Forms.Label label3;
        internal System.Windows.Forms.TextBox Database;
        private System.Windows.Forms.Label label4;
        internal System.Windows.Forms.TextBox Username;
        private System.Windows.Forms.Label label5;
        internal System.Windows.Forms.TextBox Password;
        private System.Windows.Forms.Label label6;
        internal System.Windows.Forms.TextBox ConfirmPassword;        
        internal CheckBox SendNewsletter;
        internal CheckBox Prepopulated;
        internal System.Windows.Forms.CheckBox ExcludeFromMetrics;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox SupportType;
        private Label label7;
        internal ComboBox ClaimSettingsEdit;
        private Label ClaimSettingLabel;
        internal CheckBox HideClaimcheckBox;
        protected internal CheckBox InstitutionalBillingEdit;
        private Label SignupEditionLabel;
        private Label PracticeFusionAutoLinkIDLabel;
        protected internal TextBox PracticeFusionAutoLinkIDTextBox;
        protected internal ComboBox SignupEditionComboBox;
        protected internal CheckBox timezoneCheckbox;
        protected internal Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription separatorDescription1;
        protected internal System.Windows.Forms.CheckBox CancelledCheckbox;
        protected internal System.Windows.Forms.CheckBox EnableCaseSelectorCheckbox;
        private System.Windows.Forms.Label lbCancellationReason;
        private System.Windows.Forms.Label lbCancellationSubReason;
        protected internal System.Windows.Forms.TextBox CancellationDate;
        protected internal System.Windows.Forms.TextBox CancellationReason;
        protected internal System.Windows.Forms.TextBox CancellationSubReason;
        private System.Windows.Forms.Label label8;
        protected internal ComboBox PartnerEdit;
        protected internal System.Windows.Forms.CheckBox PreventOverReversalsCheckbox;
        internal System.Windows.Forms.CheckBox AutolocksWhenPastDue;
        internal System.Windows.Forms.CheckBox LockedForPastDuePayment;
        protected internal CheckBox UseUpdatedSecondaryERALogic;

        /// <summary>
        /// A user click that ticks the box is reverted by Event_CancelledCheckboxClick, so this is
        /// true only when other code has set the checkbox.
        /// </summary>
        public bool CancellationChecked
        {
            get { return CancelledCheckbox.Checked; }
        }

        /// <summary>
        /// Never assigned here, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #endregion

        #region Constructors/Disposers

        public CustomerDetailAccountTab()
        {
            InitializeComponent();
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion

        /// <summary>
        /// Each panel and the control itself suspend layout before their children are added and
        /// resume it afterward, so positions are computed once rather than on every add.
        /// </summary>
        private void InitializeComponent()
        {
            this._rightPanel = new System.Windows.Forms.Panel();
            this.SendNewsletter = new System.Windows.Forms.CheckBox();
            this.Prepopulated = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.CreatedDate = new System.Windows.Forms.TextBox();
            this._leftPanel = new System.Windows.Forms.Panel();
            this.ExcludeFromMetrics = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.SupportType = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.AccountLocked = new System.Windows.Forms.CheckBox();
            this.TypeComboBox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this._customerType = new System.Windows.Forms.Label();
            this._bottomPanel = new System.Windows.Forms.Panel();
            this._bottomRightPanel = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.ConfirmPassword = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.Password = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.Username = new System.Windows.Forms.TextBox();
            this._bottomLeftPanel = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.Database = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.Server = new System.Windows.Forms.TextBox();
            this._dataSourceDescription = new Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription();
            this._mainPanel = new System.Windows.Forms.Panel();
            this.ClaimSettingsEdit = new System.Windows.Forms.ComboBox();
            this.ClaimSettingLabel = new System.Windows.Forms.Label();
            this.HideClaimcheckBox = new System.Windows.Forms.CheckBox();
            this.InstitutionalBillingEdit = new System.Windows.Forms.CheckBox();
            this.SignupEditionLabel = new System.Windows.Forms.Label();
            this.PracticeFusionAutoLinkIDLabel = new System.Windows.Forms.Label();
            this.PracticeFusionAutoLinkIDTextBox = new System.Windows.Forms.TextBox();
            this.SignupEditionComboBox = new System.Windows.Forms.ComboBox();
            this.timezoneCheckbox = new System.Windows.Forms.CheckBox();
            this.separatorDescription1 = new Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription();
            this.CancelledCheckbox = new System.Windows.Forms.CheckBox();
            this.EnableCaseSelectorCheckbox = new System.Windows.Forms.CheckBox();
            this.lbCancellationReason = new System.Windows.Forms.Label();
            this.lbCancellationSubReason = new System.Windows.Forms.Label();
            this.CancellationDate = new System.Windows.Forms.TextBox();
            this.CancellationReason = new System.Windows.Forms.TextBox();
            this.CancellationSubReason = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.PartnerEdit = new System.Windows.Forms.ComboBox();
            this.PreventOverReversalsCheckbox = new System.Windows.Forms.CheckBox();
            this.AutolocksWhenPastDue = new System.Windows.Forms.CheckBox();
            this.LockedForPastDuePayment = new System.Windows.Forms.CheckBox();
            this.UseUpdatedSecondaryERALogic = new System.Windows.Forms.CheckBox();
            this._rightPanel.SuspendLayout();
            this._leftPanel.SuspendLayout();
            this._bottomPanel.SuspendLayout();
            this._bottomRightPanel.SuspendLayout();
            this._bottomLeftPanel.SuspendLayout();
            this._mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _rightPanel
            // 
            this._rightPanel.Controls.Add(this.SendNewsletter);
            this._rightPanel.Controls.Add(this.Prepopulated);
            this._rightPanel.Controls.Add(this.label1);
            this._rightPanel.Controls.Add(this.CreatedDate);
            this._rightPanel.Location = new System.Drawing.Point(260, 0);
            this._rightPanel.Name = "_rightPanel";
            this._rightPanel.Size = new System.Drawing.Size(256, 100);
            this._rightPanel.TabIndex = 1;
            // 
            // SendNewsletter
            // 
            this.SendNewsletter.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.SendNewsletter.Location = new System.Drawing.Point(10, 30);
            this.SendNewsletter.Name = "SendNewsletter";
            this.SendNewsletter.Size = new System.Drawing.Size(160, 24);
            this.SendNewsletter.TabIndex = 1;
            this.SendNewsletter.Text = "Send newsletter";
            // 
            // Prepopulated
            // 
            this.Prepopulated.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.Prepopulated.Location = new System.Drawing.Point(10, 5);
            this.Prepopulated.Name = "Prepopulated";
            this.Prepopulated.Size = new System.Drawing.Size(215, 24);
            this.Prepopulated.TabIndex = 0;
            this.Prepopulated.Text = "Pre-populate the database";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 55);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Created:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CreatedDate
            // 
            this.CreatedDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CreatedDate.Location = new System.Drawing.Point(110, 55);
            this.CreatedDate.Name = "CreatedDate";
            this.CreatedDate.ReadOnly = true;
            this.CreatedDate.Size = new System.Drawing.Size(146, 20);
            this.CreatedDate.TabIndex = 3;
            this.CreatedDate.TabStop = false;
            // 
            // _leftPanel
            // 
            this._leftPanel.Controls.Add(this.ExcludeFromMetrics);
            this._leftPanel.Controls.Add(this.label7);
            this._leftPanel.Controls.Add(this.SupportType);
            this._leftPanel.Controls.Add(this.AccountLocked);
            this._leftPanel.Controls.Add(this.TypeComboBox);
            this._leftPanel.Controls.Add(this._customerType);
            this._leftPanel.Location = new System.Drawing.Point(0, 0);
            this._leftPanel.Name = "_leftPanel";
            this._leftPanel.Size = new System.Drawing.Size(256, 100);
            this._leftPanel.TabIndex = 0;
            // 
            // ExcludeFromMetrics
            // 
            this.ExcludeFromMetrics.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ExcludeFromMetrics.Location = new System.Drawing.Point(81, 73);
            this.ExcludeFromMetrics.Name = "ExcludeFromMetrics";
            this.ExcludeFromMetrics.Size = new System.Drawing.Size(120, 24);
            this.ExcludeFromMetrics.TabIndex = 0;
            this.ExcludeFromMetrics.Text = "Exclude from Metrics";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(0, 33);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(74, 13);
            this.label7.TabIndex = 3;
            this.label7.Text = "Support Type:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SupportType
            // 
            this.SupportType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SupportType.Location = new System.Drawing.Point(81, 31);
            this.SupportType.Name = "SupportType";
            this.SupportType.Size = new System.Drawing.Size(176, 21);
            this.SupportType.TabIndex = 4;
            // 
            // AccountLocked
            // 
            this.AccountLocked.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.AccountLocked.Location = new System.Drawing.Point(81, 51);
            this.AccountLocked.Name = "AccountLocked";
            this.AccountLocked.Size = new System.Drawing.Size(120, 24);
            this.AccountLocked.TabIndex = 5;
            this.AccountLocked.Text = "Account is locked";
            this.AccountLocked.CheckedChanged += new System.EventHandler(this.AccountLocked_CheckedChanged);
            // 
            // TypeComboBox
            // 
            this.TypeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TypeComboBox.Location = new System.Drawing.Point(81, 5);
            this.TypeComboBox.Name = "TypeComboBox";
            this.TypeComboBox.Size = new System.Drawing.Size(176, 21);
            this.TypeComboBox.TabIndex = 1;
            // 
            // _customerType
            // 
            this._customerType.AutoSize = true;
            this._customerType.Location = new System.Drawing.Point(0, 7);
            this._customerType.Name = "_customerType";
            this._customerType.Size = new System.Drawing.Size(34, 13);
            this._customerType.TabIndex = 0;
            this._customerType.Text = "Type:";
            this._customerType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _bottomPanel
            // 
            this._bottomPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._bottomPanel.Controls.Add(this._bottomRightPanel);
            this._bottomPanel.Controls.Add(this._bottomLeftPanel);
            this._bottomPanel.Controls.Add(this._dataSourceDescription);
            this._bottomPanel.Location = new System.Drawing.Point(0, 106);
            this._bottomPanel.Name = "_bottomPanel";
            this._bottomPanel.Size = new System.Drawing.Size(520, 171);
            this._bottomPanel.TabIndex = 0;
            // 
            // _bottomRightPanel
            // 
            this._bottomRightPanel.Controls.Add(this.label6);
            this._bottomRightPanel.Controls.Add(this.ConfirmPassword);
            this._bottomRightPanel.Controls.Add(this.label5);
            this._bottomRightPanel.Controls.Add(this.Password);
            this._bottomRightPanel.Controls.Add(this.label4);
            this._bottomRightPanel.Controls.Add(this.Username);
            this._bottomRightPanel.Location = new System.Drawing.Point(265, 15);
            this._bottomRightPanel.Name = "_bottomRightPanel";
            this._bottomRightPanel.Size = new System.Drawing.Size(256, 80);
            this._bottomRightPanel.TabIndex = 2;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(1, 57);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(94, 13);
            this.label6.TabIndex = 4;
            this.label6.Text = "Confirm Password:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ConfirmPassword
            // 
            this.ConfirmPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ConfirmPassword.Location = new System.Drawing.Point(105, 55);
            this.ConfirmPassword.Name = "ConfirmPassword";
            this.ConfirmPassword.PasswordChar = '*';
            this.ConfirmPassword.Size = new System.Drawing.Size(150, 20);
            this.ConfirmPassword.TabIndex = 5;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(0, 32);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "Password:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Password
            // 
            this.Password.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Password.Location = new System.Drawing.Point(105, 30);
            this.Password.Name = "Password";
            this.Password.PasswordChar = '*';
            this.Password.Size = new System.Drawing.Size(150, 20);
            this.Password.TabIndex = 3;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(0, 7);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(58, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Username:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Username
            // 
            this.Username.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Username.Location = new System.Drawing.Point(105, 5);
            this.Username.Name = "Username";
            this.Username.Size = new System.Drawing.Size(150, 20);
            this.Username.TabIndex = 1;
            // 
            // _bottomLeftPanel
            // 
            this._bottomLeftPanel.Controls.Add(this.label3);
            this._bottomLeftPanel.Controls.Add(this.Database);
            this._bottomLeftPanel.Controls.Add(this.label2);
            this._bottomLeftPanel.Controls.Add(this.Server);
            this._bottomLeftPanel.Location = new System.Drawing.Point(0, 15);
            this._bottomLeftPanel.Name = "_bottomLeftPanel";
            this._bottomLeftPanel.Size = new System.Drawing.Size(256, 80);
            this._bottomLeftPanel.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(-1, 32);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Database:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Database
            // 
            this.Database.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Database.Location = new System.Drawing.Point(81, 30);
            this.Database.Name = "Database";
            this.Database.Size = new System.Drawing.Size(175, 20);
            this.Database.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(-1, 7);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Server:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Server
            // 
            this.Server.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Server.Location = new System.Drawing.Point(81, 5);
            this.Server.Name = "Server";
            this.Server.Size = new System.Drawing.Size(175, 20);
            this.Server.TabIndex = 1;
            // 
            // _dataSourceDescription
            // 
            this._dataSourceDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._dataSourceDescription.DescriptionMargin = new System.Windows.Forms.Padding( 3, 0, 3, 0 );
            this._dataSourceDescription.DescriptionText = "Data Source";
            this._dataSourceDescription.FlushLeft = true;
            this._dataSourceDescription.Location = new System.Drawing.Point(-3, 0);
            this._dataSourceDescription.Name = "_dataSourceDescription";
            this._dataSourceDescription.Size = new System.Drawing.Size(200, 16);
            this._dataSourceDescription.TabIndex = 0;
            this._dataSourceDescription.TabStop = false;
            // 
            // _mainPanel
            // 
            this._mainPanel.Controls.Add(this._bottomPanel);
            this._mainPanel.Controls.Add(this._leftPanel);
            this._mainPanel.Controls.Add(this._rightPanel);
            this._mainPanel.Location = new System.Drawing.Point(5, 5);
            this._mainPanel.Name = "_mainPanel";
            this._mainPanel.Size = new System.Drawing.Size(520, 204);
            this._mainPanel.TabIndex = 4;            
            // 
            // ClaimSettingsEdit
            // 
            this.ClaimSettingsEdit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ClaimSettingsEdit.FormattingEnabled = true;
            this.ClaimSettingsEdit.Location = new System.Drawing.Point(117, 229);
            this.ClaimSettingsEdit.Name = "ClaimSettingsEdit";
            this.ClaimSettingsEdit.Size = new System.Drawing.Size(141, 21);
            this.ClaimSettingsEdit.TabIndex = 2;
            // 
            // ClaimSettingLabel
            // 
            this.ClaimSettingLabel.AutoSize = true;
            this.ClaimSettingLabel.Location = new System.Drawing.Point(5, 235);
            this.ClaimSettingLabel.Name = "ClaimSettingLabel";
            this.ClaimSettingLabel.Size = new System.Drawing.Size(106, 13);
            this.ClaimSettingLabel.TabIndex = 1;
            this.ClaimSettingLabel.Text = "Claim Settings Mode:";
            // 
            // HideClaimcheckBox
            // 
            this.HideClaimcheckBox.AutoSize = true;
            this.HideClaimcheckBox.Location = new System.Drawing.Point(8, 259);
            this.HideClaimcheckBox.Name = "HideClaimcheckBox";
            this.HideClaimcheckBox.Size = new System.Drawing.Size(171, 17);
            this.HideClaimcheckBox.TabIndex = 3;
            this.HideClaimcheckBox.Text = "Read Only claim settings mode";
            this.HideClaimcheckBox.UseVisualStyleBackColor = true;
            // 
            // InstitutionalBillingEdit
            // 
            this.InstitutionalBillingEdit.AutoSize = true;
            this.InstitutionalBillingEdit.Location = new System.Drawing.Point(8, 279);
            this.InstitutionalBillingEdit.Name = "InstitutionalBillingEdit";
            this.InstitutionalBillingEdit.Size = new System.Drawing.Size(151, 17);
            this.InstitutionalBillingEdit.TabIndex = 4;
            this.InstitutionalBillingEdit.Text = "Institutional Billing Enabled";
            this.InstitutionalBillingEdit.UseVisualStyleBackColor = true;
            // 
            // SignupEditionLabel
            // 
            this.SignupEditionLabel.AutoSize = true;
            this.SignupEditionLabel.Location = new System.Drawing.Point(4, 357);
            this.SignupEditionLabel.Name = "SignupEditionLabel";
            this.SignupEditionLabel.Size = new System.Drawing.Size(78, 13);
            this.SignupEditionLabel.TabIndex = 9;
            this.SignupEditionLabel.Text = "Signup Edition:";
            // 
            // PracticeFusionAutoLinkIDLabel
            // 
            this.PracticeFusionAutoLinkIDLabel.AutoSize = true;
            this.PracticeFusionAutoLinkIDLabel.Location = new System.Drawing.Point(4, 305);
            this.PracticeFusionAutoLinkIDLabel.Name = "PracticeFusionAutoLinkIDLabel";
            this.PracticeFusionAutoLinkIDLabel.Size = new System.Drawing.Size(145, 13);
            this.PracticeFusionAutoLinkIDLabel.TabIndex = 5;
            this.PracticeFusionAutoLinkIDLabel.Text = "Practice Fusion Auto Link ID:";
            // 
            // PracticeFusionAutoLinkIDTextBox
            // 
            this.PracticeFusionAutoLinkIDTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PracticeFusionAutoLinkIDTextBox.Location = new System.Drawing.Point(157, 302);
            this.PracticeFusionAutoLinkIDTextBox.Name = "PracticeFusionAutoLinkIDTextBox";
            this.PracticeFusionAutoLinkIDTextBox.Size = new System.Drawing.Size(193, 20);
            this.PracticeFusionAutoLinkIDTextBox.TabIndex = 6;
            // 
            // SignupEditionComboBox
            // 
            this.SignupEditionComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SignupEditionComboBox.FormattingEnabled = true;
            this.SignupEditionComboBox.Location = new System.Drawing.Point(157, 354);
            this.SignupEditionComboBox.Name = "SignupEditionComboBox";
            this.SignupEditionComboBox.Size = new System.Drawing.Size(193, 21);
            this.SignupEditionComboBox.TabIndex = 10;
            // 
            // timezoneCheckbox
            // 
            this.timezoneCheckbox.AutoSize = true;
            this.timezoneCheckbox.Location = new System.Drawing.Point(8, 400);
            this.timezoneCheckbox.Name = "timezoneCheckbox";
            this.timezoneCheckbox.Size = new System.Drawing.Size(117, 17);
            this.timezoneCheckbox.TabIndex = 12;
            this.timezoneCheckbox.Text = "Enforce Time Zone";
            this.timezoneCheckbox.UseVisualStyleBackColor = true;
            // 
            // separatorDescription1
            // 
            this.separatorDescription1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.separatorDescription1.DescriptionMargin = new System.Windows.Forms.Padding( 3, 0, 3, 0 );
            this.separatorDescription1.DescriptionText = "Other Settings";
            this.separatorDescription1.FlushLeft = true;
            this.separatorDescription1.Location = new System.Drawing.Point(0, 212);
            this.separatorDescription1.Name = "separatorDescription1";
            this.separatorDescription1.Size = new System.Drawing.Size(150, 16);
            this.separatorDescription1.TabIndex = 0;
            this.separatorDescription1.TabStop = false;
            // 
            // CancelledCheckbox
            // 
            this.CancelledCheckbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CancelledCheckbox.Location = new System.Drawing.Point( 8, 423 );
            this.CancelledCheckbox.Name = "CancelledCheckbox";
            this.CancelledCheckbox.Size = new System.Drawing.Size( 73, 17 );
            this.CancelledCheckbox.TabIndex = 13;
            this.CancelledCheckbox.Text = "Cancelled";
            this.CancelledCheckbox.CheckedChanged += new System.EventHandler( this.Event_CancellationCheckedChanged );
            this.CancelledCheckbox.Click += new System.EventHandler(Event_CancelledCheckboxClick);
            // 
            // EnableCaseSelectorCheckbox
            // 
            this.EnableCaseSelectorCheckbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.EnableCaseSelectorCheckbox.Location = new System.Drawing.Point( 8, 446 );
            this.EnableCaseSelectorCheckbox.Name = "EnableCaseSelectorCheckbox";
            this.EnableCaseSelectorCheckbox.Size = new System.Drawing.Size( 250, 17 );
            this.EnableCaseSelectorCheckbox.TabIndex = 20;
            this.EnableCaseSelectorCheckbox.Text = "Enable Case Selector for Approved Encounters";
            // 
            // lbCancellationReason
            // 
            this.lbCancellationReason.AutoSize = true;
            this.lbCancellationReason.Location = new System.Drawing.Point(42, 529);
            this.lbCancellationReason.Name = "lbCancellationReason";
            this.lbCancellationReason.Size = new System.Drawing.Size(108, 13);
            this.lbCancellationReason.TabIndex = 15;
            this.lbCancellationReason.Text = "Cancellation Reason:";
            this.lbCancellationReason.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbCancellationReason.Visible = false;
            // 
            // lbCancellationSubReason
            // 
            this.lbCancellationSubReason.AutoSize = true;
            this.lbCancellationSubReason.Location = new System.Drawing.Point(20, 555);
            this.lbCancellationSubReason.Name = "lbCancellationSubReason";
            this.lbCancellationSubReason.Size = new System.Drawing.Size(130, 13);
            this.lbCancellationSubReason.TabIndex = 17;
            this.lbCancellationSubReason.Text = "Cancellation Sub-Reason:";
            this.lbCancellationSubReason.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbCancellationSubReason.Visible = false;
            // 
            // CancellationDate
            // 
            this.CancellationDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CancellationDate.Enabled = false;
            this.CancellationDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.CancellationDate.Location = new System.Drawing.Point(157, 414);
            this.CancellationDate.Name = "CancellationDate";
            this.CancellationDate.ReadOnly = true;
            this.CancellationDate.Size = new System.Drawing.Size(194, 20);
            this.CancellationDate.TabIndex = 14;
            this.CancellationDate.Visible = false;
            // 
            // CancellationReason
            // 
            this.CancellationReason.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CancellationReason.Enabled = false;
            this.CancellationReason.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.CancellationReason.Location = new System.Drawing.Point(158, 526);
            this.CancellationReason.Name = "CancellationReason";
            this.CancellationReason.ReadOnly = true;
            this.CancellationReason.Size = new System.Drawing.Size(192, 20);
            this.CancellationReason.TabIndex = 16;
            this.CancellationReason.Visible = false;
            // 
            // CancellationSubReason
            // 
            this.CancellationSubReason.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CancellationSubReason.Enabled = false;
            this.CancellationSubReason.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.CancellationSubReason.Location = new System.Drawing.Point(157, 552);
            this.CancellationSubReason.Name = "CancellationSubReason";
            this.CancellationSubReason.ReadOnly = true;
            this.CancellationSubReason.Size = new System.Drawing.Size(193, 20);
            this.CancellationSubReason.TabIndex = 18;
            this.CancellationSubReason.Visible = false;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(5, 330);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(44, 13);
            this.label8.TabIndex = 7;
            this.label8.Text = "Partner:";
            // 
            // PartnerEdit
            // 
            this.PartnerEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PartnerEdit.FormattingEnabled = true;
            this.PartnerEdit.Location = new System.Drawing.Point(157, 327);
            this.PartnerEdit.Name = "PartnerEdit";
            this.PartnerEdit.Size = new System.Drawing.Size(193, 21);
            this.PartnerEdit.TabIndex = 8;
            // 
            // PreventOverReversalsCheckbox
            // 
            this.PreventOverReversalsCheckbox.AutoSize = true;
            this.PreventOverReversalsCheckbox.Location = new System.Drawing.Point( 8, 469 );
            this.PreventOverReversalsCheckbox.Name = "PreventOverReversalsCheckbox";
            this.PreventOverReversalsCheckbox.Size = new System.Drawing.Size( 203, 17 );
            this.PreventOverReversalsCheckbox.TabIndex = 21;
            this.PreventOverReversalsCheckbox.Text = "Prevent Over-Reversals on Payments";
            this.PreventOverReversalsCheckbox.UseVisualStyleBackColor = true;
            // 
            // AutolocksWhenPastDue
            // 
            this.AutolocksWhenPastDue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.AutolocksWhenPastDue.Location = new System.Drawing.Point(355, 231);
            this.AutolocksWhenPastDue.Name = "AutolocksWhenPastDue";
            this.AutolocksWhenPastDue.Size = new System.Drawing.Size(183, 17);
            this.AutolocksWhenPastDue.TabIndex = 22;
            this.AutolocksWhenPastDue.Text = "Autolocks When Past Due";
            this.AutolocksWhenPastDue.UseVisualStyleBackColor = true;
            // 
            // LockedForPastDuePayment
            // 
            this.LockedForPastDuePayment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LockedForPastDuePayment.Enabled = false;
            this.LockedForPastDuePayment.Location = new System.Drawing.Point(355, 254);
            this.LockedForPastDuePayment.Name = "LockedForPastDuePayment";
            this.LockedForPastDuePayment.Size = new System.Drawing.Size(183, 17);
            this.LockedForPastDuePayment.TabIndex = 23;
            this.LockedForPastDuePayment.Text = "Locked For Past Due Payment";
            this.LockedForPastDuePayment.UseVisualStyleBackColor = true;
            // 
            // UseUpdatedSecondaryERALogic
            // 
            this.UseUpdatedSecondaryERALogic.AutoSize = true;
            this.UseUpdatedSecondaryERALogic.Location = new System.Drawing.Point(8, 492);
            this.UseUpdatedSecondaryERALogic.Name = "UseUpdatedSecondaryERALogic";
            this.UseUpdatedSecondaryERALogic.Size = new System.Drawing.Size(197, 17);
            this.UseUpdatedSecondaryERALogic.TabIndex = 24;
            this.UseUpdatedSecondaryERALogic.Text = "Use Updated Secondary ERA Logic";
            this.UseUpdatedSecondaryERALogic.UseVisualStyleBackColor = true;
            // 
            // CustomerDetailAccountTab
            // 
            this.Controls.Add(this.UseUpdatedSecondaryERALogic);
            this.Controls.Add(this.LockedForPastDuePayment);
            this.Controls.Add(this.AutolocksWhenPastDue);
            this.Controls.Add(this.PreventOverReversalsCheckbox);
            this.Controls.Add(this.PartnerEdit);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.CancelledCheckbox);
            this.Controls.Add(this.EnableCaseSelectorCheckbox);            
            this.Controls.Add(this.CancellationDate);
            this.Controls.Add(this.lbCancellationReason);
            this.Controls.Add(this.CancellationReason);
            this.Controls.Add(this.lbCancellationSubReason);
            this.Controls.Add(this.CancellationSubReason);
            this.Controls.Add(this.separatorDescription1);
            this.Controls.Add(this.timezoneCheckbox);
            this.Controls.Add(this.SignupEditionComboBox);
            this.Controls.Add(this.PracticeFusionAutoLinkIDTextBox);
            this.Controls.Add(this.SignupEditionLabel);
            this.Controls.Add(this.PracticeFusionAutoLinkIDLabel);
            this.Controls.Add(this.InstitutionalBillingEdit);
            this.Controls.Add(this.ClaimSettingsEdit);
            this.Controls.Add(this.ClaimSettingLabel);
            this.Controls.Add(this.HideClaimcheckBox);            
            this.Controls.Add(this._mainPanel);
            this.Name = "CustomerDetailAccountTab";
            this.Size = new System.Drawing.Size(541, 610);
            this._rightPanel.ResumeLayout(false);
            this._rightPanel.PerformLayout();
            this._leftPanel.ResumeLayout(false);
            this._leftPanel.PerformLayout();
            this._bottomPanel.ResumeLayout(false);
            this._bottomRightPanel.ResumeLayout(false);
            this._bottomRightPanel.PerformLayout();
            this._bottomLeftPanel.ResumeLayout(false);
            this._bottomLeftPanel.PerformLayout();
            this._mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Panels are resized before base.OnResize raises the Resize event, so handlers see the new
        /// widths.
        /// </summary>
        protected override void OnResize( EventArgs e )
        {
            this.ResizePanels();
            base.OnResize( e );
        }

        private void ResizePanels()
        {
            this.SuspendLayout();

            this._mainPanel.Width = this.Width - 10;
            // Integer division drops any odd pixel. Example: control width 541 gives main panel
            // 531 and column width (531 - 5) / 2 = 263, so the right column starts at 0 + 263 + 5
            // = 268.
            int width = ( this._mainPanel.Width - 5 ) / 2;
            this._leftPanel.Width = width;
            this._bottomLeftPanel.Width = width;
            this._rightPanel.Left = this._leftPanel.Left + this._leftPanel.Width + 5;
            this._bottomRightPanel.Left = this._rightPanel.Left;
            this._rightPanel.Width = width;
            this._bottomRightPanel.Width = width;
            // With a 263 column and the auto-sized label at its designed 106, the combo box
            // becomes 157 wide.
            this.ClaimSettingsEdit.Width = this._bottomLeftPanel.Width - this.ClaimSettingLabel.Width;
            this.ResumeLayout( true );
        }

        #region Events

        /// <summary>
        /// Click fires after the check state has already flipped, so a box that is now checked is
        /// unticked again before the message shows; unticking is left alone. Reverting raises
        /// CheckedChanged, which hides the cancellation fields again.
        /// </summary>
        private void Event_CancelledCheckboxClick(object sender, EventArgs e)
        {
            if (this.CancelledCheckbox.Checked)
            {
                this.CancelledCheckbox.Checked = !this.CancelledCheckbox.Checked;
                MessageBox.Show(Norvavo.Windows.UI.Controllers.AppearanceManager.RebrandString("Sorry, but you need to cancel customer accounts through the Velvato application."));
            }
        }

        private void Event_CancellationCheckedChanged( object sender, EventArgs e )
        {
            // The chained assignment gives all five cancellation controls the same visibility as
            // the checkbox.
            this.CancellationDate.Visible =
              this.lbCancellationReason.Visible =
              this.CancellationReason.Visible =
              this.lbCancellationSubReason.Visible =
              this.CancellationSubReason.Visible = this.CancelledCheckbox.Checked;
        }

        private void AccountLocked_CheckedChanged( object sender, EventArgs e )
        {
            // LockedForPastDuePayment is disabled in the designer, so this is how it gets cleared
            // from the UI: unlocking the account also drops the past-due lock.
            if( !AccountLocked.Checked && LockedForPastDuePayment.Checked )
            {
                LockedForPastDuePayment.Checked = false;
            }
        }

        #endregion
    }
}
