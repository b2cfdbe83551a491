/*
 * Collects a posting date and a note and produces one ClaimReopenTransaction from them.
 * ValidateData requires the picker to hold a DateTime and then defers to ValidateClaimDates in the
 * base class. GetTransactionDetails casts the picker value directly, so it relies on that check
 * having passed. ResetForm puts the date back to today and clears the note.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;

using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Domain;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
	public class ClaimBrowserTransactionReopen : ClaimBrowserTransactionControlBase
	{
		private TextBox _txtMemo;
		private Label _lblMemo;
        private DatePicker _dtPostingDate;
        internal Label _lblClosingDate;
		private Label _lblPostingDate;
        
		#region .. Constructors ..

		public ClaimBrowserTransactionReopen(int practiceId, ClosingTheBooksDate closingTheBooksDate) : base(practiceId, 
			"10 - Reopen", closingTheBooksDate)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// Perform control resizing registration.
			RegisterControlsForResizing();
		}

		#endregion

		#region .. ClaimBrowserTransactionControlBase Members ..

		public override void ResetForm()
		{
			base.ResetForm ();

            _dtPostingDate.ObjectValue = DateTime.Today;
			_txtMemo.Text = "";
		}

		/// <summary>
		/// The cast throws if the picker holds null, which NoneAllowed permits, so call this only
		/// after ValidateData has returned true.
		/// </summary>
		public override ClaimTransaction[] GetTransactionDetails()
		{
			ClaimReopenTransaction tran = new ClaimReopenTransaction();
			tran.PracticeID = practiceId;
            tran.PostingDate = (DateTime) _dtPostingDate.ObjectValue;
			tran.Notes = _txtMemo.Text;

			return new ClaimTransaction[]{tran};
        }

		protected override bool EnableApply()
		{
			return true;
		}

		/// <summary>
		/// No other field is checked, so once the date is a DateTime, the result is whatever
		/// ValidateClaimDates decides.
		/// </summary>
		protected override bool ValidateData()
		{
            object objDate = _dtPostingDate.ObjectValue;

			// A null value and a value of any type other than DateTime both get the same message.
			if (objDate == null || objDate.GetType() != typeof (DateTime))
				return ReturnValidationError("You must select a valid posting date.");

            DateTime postingDate = (DateTime) _dtPostingDate.ObjectValue;

			if (!ValidateClaimDates(postingDate))
				return false;
			
			return true;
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
            this._txtMemo.AcceptsReturn = true;
            this._txtMemo.Location = new System.Drawing.Point(412, 8);
            this._txtMemo.Multiline = true;
            this._txtMemo.Name = "_txtMemo";
            this._txtMemo.Size = new System.Drawing.Size(172, 72);
            this._txtMemo.TabIndex = 2;
            // 
            // _lblMemo
            // 
            this._lblMemo.Location = new System.Drawing.Point(304, 8);
            this._lblMemo.Name = "_lblMemo";
            this._lblMemo.Size = new System.Drawing.Size(78, 23);
            this._lblMemo.TabIndex = 13;
            this._lblMemo.Text = "Notes:";
            this._lblMemo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
            this._dtPostingDate.Size = new System.Drawing.Size(171, 20);
            this._dtPostingDate.TabIndex = 14;
            // 
            // _lblClosingDate
            // 
            this._lblClosingDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)  | System.Windows.Forms.AnchorStyles.Right)));
            this._lblClosingDate.Location = new System.Drawing.Point(666, 70);
            this._lblClosingDate.Name = "_lblClosingDate";
            this._lblClosingDate.Size = new System.Drawing.Size(78, 51);
            this._lblClosingDate.TabIndex = 103;
            this._lblClosingDate.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // ClaimBrowserTransactionReopen
            // 
            this.Controls.Add(this._lblClosingDate);
            this.Controls.Add(this._dtPostingDate);
            this.Controls.Add(this._txtMemo);
            this.Controls.Add(this._lblMemo);
            this.Controls.Add(this._lblPostingDate);
            this.Name = "ClaimBrowserTransactionReopen";
            this.Controls.SetChildIndex(this._lblTransaction, 0);
            this.Controls.SetChildIndex(this._lblPostingDate, 0);
            this.Controls.SetChildIndex(this._lblMemo, 0);
            this.Controls.SetChildIndex(this._txtMemo, 0);
            this.Controls.SetChildIndex(this._dtPostingDate, 0);
            this.Controls.SetChildIndex(this._lblClosingDate, 0);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        #region .. Control Resizing Registration ..

        /// <summary>
        /// The posting date goes in the first column and the note in the second, each caption
        /// paired with its control.
        /// </summary>
        protected internal override void RegisterControlsForResizing()
        {
            base.RegisterControlsForResizing();

            // Add controls to individual columns, 
            // so test text is not so big.
            CaptionsCol1.Add(this._lblPostingDate);
            ControlsCol1.Add(this._dtPostingDate);

            CaptionsCol2.Add(this._lblMemo);
            ControlsCol2.Add(this._txtMemo);
        }

        #endregion


    }
}
