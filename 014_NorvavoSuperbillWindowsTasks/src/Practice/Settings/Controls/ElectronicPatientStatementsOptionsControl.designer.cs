namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    using System.Windows.Forms;
	using System.Drawing;
    using Norvavo.Superbill.Windows.UI.Controls;
    using Norvavo.Superbill.Windows.UI.Controls.Helpers;

    public class ElectronicPatientStatementsOptionsControl : UserControl
    {
        #region Private Members

		private TableLayoutPanel _formContainerPanel;
		private TableLayoutPanel _loginPanel;
		private TableLayoutPanel _formattingOptionsPanelHeader;
		private TableLayoutPanel _formattingOptionsContainerPanel;
		private TableLayoutPanel _formattingOptionsLeftPanel;
		private TableLayoutPanel _formattingOptionsRightPanel;
		private TableLayoutPanel _creditCardCheckboxesPanel;
		private TableLayoutPanel _defaultBatchOptionsHeader;
		private TableLayoutPanel _defaultBatchOptionsPanel;
		private TableLayoutPanel _billingOptionsHeader;
		private TableLayoutPanel _notesHeader;
		private TableLayoutPanel _payByPhoneCustomPhonePanel;
		private TableLayoutPanel _billingQuestionsCustomPhonePanel;
		private TableLayoutPanel _helpLinkCustomPhonePanel;
		private bool _areOnlinePaymentFieldsVisible;
		private System.ComponentModel.Container components;

        #endregion

        #region Public Members
        public bool ReadOnly;
        private Label lblVendor;
        public AutoCompleteComboBox MailingHouseCombobox;
        public TextBox PasswordTextbox;
        public TextBox LoginTextbox;
        private Label lblPassword;
        private Label lblLogin;
        public LinkLabel HelpLink;
        private Label lblGlobalMessage1;
        public TextBox GlobalMessage1Textbox;
        private Label lblGlobalMessage2;
        public TextBox GlobalMessage2Textbox;
        private Label lblFormattingOptions;
        private Panel formattingOptionsSeparator;
        private Panel PatientStatementOptionsPanel;
        public TextBox DaysBetweenStatementsTextbox;
        private Label lblDaysBetweenStatements;
        private Panel DefaultPatientStatementBatchOptionsPanel;
        private Label lblDefaultBatchOptions;
        private Panel defaultBatchOptionsSeparator;
        private Panel NotesPanel;
        public TextBox NotesTextBox;
        private Panel PatientStatementOptionsPanel2;
        public TextBox MinimumAllowedBalanceTextbox;
        private Label lblMinimumBalance;
        private Panel ManagePatientStatementsPanel;
        public LinkLabel ManagePatientStatements;
        private Label lblNotes;
        private Panel notesSeparator;
        private Panel FormatPanel;
        public TextBox CustomNameTextbox;
        private Label lblCustomName;
        private Label lblPracticeName;
        public AutoCompleteComboBox PracticeNameCombobox;
        public TextBox OfficeHoursTextBox;
        private Label lblOfficeHours;
        public CheckBox MastercardCheckbox;
        public CheckBox VisaCheckbox;
        public CheckBox DiscoverCheckbox;
        public CheckBox AmexCheckbox;
        private Label lblCreditCards;
        public TextBox CustomBillingPhoneTextboxExt;
        public TextBox CustomBillingPhoneTextbox;
        private Label lblBillingCustomPhone;
        public AutoCompleteComboBox BillingPhoneList;
        private Label lblBillingPhone;
        public CheckBox DisablePayByPhone;
        private Label lblDisable;
        public TextBox CustomPayPhoneTextboxExt;
        public TextBox CustomPayPhoneTextbox;
        private Label lblCustomPayByPhone;
        public AutoCompleteComboBox PayByPhoneList;
        private Label lblPayByPhone;
        public AutoCompleteComboBox RemitAddressTypeList;
        private Label lblRemitAddress;
        public AutoCompleteComboBox PracticeAddressTypeList;
        private Label lblPracticeAddress;
        private Label lblElectronicFormat;
        public AutoCompleteComboBox ElectronicFormatCombobox;
        private System.Windows.Forms.Label lblBillingSequence;
        private System.Windows.Forms.TableLayoutPanel BillingSequencePanel;
        public AutoCompleteComboBox BillingSequenceComboBox;
        public Panel DelayPanel;
        public TextBox DelayEdit;
        private Label lblDelay;
        private Panel panel2;
        private Label lblBillingOptions;
        private Panel billingOptionsSeparator;
        private Panel PatientStatementOptionsPanel3;
        public TextBox MaxStatementsEdit;
        private Label lblMaxStatementsSent;
		public Label onlinePaymentLinkLabel;
		public Label balanceDueDaysLabel;
		public TextBox onlinePaymentLinkTextBox;
		public TextBox balanceDueDaysTextBox;

        #endregion


        #region Constructors

        public ElectronicPatientStatementsOptionsControl(bool areOnlinePaymentFieldsVisible)
        {
            _areOnlinePaymentFieldsVisible = areOnlinePaymentFieldsVisible;
            InitializeComponent();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if ( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		private void InitializeComponent()
		{
			this._formContainerPanel = new TableLayoutPanel
			{
				AutoScroll = true,
				Dock = DockStyle.Fill,
				Padding = new Padding(5),
				TabIndex = 99,
				TabStop = true
			};
			TableLayoutPanelHelper.SetColumnWidths(this._formContainerPanel, SizeType.Percent, 100);
			this._loginPanel = new TableLayoutPanel
			{
				Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
			};
			
            this._formattingOptionsContainerPanel = new TableLayoutPanel
			{
				Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
				AutoSize = true
			};
			this._formattingOptionsPanelHeader = new TableLayoutPanel
			{
				Anchor = AnchorStyles.Left | AnchorStyles.Right,
				AutoSize = true
			};
			this._formattingOptionsLeftPanel = new TableLayoutPanel
			{
				Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
				AutoSize = true
			};
			this._formattingOptionsRightPanel = new TableLayoutPanel
			{
				Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
				AutoSize = true
			};
			this._helpLinkCustomPhonePanel = new TableLayoutPanel
			{
				Anchor = AnchorStyles.Top | AnchorStyles.Right,
				AutoSize = true
			};
			this._creditCardCheckboxesPanel = new TableLayoutPanel
			{
				AutoSize = true,
			};
			this._payByPhoneCustomPhonePanel = new TableLayoutPanel
			{
				Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
				AutoSize = true,
			};
			this._billingQuestionsCustomPhonePanel = new TableLayoutPanel
			{
				AutoSize = true,
			};
			this._defaultBatchOptionsHeader = new TableLayoutPanel
			{
				Anchor = AnchorStyles.Left | AnchorStyles.Right,
				AutoSize = true
			};
			this._defaultBatchOptionsPanel = new TableLayoutPanel
			{
				Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
				AutoSize = true
			};
			this._billingOptionsHeader = new TableLayoutPanel
			{
				Anchor = AnchorStyles.Left | AnchorStyles.Right,
				AutoSize = true
			};
			this._notesHeader = new TableLayoutPanel
			{
				Anchor = AnchorStyles.Left | AnchorStyles.Right,
				AutoSize = true
			};
			this.lblVendor = new Label();
            this.MailingHouseCombobox = new AutoCompleteComboBox();
            this.PasswordTextbox = new TextBox();
            this.LoginTextbox = new TextBox();
            this.lblPassword = new Label();
            this.lblLogin = new Label();
            this.lblGlobalMessage1 = new Label();
            this.GlobalMessage1Textbox = new TextBox();
            this.lblGlobalMessage2 = new Label();
            this.GlobalMessage2Textbox = new TextBox();
            this.lblFormattingOptions = new Label();
            this.formattingOptionsSeparator = new Panel();
            this.PatientStatementOptionsPanel = new Panel();
            this.DaysBetweenStatementsTextbox = new TextBox();
            this.lblDaysBetweenStatements = new Label();
            this.DefaultPatientStatementBatchOptionsPanel = new Panel();
            this.lblDefaultBatchOptions = new Label();
            this.defaultBatchOptionsSeparator = new Panel();
            this.NotesPanel = new Panel();
            this.NotesTextBox = new TextBox();
            this.PatientStatementOptionsPanel2 = new Panel();
            this.MinimumAllowedBalanceTextbox = new TextBox();
            this.lblMinimumBalance = new Label();
            this.ManagePatientStatementsPanel = new Panel();
            this.ManagePatientStatements = new LinkLabel();
            this.HelpLink = new LinkLabel();
            this.lblNotes = new Label();
            this.notesSeparator = new Panel();
            this.FormatPanel = new Panel();
            this.CustomNameTextbox = new TextBox();
            this.lblCustomName = new Label();
            this.lblPracticeName = new Label();
            this.PracticeNameCombobox = new AutoCompleteComboBox();
            this.OfficeHoursTextBox = new TextBox();
            this.lblOfficeHours = new Label();
            this.MastercardCheckbox = new CheckBox();
            this.VisaCheckbox = new CheckBox();
            this.DiscoverCheckbox = new CheckBox();
            this.AmexCheckbox = new CheckBox();
            this.lblCreditCards = new Label();
            this.CustomBillingPhoneTextboxExt = new TextBox();
            this.CustomBillingPhoneTextbox = new TextBox();
            this.lblBillingCustomPhone = new Label();
            this.BillingPhoneList = new AutoCompleteComboBox();
            this.lblBillingPhone = new Label();
            this.DisablePayByPhone = new CheckBox();
            this.lblDisable = new Label();
            this.CustomPayPhoneTextboxExt = new TextBox();
            this.CustomPayPhoneTextbox = new TextBox();
            this.lblCustomPayByPhone = new Label();
            this.PayByPhoneList = new AutoCompleteComboBox();
            this.lblPayByPhone = new Label();
            this.RemitAddressTypeList = new AutoCompleteComboBox();
            this.lblRemitAddress = new Label();
            this.PracticeAddressTypeList = new AutoCompleteComboBox();
            this.lblPracticeAddress = new Label();
            this.lblElectronicFormat = new Label();
            this.ElectronicFormatCombobox = new AutoCompleteComboBox();
            this.lblBillingSequence = new System.Windows.Forms.Label();
            this.PatientStatementOptionsPanel3 = new System.Windows.Forms.Panel();
            this.MaxStatementsEdit = new System.Windows.Forms.TextBox();
            this.lblMaxStatementsSent = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblBillingOptions = new System.Windows.Forms.Label();
            this.billingOptionsSeparator = new System.Windows.Forms.Panel();
            this.DelayPanel = new System.Windows.Forms.Panel();
            this.DelayEdit = new System.Windows.Forms.TextBox();
            this.lblDelay = new System.Windows.Forms.Label();
            this.BillingSequencePanel = new System.Windows.Forms.TableLayoutPanel();
            this.BillingSequenceComboBox = new AutoCompleteComboBox();
			this.onlinePaymentLinkLabel = new Label();
			this.balanceDueDaysLabel = new Label();
			this.onlinePaymentLinkTextBox = new TextBox();
			this.balanceDueDaysTextBox = new TextBox();
            this.PatientStatementOptionsPanel.SuspendLayout();
            this.DefaultPatientStatementBatchOptionsPanel.SuspendLayout();
            this.NotesPanel.SuspendLayout();
            this.PatientStatementOptionsPanel2.SuspendLayout();
            this.ManagePatientStatementsPanel.SuspendLayout();
            this.FormatPanel.SuspendLayout();
            this.PatientStatementOptionsPanel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.DelayPanel.SuspendLayout();
            this.BillingSequencePanel.SuspendLayout();
            this._defaultBatchOptionsPanel.SuspendLayout();
            this._formattingOptionsContainerPanel.SuspendLayout();
            this._formattingOptionsLeftPanel.SuspendLayout();
            this._formattingOptionsRightPanel.SuspendLayout();
            this._helpLinkCustomPhonePanel.SuspendLayout();
            this._creditCardCheckboxesPanel.SuspendLayout();
            this._payByPhoneCustomPhonePanel.SuspendLayout();
            this._billingQuestionsCustomPhonePanel.SuspendLayout();
            this._loginPanel.SuspendLayout();
            this._formContainerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblVendor
            // 
            this.lblVendor.Name = "lblVendor";
            this.lblVendor.AutoSize = true;
            this.lblVendor.TabIndex = 0;
            this.lblVendor.Text = "Mailing House:";
            this.lblVendor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // MailingHouseCombobox
			// 
            this.MailingHouseCombobox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.MailingHouseCombobox.FormattingEnabled = true;
            this.MailingHouseCombobox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.MailingHouseCombobox.Name = "MailingHouseCombobox";
            this.MailingHouseCombobox.TabIndex = 0;
            // 
            // PasswordTextbox
            // 
			this.PasswordTextbox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.PasswordTextbox.Margin = new System.Windows.Forms.Padding(5,5, 5, 0);
            this.PasswordTextbox.Name = "PasswordTextbox";
            this.PasswordTextbox.UseSystemPasswordChar = true;
            this.PasswordTextbox.TabIndex = 2;
            // 
            // LoginTextbox
            // 
			this.LoginTextbox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.LoginTextbox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.LoginTextbox.Name = "LoginTextbox";
            this.LoginTextbox.TabIndex = 1;
            // 
            // lblPassword
            // 
            this.lblPassword.Name = "label2";
            this.lblPassword.AutoSize = true;
            this.lblPassword.TabIndex = 4;
            this.lblPassword.Text = "Password:";
            this.lblPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLogin
            // 
            this.lblLogin.Name = "label1";
            this.lblLogin.AutoSize = true;
            this.lblLogin.TabIndex = 2;
            this.lblLogin.Text = "Login:";
            this.lblLogin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblGlobalMessage1
            // 
            this.lblGlobalMessage1.Name = "label10";
            this.lblGlobalMessage1.Size = new System.Drawing.Size(95, 45);
            this.lblGlobalMessage1.TabIndex = 0;
            this.lblGlobalMessage1.Text = "Global Message 1 (300 char. max): ";
            this.lblGlobalMessage1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // GlobalMessage1Textbox
            // 
			this.GlobalMessage1Textbox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.GlobalMessage1Textbox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.GlobalMessage1Textbox.Multiline = true;
            this.GlobalMessage1Textbox.Name = "GlobalMessage1Textbox";
            this.GlobalMessage1Textbox.Height = 100;
            this.GlobalMessage1Textbox.TabIndex = 0;
            // 
            // lblGlobalMessage2
            // 
            this.lblGlobalMessage2.Name = "label12";
            this.lblGlobalMessage2.Size = new System.Drawing.Size(95, 45);
            this.lblGlobalMessage2.TabIndex = 2;
            this.lblGlobalMessage2.Text = "Global Message 2 (300 char. max): ";
            this.lblGlobalMessage2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // GlobalMessage2Textbox
            // 
			this.GlobalMessage2Textbox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.GlobalMessage2Textbox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.GlobalMessage2Textbox.Multiline = true;
            this.GlobalMessage2Textbox.Name = "GlobalMessage2Textbox";
            this.GlobalMessage2Textbox.Height = 100;
            this.GlobalMessage2Textbox.TabIndex = 1;
            // 
            // lblFormattingOptions
            // 
            this.lblFormattingOptions.Name = "label3";
            this.lblFormattingOptions.AutoSize = true;
            this.lblFormattingOptions.TabIndex = 9;
            this.lblFormattingOptions.Text = "Formatting Options";
            this.lblFormattingOptions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // formattingOptionsSeparator
            // 
            this.formattingOptionsSeparator.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.formattingOptionsSeparator.BackColor = System.Drawing.SystemColors.ControlText;
            this.formattingOptionsSeparator.Name = "panel4";
            this.formattingOptionsSeparator.Height = 1;
            this.formattingOptionsSeparator.TabIndex = 10;
            // 
            // PatientStatementOptionsPanel
            // 
            this.PatientStatementOptionsPanel.Controls.Add(this.DaysBetweenStatementsTextbox);
            this.PatientStatementOptionsPanel.Controls.Add(this.lblDaysBetweenStatements);
            this.PatientStatementOptionsPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.PatientStatementOptionsPanel.Name = "PatientStatementOptionsPanel";
            this.PatientStatementOptionsPanel.AutoSize = true;
            this.PatientStatementOptionsPanel.TabIndex = 3;
            // 
            // DaysBetweenStatementsTextbox
            // 
			this.DaysBetweenStatementsTextbox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.DaysBetweenStatementsTextbox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.DaysBetweenStatementsTextbox.Name = "DaysBetweenStatementsTextbox";
            this.DaysBetweenStatementsTextbox.TabIndex = 0;
            // 
            // lblDaysBetweenStatements
            // 
            this.lblDaysBetweenStatements.Name = "label7";
            this.lblDaysBetweenStatements.AutoSize = true;
            this.lblDaysBetweenStatements.TabIndex = 0;
            this.lblDaysBetweenStatements.Text = "Days Between Statements:";
            this.lblDaysBetweenStatements.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DefaultPatientStatementBatchOptionsPanel
            // 
            this.DefaultPatientStatementBatchOptionsPanel.Controls.Add(this.lblDefaultBatchOptions);
            this.DefaultPatientStatementBatchOptionsPanel.Controls.Add(this.defaultBatchOptionsSeparator);
            this.DefaultPatientStatementBatchOptionsPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.DefaultPatientStatementBatchOptionsPanel.Name = "DefaultPatientStatementBatchOptionsPanel";
            this.DefaultPatientStatementBatchOptionsPanel.Padding = new Padding(10, 5, 5, 5);
            this.DefaultPatientStatementBatchOptionsPanel.Size = new System.Drawing.Size(1108, 17);
            this.DefaultPatientStatementBatchOptionsPanel.TabIndex = 8;
            // 
            // lblDefaultBatchOptions
            // 
            this.lblDefaultBatchOptions.Name = "label4";
            this.lblDefaultBatchOptions.AutoSize = true;
            this.lblDefaultBatchOptions.TabIndex = 9;
            this.lblDefaultBatchOptions.Text = "Default Batch Options";
            this.lblDefaultBatchOptions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // defaultBatchOptionsSeparator
            // 
            this.defaultBatchOptionsSeparator.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.defaultBatchOptionsSeparator.BackColor = System.Drawing.SystemColors.ControlText;
            this.defaultBatchOptionsSeparator.Name = "panel3";
            this.defaultBatchOptionsSeparator.Height = 1;
            this.defaultBatchOptionsSeparator.TabIndex = 10;
            // 
            // NotesPanel
            // 
            this.NotesPanel.Dock = DockStyle.Fill;
            this.NotesPanel.Controls.Add(this.NotesTextBox);
            this.NotesPanel.Name = "NotesPanel";
            this.NotesPanel.Padding = new Padding(10, 5, 5, 5);
            this.NotesPanel.TabIndex = 6;
            // 
            // NotesTextBox
            // 
            this.NotesTextBox.Dock = DockStyle.Fill;
            this.NotesTextBox.Multiline = true;
            this.NotesTextBox.Name = "NotesTextBox";
            this.NotesTextBox.ScrollBars = ScrollBars.Vertical;
            this.NotesTextBox.TabIndex = 0;
            // 
            // PatientStatementOptionsPanel2
            // 
            this.PatientStatementOptionsPanel2.Controls.Add(this.MinimumAllowedBalanceTextbox);
            this.PatientStatementOptionsPanel2.Controls.Add(this.lblMinimumBalance);
            this.PatientStatementOptionsPanel2.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.PatientStatementOptionsPanel2.Name = "PatientStatementOptionsPanel2";
            this.PatientStatementOptionsPanel2.AutoSize = true;
            this.PatientStatementOptionsPanel2.TabIndex = 4;
            // 
            // MinimumAllowedBalanceTextbox
            // 
			this.MinimumAllowedBalanceTextbox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.MinimumAllowedBalanceTextbox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 5);
            this.MinimumAllowedBalanceTextbox.Name = "MinimumAllowedBalanceTextbox";
            this.MinimumAllowedBalanceTextbox.TabIndex = 0;
            // 
            // lblMinimumBalance
            // 
            this.lblMinimumBalance.Name = "label5";
            this.lblMinimumBalance.AutoSize = true;
            this.lblMinimumBalance.TabIndex = 0;
            this.lblMinimumBalance.Text = "Minimum Balance:";
            this.lblMinimumBalance.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ManagePatientStatementsPanel
            // 
            this.ManagePatientStatementsPanel.Controls.Add(this.ManagePatientStatements);
            this.ManagePatientStatementsPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.ManagePatientStatementsPanel.Name = "ManagePatientStatementsPanel";
            this.ManagePatientStatementsPanel.AutoSize = true;
            this.ManagePatientStatementsPanel.TabIndex = 5;
            // 
            // ManagePatientStatements
            // 
            this.ManagePatientStatements.Name = "ManagePatientStatements";
            this.ManagePatientStatements.AutoSize = true;
            this.ManagePatientStatements.TabIndex = 0;
            this.ManagePatientStatements.TabStop = true;
            this.ManagePatientStatements.Text = "Manage patient statement dunning messages";
            this.ManagePatientStatements.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblNotes
            // 
            this.lblNotes.Name = "label6";
            this.lblNotes.AutoSize = true;
            this.lblNotes.TabIndex = 9;
            this.lblNotes.Text = "Notes";
            this.lblNotes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // notesSeparator
            // 
			this.notesSeparator.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.notesSeparator.BackColor = System.Drawing.SystemColors.ControlText;
            this.notesSeparator.Name = "panel5";
            this.notesSeparator.Height = 1;
            this.notesSeparator.TabIndex = 10;
            // 
            // CustomNameTextbox
            // 
			this.CustomNameTextbox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.CustomNameTextbox.Enabled = false;
            this.CustomNameTextbox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.CustomNameTextbox.MaxLength = 50;
            this.CustomNameTextbox.Name = "CustomNameTextbox";
            this.CustomNameTextbox.TabIndex = 2;
            // 
            // lblCustomName
            // 
            this.lblCustomName.AutoSize = true;
            this.lblCustomName.Name = "label11";
            this.lblCustomName.TabIndex = 15;
            this.lblCustomName.Text = "Custom Name:";
            this.lblCustomName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPracticeName
            // 
            this.lblPracticeName.AutoSize = true;
            this.lblPracticeName.Name = "label8";
            this.lblPracticeName.TabIndex = 13;
            this.lblPracticeName.Text = "Practice Name:";
            this.lblPracticeName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PracticeNameCombobox
            // 
			this.PracticeNameCombobox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.PracticeNameCombobox.FormattingEnabled = true;
            this.PracticeNameCombobox.Items.AddRange(new object[] { "Default Practice Name (Recommended)", "Custom Practice Name"});
            this.PracticeNameCombobox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.PracticeNameCombobox.MaxDropDownItems = 2;
            this.PracticeNameCombobox.Name = "PracticeNameCombobox";
            this.PracticeNameCombobox.TabIndex = 1;
            // 
            // OfficeHoursTextBox
            // 
            this.OfficeHoursTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.OfficeHoursTextBox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 3);
            this.OfficeHoursTextBox.MaxLength = 50;
            this.OfficeHoursTextBox.Name = "OfficeHoursTextBox";
            this.OfficeHoursTextBox.TabIndex = 5;
            // 
            // lblOfficeHours
            // 
            this.lblOfficeHours.Name = "label13";
            this.lblOfficeHours.AutoSize = true;
            this.lblOfficeHours.TabIndex = 6;
            this.lblOfficeHours.Text = "Office Hours:";
            this.lblOfficeHours.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // MastercardCheckbox
            // 
            this.MastercardCheckbox.AutoSize = true;
            this.MastercardCheckbox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.MastercardCheckbox.Name = "MastercardCheckbox";
            this.MastercardCheckbox.TabIndex = 8;
            this.MastercardCheckbox.Text = "Mastercard";
            this.MastercardCheckbox.UseVisualStyleBackColor = true;
            // 
            // VisaCheckbox
            // 
            this.VisaCheckbox.AutoSize = true;
            this.VisaCheckbox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.VisaCheckbox.Name = "VisaCheckbox";
            this.VisaCheckbox.TabIndex = 9;
            this.VisaCheckbox.Text = "Visa";
            this.VisaCheckbox.UseVisualStyleBackColor = true;
            // 
            // DiscoverCheckbox
            // 
            this.DiscoverCheckbox.AutoSize = true;
            this.DiscoverCheckbox.Name = "DiscoverCheckbox";
            this.DiscoverCheckbox.TabIndex = 7;
            this.DiscoverCheckbox.Text = "Discover";
            this.DiscoverCheckbox.UseVisualStyleBackColor = true;
            // 
            // AmexCheckbox
            // 
            this.AmexCheckbox.AutoSize = true;
            this.AmexCheckbox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.AmexCheckbox.Name = "AmexCheckbox";
            this.AmexCheckbox.TabIndex = 6;
            this.AmexCheckbox.Text = "American Express";
            this.AmexCheckbox.UseVisualStyleBackColor = true;
            // 
            // lblCreditCards
            // 
            this.lblCreditCards.Name = "label16";
            this.lblCreditCards.AutoSize = true;
            this.lblCreditCards.TabIndex = 8;
            this.lblCreditCards.Text = "Credit Cards:";
            this.lblCreditCards.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CustomBillingPhoneTextboxExt
            // 
			this.CustomBillingPhoneTextboxExt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.CustomBillingPhoneTextboxExt.Enabled = false;
            this.CustomBillingPhoneTextboxExt.Margin = new System.Windows.Forms.Padding(10, 5, 5, 0);
            this.CustomBillingPhoneTextboxExt.MaxLength = 50;
            this.CustomBillingPhoneTextboxExt.Name = "CustomBillingPhoneTextboxExt";
            this.CustomBillingPhoneTextboxExt.TabIndex = 2;
            // 
            // CustomBillingPhoneTextbox
            // 
			this.CustomBillingPhoneTextbox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.CustomBillingPhoneTextbox.Enabled = false;
            this.CustomBillingPhoneTextbox.Margin = new System.Windows.Forms.Padding(2, 5, 5, 0);
            this.CustomBillingPhoneTextbox.MaxLength = 50;
            this.CustomBillingPhoneTextbox.Name = "CustomBillingPhoneTextbox";
            this.CustomBillingPhoneTextbox.TabIndex = 2;
            // 
            // lblBillingCustomPhone
            // 
            this.lblBillingCustomPhone.Name = "lblBillingCustomPhone";
            this.lblBillingCustomPhone.AutoSize = true;
            this.lblBillingCustomPhone.TabIndex = 4;
            this.lblBillingCustomPhone.Text = "Custom Phone #";
            this.lblBillingCustomPhone.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BillingPhoneList
            // 
            this.BillingPhoneList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.BillingPhoneList.FormattingEnabled = true;
            this.BillingPhoneList.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.BillingPhoneList.Name = "BillingPhoneList";
            this.BillingPhoneList.TabIndex = 4;
            // 
            // lblBillingPhone
            // 
            this.lblBillingPhone.Name = "lblBillingPhone";
            this.lblBillingPhone.AutoSize = true;
            this.lblBillingPhone.TabIndex = 4;
            this.lblBillingPhone.Text = "Billing Questions Phone #";
            this.lblBillingPhone.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DisablePayByPhone
            // 
            this.DisablePayByPhone.AutoSize = true;
            this.DisablePayByPhone.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.DisablePayByPhone.Name = "DisablePayByPhone";
            this.DisablePayByPhone.TabIndex = 6;
            this.DisablePayByPhone.Text = "Disable Payment by Phone";
            this.DisablePayByPhone.UseVisualStyleBackColor = true;
            // 
            // CustomPayPhoneTextboxExt
            // 
			this.CustomPayPhoneTextboxExt.Anchor =  AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.CustomPayPhoneTextboxExt.AutoSize = true;
            this.CustomPayPhoneTextboxExt.Enabled = false;
            this.CustomPayPhoneTextboxExt.Margin = new System.Windows.Forms.Padding(10, 5, 5, 0);
            this.CustomPayPhoneTextboxExt.MaxLength = 50;
            this.CustomPayPhoneTextboxExt.Name = "CustomPayPhoneTextboxExt";
            this.CustomPayPhoneTextboxExt.TabIndex = 3;
            // 
            // CustomPayPhoneTextbox
            // 
			this.CustomPayPhoneTextbox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.CustomPayPhoneTextbox.AutoSize = true;
            this.CustomPayPhoneTextbox.Enabled = false;
            this.CustomPayPhoneTextbox.Margin = new System.Windows.Forms.Padding(2, 5, 5, 0);
            this.CustomPayPhoneTextbox.MaxLength = 50;
            this.CustomPayPhoneTextbox.Name = "CustomPayPhoneTextbox";
            this.CustomPayPhoneTextbox.TabIndex = 2;
            // 
            // lblCustomPayByPhone
            // 
            this.lblCustomPayByPhone.Name = "lblCustomPayByPhone";
            this.lblCustomPayByPhone.AutoSize = true;
            this.lblCustomPayByPhone.TabIndex = 4;
            this.lblCustomPayByPhone.Text = "Custom Phone #";
            this.lblCustomPayByPhone.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PayByPhoneList
            // 
            this.PayByPhoneList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.PayByPhoneList.FormattingEnabled = true;
            this.PayByPhoneList.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.PayByPhoneList.Name = "PayByPhoneList";
            this.PayByPhoneList.TabIndex = 4;
            // 
            // lblPayByPhone
            // 
            this.lblPayByPhone.Name = "lblPayByPhone";
            this.lblPayByPhone.AutoSize = true;
            this.lblPayByPhone.TabIndex = 4;
            this.lblPayByPhone.Text = "Pay by Phone #";
            this.lblPayByPhone.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // onlinePaymentLinkLabel
            // 
			this.onlinePaymentLinkLabel.Name = "onlinePaymentLinkLabel";
            this.onlinePaymentLinkLabel.AutoSize = true;
            this.onlinePaymentLinkLabel.TabIndex = 9;
            this.onlinePaymentLinkLabel.Text = "Online Payment Link:";
            this.onlinePaymentLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // balanceDueDaysLabel
            // 
			this.balanceDueDaysLabel.Name = "balanceDueDaysLabel";
            this.balanceDueDaysLabel.AutoSize = true;
            this.balanceDueDaysLabel.TabIndex = 9;
            this.balanceDueDaysLabel.Text = "Balance Due Date:";
            this.balanceDueDaysLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // onlinePaymentLinkTextBox
            // 
			this.onlinePaymentLinkTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.onlinePaymentLinkTextBox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.onlinePaymentLinkTextBox.Name = "onlinePaymentLinkTextBox";
            this.onlinePaymentLinkTextBox.TabIndex = 1;
            // 
            // balanceDueDaysTextBox
            // 
			this.balanceDueDaysTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.balanceDueDaysTextBox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.balanceDueDaysTextBox.Name = "balanceDueDaysTextBox";
            this.balanceDueDaysTextBox.TabIndex = 1;

            // 
            // RemitAddressTypeList
            // 
            this.RemitAddressTypeList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.RemitAddressTypeList.FormattingEnabled = true;
            this.RemitAddressTypeList.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.RemitAddressTypeList.Name = "RemitAddressTypeList";
            this.RemitAddressTypeList.TabIndex = 4;
            // 
            // lblRemitAddress
            // 
            this.lblRemitAddress.Name = "label15";
            this.lblRemitAddress.AutoSize = true;
            this.lblRemitAddress.TabIndex = 4;
            this.lblRemitAddress.Text = "Remit Address:";
            this.lblRemitAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PracticeAddressTypeList
            // 
			this.PracticeAddressTypeList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.PracticeAddressTypeList.FormattingEnabled = true;
            this.PracticeAddressTypeList.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.PracticeAddressTypeList.Name = "PracticeAddressTypeList";
            this.PracticeAddressTypeList.TabIndex = 3;
            // 
            // lblPracticeAddress
            // 
            this.lblPracticeAddress.AutoSize = true;
            this.lblPracticeAddress.Name = "label14";
            this.lblPracticeAddress.TabIndex = 2;
            this.lblPracticeAddress.Text = "Practice Address:";
            this.lblPracticeAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // HelpLink
            // 
            this.HelpLink.Name = "HelpLink";
            this.HelpLink.AutoSize = true;
            this.HelpLink.TabIndex = 0;
            this.HelpLink.TabStop = true;
            this.HelpLink.Text = "How do these options affect my statements?";
            this.HelpLink.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblElectronicFormat
            // 
            this.lblElectronicFormat.AutoSize = true;
            this.lblElectronicFormat.Name = "label9";
            this.lblElectronicFormat.TabIndex = 0;
            this.lblElectronicFormat.Text = "Electronic Format:";
            this.lblElectronicFormat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ElectronicFormatCombobox
            // 
			this.ElectronicFormatCombobox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ElectronicFormatCombobox.FormattingEnabled = true;
            this.ElectronicFormatCombobox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.ElectronicFormatCombobox.Name = "ElectronicFormatCombobox";
            this.ElectronicFormatCombobox.TabIndex = 0;
            // 
            // lblBillingSequence
            // 
            this.lblBillingSequence.Name = "label17";
            this.lblBillingSequence.AutoSize = true;
            this.lblBillingSequence.TabIndex = 9;
            this.lblBillingSequence.Text = "Billing Sequence:";
            // 
            // PatientStatementOptionsPanel3
            // 
            this.PatientStatementOptionsPanel3.Controls.Add(this.MaxStatementsEdit);
            this.PatientStatementOptionsPanel3.Controls.Add(this.lblMaxStatementsSent);
            this.PatientStatementOptionsPanel3.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.PatientStatementOptionsPanel3.Name = "PatientStatementOptionsPanel3";
            this.PatientStatementOptionsPanel3.Size = new System.Drawing.Size(451, 32);
            this.PatientStatementOptionsPanel3.TabIndex = 4;
            // 
            // MaxStatementsEdit
            // 
			this.MaxStatementsEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.MaxStatementsEdit.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.MaxStatementsEdit.Name = "MaxStatementsEdit";
            this.MaxStatementsEdit.TabIndex = 0;
            // 
            // lblMaxStatementsSent
            // 
            this.lblMaxStatementsSent.Name = "label20";
            this.lblMaxStatementsSent.AutoSize = true;
            this.lblMaxStatementsSent.TabIndex = 0;
            this.lblMaxStatementsSent.Text = "Max Statements Sent:";
            this.lblMaxStatementsSent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBillingOptions
            // 
            this.lblBillingOptions.Name = "label19";
            this.lblBillingOptions.AutoSize = true;
            this.lblBillingOptions.TabIndex = 9;
            this.lblBillingOptions.Text = "Billing Options";
            this.lblBillingOptions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // billingOptionsSeparator
            // 
			this.billingOptionsSeparator.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.billingOptionsSeparator.BackColor = System.Drawing.SystemColors.ControlText;
            this.billingOptionsSeparator.Name = "panel6";
            this.billingOptionsSeparator.Height = 1;
            this.billingOptionsSeparator.TabIndex = 10;
            // 
            // DelayPanel
            // 
            this.DelayPanel.Controls.Add(this.DelayEdit);
            this.DelayPanel.Controls.Add(this.lblDelay);
            this.DelayPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.DelayPanel.Name = "DelayPanel";
            this.DelayPanel.Size = new System.Drawing.Size(451, 32);
            this.DelayPanel.TabIndex = 6;
            // 
            // DelayEdit
            // 
			this.DelayEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.DelayEdit.Margin = new System.Windows.Forms.Padding(3, 3, 3, 5);
            this.DelayEdit.Name = "DelayEdit";
            this.DelayEdit.TabIndex = 0;
            // 
            // lblDelay
            // 
            this.lblDelay.Name = "label18";
            this.lblDelay.TabIndex = 0;
            this.lblDelay.Text = "Delay (1-30 days):";
            this.lblDelay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BillingSequencePanel
            // 
            this.BillingSequencePanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.BillingSequencePanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.BillingSequencePanel.Name = "BillingSequencePanel";
            this.BillingSequencePanel.AutoSize = true;
            this.BillingSequencePanel.TabIndex = 5;
            // 
            // BillingSequenceComboBox
            // 
			this.BillingSequenceComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.BillingSequenceComboBox.FormattingEnabled = true;
            this.BillingSequenceComboBox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.BillingSequenceComboBox.Name = "BillingSequenceComboBox";
            this.BillingSequenceComboBox.TabIndex = 0;

            #region Control Binding

            TableLayoutPanelHelper.SetColumnWidths(this._loginPanel, SizeType.Percent, 15, 35, 50);
			TableLayoutPanelHelper.AddControlsToNewRow(this._loginPanel, this.lblVendor, this.MailingHouseCombobox);
			TableLayoutPanelHelper.AddControlsToNewRow(this._loginPanel, this.lblLogin, this.LoginTextbox);
            TableLayoutPanelHelper.AddControlsToNewRow(this._loginPanel, this.lblPassword, this.PasswordTextbox);
            TableLayoutPanelHelper.AddControlsToNewRow(this._formContainerPanel, this._loginPanel);
			TableLayoutPanelHelper.AddControlsToNewRow(this._creditCardCheckboxesPanel, this.AmexCheckbox, this.DiscoverCheckbox);
			TableLayoutPanelHelper.AddControlsToNewRow(this._creditCardCheckboxesPanel, this.MastercardCheckbox, this.VisaCheckbox);

			TableLayoutPanelHelper.SetColumnWidths(_formattingOptionsLeftPanel, SizeType.Percent, 30, 70);
			TableLayoutPanelHelper.AddControlsToNewRow(_formattingOptionsLeftPanel, this.lblElectronicFormat, this.ElectronicFormatCombobox);
			TableLayoutPanelHelper.AddControlsToNewRow(_formattingOptionsLeftPanel, this.lblPracticeName, this.PracticeNameCombobox);
			TableLayoutPanelHelper.AddControlsToNewRow(_formattingOptionsLeftPanel, this.lblCustomName, this.CustomNameTextbox);
			TableLayoutPanelHelper.AddControlsToNewRow(_formattingOptionsLeftPanel, this.lblPracticeAddress, this.PracticeAddressTypeList);
			TableLayoutPanelHelper.AddControlsToNewRow(_formattingOptionsLeftPanel, this.lblRemitAddress, this.RemitAddressTypeList);
			TableLayoutPanelHelper.SetColumnWidths(_payByPhoneCustomPhonePanel, SizeType.Percent, 75, 25);
			TableLayoutPanelHelper.AddControlsToNewRow(_payByPhoneCustomPhonePanel, this.CustomPayPhoneTextbox, this.CustomPayPhoneTextboxExt);
			TableLayoutPanelHelper.SetColumnWidths(_billingQuestionsCustomPhonePanel, SizeType.Percent, 75, 25);
			TableLayoutPanelHelper.AddControlsToNewRow(_billingQuestionsCustomPhonePanel, this.CustomBillingPhoneTextbox, this.CustomBillingPhoneTextboxExt);
			if (PracticeController.StatementPhoneSettingFeatureEnabled)
			{
				TableLayoutPanelHelper.AddControlsToNewRow(_formattingOptionsLeftPanel, this.lblPayByPhone, this.PayByPhoneList);
				TableLayoutPanelHelper.AddControlsToNewRow(_formattingOptionsLeftPanel, this.lblCustomPayByPhone, _payByPhoneCustomPhonePanel);
				TableLayoutPanelHelper.AddControlsToNewRow(_formattingOptionsLeftPanel, this.lblDisable, this.DisablePayByPhone);
				TableLayoutPanelHelper.AddControlsToNewRow(_formattingOptionsLeftPanel, this.lblBillingPhone, this.BillingPhoneList);
				TableLayoutPanelHelper.AddControlsToNewRow(_formattingOptionsLeftPanel, this.lblBillingCustomPhone, _billingQuestionsCustomPhonePanel);
			}
			TableLayoutPanelHelper.AddControlsToNewRow(_formattingOptionsLeftPanel, this.lblOfficeHours, this.OfficeHoursTextBox);
			TableLayoutPanelHelper.AddControlsToNewRow(_formattingOptionsLeftPanel, this.lblCreditCards, this._creditCardCheckboxesPanel);
			if (_areOnlinePaymentFieldsVisible)
			{
				TableLayoutPanelHelper.AddControlsToNewRow(_formattingOptionsLeftPanel, this.onlinePaymentLinkLabel, this.onlinePaymentLinkTextBox);
				TableLayoutPanelHelper.AddControlsToNewRow(_formattingOptionsLeftPanel, this.balanceDueDaysLabel, this.balanceDueDaysTextBox);
			}
			TableLayoutPanelHelper.SetColumnWidths(_formattingOptionsRightPanel, SizeType.Percent, 30, 70);
			TableLayoutPanelHelper.AddControlsToNewRow(_formattingOptionsRightPanel, this.lblGlobalMessage1, this.GlobalMessage1Textbox);
			TableLayoutPanelHelper.AddControlsToNewRow(_formattingOptionsRightPanel, this.lblGlobalMessage2, this.GlobalMessage2Textbox);
			TableLayoutPanelHelper.SetColumnWidths(_formattingOptionsContainerPanel, SizeType.Percent, 50, 50);
			TableLayoutPanelHelper.AddControlsToNewRow(_formattingOptionsContainerPanel, this._formattingOptionsLeftPanel, this._formattingOptionsRightPanel);
			TableLayoutPanelHelper.AddControlsToNewRow(this._helpLinkCustomPhonePanel, this.HelpLink);
			TableLayoutPanelHelper.AddControlsToNewRow(this._formattingOptionsPanelHeader, this.lblFormattingOptions, this.formattingOptionsSeparator);
			TableLayoutPanelHelper.AddControlsToNewRow(_formContainerPanel, this._formattingOptionsPanelHeader);
			if (PracticeController.StatementPhoneSettingFeatureEnabled)
			{
				TableLayoutPanelHelper.AddControlsToNewRow(_formContainerPanel, this._helpLinkCustomPhonePanel);
			}
			TableLayoutPanelHelper.AddControlsToNewRow(_formContainerPanel, this._formattingOptionsContainerPanel);


			TableLayoutPanelHelper.SetColumnWidths(this._defaultBatchOptionsPanel, SizeType.Percent, 15, 35, 15, 35);
			TableLayoutPanelHelper.AddControlsToNewRow(this._defaultBatchOptionsPanel, this.lblDaysBetweenStatements, this.DaysBetweenStatementsTextbox, this.lblMinimumBalance, this.MinimumAllowedBalanceTextbox);
			TableLayoutPanelHelper.AddControlsToNewRow(this._defaultBatchOptionsPanel, this.lblMaxStatementsSent, this.MaxStatementsEdit, this.ManagePatientStatementsPanel);
            this._defaultBatchOptionsPanel.SetColumnSpan(this.ManagePatientStatementsPanel, 2);

			TableLayoutPanelHelper.AddControlsToNewRow(this._defaultBatchOptionsHeader, this.lblDefaultBatchOptions, this.defaultBatchOptionsSeparator);
			TableLayoutPanelHelper.AddControlsToNewRow(_formContainerPanel, this._defaultBatchOptionsHeader);
			TableLayoutPanelHelper.AddControlsToNewRow(_formContainerPanel, this._defaultBatchOptionsPanel);

			
			TableLayoutPanelHelper.SetColumnWidths(BillingSequencePanel, SizeType.Percent, 15, 35, 50);
			TableLayoutPanelHelper.AddControlsToNewRow(BillingSequencePanel, this.lblBillingSequence, this.BillingSequenceComboBox);
			

			TableLayoutPanelHelper.AddControlsToNewRow(this._billingOptionsHeader, this.lblBillingOptions, this.billingOptionsSeparator);
			TableLayoutPanelHelper.AddControlsToNewRow(this._formContainerPanel, this._billingOptionsHeader);
			TableLayoutPanelHelper.AddControlsToNewRow(_formContainerPanel, this.BillingSequencePanel);
			

			TableLayoutPanelHelper.AddControlsToNewRow(_notesHeader, this.lblNotes, this.notesSeparator);
			TableLayoutPanelHelper.AddControlsToNewRow(this._formContainerPanel, _notesHeader);
			TableLayoutPanelHelper.AddControlsToNewRow(this._formContainerPanel, this.NotesPanel);

			this.Controls.Add(this._formContainerPanel);
		
            #endregion

            this.Name = "ElectronicPatientStatementsOptionsControl";
			this.AutoScroll = true;
            this.PatientStatementOptionsPanel.ResumeLayout(false);
            this.PatientStatementOptionsPanel.PerformLayout();
            this.DefaultPatientStatementBatchOptionsPanel.ResumeLayout(false);
            this.DefaultPatientStatementBatchOptionsPanel.PerformLayout();
            this.NotesPanel.ResumeLayout(false);
            this.NotesPanel.PerformLayout();
            this.PatientStatementOptionsPanel2.ResumeLayout(false);
            this.PatientStatementOptionsPanel2.PerformLayout();
            this.ManagePatientStatementsPanel.ResumeLayout(false);
            this.ManagePatientStatementsPanel.PerformLayout();
            this.FormatPanel.ResumeLayout(false);
            this.FormatPanel.PerformLayout();
            this.PatientStatementOptionsPanel3.ResumeLayout(false);
            this.PatientStatementOptionsPanel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.DelayPanel.ResumeLayout(false);
            this.DelayPanel.PerformLayout();
            this.BillingSequencePanel.ResumeLayout(false);
            this._defaultBatchOptionsPanel.ResumeLayout(false);
            this._defaultBatchOptionsPanel.PerformLayout();
            this._formattingOptionsContainerPanel.ResumeLayout(false);
            this._formattingOptionsContainerPanel.PerformLayout();
            this._formattingOptionsLeftPanel.ResumeLayout(false);
            this._formattingOptionsLeftPanel.PerformLayout();
            this._formattingOptionsRightPanel.ResumeLayout(false);
            this._formattingOptionsRightPanel.PerformLayout();
            this._helpLinkCustomPhonePanel.ResumeLayout(false);
            this._helpLinkCustomPhonePanel.PerformLayout();
            this._creditCardCheckboxesPanel.ResumeLayout(false);
            this._creditCardCheckboxesPanel.PerformLayout();
            this._payByPhoneCustomPhonePanel.ResumeLayout(false);
            this._payByPhoneCustomPhonePanel.PerformLayout();
            this._billingQuestionsCustomPhonePanel.ResumeLayout(false);
            this._billingQuestionsCustomPhonePanel.PerformLayout();
            this._loginPanel.ResumeLayout(false);
            this._loginPanel.PerformLayout();
            this._formContainerPanel.ResumeLayout(false);
            this._formContainerPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
