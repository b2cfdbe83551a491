/*
 * A Windows Forms control that collects one claim adjustment and turns it into one or two claim
 * transactions. The host fills the three combo boxes through the Set...Codes methods and passes in
 * the current claim through UpdateCurrentClaim. It supplies the related payment through
 * UpdatePaymentInfo, usually after the SelectPayment event. ValidateData checks the posting date,
 * the amount and the adjustment code, and it rewrites the amount text into a plain decimal that
 * GetTransactionDetails relies on. GetTransactionDetails then builds an adjustment transaction,
 * plus a status transaction when a change-status code is chosen.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Domain;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls {
    /// <summary>
    ///   Summary description for ClaimBrowserTransactionAdjustment.
    /// </summary>
    public class ClaimBrowserTransactionAdjustment : ClaimBrowserTransactionControlBase {

        private DateTime _currentPaymentPostingDate = DateTime.MinValue;

        private Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox _combChangeStatus;
        private TextBox _txtMemo;
        private Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox _combReason;
        private Label _lblPostingDate;
        private Label _lblChangeStatus;
        private Label _lblMemo;
        private Label _lblAmount;
        private Label _lblReason;
        internal Norvavo.Windows.Forms.LinkEditDeletable _linkPayment;
        internal Button _btnPayment;
        private TextBox _txtAdjustmentAmt;
        private Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox _combAdjustment;
        private Label _lblAdjustment;

        /// <summary>
        /// Holds the payment linked to the adjustment and is copied into PaymentReferenceID. It
        /// starts at 0, ClearForm sets it to -1, and UpdatePaymentInfo sets it to a real ID.
        /// </summary>
        private int _currentPaymentID;
        /// <summary>
        /// This is a private view over the table given to SetAssignmentCodes, so the claim filter
        /// in UpdateCurrentClaim does not change the caller's view. While it is null, no filtering
        /// happens.
        /// </summary>
        private DataView _dvAssignmentCodes = null;
        private Norvavo.Windows.Forms.DatePicker _dtPostingDate;
        internal Label _lblClosingDate;


        public int PaymentId {
            get {
                return _currentPaymentID;
            }
        }

        public event EventHandler SelectPayment;
        public event EventHandler ShowPaymentDetails;


        /// <summary>
        /// RegisterControlsForResizing must run after InitializeComponent, because it adds the
        /// controls that InitializeComponent creates.
        /// </summary>
        public ClaimBrowserTransactionAdjustment(int practiceId, ClosingTheBooksDate closingTheBooksDate)
            : base(practiceId, "2 - Adjustment", closingTheBooksDate) {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            RegisterControlsForResizing();
        }


        /// <summary>
        /// Sets the posting date back to today and empties the amount, memo and all three combos.
        /// The linked payment is kept; only ClearForm drops it.
        /// </summary>
        public override void ResetForm() {
            base.ResetForm();

            _dtPostingDate.ObjectValue = DateTime.Today;
            ResetDropDown(_combAdjustment);
            _txtAdjustmentAmt.Text = "";

            ResetDropDown(_combReason);
            _txtMemo.Text = "";
            ResetDropDown(_combChangeStatus);
        }


        /// <summary>
        /// Unlike ResetForm, this drops the linked payment (ID -1, blank link) and the amount, and
        /// leaves the date and combo selections alone.
        /// </summary>
        public override void ClearForm() {
            base.ClearForm();
            _txtAdjustmentAmt.Text = "";
            _currentPaymentID = -1;
            _linkPayment.Text = string.Empty;
        }


        public override ClaimTransaction[] GetTransactionDetails() {
            ClaimTransaction transaction;

            // The checking was already done on the OK button. No need to recheck it here.
            ArrayList transactions = new ArrayList();

            // The amount below uses plain decimal.Parse, which works because ValidateData has
            // already rewritten the text. For example, "$1,250.00" is stored back as "1250.00".
            // The code casts can be null when nothing is selected in the reason combo.
            transaction = new ClaimAdjustmentTransaction();
            transaction.PracticeID = practiceId;
            // The cast throws if the picker holds no DateTime; ValidateData rejects that case
            // first.
            transaction.PostingDate = (DateTime)_dtPostingDate.ObjectValue;
            transaction.Notes = _txtMemo.Text;

            ((ClaimAdjustmentTransaction)transaction).AdjustmentAmount = decimal.Parse(_txtAdjustmentAmt.Text);
            ((ClaimAdjustmentTransaction)transaction).AdjustedUnits = 1; // 1 transaction = 1 unit
            ((ClaimAdjustmentTransaction)transaction).AdjustmentCode = (string)_combAdjustment.SelectedValue;
            ((ClaimAdjustmentTransaction)transaction).AdjustmentReasonCode = (string)_combReason.SelectedValue;
            ((ClaimAdjustmentTransaction)transaction).PaymentReferenceID = _currentPaymentID;
            transactions.Add(transaction);

            // A null SelectedValue, such as after UpdateCurrentClaim clears the selection, yields
            // only the adjustment transaction.
            if (_combChangeStatus.SelectedValue != null) {
                string strAssignment = (string)_combChangeStatus.SelectedValue;
                ClaimTransaction secondtransaction = null;

                // The first character picks the kind. 'S' settles and 'R' rebills. "A42"
                // auto-bills policy 42, and 'N' adds nothing. Any other code is parsed whole as a
                // policy ID, so "17" assigns policy 17. An empty code would throw on index 0, and
                // a non-numeric code would throw in Convert.ToInt32.
                if (strAssignment[0] == 'S') {  // Settlement
                    secondtransaction = new ClaimSettleTransaction();
                } else if (strAssignment[0] == 'R') {    // Rebill
                    secondtransaction = new ClaimRebillTransaction();
                } else if (strAssignment[0] == 'A') {   // AutoBill
                    secondtransaction = new ClaimAutoBillTransaction();
                    ((ClaimAutoBillTransaction)secondtransaction).AssignedInsurancePolicyID = Convert.ToInt32(strAssignment.Substring(1));          // Transaction record trimmed the letter A
                } else if (strAssignment[0] != 'N') {    // Assignment
                    secondtransaction = new ClaimAssignmentTransaction();
                    ((ClaimAssignmentTransaction)secondtransaction).AssignedInsurancePolicyID = Convert.ToInt32(strAssignment);
                }
                // New Condition - No Change to Status

                if (secondtransaction != null) {
                    // The status transaction inherits practice, posting date and notes so both
                    // entries post together.
                    secondtransaction.PracticeID = transaction.PracticeID;
                    secondtransaction.PostingDate = transaction.PostingDate;
                    secondtransaction.Notes = transaction.Notes;
                    transactions.Add(secondtransaction);
                }
            }
            // The array is in order: the adjustment first, then the optional status transaction.
            return (ClaimTransaction[])transactions.ToArray(typeof(ClaimTransaction));
        }


        /// <summary>
        /// For claim 5 the filter becomes "CLAIMID = 5 AND ADJUSTMENTOPTION = true". Clearing the
        /// selection stops a status chosen for the previous claim from being applied to this one.
        /// </summary>
        public override void UpdateCurrentClaim(int ID, DateTime claimCreationDate, DateTime claimFirstBillDate, decimal claimBalance) {
            base.UpdateCurrentClaim(ID, claimCreationDate, claimFirstBillDate, claimBalance);

            // for ClaimsMaster transction page, only load assignment codes
            if (_dvAssignmentCodes != null) {

                _dvAssignmentCodes.RowFilter = string.Format("CLAIMID = {0} AND ADJUSTMENTOPTION = true", ID);
                _combChangeStatus.SelectedIndex = -1;
            }
        }


        /// <summary>
        /// The link shows "Check (12)" for description "Check" and ID 12, or "Payment 12" when the
        /// description is null.
        /// </summary>
        public void UpdatePaymentInfo(int paymentID, DateTime postingDate, string description, decimal unapplied) {
            _currentPaymentID = paymentID;
            _currentPaymentPostingDate = postingDate;

            if (description != null) {
                _linkPayment.Text = string.Format("{0} ({1})", description, paymentID);
            } else {
                _linkPayment.Text = string.Format("Payment {0}", paymentID);
            }
        }


        /// <summary>
        /// A null argument keeps the earlier view, which may itself be null, and binds the combo to
        /// it again. ASSIGNMENTCODE values are the letter-prefixed codes decoded in
        /// GetTransactionDetails.
        /// </summary>
        public void SetAssignmentCodes(DataView dvAssignmentCodes) {
            if (dvAssignmentCodes != null) {
                _dvAssignmentCodes = new DataView(dvAssignmentCodes.Table);
            }
            _combChangeStatus.DataSource = _dvAssignmentCodes;
            _combChangeStatus.DisplayMember = "ASSIGNMENTNAME";
            _combChangeStatus.ValueMember = "ASSIGNMENTCODE";
        }


        /// <summary>
        /// The Code column becomes SelectedValue, which GetTransactionDetails casts to string as
        /// the AdjustmentCode.
        /// </summary>
        public void SetAdjustmentCodes(DataView data) {
            _combAdjustment.DataSource = data;
            _combAdjustment.DisplayMember = "DisplayName";
            _combAdjustment.ValueMember = "Code";
        }


        /// <summary>
        /// The Code column is read as AdjustmentReasonCode; choosing a reason is optional.
        /// </summary>
        public void SetAdjustmentReasonCodes(DataView data) {
            _combReason.DataSource = data;
            _combReason.DisplayMember = "DisplayName";
            _combReason.ValueMember = "Code";
        }


        protected override bool EnableApply() {
            // Adjustments don't yet have the validity checks done in method "ValidateApply"
            return true;
        }


        /// <summary>
        /// The checks run in this order: posting date, amount, adjustment code. The first failure
        /// returns the result of ReturnValidationError. Reason and change status are optional.
        /// </summary>
        protected override bool ValidateData() {
            object pDate = _dtPostingDate.ObjectValue;
            if (pDate == null || typeof(DateTime) != pDate.GetType()) {
                return ReturnValidationError("You must select a valid posting date.");
            } else {
                DateTime postingDate = (DateTime)_dtPostingDate.ObjectValue;

                // ValidateClaimDates comes from the base class and checks the date against the
                // claim dates supplied through UpdateCurrentClaim.
                if (!ValidateClaimDates(postingDate)) {
                    return false;
                }
            }

            try {
                // The Currency style accepts symbols, group separators and parentheses for
                // negatives. The text is then replaced with the invariant decimal form used later.
                decimal dPaymentAmt = decimal.Parse(_txtAdjustmentAmt.Text, System.Globalization.NumberStyles.Currency);
                _txtAdjustmentAmt.Text = dPaymentAmt.ToString();
            } catch (Exception) {
                return ReturnValidationError("You must enter a correct payment amount");
            }

            if (_combAdjustment.SelectedIndex < 0) {
                return ReturnValidationError("You must select a valid adjustment type");
            }

            return true;
        }


        #region Events

        /// <summary>
        /// The control does not choose a payment itself; it only raises SelectPayment, without
        /// data, for a subscriber to handle.
        /// </summary>
        private void _btnPayment_Click(object sender, EventArgs e) {
            if (SelectPayment != null) {
                SelectPayment(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Raised when the payment link is double-clicked; the subscriber can read PaymentId.
        /// </summary>
        private void _linkPayment_DoubleClicked(object sender, EventArgs e) {
            if (ShowPaymentDetails != null) {
                ShowPaymentDetails(this, EventArgs.Empty);
            }
        }

        #endregion Events


        #region Windows Form Designer generated code

        /// <summary>
        /// Creates and positions the child controls and wires the button click and link
        /// double-click to the handlers above. SetChildIndex(…, 0) brings each added control in
        /// front of the base control's own children.
        /// </summary>
        private void InitializeComponent() {
            this._lblPostingDate = new System.Windows.Forms.Label();
            this._combChangeStatus = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this._lblChangeStatus = new System.Windows.Forms.Label();
            this._txtMemo = new System.Windows.Forms.TextBox();
            this._lblMemo = new System.Windows.Forms.Label();
            this._txtAdjustmentAmt = new System.Windows.Forms.TextBox();
            this._lblAmount = new System.Windows.Forms.Label();
            this._combReason = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this._lblReason = new System.Windows.Forms.Label();
            this._combAdjustment = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this._lblAdjustment = new System.Windows.Forms.Label();
            this._linkPayment = new Norvavo.Windows.Forms.LinkEditDeletable();
            this._btnPayment = new System.Windows.Forms.Button();
            this._dtPostingDate = new Norvavo.Windows.Forms.DatePicker();
            this._lblClosingDate = new System.Windows.Forms.Label();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // _lblPostingDate
            // 
            this._lblPostingDate.Location = new System.Drawing.Point(8, 40);
            this._lblPostingDate.Name = "_lblPostingDate";
            this._lblPostingDate.Size = new System.Drawing.Size(100, 23);
            this._lblPostingDate.TabIndex = 6;
            this._lblPostingDate.Text = "Posting Date:";
            this._lblPostingDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _combChangeStatus
            // 
            this._combChangeStatus.Location = new System.Drawing.Point(412, 104);
            this._combChangeStatus.Name = "_combChangeStatus";
            this._combChangeStatus.Size = new System.Drawing.Size(172, 21);
            this._combChangeStatus.TabIndex = 7;
            // 
            // _lblChangeStatus
            // 
            this._lblChangeStatus.Location = new System.Drawing.Point(304, 104);
            this._lblChangeStatus.Name = "_lblChangeStatus";
            this._lblChangeStatus.Size = new System.Drawing.Size(100, 23);
            this._lblChangeStatus.TabIndex = 14;
            this._lblChangeStatus.Text = "Change Status:";
            this._lblChangeStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _txtMemo
            // 
            this._txtMemo.Location = new System.Drawing.Point(430, 40);
            this._txtMemo.Multiline = true;
            this._txtMemo.Name = "_txtMemo";
            this._txtMemo.Size = new System.Drawing.Size(172, 73);
            this._txtMemo.TabIndex = 6;
            // 
            // _lblMemo
            // 
            this._lblMemo.Location = new System.Drawing.Point(304, 72);
            this._lblMemo.Name = "_lblMemo";
            this._lblMemo.Size = new System.Drawing.Size(100, 23);
            this._lblMemo.TabIndex = 16;
            this._lblMemo.Text = "Note:";
            this._lblMemo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _txtAdjustmentAmt
            // 
            this._txtAdjustmentAmt.Location = new System.Drawing.Point(412, 8);
            this._txtAdjustmentAmt.Name = "_txtAdjustmentAmt";
            this._txtAdjustmentAmt.Size = new System.Drawing.Size(172, 20);
            this._txtAdjustmentAmt.TabIndex = 4;
            // 
            // _lblAmount
            // 
            this._lblAmount.Location = new System.Drawing.Point(304, 8);
            this._lblAmount.Name = "_lblAmount";
            this._lblAmount.Size = new System.Drawing.Size(100, 23);
            this._lblAmount.TabIndex = 18;
            this._lblAmount.Text = "Adjustment:";
            this._lblAmount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _combReason
            // 
            this._combReason.Location = new System.Drawing.Point(412, 40);
            this._combReason.Name = "_combReason";
            this._combReason.Size = new System.Drawing.Size(172, 21);
            this._combReason.TabIndex = 5;
            // 
            // _lblReason
            // 
            this._lblReason.Location = new System.Drawing.Point(304, 40);
            this._lblReason.Name = "_lblReason";
            this._lblReason.Size = new System.Drawing.Size(100, 23);
            this._lblReason.TabIndex = 20;
            this._lblReason.Text = "Reason Code:";
            this._lblReason.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _combAdjustment
            // 
            this._combAdjustment.Location = new System.Drawing.Point(116, 72);
            this._combAdjustment.Name = "_combAdjustment";
            this._combAdjustment.Size = new System.Drawing.Size(172, 21);
            this._combAdjustment.TabIndex = 2;
            // 
            // _lblAdjustment
            // 
            this._lblAdjustment.Location = new System.Drawing.Point(8, 72);
            this._lblAdjustment.Name = "_lblAdjustment";
            this._lblAdjustment.Size = new System.Drawing.Size(100, 23);
            this._lblAdjustment.TabIndex = 22;
            this._lblAdjustment.Text = "Adjustment Code:";
            this._lblAdjustment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _linkPayment
            // 
            this._linkPayment.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._linkPayment.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._linkPayment.HighlightText = true;
            this._linkPayment.LinkText = "";
            this._linkPayment.Location = new System.Drawing.Point(116, 104);
            this._linkPayment.Name = "_linkPayment";
            this._linkPayment.ReadOnly = true;
            this._linkPayment.ShowDelete = false;
            this._linkPayment.Size = new System.Drawing.Size(172, 20);
            this._linkPayment.TabIndex = 3;
            this._linkPayment.DoubleClicked += new System.EventHandler(this._linkPayment_DoubleClicked);
            // 
            // _btnPayment
            // 
            this._btnPayment.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnPayment.Location = new System.Drawing.Point(8, 104);
            this._btnPayment.Name = "_btnPayment";
            this._btnPayment.Size = new System.Drawing.Size(107, 21);
            this._btnPayment.TabIndex = 3;
            this._btnPayment.Text = "Related Payment...";
            this._btnPayment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnPayment.Click += new System.EventHandler(this._btnPayment_Click);
            // 
            // _dtPostingDate
            // 
            this._dtPostingDate.Drop = false;
            this._dtPostingDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._dtPostingDate.Location = new System.Drawing.Point(116, 40);
            this._dtPostingDate.MaxLength = 32767;
            this._dtPostingDate.Name = "_dtPostingDate";
            this._dtPostingDate.NoneAllowed = true;
            this._dtPostingDate.ObjectValue = new System.DateTime(2004, 11, 2, 0, 0, 0, 0);
            this._dtPostingDate.Size = new System.Drawing.Size(172, 21);
            this._dtPostingDate.TabIndex = 26;
            // 
            // _lblClosingDate
            // 
            this._lblClosingDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._lblClosingDate.Location = new System.Drawing.Point(666, 70);
            this._lblClosingDate.Name = "_lblClosingDate";
            this._lblClosingDate.Size = new System.Drawing.Size(79, 51);
            this._lblClosingDate.TabIndex = 101;
            this._lblClosingDate.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // ClaimBrowserTransactionAdjustment
            // 
            this.Controls.Add(this._lblClosingDate);
            this.Controls.Add(this._dtPostingDate);
            this.Controls.Add(this._linkPayment);
            this.Controls.Add(this._btnPayment);
            this.Controls.Add(this._combAdjustment);
            this.Controls.Add(this._lblAdjustment);
            this.Controls.Add(this._combReason);
            this.Controls.Add(this._lblReason);
            this.Controls.Add(this._txtAdjustmentAmt);
            this.Controls.Add(this._lblAmount);
            this.Controls.Add(this._txtMemo);
            this.Controls.Add(this._lblMemo);
            this.Controls.Add(this._combChangeStatus);
            this.Controls.Add(this._lblChangeStatus);
            this.Controls.Add(this._lblPostingDate);
            this.Name = "ClaimBrowserTransactionAdjustment";
            this.Controls.SetChildIndex(this._lblTransaction, 0);
            this.Controls.SetChildIndex(this._lblPostingDate, 0);
            this.Controls.SetChildIndex(this._lblChangeStatus, 0);
            this.Controls.SetChildIndex(this._combChangeStatus, 0);
            this.Controls.SetChildIndex(this._lblMemo, 0);
            this.Controls.SetChildIndex(this._txtMemo, 0);
            this.Controls.SetChildIndex(this._lblAmount, 0);
            this.Controls.SetChildIndex(this._txtAdjustmentAmt, 0);
            this.Controls.SetChildIndex(this._lblReason, 0);
            this.Controls.SetChildIndex(this._combReason, 0);
            this.Controls.SetChildIndex(this._lblAdjustment, 0);
            this.Controls.SetChildIndex(this._combAdjustment, 0);
            this.Controls.SetChildIndex(this._btnPayment, 0);
            this.Controls.SetChildIndex(this._linkPayment, 0);
            this.Controls.SetChildIndex(this._dtPostingDate, 0);
            this.Controls.SetChildIndex(this._lblClosingDate, 0);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Windows Form Designer generated code


        /// <summary>
        /// Captions and inputs are grouped into two columns for the base class's resizing. Column 1
        /// holds date, amount, adjustment code and reason. Column 2 holds status, payment and memo,
        /// with the payment button serving as the caption for the payment link.
        /// </summary>
        protected internal override void RegisterControlsForResizing() {
            base.RegisterControlsForResizing();

            CaptionsCol1.Add(_lblPostingDate);
            CaptionsCol1.Add(_lblAmount);
            CaptionsCol1.Add(_lblAdjustment);
            CaptionsCol1.Add(_lblReason);

            ControlsCol1.Add(_dtPostingDate);
            ControlsCol1.Add(_txtAdjustmentAmt);
            ControlsCol1.Add(_combAdjustment);
            ControlsCol1.Add(_combReason);

            CaptionsCol2.Add(_lblChangeStatus);
            CaptionsCol2.Add(_btnPayment);
            CaptionsCol2.Add(_lblMemo);

            ControlsCol2.Add(_combChangeStatus);
            ControlsCol2.Add(_linkPayment);
            ControlsCol2.Add(_txtMemo);
        }
    }
}
