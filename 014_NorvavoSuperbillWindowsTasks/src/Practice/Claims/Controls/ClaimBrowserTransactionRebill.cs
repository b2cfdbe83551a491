/*
 * Shows a notes box and produces a single ClaimRebillTransaction carrying the practice ID and the
 * note text. With nothing to check, ValidateData and EnableApply always return true, and ResetForm
 * only empties the note after the base reset.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;

using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Domain;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
	public class ClaimBrowserTransactionRebill : ClaimBrowserTransactionControlBase
	{
		private TextBox _txtMemo;
		private Label _lblMemo;

		#region .. Constructors ..

		public ClaimBrowserTransactionRebill(int practiceId, ClosingTheBooksDate closingTheBooksDate) : base(practiceId, 
			"5 - Rebill", closingTheBooksDate)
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
			base.ResetForm();

			_txtMemo.Text = "";
		}

		/// <summary>
		/// No posting date is set, unlike the reopen and copay transfer controls. The transaction
		/// carries only the practice ID and notes, and an empty box sends an empty string.
		/// </summary>
		public override ClaimTransaction[] GetTransactionDetails()
		{
			ClaimRebillTransaction tran = new ClaimRebillTransaction();
			tran.PracticeID = practiceId;
			tran.Notes = _txtMemo.Text;
		
			return new ClaimTransaction[]{tran};
		}

		protected override bool EnableApply()
		{
			return true;
		}

		/// <summary>
		/// Any input, including an empty note, is accepted.
		/// </summary>
		protected override bool ValidateData()
		{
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
            this._txtMemo = new System.Windows.Forms.TextBox();
            this._lblMemo = new System.Windows.Forms.Label();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // _txtMemo
            // 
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
            this._lblMemo.Size = new System.Drawing.Size(100, 23);
            this._lblMemo.TabIndex = 16;
            this._lblMemo.Text = "Notes:";
            this._lblMemo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ClaimBrowserTransactionRebill
            // 
            this.Controls.Add(this._txtMemo);
            this.Controls.Add(this._lblMemo);
            this.Name = "ClaimBrowserTransactionRebill";
            this.Controls.SetChildIndex(this._lblTransaction, 0);
            this.Controls.SetChildIndex(this._lblMemo, 0);
            this.Controls.SetChildIndex(this._txtMemo, 0);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        #region .. Control Resizing Registration ..

        /// <summary>
        /// Only the note label and box are registered, both in the second column. The first column
        /// gets nothing here.
        /// </summary>
        protected internal override void RegisterControlsForResizing()
        {
            base.RegisterControlsForResizing();

            // Add controls to individual columns, 
            // so test text is not so big.
            CaptionsCol2.Add(this._lblMemo);
            ControlsCol2.Add(this._txtMemo);
        }

        #endregion
	}
}
