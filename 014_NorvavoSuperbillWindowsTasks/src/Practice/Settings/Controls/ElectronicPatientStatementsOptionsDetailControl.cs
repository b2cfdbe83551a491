/*
 * Hosts the electronic patient statement settings panel for one practice, tying a child options
 * control to a single practice row and to vendor and format lookup tables. FormatConfigData must
 * be set before BindData, because BindData's vendor and format lookups read the tables it
 * supplies. BindData binds each field, writes defaults into empty columns, and enables controls
 * from the chosen vendor and format. It attaches the selection handlers that can rewrite stored
 * values only after that. While editing, TextChanged handlers strip characters that would make
 * numeric boxes invalid, and selection handlers enable or clear dependent fields. On save, pending
 * edits are committed to the row and checked for vendor, credentials, custom name and custom phone
 * numbers, while the Save and Cancel buttons only raise events for the host.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    public class ElectronicPatientStatementsOptionsDetailControl : Norvavo.Windows.UI.Controls.Tasks.TemplateFormControl
    {
        #region Constants

        private const string VALIDATION_ERROR_MISSING_CREDENTIALS = "Sorry, but a client id and password are necessary to enroll this practice in electronic patient statement services.";
        private const string VALIDATION_ERROR_MISSING_MAILING_HOUSE = "Please select a Mailing House.";
        private const string VALIDATION_ERROR_MISSING_CUSTOM_PRACTICE = "Sorry, but you need to enter the Custom Practice Name to continue.";
        private const string VALIDATION_ERROR_MISSING_CUSTOM_PAYBYPHONE = "Sorry, but you need to enter the Custom Pay by phone number to continue.";
        private const string VALIDATION_ERROR_MISSING_CUSTOM_BILLINGPHONE = "Sorry, but you need to enter the Custom Billing questions phone number to continue.";

        private const string VALIDATION_ERROR_EXCEEDED_GLOBAL_MESSAGE_1_LIMIT = "Please ensure the Global Message 1 is not greater than 300 chars, currently {0}";
        private const string VALIDATION_ERROR_EXCEEDED_GLOBAL_MESSAGE_2_LIMIT = "Please ensure the Global Message 2 is not greater than 300 chars, currently {0}";

        /// <summary>
        /// The 300 limits are also written into the two message texts above, so changing either
        /// limit needs the matching message changed too.
        /// </summary>
        private const int GLOBAL_MESSAGE_1_MAX_LENGTH = 300;
        private const int GLOBAL_MESSAGE_2_MAX_LENGTH = 300;
        #endregion

        /// <summary>
        /// Default view of the PRACTICE table, set by BindData; every read and write goes to its
        /// row 0, the practice being edited, and it stays null until BindData runs.
        /// </summary>
        System.Data.DataView _practiceDV;
        System.Data.DataView _practiceAddressTypeDV;
        System.Data.DataView _remitAddressTypeDV;
        System.Data.DataView _billingQuestionPhoneTypesDV;
        System.Data.DataView _phoneNumberTypesDV;
        /// <summary>
        /// Set by FormatConfigData; only their underlying tables are used, as sources for fresh
        /// filtered views in the lookup and validation methods.
        /// </summary>
        System.Data.DataView _statementsVendorDV;
        System.Data.DataView _statementsFormatDV;

        Norvavo.Superbill.Windows.UI.Controls.SaveButton _saveButton;
        Button _cancelButton;

        private System.ComponentModel.Container components = null;

        public ElectronicPatientStatementsOptionsControl _optionsControl;
        /// <summary>
        /// The constructor builds both views over this empty table so they exist early;
        /// FormatConfigData replaces the table and both views with ones over the StatementFormats
        /// table.
        /// </summary>
        System.Data.DataTable tblFormats = new DataTable();
        System.Data.DataView dvFormatPaper;
        /// <summary>
        /// dvFormatElectronic feeds the electronic format combo box, so its filter decides which
        /// formats appear there; dvFormatPaper is bound to no control and is used only to pick the
        /// first print format for the row.
        /// </summary>
        System.Data.DataView dvFormatElectronic;

        public ElectronicPatientStatementsOptionsDetailControl(int practiceID)
        {
            InitializeComponent();

            // The flag is read once here and passed to the options control's constructor.
            bool isPatientStatementCustomizationDarkFeatureEnabled = CustomerSettingsController.IsFeatureEnabled(practiceID, "dark-feature.pm-patient-statement-customization");

            _optionsControl = new ElectronicPatientStatementsOptionsControl(isPatientStatementCustomizationDarkFeatureEnabled);
            _optionsControl.Dock = DockStyle.Fill;
            _optionsControl.AutoScroll = true;
            // Sharing this control's BindingContext makes the child's bindings use the same
            // CurrencyManager that SaveElectronicPatientStatementsOptionsDetail fetches from
            // this.BindingContext, so its EndCurrentEdit commits their edits.
            _optionsControl.BindingContext = this.BindingContext;

            this.AddControl(_optionsControl);

            // These handlers are attached before any data is bound; the vendor, format, phone list
            // and practice name handlers are attached later in BindData, after initial values are
            // set.
            _optionsControl.BillingSequenceComboBox.SelectedValueChanged += new EventHandler(BillingSequenceComboBox_SelectedValueChanged);
            _optionsControl.DelayEdit.TextChanged += new EventHandler(DelayEdit_TextChanged);
            _optionsControl.DaysBetweenStatementsTextbox.TextChanged += new EventHandler(DaysBetweenStatementsTextbox_TextChanged);
            _optionsControl.MaxStatementsEdit.TextChanged += new EventHandler(MaxStatementsEdit_TextChanged);
            _optionsControl.DisablePayByPhone.CheckedChanged += new EventHandler(DisablePayByPhone_CheckedChanged);
            _optionsControl.balanceDueDaysTextBox.TextChanged += new EventHandler(BalanceDueDays_TextChanged);

            _saveButton = new SaveButton();
            _saveButton.Text = "Save";
            _saveButton.Click += new EventHandler(Event_Save);

            _cancelButton = new Button();
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += new EventHandler(Event_Cancel);

            this.AddButton(_saveButton);
            this.AddButton(_cancelButton);

            dvFormatPaper = new DataView(tblFormats);
            dvFormatElectronic = new DataView(tblFormats);

            // Must run after the buttons are created, since EnforceSecurity enables or disables
            // _saveButton.
            this.EnforceSecurity();
        }

        /// <summary>
        /// Keeps the box trimmed and integer-only; for example typing 1, 4, x gives '14x', which
        /// fails int.TryParse, so RemoveInvalidCharacter drops the x. When trimming changes the
        /// text, reassigning Text raises TextChanged again and re-runs this check.
        /// </summary>
        private void DaysBetweenStatementsTextbox_TextChanged(object sender, EventArgs e)
        {
            _optionsControl.DaysBetweenStatementsTextbox.Text = _optionsControl.DaysBetweenStatementsTextbox.Text.Trim();
            int number;
            if (_optionsControl.DaysBetweenStatementsTextbox.Text.Length > 0 && !int.TryParse(_optionsControl.DaysBetweenStatementsTextbox.Text, out number))
            {
                RemoveInvalidCharacter(_optionsControl.DaysBetweenStatementsTextbox);
            }
        }

        /// <summary>
        /// Same trim-and-strip rule as the days box; an empty box is allowed and left to the
        /// binding added in BindData, which maps an empty box to a null column.
        /// </summary>
        private void BalanceDueDays_TextChanged(object sender, EventArgs e)
        {
            _optionsControl.balanceDueDaysTextBox.Text = _optionsControl.balanceDueDaysTextBox.Text.Trim();
            int number;
            if (_optionsControl.balanceDueDaysTextBox.Text.Length > 0 && !int.TryParse(_optionsControl.balanceDueDaysTextBox.Text, out number))
            {
                RemoveInvalidCharacter(_optionsControl.balanceDueDaysTextBox);
            }
        }

        /// <summary>
        /// Same rule for the maximum statements count, which BindData defaults to 4 when the column
        /// is empty.
        /// </summary>
        private void MaxStatementsEdit_TextChanged(object sender, EventArgs e)
        {
            _optionsControl.MaxStatementsEdit.Text = _optionsControl.MaxStatementsEdit.Text.Trim();
            int number;
            if (_optionsControl.MaxStatementsEdit.Text.Length > 0 && !int.TryParse(_optionsControl.MaxStatementsEdit.Text, out number))
            {
                RemoveInvalidCharacter(_optionsControl.MaxStatementsEdit);
            }
        }

        /// <summary>
        /// Checking the box swaps the pay-by-phone list to a one-row table holding only the prompt
        /// with ID 5 and locks the list and custom number boxes. Unchecking rebinds the full phone
        /// type view and re-enables the custom boxes only when the list's value is 4, the same rule
        /// PayByPhoneList_SelectedValueChanged applies.
        /// </summary>
        private void DisablePayByPhone_CheckedChanged(object sender, EventArgs e)
        {
            if (_optionsControl.DisablePayByPhone.Checked)
            {
                DataTable tblSelectAPhoneNumber = new DataTable();
                tblSelectAPhoneNumber.Columns.Add("PhoneNumberTypeText");
                tblSelectAPhoneNumber.Columns.Add("PhoneNumberTypeID");

                DataRow nlblSelectAPhoneNumber = tblSelectAPhoneNumber.NewRow();
                nlblSelectAPhoneNumber["PhoneNumberTypeText"] = "Select a phone number";
                nlblSelectAPhoneNumber["PhoneNumberTypeID"] = 5;
                tblSelectAPhoneNumber.Rows.Add(nlblSelectAPhoneNumber);

                // A new one-row table is built on each check, so no entry from the full phone type
                // view is offered while pay by phone is disabled.
                this.AddComboboxBinding(_optionsControl.PayByPhoneList, new DataView(tblSelectAPhoneNumber), "PhoneNumberTypeText", "PhoneNumberTypeID");
                _optionsControl.PayByPhoneList.Enabled = false;

                _optionsControl.CustomPayPhoneTextbox.Enabled = false;
                _optionsControl.CustomPayPhoneTextboxExt.Enabled = false;
            }
            else
            {
                this.AddComboboxBinding(_optionsControl.PayByPhoneList, _phoneNumberTypesDV, "PhoneNumberTypeText", "PhoneNumberTypeID");
                _optionsControl.PayByPhoneList.Enabled = true;

                // -1 means no usable selection: SelectedValue can be null or not an int, and -1
                // never matches 4.
                int selectedPayByPhoneListValue = -1;
                if (_optionsControl.PayByPhoneList.SelectedValue != null && _optionsControl.PayByPhoneList.SelectedValue is int)
                {
                    selectedPayByPhoneListValue = (int)_optionsControl.PayByPhoneList.SelectedValue;
                }
                if (selectedPayByPhoneListValue == 4)
                {
                    _optionsControl.CustomPayPhoneTextbox.Enabled = true;
                    _optionsControl.CustomPayPhoneTextboxExt.Enabled = true;
                }
                else
                {
                    _optionsControl.CustomPayPhoneTextbox.Enabled = false;
                    _optionsControl.CustomPayPhoneTextboxExt.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Checks each global message against its 300-character limit and stops at the first one
        /// over; for example 305 characters in message 1 shows 'currently 305' and returns false
        /// without checking message 2, while exactly 300 passes.
        /// </summary>
        public bool ValidateGlobalMessages()
        {
            if (_optionsControl.GlobalMessage1Textbox.Text != null
                && _optionsControl.GlobalMessage1Textbox.Text.Length > GLOBAL_MESSAGE_1_MAX_LENGTH)
            {
                MessageBoxHelper.Show(string.Format(
                        VALIDATION_ERROR_EXCEEDED_GLOBAL_MESSAGE_1_LIMIT, 
                        _optionsControl.GlobalMessage1Textbox.Text.Length));
                return false;
            }
            if (_optionsControl.GlobalMessage2Textbox.Text != null
                && _optionsControl.GlobalMessage2Textbox.Text.Length > GLOBAL_MESSAGE_2_MAX_LENGTH)
            {
                MessageBoxHelper.Show(string.Format(
                        VALIDATION_ERROR_EXCEEDED_GLOBAL_MESSAGE_2_LIMIT,
                        _optionsControl.GlobalMessage2Textbox.Text.Length));
                return false;
            }

            return true;
        }

        public bool ValidateDelay()
        {
            // Applies only when the billing sequence shown is 'Email then print after delay',
            // matched by display text. An empty delay fails, and text that does not parse is not
            // reported here because DelayEdit_TextChanged keeps it from being typed.
            if (_optionsControl.BillingSequenceComboBox.Text.Equals("Email then print after delay"))
            {
                if (_optionsControl.DelayEdit.Text.Trim().Length == 0)
                {
                    MessageBox.Show("Delay time must be specified if 'Email then print after delay' is selected.");
                    return false;
                }

                int delayValue;
                
                if (int.TryParse(_optionsControl.DelayEdit.Text.Trim(), out delayValue))
                { 
                    // 0 is the only parsed value this check rejects.
                    if (delayValue == 0)
                    {
                        MessageBoxHelper.Show("Delay must be between 1 and 30 days");
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Allows whole numbers from -1 to 30 while typing; for example typing 3 then 5 gives 35,
        /// which is over 30, so the 5 is removed and 3 remains. A lone '-' fails int.TryParse and
        /// is removed too.
        /// </summary>
        private void DelayEdit_TextChanged(object sender, EventArgs e)
        {
            _optionsControl.DelayEdit.Text = _optionsControl.DelayEdit.Text.Trim();

            if (_optionsControl.DelayEdit.Text.Length > 0)
            {
                int delayValue;

                if (int.TryParse(_optionsControl.DelayEdit.Text, out delayValue))
                {
                    if ((delayValue > 30) || (delayValue < -1))
                    {
                        RemoveInvalidCharacter(_optionsControl.DelayEdit);
                    }
                }
                else
                {
                    RemoveInvalidCharacter(_optionsControl.DelayEdit);
                }
            }
        }

        /// <summary>
        /// This removes the character just before the caret, which is the one most recently typed,
        /// and puts the caret back in its place. With the caret at 0 the last character is removed
        /// instead. It assumes the bad character was typed at the caret. For pasted text, setting
        /// Text runs the handler again with the caret at 0, so characters go from the end until
        /// the text is valid.
        /// </summary>
        private void RemoveInvalidCharacter(TextBox txt)
        {
            var index = txt.SelectionStart;
            if (index < 1)
            {
                index = txt.Text.Length;
            }
            txt.Text = txt.Text.Remove(index - 1, 1);
            txt.Select(index - 1, 0);
        }

        private void BillingSequenceComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            // With nothing selected, the text is forced to a default chosen by item count: more
            // than one item gives 'Email then print after delay', otherwise 'Print only'.
            if (_optionsControl.BillingSequenceComboBox.SelectedIndex < 0)
            {
                _optionsControl.BillingSequenceComboBox.Text = _optionsControl.BillingSequenceComboBox.Items.Count > 1 ? "Email then print after delay" : "Print only";
            }

            // The delay panel shows only for the delay option; any other option resets the delay
            // to 4, so the row never keeps a hidden delay the user cannot see.
            if (_optionsControl.BillingSequenceComboBox.Text.Equals("Email then print after delay"))
            {
                _optionsControl.DelayPanel.Visible = true;
            }
            else
            {
                _optionsControl.DelayEdit.Text = "4";
                _optionsControl.DelayPanel.Visible = false;
            }
        }

        /// <summary>
        /// A vendor change refreshes the login boxes, then refilters formats with SetToFirst true,
        /// so the row's preferred print and electronic format IDs move to the lowest-ID formats of
        /// the new vendor.
        /// </summary>
        private void MailingHouseCombobox_SelectedValueChanged(object sender, EventArgs e)
        {
            ConfigureLoginControls();
            this.RebuildFormatViews(true);
        }

        /// <summary>
        /// ReadOnly follows a single permission; the same flag disables Save and is passed to the
        /// options control before the base class applies its own rules.
        /// </summary>
        protected override void EnforceSecurity()
        {
            this.ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.UsersCanAccessPracticeManagementPatientStatements);
            _saveButton.Enabled = !this.ReadOnly;
            _optionsControl.ReadOnly = this.ReadOnly;
            base.EnforceSecurity();
        }

        /// <summary>
        /// Each of these setters stores the view and binds it as the list source, with display and
        /// value columns, of the matching combo box; the SelectedValue binding to the practice row
        /// is added later in BindData.
        /// </summary>
        public System.Data.DataView PracticeAddressTypes
        {
            get { return _practiceAddressTypeDV; }
            set
            {
                _practiceAddressTypeDV = value;
                this.AddComboboxBinding(_optionsControl.PracticeAddressTypeList, _practiceAddressTypeDV, "AddressTypeName", "PracticeAddressTypeID");
            }
        }

        public System.Data.DataView RemitAddressTypes
        {
            get { return _remitAddressTypeDV; }
            set
            {
                _remitAddressTypeDV = value;
                this.AddComboboxBinding(_optionsControl.RemitAddressTypeList, _remitAddressTypeDV, "AddressTypeName", "PracticeAddressTypeID");
            }
        }

        /// <summary>
        /// This view is also the list restored when DisablePayByPhone is unchecked.
        /// </summary>
        public System.Data.DataView PhoneNumberTypes
        {
            get { return _phoneNumberTypesDV; }
            set
            {
                _phoneNumberTypesDV = value;
                this.AddComboboxBinding(_optionsControl.PayByPhoneList, _phoneNumberTypesDV, "PhoneNumberTypeText", "PhoneNumberTypeID");
            }
        }

        public System.Data.DataView BillingQuestionPhoneTypes
        {
            get { return _billingQuestionPhoneTypesDV; }
            set
            {
                _billingQuestionPhoneTypesDV = value;
                this.AddComboboxBinding(_optionsControl.BillingPhoneList, _billingQuestionPhoneTypesDV, "PhoneNumberTypeText", "PhoneNumberTypeID");
            }
        }

        /// <summary>
        /// Expects a PRACTICE table with at least one row, since row 0 is read directly.
        /// FormatConfigData must already be set, since ConfigureLoginControls and
        /// ConfigureFormattingOptions read its tables.
        /// </summary>
        public void BindData(System.Data.DataSet data)
        {
            _practiceDV = data.Tables["PRACTICE"].DefaultView;

            this.AddBinding(_optionsControl.LoginTextbox, "Text", _practiceDV, "EStatementsLogin");
            this.AddBinding(_optionsControl.PasswordTextbox, "Text", _practiceDV, "EStatementsPassword");
            this.AddBinding(_optionsControl.MinimumAllowedBalanceTextbox, "Text", _practiceDV, "EStatementsMinimumAllowableBalance",
                            ConversionUtil.FormatCurrencyDecimalPlaces, ConversionUtil.ParseCurrencyPositive);
            this.AddBinding(_optionsControl.DaysBetweenStatementsTextbox, "Text", _practiceDV, "EStatementsDaysBetweenStatements",
                            null, ConversionUtil.ParseIntPositive);

            this.AddBinding(_optionsControl.GlobalMessage1Textbox, "Text", _practiceDV, "EStatementsCustomText1");
            this.AddBinding(_optionsControl.GlobalMessage2Textbox, "Text", _practiceDV, "EStatementsCustomText2");

            this.AddBinding(_optionsControl.MailingHouseCombobox, "SelectedValue", _practiceDV, "EStatementsVendorID");
            this.AddBinding(_optionsControl.ElectronicFormatCombobox, "SelectedValue", _practiceDV, "EStatementsPreferredElectronicFormatID");
            this.AddBinding(_optionsControl.PracticeAddressTypeList, "SelectedValue", _practiceDV, "PracticeAddressTypeID");
            this.AddBinding(_optionsControl.RemitAddressTypeList, "SelectedValue", _practiceDV, "RemitAddressTypeID");
            this.AddBinding(_optionsControl.OfficeHoursTextBox, "Text", _practiceDV, "OfficeHours");
            this.AddBinding(_optionsControl.AmexCheckbox, "Checked", _practiceDV, "AmexAccepted");
            this.AddBinding(_optionsControl.DiscoverCheckbox, "Checked", _practiceDV, "DiscoverAccepted");
            this.AddBinding(_optionsControl.MastercardCheckbox, "Checked", _practiceDV, "MastercardAccepted");
            this.AddBinding(_optionsControl.VisaCheckbox, "Checked", _practiceDV, "VisaAccepted");
            this.AddBinding(_optionsControl.CustomNameTextbox, "Text", _practiceDV, "CustomNameText");
            this.AddBinding(_optionsControl.onlinePaymentLinkTextBox, "Text", _practiceDV, "OnlinePaymentLink");
            this.AddBinding(_optionsControl.BillingPhoneList, "SelectedValue", _practiceDV, "BillingQuestionsPhoneNumberTypeID");
            _optionsControl.BillingPhoneList.SelectedValueChanged += new EventHandler(BillingPhoneList_SelectedValueChanged);
            this.AddBinding(_optionsControl.DisablePayByPhone, "Checked", _practiceDV, "DisablePayByPhone");
            this.AddBinding(_optionsControl.PayByPhoneList, "SelectedValue", _practiceDV, "PayByPhoneNumberTypeID");
            _optionsControl.PayByPhoneList.SelectedValueChanged += new EventHandler(PayByPhoneList_SelectedValueChanged);

            this.AddBinding(_optionsControl.CustomPayPhoneTextboxExt, "Text", _practiceDV, "PayByPhoneCustomNumberExt");
            this.AddBinding(_optionsControl.CustomBillingPhoneTextboxExt, "Text", _practiceDV, "BillingQuestionsPhoneCustomNumberExt");

            var binding = this.AddBinding(_optionsControl.CustomPayPhoneTextbox, "Text", _practiceDV, "PayByPhoneCustomNumber");
            binding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            binding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);

            var binding2 = this.AddBinding(_optionsControl.CustomBillingPhoneTextbox, "Text", _practiceDV, "BillingQuestionsPhoneCustomNumber");
            binding2.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            binding2.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);

            // DBNull gives an empty string, so a null type ID disables the custom pay-by-phone
            // boxes; otherwise they are enabled only for type ID 4, matching
            // PayByPhoneList_SelectedValueChanged.
            if (_practiceDV[0]["PayByPhoneNumberTypeID"].ToString().Length == 0)
            {
                _optionsControl.CustomPayPhoneTextbox.Enabled = false;
                _optionsControl.CustomPayPhoneTextboxExt.Enabled = false;
            }
            else
            {
                _optionsControl.CustomPayPhoneTextbox.Enabled = Convert.ToInt32(_practiceDV[0]["PayByPhoneNumberTypeID"]) == 4;
                _optionsControl.CustomPayPhoneTextboxExt.Enabled = Convert.ToInt32(_practiceDV[0]["PayByPhoneNumberTypeID"]) == 4;
            }

            // Same rule for the billing questions phone, matching
            // BillingPhoneList_SelectedValueChanged.
            if (_practiceDV[0]["BillingQuestionsPhoneNumberTypeID"].ToString().Length == 0)
            {
                _optionsControl.CustomBillingPhoneTextbox.Enabled = false;
                _optionsControl.CustomBillingPhoneTextboxExt.Enabled = false;
            }
            else
            {
                _optionsControl.CustomBillingPhoneTextbox.Enabled = Convert.ToInt32(_practiceDV[0]["BillingQuestionsPhoneNumberTypeID"]) == 4;
                _optionsControl.CustomBillingPhoneTextboxExt.Enabled = Convert.ToInt32(_practiceDV[0]["BillingQuestionsPhoneNumberTypeID"]) == 4;
            }

            // Added directly rather than through AddBinding so that a NullValue of an empty string
            // maps an empty box to a null column and back; formatting is on and the row is updated
            // when the box validates.
            _optionsControl.balanceDueDaysTextBox.DataBindings.Add(new Binding("Text", _practiceDV, "BalanceDueDays", true, DataSourceUpdateMode.OnValidation, ""));

            // Empty billing sequence, delay and max statements columns are filled in on the row
            // before their bindings are added, so the controls open with these defaults and a save
            // writes them even if untouched. For example a practice with all three empty gets
            // sequence 3, delay 4 and at most 4 statements.
            if (_practiceDV[0]["EStatementsBillingSequenceID"].ToString().Length == 0)
            {
                _practiceDV[0]["EStatementsBillingSequenceID"] = "3";
            }
            this.AddBinding(_optionsControl.BillingSequenceComboBox, "SelectedValue", _practiceDV, "EStatementsBillingSequenceID");

            if (_practiceDV[0]["EStatementsBillingDelay"].ToString().Length == 0)
            {
                _practiceDV[0]["EStatementsBillingDelay"] = "4";
            }
            this.AddBinding(_optionsControl.DelayEdit, "Text", _practiceDV, "EStatementsBillingDelay");

            if (_practiceDV[0]["EStatementsMaxStatementsSent"].ToString().Length == 0)
            {
                _practiceDV[0]["EstatementsMaxStatementsSent"] = "4";
            }
            this.AddBinding(_optionsControl.MaxStatementsEdit, "Text", _practiceDV, "EStatementsMaxStatementsSent");

            // The vendor is selected and the login boxes configured by hand because the vendor
            // handler is not attached yet; RebuildFormatViews(false) filters the formats for this
            // vendor without overwriting the stored format IDs.
            _optionsControl.MailingHouseCombobox.SelectedValue = _practiceDV[0]["EStatementsVendorID"];
            this.ConfigureLoginControls();

            this.RebuildFormatViews(false);
            this.ConfigureFormattingOptions();

            // Set after RebuildFormatViews so the stored electronic format is picked from the list
            // already filtered to this vendor.
            _optionsControl.ElectronicFormatCombobox.SelectedValue = _practiceDV[0]["EStatementsPreferredElectronicFormatID"];
            this.AddBinding(_optionsControl.NotesTextBox, "Text", _practiceDV, "EStatementsNotes");

            // Attached only after all initial values are in place, so loading does not run
            // RebuildFormatViews(true) and reset the saved formats.
            _optionsControl.MailingHouseCombobox.SelectedValueChanged += new EventHandler(MailingHouseCombobox_SelectedValueChanged);
            _optionsControl.ElectronicFormatCombobox.SelectedValueChanged += new EventHandler(ElectronicFormatCombobox_SelectedValueChanged);

            // The index is set to 0 before the handler is attached and then to 0 or 1, so the
            // handler runs only when a custom name exists, enabling the box for it.
            _optionsControl.PracticeNameCombobox.SelectedIndex = 0;
            _optionsControl.PracticeNameCombobox.SelectedIndexChanged += new EventHandler(PracticeNameCombobox_SelectedIndexChanged);
            _optionsControl.PracticeNameCombobox.SelectedIndex = Convert.ToString(_practiceDV[0]["CustomNameText"]) == string.Empty ? 0 : 1;
        }

        /// <summary>
        /// The billing sequence list takes BillingSequenceID as its value, the value BindData binds
        /// to EStatementsBillingSequenceID.
        /// </summary>
        public void BindBillingSequences(DataTable data)
        {
            _optionsControl.BillingSequenceComboBox.DisplayMember = "Description";
            _optionsControl.BillingSequenceComboBox.ValueMember = "BillingSequenceID";
            _optionsControl.BillingSequenceComboBox.DataSource = data;
        }

        /// <summary>
        /// Index 0 means no custom name: the box is disabled and cleared. Index 1 enables it with a
        /// 50-character limit, and ValidateSettingsData then requires non-blank text.
        /// </summary>
        private void PracticeNameCombobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (_optionsControl.PracticeNameCombobox.SelectedIndex)
            {
                case 0:
                    _optionsControl.CustomNameTextbox.Enabled = false;
                    _optionsControl.CustomNameTextbox.Clear();
                    break;
                case 1:
                    _optionsControl.CustomNameTextbox.Enabled = true;
                    _optionsControl.CustomNameTextbox.MaxLength = 50;
                    break;
            }
        }

        private void ElectronicFormatCombobox_SelectedValueChanged(object sender, EventArgs e)
        {
            ConfigureFormattingOptions();
        }

        /// <summary>
        /// Only type ID 4 enables the custom pay-by-phone number and extension. Any other value, or
        /// a null or non-int SelectedValue read as -1, disables and clears them, so a custom number
        /// entered earlier is discarded when another type is picked.
        /// </summary>
        private void PayByPhoneList_SelectedValueChanged(object sender, EventArgs e)
        {
            var selectedPayByPhoneListValue = -1;
            if (_optionsControl.PayByPhoneList.SelectedValue != null && _optionsControl.PayByPhoneList.SelectedValue is int)
            {
                selectedPayByPhoneListValue = (int)_optionsControl.PayByPhoneList.SelectedValue;
            }

            switch (selectedPayByPhoneListValue)
            {
                case 4:
                    _optionsControl.CustomPayPhoneTextbox.Enabled = true;
                    _optionsControl.CustomPayPhoneTextboxExt.Enabled = true;
                    break;
                default:
                    _optionsControl.CustomPayPhoneTextbox.Enabled = false;
                    _optionsControl.CustomPayPhoneTextboxExt.Enabled = false;
                    _optionsControl.CustomPayPhoneTextbox.Clear();
                    _optionsControl.CustomPayPhoneTextboxExt.Clear();
                    break;
            }
        }

        /// <summary>
        /// Same rule as PayByPhoneList_SelectedValueChanged, applied to the billing questions phone
        /// and its custom boxes.
        /// </summary>
        private void BillingPhoneList_SelectedValueChanged(object sender, EventArgs e)
        {
            var selectedPayByPhoneListValue = -1;
            if (_optionsControl.BillingPhoneList.SelectedValue != null && _optionsControl.BillingPhoneList.SelectedValue is int)
            {
                selectedPayByPhoneListValue = (int)_optionsControl.BillingPhoneList.SelectedValue;
            }

            switch (selectedPayByPhoneListValue)
            {
                case 4:
                    _optionsControl.CustomBillingPhoneTextbox.Enabled = true;
                    _optionsControl.CustomBillingPhoneTextboxExt.Enabled = true;
                    break;
                default:
                    _optionsControl.CustomBillingPhoneTextbox.Enabled = false;
                    _optionsControl.CustomBillingPhoneTextboxExt.Enabled = false;
                    _optionsControl.CustomBillingPhoneTextbox.Clear();
                    _optionsControl.CustomBillingPhoneTextboxExt.Clear();
                    break;
            }
        }

        /// <summary>
        /// The vendor list binds directly to the StatementVendors table. The electronic format list
        /// binds to a view that RebuildFormatViews later filters by vendor.
        /// </summary>
        public System.Data.DataSet FormatConfigData
        {
            set
            {
                _statementsVendorDV = new DataView(value.Tables["StatementVendors"]);

                _statementsFormatDV = new DataView(value.Tables["StatementFormats"]);

                tblFormats = value.Tables["StatementFormats"];
                dvFormatPaper = new DataView(tblFormats);
                dvFormatElectronic = new DataView(tblFormats);
                _optionsControl.ElectronicFormatCombobox.DataSource = dvFormatElectronic;
                _optionsControl.ElectronicFormatCombobox.DisplayMember = "FormatName";
                _optionsControl.ElectronicFormatCombobox.ValueMember = "PatientStatementsFormatID";

                _optionsControl.MailingHouseCombobox.DataSource = value.Tables["StatementVendors"];
                _optionsControl.MailingHouseCombobox.DisplayMember = "VendorName";
                _optionsControl.MailingHouseCombobox.ValueMember = "PatientStatementsVendorID";
            }
        }

        /// <summary>
        /// Looks up the selected vendor's row; login and password are editable only when
        /// SupportsSingleLogin is false. With no vendor selected the filter uses -1, finds no row,
        /// and leaves the boxes as they were.
        /// </summary>
        private void ConfigureLoginControls()
        {
            int selectedMailingHouse = -1;
            if (_optionsControl.MailingHouseCombobox.SelectedValue != null && _optionsControl.MailingHouseCombobox.SelectedValue is int)
            {
                selectedMailingHouse = (int)_optionsControl.MailingHouseCombobox.SelectedValue;
            }

            // A fresh view is filtered so the shared vendor view's filter is left untouched.
            DataView tempView = new DataView(_statementsVendorDV.Table);
            tempView.RowFilter = string.Format("PatientStatementsVendorID = {0}", Convert.ToString(selectedMailingHouse));

            if (tempView.Count > 0)
            {
                DataRowView row = tempView[0];

                _optionsControl.LoginTextbox.Enabled = _optionsControl.PasswordTextbox.Enabled = !Convert.ToBoolean(row["SupportsSingleLogin"]);
            }
        }

        /// <summary>
        /// Enables the return address, remit address, office hours and card boxes from the selected
        /// format's Supports flags; for example SupportsCreditCards false disables all four card
        /// boxes together. An unknown or empty selection finds no row and changes nothing.
        /// </summary>
        private void ConfigureFormattingOptions()
        {
            int selectedElectronicFormat = -1;
            if (_optionsControl.ElectronicFormatCombobox.SelectedValue != null && _optionsControl.ElectronicFormatCombobox.SelectedValue is int)
            {
                selectedElectronicFormat = (int)_optionsControl.ElectronicFormatCombobox.SelectedValue;
            }

            DataView tempView = new DataView(_statementsFormatDV.Table);
            tempView.RowFilter = string.Format("PatientStatementsFormatID = {0}", Convert.ToString(selectedElectronicFormat));

            if (tempView.Count > 0)
            {
                DataRowView row = tempView[0];

                _optionsControl.PracticeAddressTypeList.Enabled = Convert.ToBoolean(row["SupportsReturnAddress"]);
                _optionsControl.RemitAddressTypeList.Enabled = Convert.ToBoolean(row["SupportsRemitAddress"]);
                _optionsControl.OfficeHoursTextBox.Enabled = Convert.ToBoolean(row["SupportsOfficeHours"]);
                _optionsControl.AmexCheckbox.Enabled =
                    _optionsControl.DiscoverCheckbox.Enabled =
                    _optionsControl.MastercardCheckbox.Enabled =
                    _optionsControl.VisaCheckbox.Enabled = Convert.ToBoolean(row["SupportsCreditCards"]);
            }
        }

        /// <summary>
        /// Filters both format views to the selected vendor, sorted by format ID: paper keeps
        /// GoodForPrinting rows, electronic keeps GoodForElectronic rows. With SetToFirst the row's
        /// preferred formats become the first, lowest-ID, matches, so a vendor with electronic
        /// formats 7 and 9 stores 7. Before BindData _practiceDV is null and nothing is written.
        /// </summary>
        private void RebuildFormatViews(bool SetToFirst)
        {
            int selectedMailingHouse = -1;
            if (_optionsControl.MailingHouseCombobox.SelectedValue != null && _optionsControl.MailingHouseCombobox.SelectedValue is int)
            {
                selectedMailingHouse = (int)_optionsControl.MailingHouseCombobox.SelectedValue;
            }

            // Without a vendor the filter uses -1 and both lists come out empty.
            dvFormatPaper.RowFilter = string.Format("GoodForPrinting=true and PatientStatementsVendorID={0}", selectedMailingHouse);
            dvFormatPaper.Sort = "PatientStatementsFormatID";
            dvFormatElectronic.RowFilter = string.Format("GoodForElectronic=true and PatientStatementsVendorID={0}", selectedMailingHouse);
            dvFormatElectronic.Sort = "PatientStatementsFormatID";

            if (SetToFirst && dvFormatPaper.Count > 0 && _practiceDV != null)
                _practiceDV[0]["EStatementsPreferredPrintFormatID"] = dvFormatPaper[0]["PatientStatementsFormatID"];

            if (SetToFirst && dvFormatElectronic.Count > 0 && _practiceDV != null)
                _practiceDV[0]["EStatementsPreferredElectronicFormatID"] = dvFormatElectronic[0]["PatientStatementsFormatID"];

            // The electronic list may now hold different formats, so the enabled options are
            // recomputed for whatever it selects.
            this.ConfigureFormattingOptions();
        }

        #region Dispose Method
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Checks the committed row for vendor and credentials, then the controls for custom name
        /// and phone numbers. It reports the first failure through ExceptionHandler and returns
        /// false.
        /// </summary>
        private bool ValidateSettingsData(System.Data.DataView dataView)
        {
            DataRow settingsRow;

            if (dataView == null)
            {
                ExceptionHandler.HandleNoDataError();
                return false;
            }

            // Reads row 0 of the view's table directly, so a filter or sort on the view does not
            // change which row is checked.
            settingsRow = dataView.Table.Rows[0];

            object data = settingsRow["EStatementsVendorID"];
            // A null column comes back as DBNull, which fails the int type test and is reported as
            // a missing mailing house.
            if (data == null || typeof(int) != data.GetType())
            {
                ExceptionHandler.HandleValidationError(VALIDATION_ERROR_MISSING_MAILING_HOUSE);
                return false;
            }
            var vendorId = (int)data;

            // A vendor missing from the table counts as not supporting single login, so
            // credentials are then required.
            var supportsSingleLogin = false;
            var dataViewTemp = new DataView(_statementsVendorDV.Table);
            dataViewTemp.RowFilter = string.Format("PatientStatementsVendorID = {0}", Convert.ToString(vendorId));

            if (dataViewTemp.Count > 0)
            {
                DataRowView row = dataViewTemp[0];

                supportsSingleLogin = Convert.ToBoolean(row["SupportsSingleLogin"]);
            }

            if (!supportsSingleLogin)
            {
                data = settingsRow["EStatementsLogin"];
                // Login and password must each be a non-empty string; DBNull or an empty string
                // gives the same credentials message.
                if (data == null || typeof(string) != data.GetType() || 1 > ((string)data).Length)
                {
                    ExceptionHandler.HandleValidationError(VALIDATION_ERROR_MISSING_CREDENTIALS);
                    return false;
                }

                data = settingsRow["EStatementsPassword"];
                if (data == null || typeof(string) != data.GetType() || 1 > ((string)data).Length)
                {
                    ExceptionHandler.HandleValidationError(VALIDATION_ERROR_MISSING_CREDENTIALS);
                    return false;
                }
            }

            // These checks read the controls, not the row. A custom phone number is required only
            // when its list value is 4, and a list without an int value skips its check.
            if (_optionsControl.PracticeNameCombobox.SelectedIndex == 1 && _optionsControl.CustomNameTextbox.Text.Trim() == string.Empty)
            {
                ExceptionHandler.HandleValidationError(VALIDATION_ERROR_MISSING_CUSTOM_PRACTICE);
                return false;
            }

            int payByPhoneSelectedValue = -1;
            if (_optionsControl.PayByPhoneList.SelectedValue != null && _optionsControl.PayByPhoneList.SelectedValue is int)
            {
                payByPhoneSelectedValue = (int)_optionsControl.PayByPhoneList.SelectedValue;

                if (payByPhoneSelectedValue == 4 && _optionsControl.CustomPayPhoneTextbox.Text.Trim() == string.Empty)
                {
                    ExceptionHandler.HandleValidationError(VALIDATION_ERROR_MISSING_CUSTOM_PAYBYPHONE);
                    return false;
                }
            }

            int billingSelectedValue = -1;
            if (_optionsControl.BillingPhoneList.SelectedValue != null && _optionsControl.BillingPhoneList.SelectedValue is int)
            {
                billingSelectedValue = (int)_optionsControl.BillingPhoneList.SelectedValue;

                if (billingSelectedValue == 4 && _optionsControl.CustomBillingPhoneTextbox.Text.Trim() == string.Empty)
                {
                    ExceptionHandler.HandleValidationError(VALIDATION_ERROR_MISSING_CUSTOM_BILLINGPHONE);
                    return false;
                }
            }

            return true;
        }

        public bool SaveElectronicPatientStatementsOptionsDetail()
        {
            // Commits pending edits from the bound controls into the row before validating, since
            // ValidateSettingsData reads the row's columns. The result is only that validation;
            // ValidateGlobalMessages and ValidateDelay are not run here.
            CurrencyManager cm = (CurrencyManager)this.BindingContext[_practiceDV];

            cm.EndCurrentEdit();

            if (!this.ValidateSettingsData(_practiceDV))
                return false;

            return true;
        }

        public event EventHandler Save;
        /// <summary>
        /// Only raises Save for the host; no commit or validation happens here.
        /// </summary>
        private void Event_Save(object sender, EventArgs args)
        {
            if (Save != null)
            {
                Save(this, EventArgs.Empty);
            }
        }

        public event EventHandler Cancel;
        /// <summary>
        /// Only raises Cancel for the host; no values in the row are reverted here.
        /// </summary>
        private void Event_Cancel(object sender, EventArgs args)
        {
            if (Cancel != null)
            {
                Cancel(this, EventArgs.Empty);
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.Name = "ElectronicPatientStatementsOptionsDetailControl";
        }
        #endregion
    }
}
