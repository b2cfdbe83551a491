/*
 * Collects a follow-up date and a note for the current claim and returns them as a single
 * follow-up transaction. The constructor builds the controls and registers them in the resize
 * columns, with the date in the first column and the note in the second. ValidateData must pass
 * before GetTransactionDetails, because the latter casts the picker value to DateTime and an empty
 * picker would fail that cast.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Domain;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
	/// <summary>
	/// Summary description for ClaimBrowserTransactionFollowup.
	/// </summary>
	public class ClaimBrowserTransactionFollowup : ClaimBrowserTransactionControlBase
	{
		private System.ComponentModel.IContainer components;

		#region UI members

		private System.Windows.Forms.Label FollowupDateLabel;
		private System.Windows.Forms.Label NoteLabel;
		private Norvavo.Windows.Forms.DatePicker FollowupDateEdit;
		private System.Windows.Forms.TextBox NoteEdit;

		#endregion

        public ClaimBrowserTransactionFollowup(int practiceId, ClosingTheBooksDate closingTheBooksDate)
            :base(practiceId, "11 - Set Follow-up Date", closingTheBooksDate)
        {
			InitializeComponent();
			RegisterControlsForResizing();
        }	
		protected internal override void RegisterControlsForResizing()
		{
			base.RegisterControlsForResizing();

			CaptionsCol1.Add(FollowupDateLabel);
			ControlsCol1.Add(FollowupDateEdit);
			CaptionsCol2.Add(NoteLabel);
			ControlsCol2.Add(NoteEdit);
		}

		public override void ResetForm()
		{
			base.ResetForm ();
			NoteEdit.Text = "";
			// Each reset clears the note and puts the date back to today, replacing the fixed date
			// set in InitializeComponent.
			FollowupDateEdit.ObjectValue = System.DateTime.Today;
		}
		/// <summary>
		/// Adds nothing to the base behaviour.
		/// </summary>
		public override void ClearForm()
		{
			base.ClearForm ();
		}

		protected override bool EnableApply()
		{
			return true;
		}
		protected override bool ValidateData()
		{
			// The date picker allows an empty value, but the transaction needs a follow-up date.
			if (FollowupDateEdit.ObjectValue == null)
			{
				return ReturnValidationError("You must select a valid follow-up date.");
			}
			return true;
		}

		/// <summary>
		/// Get the transaction Details.
		/// </summary>
		/// <returns></returns>
		public override ClaimTransaction[] GetTransactionDetails()
		{
			ArrayList theTransactions = new ArrayList();

			// Unlike the payment control, no posting date is set here; only notes, practice and
			// follow-up date are filled in.
			ClaimFollowUpTransaction theTransaction = new ClaimFollowUpTransaction();
			theTransaction.Notes = NoteEdit.Text;
			theTransaction.PracticeID = practiceId;
			theTransaction.FollowUpDate = (System.DateTime)FollowupDateEdit.ObjectValue;
			theTransactions.Add(theTransaction);

			// The ArrayList holding the single transaction is converted to a typed one-element
			// array.
			return (ClaimTransaction[])theTransactions.ToArray(typeof(ClaimTransaction));
		}
		#region dispose/InitializeComponent

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit dispose, and the base control is
			// disposed afterwards in either case.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.FollowupDateLabel = new System.Windows.Forms.Label();
			this.NoteLabel = new System.Windows.Forms.Label();
			this.FollowupDateEdit = new Norvavo.Windows.Forms.DatePicker();
			this.NoteEdit = new System.Windows.Forms.TextBox();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblTransaction
			// 
			this._lblTransaction.Size = new System.Drawing.Size(89, 23);
			// 
			// pnlButtons
			// 
			this.pnlButtons.Size = new System.Drawing.Size(78, 66);
			// 
			// FollowupDateLabel
			// 
			this.FollowupDateLabel.AutoSize = true;
			this.FollowupDateLabel.Location = new System.Drawing.Point(11, 30);
			this.FollowupDateLabel.Name = "FollowupDateLabel";
			this.FollowupDateLabel.Size = new System.Drawing.Size(81, 13);
			this.FollowupDateLabel.TabIndex = 102;
			this.FollowupDateLabel.Text = "Follow-up Date:";
			// 
			// NoteLabel
			// 
			this.NoteLabel.AutoSize = true;
			this.NoteLabel.Location = new System.Drawing.Point(13, 50);
			this.NoteLabel.Name = "NoteLabel";
			this.NoteLabel.Size = new System.Drawing.Size(33, 13);
			this.NoteLabel.TabIndex = 103;
			this.NoteLabel.Text = "Note:";
			// 
			// FollowupDateEdit
			// 
			this.FollowupDateEdit.Drop = false;
			this.FollowupDateEdit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FollowupDateEdit.Location = new System.Drawing.Point(120, 40);
			this.FollowupDateEdit.MaxLength = 32767;
			this.FollowupDateEdit.Name = "FollowupDateEdit";
			this.FollowupDateEdit.NoneAllowed = true;
			this.FollowupDateEdit.ObjectValue = new System.DateTime(2004, 11, 2, 0, 0, 0, 0);
			this.FollowupDateEdit.Size = new System.Drawing.Size(172, 20);
			this.FollowupDateEdit.TabIndex = 104;
			// 
			// NoteEdit
			// 
			this.NoteEdit.Location = new System.Drawing.Point(400, 30);
			this.NoteEdit.Multiline = true;
			this.NoteEdit.Name = "NoteEdit";
			this.NoteEdit.Size = new System.Drawing.Size(100, 72);
			this.NoteEdit.TabIndex = 105;
			// 
			// ClaimBrowserTransactionFollowup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.NoteEdit);
			this.Controls.Add(this.FollowupDateEdit);
			this.Controls.Add(this.NoteLabel);
			this.Controls.Add(this.FollowupDateLabel);
			this.Name = "ClaimBrowserTransactionFollowup";
			this.Controls.SetChildIndex(this._lblTransaction, 0);
			this.Controls.SetChildIndex(this.FollowupDateLabel, 0);
			this.Controls.SetChildIndex(this.NoteLabel, 0);
			this.Controls.SetChildIndex(this.FollowupDateEdit, 0);
			this.Controls.SetChildIndex(this.NoteEdit, 0);
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
