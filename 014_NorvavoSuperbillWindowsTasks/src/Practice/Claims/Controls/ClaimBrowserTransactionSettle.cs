/*
 * Collects a posting date, an adjustment code and notes, and turns them into a single settle
 * transaction for the current claim. SetSettlementCodes binds the code list, and ResetForm
 * restores the default values. ValidateData rejects an empty or invalid date and any date that
 * fails the base-class claim date check. UpdateCurrentClaim shows the adjustment code only while
 * the claim balance is positive.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.BrokerServer.Definition;



namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls	{
    /// <summary>
	/// Summary description for ClaimBrowserTransactionSettle.
	/// </summary>
	public class ClaimBrowserTransactionSettle : Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls.ClaimBrowserTransactionControlBase 	{
		private System.Windows.Forms.TextBox _txtMemo;
        /// <summary>
        /// Bound by SetSettlementCodes; its SelectedValue is a settlement code string.
        /// </summary>
        private Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox _combReason;
		private System.Windows.Forms.Label _lblPostingDate;
		private System.Windows.Forms.Label _lblMemo;
		private Norvavo.Windows.Forms.DatePicker _dtPostingDate;
        internal System.Windows.Forms.Label _lblClosingDate;
		private System.Windows.Forms.Label _lblReason;

		private void InitializeComponent()
		{
			this._lblPostingDate = new System.Windows.Forms.Label();
			this._txtMemo = new System.Windows.Forms.TextBox();
			this._lblMemo = new System.Windows.Forms.Label();
			this._combReason = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
			this._lblReason = new System.Windows.Forms.Label();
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
			this._txtMemo.Location = new System.Drawing.Point(412, 40);
			this._txtMemo.Multiline = true;
			this._txtMemo.Name = "_txtMemo";
			this._txtMemo.Size = new System.Drawing.Size(172, 72);
			this._txtMemo.TabIndex = 3;
			// 
			// _lblMemo
			// 
			this._lblMemo.Location = new System.Drawing.Point(304, 40);
			this._lblMemo.Name = "_lblMemo";
			this._lblMemo.Size = new System.Drawing.Size(100, 23);
			this._lblMemo.TabIndex = 16;
			this._lblMemo.Text = "Notes:";
			this._lblMemo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _combReason
			// 
			this._combReason.Location = new System.Drawing.Point(412, 8);
			this._combReason.Name = "_combReason";
			this._combReason.Size = new System.Drawing.Size(172, 21);
			this._combReason.TabIndex = 2;
			// 
			// _lblReason
			// 
			this._lblReason.Location = new System.Drawing.Point(304, 8);
			this._lblReason.Name = "_lblReason";
			this._lblReason.Size = new System.Drawing.Size(100, 23);
			this._lblReason.TabIndex = 20;
			this._lblReason.Text = "Adjustment Code:";
			this._lblReason.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _dtPostingDate
			// 
			this._dtPostingDate.Drop = false;
			this._dtPostingDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this._dtPostingDate.Location = new System.Drawing.Point(116, 40);
			this._dtPostingDate.MaxLength = 32767;
			this._dtPostingDate.Name = "_dtPostingDate";
			this._dtPostingDate.NoneAllowed = true;
			this._dtPostingDate.ObjectValue = new System.DateTime(2003, 11, 17, 0, 0, 0, 0);
			this._dtPostingDate.Size = new System.Drawing.Size(172, 20);
			this._dtPostingDate.TabIndex = 21;
            // 
            // _lblClosingDate
            // 
            this._lblClosingDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Right)));
            this._lblClosingDate.Location = new System.Drawing.Point(666, 78);
            this._lblClosingDate.Name = "_lblClosingDate";
            this._lblClosingDate.Size = new System.Drawing.Size(77, 40);
            this._lblClosingDate.TabIndex = 103;
            this._lblClosingDate.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
			// ClaimBrowserTransactionSettle
			// 
            this.Controls.Add(this._lblClosingDate);
			this.Controls.Add(this._dtPostingDate);
			this.Controls.Add(this._combReason);
			this.Controls.Add(this._lblReason);
			this.Controls.Add(this._txtMemo);
			this.Controls.Add(this._lblMemo);
			this.Controls.Add(this._lblPostingDate);
			this.Name = "ClaimBrowserTransactionSettle";
			this.Controls.SetChildIndex(this._lblTransaction, 0);
			this.Controls.SetChildIndex(this._lblPostingDate, 0);
			this.Controls.SetChildIndex(this._lblMemo, 0);
			this.Controls.SetChildIndex(this._txtMemo, 0);
			this.Controls.SetChildIndex(this._lblReason, 0);
			this.Controls.SetChildIndex(this._combReason, 0);
			this.Controls.SetChildIndex(this._dtPostingDate, 0);
            this.Controls.SetChildIndex(this._lblClosingDate, 0);
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

        /// <summary>
        /// default constructor
        /// </summary>
        public ClaimBrowserTransactionSettle(int practiceId, ClosingTheBooksDate closingTheBooksDate)
            : base(practiceId, "8 - Settle", closingTheBooksDate)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

            // This must follow InitializeComponent, because the controls it registers are still
            // null before that call.
            this.RegisterControlsForResizing();
		}

        /// <summary>
        /// reset the reason code and notes to default
        /// </summary>
		public override void ResetForm()
		{
			// The base reset runs first; then the posting date becomes today, the notes are
			// emptied, and the reason list returns to its default.
			base.ResetForm();

			//selected today's date
			_dtPostingDate.ObjectValue = DateTime.Today;

			//re-set the default note
			_txtMemo.Text = "";

			//reset the reason dropdown
            this.ResetDropDown(_combReason);
		}


		/// <summary>
		/// clear selections
		/// </summary>
		public override void ClearForm()
		{
			base.ClearForm ();
		}


		/// <summary>
		/// return the claim transaction details
		/// </summary>
		public override ClaimTransaction[] GetTransactionDetails()
		{
            ClaimSettleTransaction _transaction = new ClaimSettleTransaction();

			_transaction.PracticeID  = this.practiceId;
			// The unboxing cast throws when the picker holds null, which is the case ValidateData
			// rejects.
			_transaction.PostingDate = (DateTime) _dtPostingDate.ObjectValue;
			_transaction.Notes = _txtMemo.Text;
			// This is null when no item is selected, and the cast keeps it null.
			_transaction.SettlementReasonCode = (String) _combReason.SelectedValue;

			return new ClaimTransaction[] { _transaction };
		}


        /// <summary>
        /// set settlement codes
        /// </summary>
        /// <param name="dvSettleCodes">recordset of settle codes</param>
        public void SetSettlementCodes(DataView dvSettleCodes)
        {
            // The view's rows need DisplayName and Code columns; Code becomes the SelectedValue
            // read by GetTransactionDetails.
            this._combReason.DataSource = dvSettleCodes;
            this._combReason.DisplayMember = "DisplayName";
            this._combReason.ValueMember = "Code";
        }

		
		/// <summary>
		/// enable the apply button
		/// </summary>
		protected override bool EnableApply()
		{
			// Apply is always enabled, so the checks happen only in ValidateData.
			return true;
		}


        /// <summary>
        /// perform in line validation on the data before proceeding
        /// with the transaction
        /// </summary>
        protected override Boolean ValidateData()
        {
            // validate the posting date
            Object oPostingDate = _dtPostingDate.ObjectValue;
            // This guard lets the DateTime cast below run only on a real date.
            if (oPostingDate == null || oPostingDate.GetType() != typeof(DateTime))
                return ReturnValidationError("You must select a valid posting date.");

            // make sure the transaction wont postdate the closing the books date
            DateTime dateTmp = (DateTime)_dtPostingDate.ObjectValue;

            // A failed base-class date check stops the transaction, and no further message is
            // raised here.
            if(!ValidateClaimDates(dateTmp))
            {
                return false;
            }
            return true;
        }

        public override void SetDefaultComboboxValue(String code)
        {
            // This only has effect once SetSettlementCodes has bound the list, since the code is
            // looked up among its Code values.
            this._combReason.SelectedValue = code;
        }

        protected internal override void RegisterControlsForResizing()
        {
            base.RegisterControlsForResizing();

            // Captions and controls are added in matching order, so each caption pairs with the
            // control at the same position in its column.
            this.CaptionsCol1.Add(this._lblPostingDate);
            this.CaptionsCol1.Add(this._lblReason);

            this.ControlsCol1.Add(this._dtPostingDate);
            this.ControlsCol1.Add(this._combReason);

            this.CaptionsCol2.Add(this._lblMemo);

            this.ControlsCol2.Add(this._txtMemo);
        }

        public override void UpdateCurrentClaim(int ID, DateTime claimCreationDate, DateTime claimFirstBillDate, decimal claimBalance)
        {
            base.UpdateCurrentClaim(ID, claimCreationDate, claimFirstBillDate, claimBalance);
            // This reads _claimBalance after the base call sets it. For example, a balance of 0 or
            // -5.00 hides the adjustment code, and 12.50 shows it.
            _lblReason.Visible= _combReason.Visible =(_claimBalance > 0M);
        }
    }
}
