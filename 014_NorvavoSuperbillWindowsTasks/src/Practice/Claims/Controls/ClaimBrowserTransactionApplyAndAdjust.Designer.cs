using Norvavo.Superbill.Windows.Tasks.Domain;
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.Forms;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    public class ClaimBrowserTransactionApplyAndAdjust : ClaimBrowserTransactionControlBase
    {
        #region Variables

        private System.Windows.Forms.Label _lblPaymentAmt;
        private System.Windows.Forms.TextBox _txtPaymentAmt;
        private System.Windows.Forms.Label _lblPostingDate;
        private Label _lblUnapplied;
        internal Button _btnPayment;
        internal LinkEditDeletable _linkPayment;
        private TextBox _txtUnapplied;
        private Label _lblMemo;

        DateTime _currentPaymentPostingDate = DateTime.MinValue;

        private Label _lblChangeStatus;
        private TextBox _txtMemo;
        private AutoCompleteComboBox _combChangeStatus;
        int _currentPaymentID = -1;
        private System.Windows.Forms.TextBox _txtAdjustAmount;
        private System.Windows.Forms.Label _lblAdjust;
        private AutoCompleteComboBox _combReason;
        private AutoCompleteComboBox _combAdjustment;
        private System.Windows.Forms.Label _lblAdjustment;
        private System.Windows.Forms.Label _lblReason;
        private DatePicker _dtPostingDate;
        internal Label _lblClosingDate;
        private DataView _dvAssignmentCodes;

        #endregion

        public int PaymentId
        {
            get
            {
                return _currentPaymentID;
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._lblPaymentAmt = new System.Windows.Forms.Label();
            this._txtPaymentAmt = new System.Windows.Forms.TextBox();
            this._lblPostingDate = new System.Windows.Forms.Label();
            this._lblUnapplied = new System.Windows.Forms.Label();
            this._btnPayment = new System.Windows.Forms.Button();
            this._linkPayment = new Norvavo.Windows.Forms.LinkEditDeletable();
            this._txtUnapplied = new System.Windows.Forms.TextBox();
            this._lblMemo = new System.Windows.Forms.Label();
            this._lblChangeStatus = new System.Windows.Forms.Label();
            this._txtMemo = new System.Windows.Forms.TextBox();
            this._combChangeStatus = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this._txtAdjustAmount = new System.Windows.Forms.TextBox();
            this._lblAdjust = new System.Windows.Forms.Label();
            this._combReason = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this._combAdjustment = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this._lblAdjustment = new System.Windows.Forms.Label();
            this._lblReason = new System.Windows.Forms.Label();
            this._dtPostingDate = new Norvavo.Windows.Forms.DatePicker();
            this._lblClosingDate = new System.Windows.Forms.Label();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // _btnCancel
            // 
            this._btnCancel.TabIndex = 1;
            // 
            // _btnApply
            // 
            this._btnApply.TabIndex = 1;
            // 
            // _lblPaymentAmt
            // 
            this._lblPaymentAmt.Location = new System.Drawing.Point(5, 100);
            this._lblPaymentAmt.Name = "_lblPaymentAmt";
            this._lblPaymentAmt.Size = new System.Drawing.Size(32, 23);
            this._lblPaymentAmt.TabIndex = 14;
            this._lblPaymentAmt.Text = "Paid:";
            this._lblPaymentAmt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _txtPaymentAmt
            // 
            this._txtPaymentAmt.Location = new System.Drawing.Point(116, 100);
            this._txtPaymentAmt.Name = "_txtPaymentAmt";
            this._txtPaymentAmt.Size = new System.Drawing.Size(172, 20);
            this._txtPaymentAmt.TabIndex = 15;
            // 
            // _lblPostingDate
            // 
            this._lblPostingDate.Location = new System.Drawing.Point(8, 35);
            this._lblPostingDate.Name = "_lblPostingDate";
            this._lblPostingDate.Size = new System.Drawing.Size(100, 23);
            this._lblPostingDate.TabIndex = 0;
            this._lblPostingDate.Text = "Posting Date:";
            this._lblPostingDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _lblUnapplied
            // 
            this._lblUnapplied.Location = new System.Drawing.Point(5, 80);
            this._lblUnapplied.Name = "_lblUnapplied";
            this._lblUnapplied.Size = new System.Drawing.Size(64, 23);
            this._lblUnapplied.TabIndex = 6;
            this._lblUnapplied.Text = "Unapplied:";
            this._lblUnapplied.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _btnPayment
            // 
            this._btnPayment.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnPayment.Location = new System.Drawing.Point(8, 65);
            this._btnPayment.Name = "_btnPayment";
            this._btnPayment.Size = new System.Drawing.Size(100, 21);
            this._btnPayment.TabIndex = 2;
            this._btnPayment.Text = "Payment...";
            this._btnPayment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnPayment.Click += new System.EventHandler(this._btnPayment_Click);
            // 
            // _linkPayment
            // 
            this._linkPayment.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._linkPayment.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._linkPayment.HighlightText = true;
            this._linkPayment.LinkText = "";
            this._linkPayment.Location = new System.Drawing.Point(116, 65);
            this._linkPayment.Name = "_linkPayment";
            this._linkPayment.ReadOnly = true;
            this._linkPayment.ShowDelete = false;
            this._linkPayment.Size = new System.Drawing.Size(172, 20);
            this._linkPayment.TabIndex = 3;
            this._linkPayment.DoubleClicked += new System.EventHandler(this._linkPayment_DoubleClicked);
            // 
            // _txtUnapplied
            // 
            this._txtUnapplied.Location = new System.Drawing.Point(116, 85);
            this._txtUnapplied.Name = "_txtUnapplied";
            this._txtUnapplied.ReadOnly = true;
            this._txtUnapplied.Size = new System.Drawing.Size(172, 20);
            this._txtUnapplied.TabIndex = 7;
            // 
            // _lblMemo
            // 
            this._lblMemo.Location = new System.Drawing.Point(304, 98);
            this._lblMemo.Name = "_lblMemo";
            this._lblMemo.Size = new System.Drawing.Size(100, 23);
            this._lblMemo.TabIndex = 4;
            this._lblMemo.Text = "Note:";
            this._lblMemo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _lblChangeStatus
            // 
            this._lblChangeStatus.Location = new System.Drawing.Point(304, 75);
            this._lblChangeStatus.Name = "_lblChangeStatus";
            this._lblChangeStatus.Size = new System.Drawing.Size(100, 23);
            this._lblChangeStatus.TabIndex = 12;
            this._lblChangeStatus.Text = "Change Status:";
            this._lblChangeStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _txtMemo
            // 
            this._txtMemo.Location = new System.Drawing.Point(412, 100);
            this._txtMemo.Multiline = true;
            this._txtMemo.Name = "_txtMemo";
            this._txtMemo.Size = new System.Drawing.Size(172, 20);
            this._txtMemo.TabIndex = 5;
            // 
            // _combChangeStatus
            // 
            this._combChangeStatus.Location = new System.Drawing.Point(412, 75);
            this._combChangeStatus.Name = "_combChangeStatus";
            this._combChangeStatus.Size = new System.Drawing.Size(172, 21);
            this._combChangeStatus.TabIndex = 13;
            // 
            // _txtAdjustAmount
            // 
            this._txtAdjustAmount.Location = new System.Drawing.Point(412, 8);
            this._txtAdjustAmount.Name = "_txtAdjustAmount";
            this._txtAdjustAmount.Size = new System.Drawing.Size(172, 20);
            this._txtAdjustAmount.TabIndex = 17;
            // 
            // _lblAdjust
            // 
            this._lblAdjust.Location = new System.Drawing.Point(307, 8);
            this._lblAdjust.Name = "_lblAdjust";
            this._lblAdjust.Size = new System.Drawing.Size(76, 23);
            this._lblAdjust.TabIndex = 16;
            this._lblAdjust.Text = "Adjustment:";
            this._lblAdjust.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _combReason
            // 
            this._combReason.ItemHeight = 13;
            this._combReason.Location = new System.Drawing.Point(412, 50);
            this._combReason.Name = "_combReason";
            this._combReason.Size = new System.Drawing.Size(172, 21);
            this._combReason.TabIndex = 11;
            // 
            // _combAdjustment
            // 
            this._combAdjustment.ItemHeight = 13;
            this._combAdjustment.Location = new System.Drawing.Point(412, 30);
            this._combAdjustment.Name = "_combAdjustment";
            this._combAdjustment.Size = new System.Drawing.Size(172, 21);
            this._combAdjustment.TabIndex = 9;
            // 
            // _lblAdjustment
            // 
            this._lblAdjustment.Location = new System.Drawing.Point(304, 30);
            this._lblAdjustment.Name = "_lblAdjustment";
            this._lblAdjustment.Size = new System.Drawing.Size(100, 23);
            this._lblAdjustment.TabIndex = 8;
            this._lblAdjustment.Text = "Adjustment Code:";
            this._lblAdjustment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _lblReason
            // 
            this._lblReason.Location = new System.Drawing.Point(304, 50);
            this._lblReason.Name = "_lblReason";
            this._lblReason.Size = new System.Drawing.Size(100, 23);
            this._lblReason.TabIndex = 10;
            this._lblReason.Text = "Reason Code:";
            this._lblReason.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _dtPostingDate
            // 
            this._dtPostingDate.Drop = false;
            this._dtPostingDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._dtPostingDate.Location = new System.Drawing.Point(116, 35);
            this._dtPostingDate.MaxLength = 32767;
            this._dtPostingDate.Name = "_dtPostingDate";
            this._dtPostingDate.NoneAllowed = true;
            this._dtPostingDate.ObjectValue = new System.DateTime(2004, 11, 2, 0, 0, 0, 0);
            this._dtPostingDate.Size = new System.Drawing.Size(172, 20);
            this._dtPostingDate.TabIndex = 1;
            // 
            // _lblClosingDate
            // 
            this._lblClosingDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._lblClosingDate.Location = new System.Drawing.Point(669, 70);
            this._lblClosingDate.Name = "_lblClosingDate";
            this._lblClosingDate.Size = new System.Drawing.Size(76, 50);
            this._lblClosingDate.TabIndex = 103;
            this._lblClosingDate.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // ClaimBrowserTransactionApplyAndAdjust
            // 
            this.Controls.Add(this._lblClosingDate);
            this.Controls.Add(this._dtPostingDate);
            this.Controls.Add(this._combAdjustment);
            this.Controls.Add(this._lblAdjustment);
            this.Controls.Add(this._combReason);
            this.Controls.Add(this._lblReason);
            this.Controls.Add(this._txtAdjustAmount);
            this.Controls.Add(this._lblAdjust);
            this.Controls.Add(this._combChangeStatus);
            this.Controls.Add(this._txtMemo);
            this.Controls.Add(this._lblChangeStatus);
            this.Controls.Add(this._lblMemo);
            this.Controls.Add(this._txtUnapplied);
            this.Controls.Add(this._linkPayment);
            this.Controls.Add(this._btnPayment);
            this.Controls.Add(this._lblUnapplied);
            this.Controls.Add(this._lblPostingDate);
            this.Controls.Add(this._txtPaymentAmt);
            this.Controls.Add(this._lblPaymentAmt);
            this.Name = "ClaimBrowserTransactionApplyAndAdjust";
            this.Controls.SetChildIndex(this._lblTransaction, 0);
            this.Controls.SetChildIndex(this._lblPaymentAmt, 0);
            this.Controls.SetChildIndex(this._txtPaymentAmt, 0);
            this.Controls.SetChildIndex(this._lblPostingDate, 0);
            this.Controls.SetChildIndex(this._lblUnapplied, 0);
            this.Controls.SetChildIndex(this._btnPayment, 0);
            this.Controls.SetChildIndex(this._linkPayment, 0);
            this.Controls.SetChildIndex(this._txtUnapplied, 0);
            this.Controls.SetChildIndex(this._lblMemo, 0);
            this.Controls.SetChildIndex(this._lblChangeStatus, 0);
            this.Controls.SetChildIndex(this._txtMemo, 0);
            this.Controls.SetChildIndex(this._combChangeStatus, 0);
            this.Controls.SetChildIndex(this._lblAdjust, 0);
            this.Controls.SetChildIndex(this._txtAdjustAmount, 0);
            this.Controls.SetChildIndex(this._lblReason, 0);
            this.Controls.SetChildIndex(this._combReason, 0);
            this.Controls.SetChildIndex(this._lblAdjustment, 0);
            this.Controls.SetChildIndex(this._combAdjustment, 0);
            this.Controls.SetChildIndex(this._dtPostingDate, 0);
            this.Controls.SetChildIndex(this._lblClosingDate, 0);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion

        #region Constructor
        public ClaimBrowserTransactionApplyAndAdjust(int practiceId, ClosingTheBooksDate closingTheBooksDate)
            : base(practiceId, "0 - Apply Payment And Adjust", closingTheBooksDate)
        {

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            RegisterControlsForResizing();
        }
        #endregion

        #region Events
        public event EventHandler SelectPayment;
        public event EventHandler ShowPaymentDetails;
        #endregion

        #region Methods

        public override void ResetForm()
        {
            base.ResetForm();

            _dtPostingDate.ObjectValue = DateTime.Today;
            _txtPaymentAmt.Text = "";
            _txtMemo.Text = "";
            ResetDropDown(_combChangeStatus);
            ResetDropDown(_combAdjustment);
            _txtAdjustAmount.Text = "";
            ResetDropDown(_combReason);
        }

        public override void ClearForm()
        {
            base.ClearForm();

            // rsets all the controls on this form
            _currentPaymentID = -1;
            _linkPayment.Text = "";
            _txtUnapplied.Text = "";
            _txtAdjustAmount.Text = "";
        }

        public override ClaimTransaction[] GetTransactionDetails()
        {
            ArrayList transactions = new ArrayList();

            // adds the Payment transaction should be added here,
            ClaimPaymentTransaction transaction = new ClaimPaymentTransaction();
            transaction.PracticeID = practiceId;
            transaction.PostingDate = (DateTime)_dtPostingDate.ObjectValue;
            transaction.Notes = _txtMemo.Text;
            transaction.PaymentAmount = decimal.Parse(_txtPaymentAmt.Text);
            transaction.PaidUnits = 1;
            transaction.PaymentReferenceID = _currentPaymentID;
            transactions.Add(transaction);

            if (0 < _txtAdjustAmount.Text.Length && "0" != _txtAdjustAmount.Text)
            {
                // adds the Adjustment transaction should be added here,
                ClaimAdjustmentTransaction adjTransaction = new ClaimAdjustmentTransaction();
                adjTransaction.PracticeID = transaction.PracticeID;
                adjTransaction.PostingDate = (DateTime)_dtPostingDate.ObjectValue;
                adjTransaction.Notes = _txtMemo.Text;
                adjTransaction.AdjustmentAmount = decimal.Parse(_txtAdjustAmount.Text);
                adjTransaction.AdjustedUnits = 1;
                adjTransaction.AdjustmentCode = (string)_combAdjustment.SelectedValue;
                adjTransaction.AdjustmentReasonCode = (string)_combReason.SelectedValue;
                adjTransaction.PaymentReferenceID = _currentPaymentID;
                transactions.Add(adjTransaction);
            }

            if (null != _combChangeStatus.SelectedValue)
            {
				string code = ((string)_combChangeStatus.SelectedValue);
                switch (code[0])
                {
					case 'N':
						break;
					case 'S':
						ClaimSettleTransaction settleTrans = new ClaimSettleTransaction();
						settleTrans.PracticeID = transaction.PracticeID;
						settleTrans.PostingDate = (DateTime)_dtPostingDate.ObjectValue;
						settleTrans.Notes = _txtMemo.Text;
						transactions.Add(settleTrans);
						break;

					case 'R':
						ClaimRebillTransaction rebillTrans = new ClaimRebillTransaction();
						rebillTrans.PracticeID = transaction.PracticeID;
						rebillTrans.PostingDate = (DateTime)_dtPostingDate.ObjectValue;
						rebillTrans.Notes = _txtMemo.Text;
						transactions.Add(rebillTrans);
						break;

					case 'A':
						ClaimAutoBillTransaction billTrans = new ClaimAutoBillTransaction();
						billTrans.AssignedInsurancePolicyID = Convert.ToInt32(code.Substring(1));
						billTrans.PracticeID = transaction.PracticeID;
						billTrans.PostingDate = (DateTime)_dtPostingDate.ObjectValue;
						billTrans.Notes = _txtMemo.Text;
						transactions.Add(billTrans);
						break;

					default:
						ClaimAssignmentTransaction assignTrans = new ClaimAssignmentTransaction();
						assignTrans.AssignedInsurancePolicyID = Convert.ToInt32(code);
						assignTrans.PracticeID = transaction.PracticeID;
						assignTrans.PostingDate = (DateTime)_dtPostingDate.ObjectValue;
						assignTrans.Notes = _txtMemo.Text;
						transactions.Add(assignTrans);
						break;
                }
            }

            return (ClaimTransaction[])transactions.ToArray(typeof(ClaimTransaction));

        }

        public override void UpdateCurrentClaim(int ID, System.DateTime claimCreationDate, System.DateTime claimFirstBillDate,decimal claimBalance)
        {
            base.UpdateCurrentClaim(ID, claimCreationDate, claimFirstBillDate, claimBalance);

            // This control needs an extra step for claim status changes

            if (null != _dvAssignmentCodes)
            {
                // Set the filter to the new claim
                _dvAssignmentCodes.RowFilter = "CLAIMID = " + ID.ToString() + " AND ADJUSTMENTOPTION = true";
                _combChangeStatus.SelectedIndex = -1;
            }
        }

        

        public void UpdatePaymentInfo(int paymentID, DateTime postingDate, string description, decimal unapplied)
        {
            // Updates the Payment info
            if (-1 == paymentID)
            {
                // nothing has been selected, none button was clicked
                ClearForm();
                return;
            }

            _currentPaymentID = paymentID;
            _currentPaymentPostingDate = postingDate;
            _linkPayment.Text = description + " (" + paymentID + ")";
            _txtUnapplied.Text = unapplied.ToString();
        }

        public void SetAssignmentCodes(DataView dvAssignmentCodes)
        {
            // Assignment list is per claim, so we need to filter the data
            if (null != dvAssignmentCodes)
            {
                _dvAssignmentCodes = new DataView(dvAssignmentCodes.Table);
            }

            _combChangeStatus.DataSource = _dvAssignmentCodes;
            _combChangeStatus.DisplayMember = "ASSIGNMENTNAME";
            _combChangeStatus.ValueMember = "ASSIGNMENTCODE";
        }

        public void SetAdjustmentCodes(DataView data)
        {
            _combAdjustment.DataSource = data;
            _combAdjustment.DisplayMember = "DisplayName";
            _combAdjustment.ValueMember = "Code";

        }

        public void SetAdjustmentReasonCodes(DataView data)
        {
            _combReason.DataSource = data;
            _combReason.DisplayMember = "DisplayName";
            _combReason.ValueMember = "Code";
        }
        #endregion

        #region Overrides

        protected override bool EnableApply()
        {
            return true;
        }

        protected override bool ValidateData()
        {
            // Validate the form
            if (null == _dtPostingDate.ObjectValue || typeof(DateTime) != _dtPostingDate.ObjectValue.GetType())
                // No valid posting date has been entered
                return ReturnValidationError("You must select a valid posting date.");

            if (_currentPaymentID <= 0)
                // No payment has been selected
                return ReturnValidationError("You must select a valid payment.");

            DateTime Date = (DateTime)_dtPostingDate.ObjectValue;
			if (!ValidateClaimDates(Date)) return false;

            // Validate Payment amount
            decimal TempAmt;
            try
            {
                TempAmt = decimal.Parse(_txtPaymentAmt.Text, System.Globalization.NumberStyles.Currency);
                // We reformat the data to fix some currency issue
                _txtPaymentAmt.Text = TempAmt.ToString();
            }
            catch (Exception)
            {
                return ReturnValidationError("You must enter a correct payment amount");
            }

            // Validate Adjustment amount
            if (0 < _txtAdjustAmount.Text.Length)
            {
                try
                {
                    TempAmt = decimal.Parse(_txtAdjustAmount.Text, System.Globalization.NumberStyles.Currency);
                    // We reformat the data to fix some currency issue
                    _txtAdjustAmount.Text = TempAmt.ToString();
                }
                catch (Exception)
                {
                    return ReturnValidationError("You must enter a correct adjustment amount");
                }
            }

            if (0 < _txtAdjustAmount.Text.Length && "0" != _txtAdjustAmount.Text && 0 > _combAdjustment.SelectedIndex)
            {
                // No Adjustment type has been selected
                return ReturnValidationError("You must select a valid adjustment type");
            }

            return true;
        }

        private void _btnPayment_Click(object sender, EventArgs e)
        {
            if (null != SelectPayment)
            {
                SelectPayment(this, EventArgs.Empty);
            }
        }

        private void _linkPayment_DoubleClicked(object sender, EventArgs e)
        {
            if (null != ShowPaymentDetails)
            {
                ShowPaymentDetails(this, EventArgs.Empty);
            }
        }

        protected internal override void RegisterControlsForResizing()
        {
            base.RegisterControlsForResizing();

            // captions to link to first column
            CaptionsCol1.Add(_lblPostingDate);
            CaptionsCol1.Add(_btnPayment);
            CaptionsCol1.Add(_lblUnapplied);
            CaptionsCol1.Add(_lblPaymentAmt);

            // captions to link to the second column
            CaptionsCol2.Add(_lblAdjust);
            CaptionsCol2.Add(_lblAdjustment);
            CaptionsCol2.Add(_lblReason);
            CaptionsCol2.Add(_lblChangeStatus);
            CaptionsCol2.Add(_lblMemo);

            // controls to link to the first column
            ControlsCol1.Add(_dtPostingDate);
            ControlsCol1.Add(_linkPayment);
            ControlsCol1.Add(_txtUnapplied);
            ControlsCol1.Add(_txtPaymentAmt);

            // controls to link to the second column
            ControlsCol2.Add(_txtAdjustAmount);
            ControlsCol2.Add(_combAdjustment);
            ControlsCol2.Add(_combReason);
            ControlsCol2.Add(_combChangeStatus);
            ControlsCol2.Add(_txtMemo);
        }

        #endregion
    }
}
