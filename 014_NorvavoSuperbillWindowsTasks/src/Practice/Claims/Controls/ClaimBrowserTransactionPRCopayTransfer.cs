/*
 * Collects a transfer amount, posting date, note and related payment for a claim, and turns them
 * into one ClaimPRCopayTransferTransaction. The payment button only raises SelectPayment, and the
 * chosen payment comes back in through UpdatePaymentInfo, whose ID later becomes
 * PaymentReferenceID. ValidateData rewrites the amount text rounded to two places, and
 * GetTransactionDetails then parses that text.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;

using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Domain;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
	public class ClaimBrowserTransactionPRCopayTransfer : ClaimBrowserTransactionControlBase
	{
		private TextBox _txtMemo;
		private Label _lblPostingDate;
		private Label _lblMemo;
		private Label _lblAmount;
		internal LinkEditDeletable _linkPayment;
		internal Button _btnPayment;
		private TextBox _txtAdjustmentAmt;					
		/// <summary>
		/// Set by UpdatePaymentInfo. It is 0 before any payment is chosen and -1 after ClearForm,
		/// and it is copied unchanged into PaymentReferenceID.
		/// </summary>
		private int _currentPaymentID;
		private DateTime _currentPaymentPostingDate = DateTime.MinValue;
        private DatePicker _dtPostingDate;
        internal Label _lblClosingDate;

		public int PaymentId
		{
			get {return _currentPaymentID;}
		}

        #region .. Events ..

        public event EventHandler SelectPayment;
        public event EventHandler ShowPaymentDetails;

        #endregion

		#region .. Constructors ..

		public ClaimBrowserTransactionPRCopayTransfer(int practiceId, ClosingTheBooksDate closingTheBooksDate) : base(practiceId, 
			"3 - Transfer Partial Balance to Patient Responsibility", closingTheBooksDate)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// Perform control resizing registration.
			RegisterControlsForResizing();
		}

		#endregion

		#region .. ClaimBrowserTransactionControlBase Members ..

		/// <summary>
		/// Unlike ClearForm, this resets the date to today and empties the note, but keeps the
		/// chosen payment and its link text.
		/// </summary>
		public override void ResetForm()
		{
			base.ResetForm ();

			_dtPostingDate.ObjectValue = DateTime.Today;
			_txtAdjustmentAmt.Text = "";
			_txtMemo.Text = "";
		}

		/// <summary>
		/// Drops the chosen payment and the amount, but leaves the posting date and note as they
		/// are.
		/// </summary>
		public override void ClearForm()
		{
			base.ClearForm();

            _txtAdjustmentAmt.Text = "";
            _currentPaymentID = -1;
            _linkPayment.Text = string.Empty;
		}

		/// <summary>
		/// decimal.Parse throws on text such as "" or "abc", and the date cast needs a DateTime, so
		/// call this only after ValidateData succeeds.
		/// </summary>
		public override ClaimTransaction[] GetTransactionDetails()
		{
			ArrayList tranList = new ArrayList();

			ClaimPRCopayTransferTransaction tran = new ClaimPRCopayTransferTransaction();

			tran.PracticeID = practiceId;
            tran.PostingDate = (DateTime) _dtPostingDate.ObjectValue;
		 	tran.Notes = _txtMemo.Text;
			
			tran.Amount = decimal.Parse(_txtAdjustmentAmt.Text);
			tran.PaymentReferenceID = _currentPaymentID;

			tranList.Add(tran);

			return (ClaimTransaction[]) tranList.ToArray(typeof (ClaimTransaction));
		}

		/// <summary>
		/// Shows the payment in the link. For example, description "Check" with ID 17 gives "Check
		/// (17)", and a null description gives "Payment 17".
		/// </summary>
		public void UpdatePaymentInfo(int paymentID, DateTime postingDate, string description, decimal unapplied) 
		{
			_currentPaymentID = paymentID;
			_currentPaymentPostingDate = postingDate;
			
			if(description!=null)
                _linkPayment.Text = string.Format("{0} ({1})", description, paymentID);
			else
                _linkPayment.Text = string.Format("Payment {0}", paymentID);
		}		

		protected override bool EnableApply()
		{
			return true;
		}

		/// <summary>
		/// Checks run in order and stop at the first failure: first the date, then
		/// ValidateClaimDates, then the amount.
		/// </summary>
		protected override bool ValidateData()
		{
            object objDate = _dtPostingDate.ObjectValue;

			// The picker has NoneAllowed set, so ObjectValue can be null here.
			if (objDate == null || objDate.GetType() != typeof (DateTime))
				return ReturnValidationError("You must select a valid posting date.");

			DateTime postingDate = (DateTime) _dtPostingDate.ObjectValue;

			if (!ValidateClaimDates(postingDate))
				return false;
			
			decimal newValue;
			if(!decimal.TryParse(_txtAdjustmentAmt.Text, out newValue))
				return ReturnValidationError("You must enter a correct copay amount.");

			// Only amounts below zero are rejected, so zero passes.
			if (newValue<0)
				return ReturnValidationError("You must enter a positive copay amount.");

			// Decimal.Round uses banker's rounding: 12.345 becomes 12.34 and 12.355 becomes 12.36.
			// GetTransactionDetails parses this rounded text.
			_txtAdjustmentAmt.Text = Decimal.Round(newValue, 2).ToString();

			return true;
		}

		#endregion

		#region .. Event Handler Implementations ..

		/// <summary>
		/// Raises the event only when something has subscribed. The control does not pick the
		/// payment itself.
		/// </summary>
		private void _btnPayment_Click(object sender, EventArgs e)
		{
			if (SelectPayment!=null)
				SelectPayment(this, EventArgs.Empty);
		}

		private void _linkPayment_DoubleClicked(object sender, EventArgs e)
		{
			if (ShowPaymentDetails!=null)
				ShowPaymentDetails(this, EventArgs.Empty);
		}
		#endregion

		#region .. Designer generated code ..

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._lblPostingDate = new System.Windows.Forms.Label();
            this._txtMemo = new System.Windows.Forms.TextBox();
            this._lblMemo = new System.Windows.Forms.Label();
            this._txtAdjustmentAmt = new System.Windows.Forms.TextBox();
            this._lblAmount = new System.Windows.Forms.Label();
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
            // _txtMemo
            // 
            this._txtMemo.Location = new System.Drawing.Point(412, 34);
            this._txtMemo.Multiline = true;
            this._txtMemo.Name = "_txtMemo";
            this._txtMemo.Size = new System.Drawing.Size(172, 98);
            this._txtMemo.TabIndex = 6;
            // 
            // _lblMemo
            // 
            this._lblMemo.Location = new System.Drawing.Point(304, 41);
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
            this._lblAmount.Text = "Transfer Amount:";
            this._lblAmount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _linkPayment
            // 
            this._linkPayment.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._linkPayment.ForeColor = System.Drawing.SystemColors.HotTrack;
            this._linkPayment.HighlightText = true;
            this._linkPayment.LinkText = "";
            this._linkPayment.Location = new System.Drawing.Point(116, 72);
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
            this._btnPayment.Location = new System.Drawing.Point(8, 72);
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
            this._lblClosingDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)  | System.Windows.Forms.AnchorStyles.Right)));
            this._lblClosingDate.Location = new System.Drawing.Point(666, 70);
            this._lblClosingDate.Name = "_lblClosingDate";
            this._lblClosingDate.Size = new System.Drawing.Size(77, 48);
            this._lblClosingDate.TabIndex = 101;
            this._lblClosingDate.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // ClaimBrowserTransactionPRCopayTransfer
            // 
            this.Controls.Add(this._lblClosingDate);
            this.Controls.Add(this._dtPostingDate);
            this.Controls.Add(this._linkPayment);
            this.Controls.Add(this._btnPayment);
            this.Controls.Add(this._txtAdjustmentAmt);
            this.Controls.Add(this._lblAmount);
            this.Controls.Add(this._txtMemo);
            this.Controls.Add(this._lblMemo);
            this.Controls.Add(this._lblPostingDate);
            this.Name = "ClaimBrowserTransactionPRCopayTransfer";
            this.Controls.SetChildIndex(this._lblTransaction, 0);
            this.Controls.SetChildIndex(this._lblPostingDate, 0);
            this.Controls.SetChildIndex(this._lblMemo, 0);
            this.Controls.SetChildIndex(this._txtMemo, 0);
            this.Controls.SetChildIndex(this._lblAmount, 0);
            this.Controls.SetChildIndex(this._txtAdjustmentAmt, 0);
            this.Controls.SetChildIndex(this._btnPayment, 0);
            this.Controls.SetChildIndex(this._linkPayment, 0);
            this.Controls.SetChildIndex(this._dtPostingDate, 0);
            this.Controls.SetChildIndex(this._lblClosingDate, 0);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        #region .. Control Resizing Registration ..

        /// <summary>
        /// Date, amount and payment go in the first column and the note in the second, with each
        /// caption added in the same order as its control.
        /// </summary>
        protected internal override void RegisterControlsForResizing()
        {
            base.RegisterControlsForResizing();

            // Add controls to individual columns, 
            // so test text is not so big.
            CaptionsCol1.Add(this._lblPostingDate);
            CaptionsCol1.Add(_lblAmount);
            CaptionsCol1.Add(_btnPayment);
            ControlsCol1.Add(this._dtPostingDate);
            ControlsCol1.Add(this._txtAdjustmentAmt);
            ControlsCol1.Add(this._linkPayment);

            CaptionsCol2.Add(this._lblMemo);
            ControlsCol2.Add(this._txtMemo);
        }

        #endregion

	}
}
