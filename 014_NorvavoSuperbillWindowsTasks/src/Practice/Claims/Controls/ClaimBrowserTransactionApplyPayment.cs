/*
 * Presents the fields for applying one chosen payment to the current claim and turns them into
 * claim transactions. The Payment button raises SelectPayment and a double-click on the payment
 * link raises ShowPaymentDetails. UpdatePaymentInfo then stores the chosen payment's ID and
 * posting date and shows its description and unapplied amount. SetAssignmentCodes binds the status
 * list, and UpdateCurrentClaim narrows it to the current claim. Once ValidateData passes,
 * GetTransactionDetails returns a payment transaction, followed by at most one status transaction
 * that copies its practice, posting date and notes.
 */
using System;
using System.Windows.Forms;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
	public class ClaimBrowserTransactionApplyPayment : ClaimBrowserTransactionControlBase
	{
		private Label _lblPaymentAmt;
		private TextBox _txtPaymentAmt;
		private Label _lblPostingDate;
		private Label _lblUnapplied;
		internal Button _btnPayment;
		internal Norvavo.Windows.Forms.LinkEditDeletable _linkPayment;
		private TextBox _txtUnapplied;
		private Label _lblMemo;
		private Label _lblChangeStatus;
		private TextBox _txtMemo;
		private AutoCompleteComboBox _combChangeStatus;
		/// <summary>
		/// Holds -1 when no payment is chosen. ValidateData rejects any value of zero or below, and
		/// the value is sent as the payment transaction's reference ID.
		/// </summary>
		private int _currentPaymentID;
		private Norvavo.Windows.Forms.DatePicker _dtPostingDate;
		internal Label _lblClosingDate;
		/// <summary>
		/// A private copy of the assignment-code view, so the row filter set for each claim does
		/// not change the view that was handed in.
		/// </summary>
		private System.Data.DataView _dvAssignmentCodes;

		public int PaymentId
		{
			get { return _currentPaymentID; }
		}

		/// <summary>
		/// Builds and places the child controls and wires the Payment button click and the payment
		/// link double-click to the handlers that raise this control's events.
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
			this._btnApply.TabIndex = 0;
			// 
			// _lblPaymentAmt
			// 
			this._lblPaymentAmt.Location = new System.Drawing.Point(5, 90);
			this._lblPaymentAmt.Name = "_lblPaymentAmt";
			this._lblPaymentAmt.Size = new System.Drawing.Size(100, 23);
			this._lblPaymentAmt.TabIndex = 6;
			this._lblPaymentAmt.Text = "Paid:";
			this._lblPaymentAmt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _txtPaymentAmt
			// 
			this._txtPaymentAmt.Location = new System.Drawing.Point(100, 95);
			this._txtPaymentAmt.Name = "_txtPaymentAmt";
			this._txtPaymentAmt.Size = new System.Drawing.Size(172, 20);
			this._txtPaymentAmt.TabIndex = 7;
			// 
			// _lblPostingDate
			// 
			this._lblPostingDate.Location = new System.Drawing.Point(8, 30);
			this._lblPostingDate.Name = "_lblPostingDate";
			this._lblPostingDate.Size = new System.Drawing.Size(100, 23);
			this._lblPostingDate.TabIndex = 0;
			this._lblPostingDate.Text = "Posting Date:";
			this._lblPostingDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _lblUnapplied
			// 
			this._lblUnapplied.Location = new System.Drawing.Point(8, 65);
			this._lblUnapplied.Name = "_lblUnapplied";
			this._lblUnapplied.Size = new System.Drawing.Size(100, 23);
			this._lblUnapplied.TabIndex = 4;
			this._lblUnapplied.Text = "Unapplied:";
			this._lblUnapplied.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _btnPayment
			// 
			this._btnPayment.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._btnPayment.Location = new System.Drawing.Point(8, 45);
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
			this._linkPayment.Location = new System.Drawing.Point(116, 45);
			this._linkPayment.Name = "_linkPayment";
			this._linkPayment.ReadOnly = true;
			this._linkPayment.ShowDelete = false;
			this._linkPayment.Size = new System.Drawing.Size(172, 20);
			this._linkPayment.TabIndex = 3;
			this._linkPayment.DoubleClicked += new System.EventHandler(this._linkPayment_DoubleClicked);
			// 
			// _txtUnapplied
			// 
			this._txtUnapplied.Location = new System.Drawing.Point(116, 65);
			this._txtUnapplied.Name = "_txtUnapplied";
			this._txtUnapplied.ReadOnly = true;
			this._txtUnapplied.Size = new System.Drawing.Size(172, 20);
			this._txtUnapplied.TabIndex = 5;
			// 
			// _lblMemo
			// 
			this._lblMemo.Location = new System.Drawing.Point(304, 40);
			this._lblMemo.Name = "_lblMemo";
			this._lblMemo.Size = new System.Drawing.Size(100, 23);
			this._lblMemo.TabIndex = 8;
			this._lblMemo.Text = "Note:";
			this._lblMemo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _lblChangeStatus
			// 
			this._lblChangeStatus.Location = new System.Drawing.Point(304, 10);
			this._lblChangeStatus.Name = "_lblChangeStatus";
			this._lblChangeStatus.Size = new System.Drawing.Size(100, 23);
			this._lblChangeStatus.TabIndex = 10;
			this._lblChangeStatus.Text = "Change Status:";
			this._lblChangeStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _txtMemo
			// 
			this._txtMemo.Location = new System.Drawing.Point(412, 40);
			this._txtMemo.Multiline = true;
			this._txtMemo.Name = "_txtMemo";
			this._txtMemo.Size = new System.Drawing.Size(172, 99);
			this._txtMemo.TabIndex = 9;
			// 
			// _combChangeStatus
			// 
			this._combChangeStatus.Location = new System.Drawing.Point(412, 10);
			this._combChangeStatus.Name = "_combChangeStatus";
			this._combChangeStatus.Size = new System.Drawing.Size(172, 21);
			this._combChangeStatus.TabIndex = 11;
			// 
			// _dtPostingDate
			// 
			this._dtPostingDate.Drop = false;
            this._dtPostingDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this._dtPostingDate.Location = new System.Drawing.Point(116, 30);
			this._dtPostingDate.MaxLength = 32767;
			this._dtPostingDate.Name = "_dtPostingDate";
			this._dtPostingDate.NoneAllowed = true;
			this._dtPostingDate.ObjectValue = new System.DateTime(2004, 11, 2, 0, 0, 0, 0);
			this._dtPostingDate.Size = new System.Drawing.Size(172, 20);
			this._dtPostingDate.TabIndex = 1;
			// 
			// _lblClosingDate
			// 
			this._lblClosingDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this._lblClosingDate.Location = new System.Drawing.Point(666, 70);
			this._lblClosingDate.Name = "_lblClosingDate";
			this._lblClosingDate.Size = new System.Drawing.Size(79, 45);
			this._lblClosingDate.TabIndex = 102;
			this._lblClosingDate.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// ClaimBrowserTransactionApplyPayment
			// 
			this.Controls.Add(this._lblClosingDate);
			this.Controls.Add(this._dtPostingDate);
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
			this.Name = "ClaimBrowserTransactionApplyPayment";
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
			this.Controls.SetChildIndex(this._dtPostingDate, 0);
			this.Controls.SetChildIndex(this._lblClosingDate, 0);
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		public ClaimBrowserTransactionApplyPayment(int practiceId, ClosingTheBooksDate closingTheBooksDate)
            :base(practiceId, "1 - Apply Payment", closingTheBooksDate)
		{
			InitializeComponent();
		}

		public event EventHandler SelectPayment;
		public event EventHandler ShowPaymentDetails;

		public override void ResetForm()
		{
			base.ResetForm ();
			// The posting date returns to today on each reset, replacing the fixed date set in
			// InitializeComponent.
			_dtPostingDate.ObjectValue = System.DateTime.Today;
			_txtPaymentAmt.Text = "";
			_txtMemo.Text = "";
			ResetDropDown( _combChangeStatus );
			// Column registration happens here rather than in the constructor, so the controls
			// join the resize columns when the form is reset.
			RegisterControlsForResizing();
		}

		public override void ClearForm()
		{
			base.ClearForm ();

			// Setting -1 marks that no payment is chosen, which makes ValidateData refuse to apply
			// until UpdatePaymentInfo sets a real ID.
			_currentPaymentID = -1;
			currentPaymentPostingDate = System.DateTime.MinValue;
			_linkPayment.Text = "";
			_txtUnapplied.Text = "";
		}

		public override ClaimTransaction[] GetTransactionDetails()
		{
			System.Collections.ArrayList theTransactions = new System.Collections.ArrayList();

			ClaimPaymentTransaction payment = new ClaimPaymentTransaction();
			payment.PracticeID = practiceId;
			payment.PostingDate = (System.DateTime)_dtPostingDate.ObjectValue;
			payment.Notes = _txtMemo.Text;
			// Plain decimal.Parse works here because ValidateData has already rewritten the text
			// as a plain decimal; unvalidated text such as "$5.00" would make this parse throw.
			payment.PaymentAmount = decimal.Parse(_txtPaymentAmt.Text);
			payment.PaidUnits = 1;
			payment.PaymentReferenceID = _currentPaymentID;

			theTransactions.Add( payment );

			// With no status chosen, only the payment transaction is returned.
			if( _combChangeStatus.SelectedValue != null )
			{
				string theValue = (string)_combChangeStatus.SelectedValue;
				// The first character of the assignment code picks the extra transaction: N adds
				// none, S settles, R rebills, A auto-bills, and any other character assigns.
				switch( theValue[0] )
				{
					case 'N':
						break;
					case 'S':
					{
						ClaimSettleTransaction t = new ClaimSettleTransaction();
						t.PracticeID = payment.PracticeID;
						t.PostingDate = payment.PostingDate;
						t.Notes = payment.Notes;
						theTransactions.Add( t );
						break;
					}
					case 'R':
					{
						ClaimRebillTransaction r = new ClaimRebillTransaction();
						r.PracticeID = payment.PracticeID;
						r.PostingDate = payment.PostingDate;
						r.Notes = payment.Notes;
						theTransactions.Add( r );
						break;
					}
					case 'A':
					{
						ClaimAutoBillTransaction t = new ClaimAutoBillTransaction();
						// The rest of an A code is the insurance policy ID, so "A42" gives policy
						// 42.
						t.AssignedInsurancePolicyID = Convert.ToInt32(theValue.Substring(1));
						t.PracticeID = payment.PracticeID;
						t.PostingDate = payment.PostingDate;
						t.Notes = payment.Notes;
						theTransactions.Add( t );
						break;
					}
					default:
					{
						ClaimAssignmentTransaction a = new ClaimAssignmentTransaction();
						a.PracticeID = payment.PracticeID;
						a.PostingDate = payment.PostingDate;
						a.Notes = payment.Notes;
						theTransactions.Add( a );
						break;
					}
				}
			}

			return (ClaimTransaction[])theTransactions.ToArray(typeof(ClaimTransaction));
		}

		public override void UpdateCurrentClaim(int ID, System.DateTime claimCreationDate, System.DateTime claimFirstBillDate, decimal claimBalance)
		{
			base.UpdateCurrentClaim (ID, claimCreationDate, claimFirstBillDate, claimBalance);
			if( _dvAssignmentCodes != null )
			{
				// Shows only this claim's codes that are flagged as payment options; for example,
				// ID 7 gives "CLAIMID = 7 AND PAYMENTOPTION = true". Clearing the selection stops
				// a status picked for the previous claim from carrying over.
				_dvAssignmentCodes.RowFilter = string.Format( "CLAIMID = {0} AND PAYMENTOPTION = true", ID);
				_combChangeStatus.SelectedIndex = -1;
			}
		}

		public void UpdatePaymentInfo(int paymentID, System.DateTime postingDate, string description, decimal unapplied)
		{
			// A paymentID of -1 means no payment, so the payment fields are cleared instead of
			// filled.
			if( -1 == paymentID )
			{
				ClearForm();
				return;
			}

			_currentPaymentID = paymentID;
			currentPaymentPostingDate = postingDate;
			// For example, description "Check" and ID 15 show as "Check (15)".
			_linkPayment.Text = string.Format( "{0} ({1})", description, paymentID );
			_txtUnapplied.Text = unapplied.ToString();
		}

		public void SetAssignmentCodes(DataView dvAssignmentCodes)
		{
			if( null != dvAssignmentCodes )
			{
				// A null argument keeps the view stored earlier, which may itself be null.
				_dvAssignmentCodes = new DataView(dvAssignmentCodes.Table);
			}

			_combChangeStatus.DataSource = _dvAssignmentCodes;
			_combChangeStatus.DisplayMember = "ASSIGNMENTNAME";
			_combChangeStatus.ValueMember = "ASSIGNMENTCODE";
		}

		protected override bool EnableApply()
		{
			return true;
		}
		protected override bool ValidateData()
		{
			// The type is checked before the cast below because the picker allows an empty value.
			object v = _dtPostingDate.ObjectValue;
			if (v == null || v.GetType() != typeof(System.DateTime))
			{
				return ReturnValidationError("You must select a valid posting date."); 
			}

			if( _currentPaymentID <= 0 )
			{
				return ReturnValidationError("You must select a valid payment.");
			}

			System.DateTime date = (System.DateTime)_dtPostingDate.ObjectValue;
			// ValidateClaimDates returns false without a message here, so any error text is left
			// to that check.
			if( !ValidateClaimDates( date ) )
			{
				return false;
			}

			try
			{
				// Currency style accepts currency symbols and group separators in the current
				// culture. Writing the parsed value back leaves plain text for
				// GetTransactionDetails, so "$1,250.00" becomes "1250.00" under a culture that
				// uses $.
				decimal paymentAmt = decimal.Parse(_txtPaymentAmt.Text, System.Globalization.NumberStyles.Currency );
				_txtPaymentAmt.Text = paymentAmt.ToString();
			}
			catch( System.Exception )
			{
				return ReturnValidationError( "You must enter a correct payment amount" );
			}
			return true;
		}

		private void _btnPayment_Click(object sender, System.EventArgs e)
		{
			// Raising the event is skipped when no handler is attached.
			if( null != SelectPayment )
			{
				SelectPayment( this, System.EventArgs.Empty );
			}
		}
		private void _linkPayment_DoubleClicked(object sender, System.EventArgs e)
		{
			if( null != ShowPaymentDetails )
			{
				ShowPaymentDetails( this, System.EventArgs.Empty );
			}
		}

		protected internal override void RegisterControlsForResizing()
		{
			base.RegisterControlsForResizing();

			CaptionsCol1.Add(_lblPostingDate);
			CaptionsCol1.Add(_btnPayment);
			CaptionsCol1.Add(_lblUnapplied);
			CaptionsCol1.Add(_lblPaymentAmt);

			ControlsCol1.Add(_dtPostingDate);
			ControlsCol1.Add(_linkPayment);
			ControlsCol1.Add(_txtUnapplied);
			ControlsCol1.Add(_txtPaymentAmt);

			CaptionsCol2.Add(_lblChangeStatus);
			CaptionsCol2.Add(_lblMemo);
			ControlsCol2.Add(_combChangeStatus);
			ControlsCol2.Add(_txtMemo);
		}
	}
}
