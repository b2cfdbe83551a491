/*
 * A claim-browser transaction panel that turns a posting date, the selected collectible code and
 * the notes into one ClaimCollectibleTransaction for the current practice. ResetForm restores the
 * default values. ValidateData checks the posting date before applying the base claim-date rules.
 * UpdateCurrentClaim shows the code picker only while the claim balance is positive. The code list
 * must be supplied through SetAdjustmentCodes before any code can be chosen.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls.Binding;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.UI.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Domain;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
	/// <summary>
	/// Summary description for ClaimBrowserTransactionCollectible.
	/// </summary>
	public class ClaimBrowserTransactionCollectible : ClaimBrowserTransactionControlBase
	{
		private TextBox _txtMemo;
		private AutoCompleteComboBox _combReason;
		private Label _lblPostingDate;
		private Label _lblMemo;
		private DatePicker _dtPostingDate;
		internal Label _lblClosingDate;
		private Label _lblReason;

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
			this._combReason.Location = new System.Drawing.Point(116, 40);
			this._combReason.Name = "_combReason";
			this._combReason.Size = new System.Drawing.Size(172, 21);
			this._combReason.TabIndex = 2;
			// 
			// _lblReason
			// 
			this._lblReason.Location = new System.Drawing.Point(8, 40);
			this._lblReason.Name = "_lblReason";
			this._lblReason.Size = new System.Drawing.Size(100, 23);
			this._lblReason.TabIndex = 20;
			this._lblReason.Text = "Adjustment Code:";
			this._lblReason.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _dtPostingDate
			// 
			this._dtPostingDate.Drop = false;
			this._dtPostingDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
			// ClaimBrowserTransactionCollectible
			// 
			this.Controls.Add(this._lblClosingDate);
			this.Controls.Add(this._combReason);
			this.Controls.Add(this._lblReason);
			this.Controls.Add(this._txtMemo);
			this.Controls.Add(this._lblMemo);
			this.Name = "ClaimBrowserTransactionCollectible";
			this.Controls.SetChildIndex(this._lblTransaction, 0);
			this.Controls.SetChildIndex(this._lblMemo, 0);
			this.Controls.SetChildIndex(this._txtMemo, 0);
			this.Controls.SetChildIndex(this._lblReason, 0);
			this.Controls.SetChildIndex(this._combReason, 0);
			this.Controls.SetChildIndex(this._lblClosingDate, 0);
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);
            this.PerformLayout();

		}

		#region ClaimBrowserControlBase implementation

		/// <summary>
		/// The base receives the fixed label "21 - Collectible". InitializeComponent must run
		/// first, because RegisterControlsForResizing adds the fields it creates.
		/// </summary>
		public ClaimBrowserTransactionCollectible(int practiceId, ClosingTheBooksDate closingTheBooksDate) : base(practiceId, "21 - Collectible", closingTheBooksDate)
		{

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			RegisterControlsForResizing();
		}

		public override void ResetForm()
		{
			base.ResetForm();
            // The posting date defaults to today, replacing the fixed date set in
            // InitializeComponent.
            _dtPostingDate.ObjectValue = DateTime.Today;
            _txtMemo.Text = "";
    		ResetDropDown(_combReason);
		}

	    public override void ClearForm()
		{
			base.ClearForm();
		}

		public override ClaimTransaction[] GetTransactionDetails()
		{

			ClaimCollectibleTransaction t	= new ClaimCollectibleTransaction();
			t.PracticeID		= practiceId;
			// The cast relies on ValidateData having already confirmed a DateTime; an empty picker
			// would throw here.
			t.PostingDate		= (DateTime) _dtPostingDate.ObjectValue;
			t.Notes				= _txtMemo.Text;
			// The value comes from the Code column bound in SetAdjustmentCodes. With nothing
			// selected it is null; a non-string value makes the cast throw.
			t.CollectibleReasonCode= (string)_combReason.SelectedValue;

			return new ClaimTransaction[]{t};

		}

		public void SetAdjustmentCodes(DataView dvCollectibleCodes)
		{
			_combReason.DataSource = dvCollectibleCodes;
			_combReason.DisplayMember = "DisplayName";
			_combReason.ValueMember = "Code";
		}

        protected override bool EnableApply()
        {
            return true;
        }

		protected override bool ValidateData()
		{
            object value = _dtPostingDate.ObjectValue;
            // Rejects both an empty picker, which NoneAllowed permits, and any non-DateTime value
            // before the date is checked against the claim dates.
            if (value == null || typeof(DateTime) != value.GetType())
			{
				return ReturnValidationError("You must select a valid posting date.");
			}
            DateTime TransactionDate = (DateTime)_dtPostingDate.ObjectValue;
            
            if (!ValidateClaimDates(TransactionDate))
				return false;

			return true;
		}

		protected internal override void RegisterControlsForResizing()
		{
			base.RegisterControlsForResizing();

			// Adds the code caption and picker to the first resize column and the notes to the
			// second, after the base columns.
			CaptionsCol1.Add(_lblReason);
			ControlsCol1.Add(_combReason);

			CaptionsCol2.Add(_lblMemo);
			ControlsCol2.Add(_txtMemo);
		}

		public override void UpdateCurrentClaim(int ID, DateTime claimCreationDate, DateTime claimFirstBillDate, decimal claimBalance)
		{
			base.UpdateCurrentClaim(ID, claimCreationDate, claimFirstBillDate, claimBalance);

			// A balance of 0.00 or less hides the code label and picker, while a balance of 12.50
			// shows them.
			_lblReason.Visible = _combReason.Visible = _claimBalance > 0;
		}

		#endregion
	}
}
