/*
 * Collects card or electronic-check payment details in a form and raises events when the user
 * presses Process Payment or Cancel; the host then calls ValidateData and ShowErrors. The
 * ChargeMode setter drives everything: it discards swiped track data, hides errors and calls
 * SwitchUI, which shows either the card or the bank fields and enables only what the mode allows.
 * A keystroke state machine listens on every input field and both buttons. It recognizes
 * card-reader input arriving as rapid '%'...'?' then ';'...'?' then Enter. It then fills the card
 * fields from track 1, masking all but the last four digits, and stores the raw tracks.
 * Construction order matters because later steps use controls created by earlier ones.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Norvavo.Windows.UI.Controls.Tasks;

    /// <summary>
    /// Application control for making payments via credit or debit card.
    /// </summary>
    public class PaymentAuthorizationControl : TemplateFormControl
    {
        /// <summary>
        /// Child form holding every editor, label and radio button; created in InitGeneral, and
        /// nearly all properties read or write it directly.
        /// </summary>
        private PaymentAuthorizationGeneral _general;

        /// <summary>
        /// Current payment mode; change it only through the ChargeMode property so that the track
        /// reset and SwitchUI run.
        /// </summary>
        private ChargeModes _chargeMode;

        private Button _processPaymentBtn;
        private Button _cancelBtn;

        /// <summary>
        /// InitButtons must run before InitGeneral, because InitGeneral calls SwitchUI, which sets
        /// _processPaymentBtn.Enabled. SetupKbEvents comes last because it subscribes to controls
        /// made by both.
        /// </summary>
        public PaymentAuthorizationControl()
        {
            this.InitializeComponent();
            this.InitButtons();
            this.InitGeneral();
            this.SetupKbEvents();
        }

        /// <summary>
        /// Gets or sets the UI mode (Swipe card / enter manually)
        /// </summary>
        public ChargeModes ChargeMode
        {
            get
            {
                return _chargeMode;
            }
            set
            {
                // The setter runs on every radio Click and after each completed swipe, so
                // switching between swipe and manual entry discards any previously scanned tracks.
                _chargeMode = value;
                this.Track1 = this.Track2 = string.Empty;
                this.ClearErros();
                this.SwitchUI(this.ChargeMode);
            }
        }

        public decimal Amount
        {
            // Unboxing cast: EditValue must hold a boxed decimal, otherwise the getter throws.
            get { return (decimal)_general.AmountEdit.EditValue; }
            set { _general.AmountEdit.EditValue = value; }
        }

        #region Credit Card fields

        public string CardholderName
        {
            get { return _general.CardholderNameEdit.Text; }
            set { _general.CardholderNameEdit.EditValue = value; }
        }

        public string CreditCardNumber
        {
            get { return _general.CreditCardNumberEdit.Text; }
            set { _general.CreditCardNumberEdit.EditValue = value; }
        }

        public string ExpirationMonth
        {
            get { return _general.ExpirationMonthEdit.Text; }
            set { _general.ExpirationMonthEdit.EditValue = value; }
        }

        public string ExpirationYear
        {
            // Drops the first two characters of the year, so "2030" reads as "30"; text shorter
            // than two characters throws, which is why ValidateData checks the length before using
            // this property.
            get { return _general.ExpirationYearEdit.Text.Substring(2); }
            set { _general.ExpirationYearEdit.EditValue = value; }
        }

        public string CardSecurityCode
        {
            get { return _general.CardSecurityCodeEdit.Text; }
            set { _general.CardSecurityCodeEdit.EditValue = value; }
        }

        public string Comment
        {
            get { return _general.CommentEdit.Text; }
            set { _general.CommentEdit.EditValue = value; }
        }

        public string Address
        {
            get { return _general.CardholderBillingStreetEdit.Text; }
            set { _general.CardholderBillingStreetEdit.EditValue = value; }
        }

        public string Zip
        {
            get { return _general.CardholderBillingZipEdit.Text; }
            set { _general.CardholderBillingZipEdit.EditValue = value; }
        }
        #endregion

        #region ECheque fields
        public string AccountNumber
        {
            get { return _general.AccountNumberEdit.Text; }
            set { _general.AccountNumberEdit.EditValue = value; }
        }

        public string RoutingNumber
        {
            get { return _general.RoutingNumberEdit.Text; }
            set { _general.RoutingNumberEdit.EditValue = value; }
        }

        public string AccountType
        {
            // Read-only; the value comes from the editor's EditValue converted to text, not from
            // its Text.
            get { return _general.AccountTypeEdit.EditValue.ToString(); }
        }

        public string AccountFirstName
        {
            get { return _general.AccountHolderFirstNameEdit.Text; }
            set { _general.AccountHolderFirstNameEdit.EditValue = value; }
        }

        public string AccountLastName
        {
            get { return _general.AccountHolderLastNameEdit.Text; }
            set { _general.AccountHolderLastNameEdit.EditValue = value; }
        }

        public string CheckNumber
        {
            get { return _general.CheckNumberEdit.Text; }
            set { _general.CheckNumberEdit.EditValue = value; }
        }
        #endregion

        /// <summary>
        /// Raw track 1 text from the last completed swipe, "%B" start through the '?' end sentinel;
        /// cleared whenever ChargeMode is set.
        /// </summary>
        public string Track1 { get; set; }

        /// <summary>
        /// Raw track 2 text from the last completed swipe, from ';' through '?'.
        /// </summary>
        public string Track2 { get; set; }

        public void SetFocusOnAmount()
        {
            _general.AmountEdit.Focus();
        }

        /// <summary>
        /// Empties the track data and the bank and card text editors; amount, expiration, comment
        /// and account type are left as they are.
        /// </summary>
        public void ClearFields()
        {
            this.Track1 = this.Track2 = string.Empty;

            _general.AccountNumberEdit.EditValue =
                        _general.RoutingNumberEdit.EditValue =
                        _general.AccountHolderFirstNameEdit.EditValue =
                        _general.AccountHolderLastNameEdit.EditValue =
                        _general.AccountHolderFirstNameEdit.EditValue =
                        _general.CheckNumberEdit.EditValue =
                        _general.CardholderNameEdit.EditValue =
                        _general.CreditCardNumberEdit.EditValue =
                        _general.CardSecurityCodeEdit.EditValue =
                        _general.CardholderBillingStreetEdit.EditValue =
                        _general.CardholderBillingZipEdit.EditValue = string.Empty;
        }

        #region Authorize & Cancel button event handlers
        /// <summary>
        /// Event handler for the Authorize button.
        /// </summary>
        public event EventHandler AuthorizeButtonPressed;

        /// <summary>
        /// Event handler for the Cancel button.
        /// </summary>
        public event EventHandler CancelButtonPressed;

        /// <summary>
        /// Validates the input data for ECheque and Credit Card payments.
        /// </summary>
        /// <returns>
        /// the list of errors
        /// </returns>
        public List<String> ValidateData()
        {
            // Hides and clears any message from an earlier run so each validation starts clean.
            _general.ValidationMessage.Visible = false;
            _general.ValidationMessage.Text = string.Empty;
            List<String> errors = new List<string>();

            // Applies in every mode, including None, where it is the only check.
            if (this.Amount <= 0m)
            {
                errors.Add("Payment Amount should be greater than $0.00.");
            }

            switch (this.ChargeMode)
            {
                case ChargeModes.ECheck:
                    if (this.AccountNumber.Length < 1)
                    {
                        errors.Add("Account Number should be entered.");
                    }
                    if (this.RoutingNumber.Length < 1)
                    {
                        errors.Add("Routing Number should be entered.");
                    }

                    if (this.AccountFirstName.Length < 1)
                    {
                        errors.Add("Account Holder First Name should be entered.");
                    }

                    if (this.AccountLastName.Length < 1)
                    {
                        errors.Add("Account Holder Last Name should be entered.");
                    }
                    break;

                case ChargeModes.CreditCardPresent:
                    // A swipe fills Track1 only after the full sequence ends with Enter, so an
                    // empty value means no card was read since the last mode change.
                    if (this.Track1.Length == 0)
                    {
                        errors.Add("Please scan a payment card before processing the payment.");
                    }
                    break;

                case ChargeModes.CreditCardNotPresent:
                    if (this.CardholderName.Length < 1)
                    {
                        errors.Add("Cardholder Name should be entered.");
                    }

                    // Counts characters, not digits: any text from 13 to 19 characters long passes
                    // this check.
                    if (this.CreditCardNumber.Length < 13 || this.CreditCardNumber.Length > 19) // Credit card has 13-19 digits
                    {
                        errors.Add("Credit Card Number should be 13 to 19 digits long.");
                    }

                    // Only lengths 1 and 2 are rejected, so an empty code passes, as does a code
                    // of 3 or more characters.
                    if (this.CardSecurityCode.Length == 1 || this.CardSecurityCode.Length == 2)
                    {
                        errors.Add("Card Security Code should be 3 to 4 digits long.");
                    }

                    // The month and year must be numeric. Missing or non-numeric text is reported
                    // as an error.
                    int year;
                    int month;
                    // The length check must come first: the || short-circuits, so ExpirationYear,
                    // whose Substring(2) would throw, is read only when there are at least two
                    // characters. "20" is prefixed back, so "2030" becomes "30", then parses as
                    // 2030.
                    if (_general.ExpirationYearEdit.Text.Length < 2
                        || !int.TryParse("20" + this.ExpirationYear, out year)
                        || !int.TryParse(this.ExpirationMonth, out month))
                    {
                        errors.Add("Expiration date should be entered.");
                    }
                    else if (year < DateTime.Now.Year || (year == DateTime.Now.Year && month < DateTime.Now.Month))
                    {
                        errors.Add("Expiration date can't be in the past.");
                    }
                    break;
            }

            // An empty list means the input passed every check for the current mode.
            return errors;
        }

        /// <summary>
        /// Displays the ECheque or Credit Card payment validation errors.
        /// </summary>
        /// <param name="errors">
        /// the message to display.
        /// </param>
        public void ShowErrors(List<string> errors)
        {
            string errormessage = string.Empty;
            // Each message gets a "\n\r" suffix and Trim removes the final one, so ["A", "B"]
            // becomes "A\n\rB". An empty list yields an empty message.
            errors.ForEach(s => { errormessage = errormessage + s + "\n\r"; });
            _general.ValidationMessage.Message = errormessage.Trim();
        }

        /// <summary>
        /// Clear the validation error messages.
        /// </summary>
        public void ClearErros()
        {
            // Only hides the message; its text is replaced on the next ValidateData or ShowErrors
            // call.
            _general.ValidationMessage.Visible = false;
        }

        #endregion

        #region Payment type buttons

        /// <summary>
        /// Initialize the payment mode selectors.
        /// </summary>
        private void InitGeneral()
        {
            _general = new PaymentAuthorizationGeneral
            {
                Dock = DockStyle.Fill
            };

            this.AddControl(_general);

            // GrowAndShrink lets the control resize to fit the docked form as SwitchUI shows and
            // hides field groups.
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            // Each radio click goes through the ChargeMode setter, so the UI switches and stale
            // swipe data is dropped.
            _general.SwipeCardRadio.Click += (sender, e) => { this.ChargeMode = ChargeModes.CreditCardPresent; };

            _general.EnterInfoRadio.Click += (sender, e) => { this.ChargeMode = ChargeModes.CreditCardNotPresent; };

            // Applies the layout for the field's default enum value before any mode has been
            // chosen.
            this.SwitchUI(this.ChargeMode);
        }

        /// <summary>
        /// Initialize the confirmation buttons.
        /// </summary>
        private void InitButtons()
        {
            _processPaymentBtn = new Button
            {
                Text = "Process Payment"
            };
            _processPaymentBtn.Click += (sender, e) =>
            {
                // The null check avoids invoking an event that has no subscribers; the host
                // decides what to do, typically calling ValidateData.
                if (this.AuthorizeButtonPressed != null)
                {
                    this.AuthorizeButtonPressed(this, EventArgs.Empty);
                }
            };
            _cancelBtn = new Button
            {
                Text = "Cancel"
            };
            _cancelBtn.Click += (sender, e) =>
            {
                if (this.CancelButtonPressed != null)
                {
                    this.CancelButtonPressed(this, EventArgs.Empty);
                }
            };

            // Buttons go to the base template's button area, not onto the child form.
            this.AddButton(_processPaymentBtn);
            this.AddButton(_cancelBtn);
        }

        #endregion

        /// <summary>
        /// Switch the UI based on charge mode.
        /// </summary>
        /// <param name="mode">
        /// The charge mode.
        /// </param>
        private void SwitchUI(ChargeModes mode)
        {
            // Switching to None also wipes the entered account and card data.
            if (mode == ChargeModes.None)
            {
                this.ClearFields();
            }

            // None, CreditCardPresent and CreditCardNotPresent show the credit layout, and ECheck
            // shows the bank layout.
            bool credit = mode != ChargeModes.ECheck;

            _general.SwipeCardRadio.Visible =
            _general.EnterInfoRadio.Visible =
            _general.CardholderNameLabel.Visible =
            _general.CardholderNameEdit.Visible =
            _general.CreditCardNumberLabel.Visible =
            _general.CreditCardNumberEdit.Visible =
            _general.ExpirationDateLabel.Visible =
            _general.ExpirationMonthEdit.Visible =
            _general.ExpirationYearEdit.Visible =
            _general.CardSecurityCodeLabel.Visible =
            _general.CardSecurityCodeEdit.Visible =
            _general.CommentLabel.Visible =
            _general.CommentEdit.Visible =
            _general.TransactionInformationSeparator.Visible =
            _general.AVSSeparator.Visible = _general.CardholderBillingStreetAddressLabel.Visible =
            _general.CardholderBillingStreetEdit.Visible = _general.CardholderBillingZipCodeLabel.Visible =
            _general.CardholderBillingZipEdit.Visible = credit;

            _general.AccountLabel.Visible =
            _general.AccountNumberEdit.Visible =
            _general.RoutingNumberLabel.Visible =
            _general.RoutingNumberEdit.Visible =
            _general.AccountTypeLabel.Visible =
            _general.AccountTypeEdit.Visible =
            _general.AccountHolderFirstNameLabel.Visible =
            _general.AccountHolderFirstNameEdit.Visible = _general.AccountHolderLastNameLabel.Visible =
            _general.AccountHolderLastNameEdit.Visible = _general.CheckNumberLabel.Visible =
            _general.CheckNumberEdit.Visible = !credit;

            // The "\n" in each intro text forces a line break in the label.
            _general.IntroLabel.Text = credit
                                           ? "You can process a credit card payment below by entering the amount and either swiping the card through a credit card\n reader attached to this computer, or by entering the credit card information manually."
                                           : "You can process an electronic check payment by entering the amount and account information below. The check number\n is not required, but may be useful for you to store.";

            // Manual card fields and the Process Payment button are enabled only for manual card
            // entry or e-check. In swipe mode and None they stay disabled, and HandleKeys
            // re-enables the button once a swipe completes. The radios and the comment field are
            // not in this list.
            _general.CardholderNameLabel.Enabled =
            _general.CardholderNameEdit.Enabled =
            _general.CreditCardNumberLabel.Enabled =
            _general.CreditCardNumberEdit.Enabled =
            _general.ExpirationDateLabel.Enabled =
            _general.ExpirationMonthEdit.Enabled =
            _general.ExpirationYearEdit.Enabled =
            _general.CardSecurityCodeLabel.Enabled =
            _general.CardSecurityCodeEdit.Enabled =
            _general.TransactionInformationSeparator.Enabled =
            _general.AVSSeparator.Enabled = _general.CardholderBillingStreetAddressLabel.Enabled =
            _general.CardholderBillingStreetEdit.Enabled = _general.CardholderBillingZipCodeLabel.Enabled =
            _general.CardholderBillingZipEdit.Enabled = _processPaymentBtn.Enabled = mode == ChargeModes.CreditCardNotPresent || mode == ChargeModes.ECheck;
        }

        #region Keyboard events

        /// <summary>
        /// Time of the previous keystroke, used to tell fast reader input from human typing.
        /// </summary>
        DateTime _lastKey = DateTime.Now;
        /// <summary>
        /// Position in the swipe sequence; Normal means no scan is in progress.
        /// </summary>
        ScanStates _state;
        /// <summary>
        /// Track text collected during a scan, kept apart from Track1 and Track2 until the scan
        /// completes.
        /// </summary>
        string _tempTrack1 = string.Empty;
        string _tempTrack2 = string.Empty;

        /// <summary>
        /// Adds listeners to track data changes.
        /// </summary>
        private void SetupKbEvents()
        {
            // Every focusable input and both buttons feed the same handler, so a swipe is caught
            // whichever control has focus.
            _general.AmountEdit.KeyPress += new KeyPressEventHandler(HandleKeys);
            _general.SwipeCardRadio.KeyPress += new KeyPressEventHandler(HandleKeys);
            _general.EnterInfoRadio.KeyPress += new KeyPressEventHandler(HandleKeys);
            _general.CardholderNameEdit.KeyPress += new KeyPressEventHandler(HandleKeys);
            _general.CreditCardNumberEdit.KeyPress += new KeyPressEventHandler(HandleKeys);
            _general.ExpirationMonthEdit.KeyPress += new KeyPressEventHandler(HandleKeys);
            _general.ExpirationYearEdit.KeyPress += new KeyPressEventHandler(HandleKeys);
            _general.CardSecurityCodeEdit.KeyPress += new KeyPressEventHandler(HandleKeys);
            _general.CommentEdit.KeyPress += new KeyPressEventHandler(HandleKeys);
            _general.CardholderBillingStreetEdit.KeyPress += new KeyPressEventHandler(HandleKeys);
            _general.CardholderBillingZipEdit.KeyPress += new KeyPressEventHandler(HandleKeys);
            _general.AccountNumberEdit.KeyPress += new KeyPressEventHandler(HandleKeys);
            _general.RoutingNumberEdit.KeyPress += new KeyPressEventHandler(HandleKeys);
            _general.AccountTypeEdit.KeyPress += new KeyPressEventHandler(HandleKeys);
            _general.AccountHolderFirstNameEdit.KeyPress += new KeyPressEventHandler(HandleKeys);
            _general.AccountHolderLastNameEdit.KeyPress += new KeyPressEventHandler(HandleKeys);
            _general.CheckNumberEdit.KeyPress += new KeyPressEventHandler(HandleKeys);
            _processPaymentBtn.KeyPress += new KeyPressEventHandler(HandleKeys);
            _cancelBtn.KeyPress += new KeyPressEventHandler(HandleKeys);
        }

        /// <summary>
        /// Handles the key press events.
        /// </summary>
        /// <param name="sender">
        /// The sender object.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void HandleKeys(object sender, KeyPressEventArgs e)
        {
            // Measures the gap before updating _lastKey, so each call compares against the
            // previous keystroke.
            TimeSpan diff = DateTime.Now - _lastKey;
            _lastKey = DateTime.Now;

            // A pause over 500 ms abandons any partial scan. A half-read swipe then cannot merge
            // with later typing, and the current key is judged afresh from Normal.
            if (diff.TotalMilliseconds > 500)
            {
                this.ResetState();
            }

            switch (_state)
            {
                case ScanStates.Normal:
                    // Outside a scan, every key but '%' passes through to the focused control
                    // untouched.
                    if (e.KeyChar == '%')
                    {
                        e.Handled = true;
                        _state = ScanStates.StartSentinelRcvd;
                        _tempTrack1 += e.KeyChar;
                        // The button stays disabled during a scan so Enter or a click cannot
                        // trigger processing mid-read; focus moves to the amount box so that swipe
                        // keystrokes do not land on a button.
                        _processPaymentBtn.Enabled = false;

                        this.SetFocusOnAmount();
                    }
                    break;

                case ScanStates.StartSentinelRcvd:
                    // Track 1 of a payment card starts "%B"; any other second character abandons
                    // the scan.
                    if (e.KeyChar == 'B')
                    {
                        e.Handled = true;
                        _state = ScanStates.ScanningTrack1;
                        _tempTrack1 += e.KeyChar;
                    }
                    else
                    {
                        this.ResetState();
                    }
                    break;

                case ScanStates.ScanningTrack1:
                    // Every key in the track is swallowed so it never reaches the focused editor;
                    // '?' ends track 1.
                    e.Handled = true;
                    _tempTrack1 += e.KeyChar;
                    if (e.KeyChar == '?')
                    {
                        _state = ScanStates.Track1Completed;
                    }
                    break;

                case ScanStates.Track1Completed:
                    // Track 2 must follow immediately with ';'; anything else resets and discards
                    // track 1.
                    if (e.KeyChar == ';')
                    {
                        e.Handled = true;
                        _tempTrack2 += e.KeyChar;
                        _state = ScanStates.ScanningTrack2;
                    }
                    else
                    {
                        this.ResetState();
                    }
                    break;

                case ScanStates.ScanningTrack2:
                    e.Handled = true;
                    _tempTrack2 += e.KeyChar;
                    if (e.KeyChar == '?')
                    {
                        _state = ScanStates.Track2Completed;
                    }
                    break;

                case ScanStates.Track2Completed:
                    // Only Enter finishes the swipe; other keys here are swallowed while the state
                    // waits, until Enter or a 500 ms pause.
                    if (e.KeyChar == '\r')
                    {
                        _state = ScanStates.CardScanCompleted;
                        // Setting ChargeMode clears Track1 and Track2 and disables the button via
                        // SwitchUI, so the button is re-enabled and the tracks are assigned
                        // afterwards. ParseTrack1 must run before ResetState empties the buffers.
                        this.ChargeMode = ChargeModes.CreditCardPresent;
                        _general.SwipeCardRadio.Checked = true;
                        _processPaymentBtn.Enabled = true;
                        _processPaymentBtn.Focus();
                        this.ParseTrack1();
                        this.Track1 = _tempTrack1;
                        this.Track2 = _tempTrack2;
                        this.ResetState();
                    }
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Resets the scan state.
        /// </summary>
        private void ResetState()
        {
            // Returns to Normal and drops any partial track text; Track1 and Track2 are untouched.
            _state = ScanStates.Normal;
            _tempTrack1 = _tempTrack2 = string.Empty;
        }

        /// <summary>
        /// Parses scanned track 1 to extract card information.
        /// </summary>
        private void ParseTrack1()
        {
            string[] separators = { "^", "/" };
            // Splitting on both '^' and '/' turns "%B<number>^<LAST>/<FIRST>^<YYMM...>" into
            // number, last name, first name and the rest. Substring(2) strips "%B", and a fourth
            // field starting "3007" gives year "30" and month "07".
            string[] values = _tempTrack1.Split(separators, StringSplitOptions.None);

            // Fewer than four fields means the track lacks the expected layout, and the card
            // fields are left unchanged.
            if (values.Length > 3)
            {
                string cardNumber = values[0].Substring(2);
                string lastName = values[1].Trim();
                string firstName = values[2].Trim();
                string expirationYear = values[3].Substring(0, 2);
                string expirationMonth = values[3].Substring(2, 2);

                _general.CardholderNameEdit.EditValue = string.Format("{0} {1}", firstName, lastName);
                // Only the masked number reaches the editor; the full number stays in Track1.
                _general.CreditCardNumberEdit.EditValue = PaymentAuthorizationControl.ObfuscateAccount(cardNumber);
                _general.ExpirationMonthEdit.EditValue = expirationMonth;
                // The two-digit year is stored as "20"+YY to match the four-character form the
                // ExpirationYear getter trims.
                _general.ExpirationYearEdit.EditValue = "20" + expirationYear;
            }
        }

        /// <summary>
        /// Obfuscates the account for PCI compliance.
        /// </summary>
        /// <param name="account">The account to obfuscate.</param>
        /// <returns>The obfuscated account</returns>
        private static string ObfuscateAccount(string account)
        {
            // Values of four characters or fewer, and null or empty input, are returned as they
            // are.
            if (string.IsNullOrEmpty(account) || account.Length <= 4)
            {
                return account;
            }

            // Replaces all but the last four characters with '*', so a 16-character number becomes
            // twelve asterisks followed by its last four.
            return new string('*', account.Length - 4) + account.Substring(account.Length - 4);
        }

        #endregion

        /// <summary>
        /// Sets fixed 752-pixel-wide sizes on the base class's button and main panels; InitGeneral
        /// later turns on auto-sizing.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this._buttonPanel.Location = new System.Drawing.Point(0, 624);
            this._buttonPanel.Size = new System.Drawing.Size(752, 16);
            this._mainPanel.Size = new System.Drawing.Size(752, 624);
            this.Name = "PaymentAuthorizationControl";
            this.ResumeLayout(false);
        }
    }
}
