/*
 * Offers the claim's allowed assignment codes and turns the chosen code into zero or one
 * transaction. SetAssignmentCodes binds a private view of the caller's table, and
 * UpdateCurrentClaim filters that view to the current claim and clears the selection.
 * GetTransactionDetails decodes the code by its first character: N, R or S add nothing, A followed
 * by digits makes an auto-bill transaction, and any other code is parsed whole as the insurance
 * policy id to assign.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;

using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls {
	/// <summary>
	/// Summary description for ClaimBrowserTransactionTransfer.
	/// </summary>
	public class ClaimBrowserTransactionTransfer : Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls.ClaimBrowserTransactionControlBase {
		private System.Windows.Forms.TextBox _txtMemo;
		private System.Windows.Forms.Label _lblMemo;
		private Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox _combChangeStatus;
		private System.Windows.Forms.Label _lblChangeStatus;
        /// <summary>
        /// This is a separate view over the caller's table, so its RowFilter never changes the view
        /// the caller passed in.
        /// </summary>
        private System.Data.DataView _dvAssignmentCodes;
		
		private void InitializeComponent()
		{
			this._txtMemo = new System.Windows.Forms.TextBox();
			this._lblMemo = new System.Windows.Forms.Label();
			this._combChangeStatus = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
			this._lblChangeStatus = new System.Windows.Forms.Label();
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
			this._lblMemo.TabIndex = 17;
			this._lblMemo.Text = "Note:";
			this._lblMemo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _combChangeStatus
			// 
			this._combChangeStatus.Location = new System.Drawing.Point(412, 40);
			this._combChangeStatus.Name = "_combChangeStatus";
			this._combChangeStatus.Size = new System.Drawing.Size(172, 21);
			this._combChangeStatus.TabIndex = 3;
			this._combChangeStatus.SelectedIndexChanged += new System.EventHandler(this._combChangeStatus_SelectedIndexChanged);
			// 
			// _lblChangeStatus
			// 
			this._lblChangeStatus.Location = new System.Drawing.Point(304, 40);
			this._lblChangeStatus.Name = "_lblChangeStatus";
			this._lblChangeStatus.Size = new System.Drawing.Size(100, 23);
			this._lblChangeStatus.TabIndex = 19;
			this._lblChangeStatus.Text = "Change Status:";
			this._lblChangeStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ClaimBrowserTransactionTransfer
			// 
			this.Controls.Add(this._combChangeStatus);
			this.Controls.Add(this._lblChangeStatus);
			this.Controls.Add(this._txtMemo);
			this.Controls.Add(this._lblMemo);
			this.Name = "ClaimBrowserTransactionTransfer";
			this.Controls.SetChildIndex(this._lblTransaction, 0);
			this.Controls.SetChildIndex(this._lblMemo, 0);
			this.Controls.SetChildIndex(this._txtMemo, 0);
			this.Controls.SetChildIndex(this._lblChangeStatus, 0);
			this.Controls.SetChildIndex(this._combChangeStatus, 0);
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

        /// <summary>
        /// default constructor
        /// </summary>
        public ClaimBrowserTransactionTransfer(int practiceId, ClosingTheBooksDate closingTheBooksDate)
            : base(practiceId, "4 - Transfer Balance", closingTheBooksDate)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

            // This must follow InitializeComponent, because the controls it registers are still
            // null before that call.
            this.RegisterControlsForResizing();
		}


        /// <summary>
        /// reset the form
        /// </summary>
		public override void ResetForm ()
		{
			// Only the note is reset here; the status selection is cleared in UpdateCurrentClaim.
			base.ResetForm ();

			//re-set the default note
			_txtMemo.Text = "";
		}


		/// <summary>
		/// clear selections
		/// </summary>
		public override void ClearForm()
		{
			base.ClearForm ();
		}


		/// <summary>
		/// generate required claim transactions
		/// </summary>
		public override ClaimTransaction[] GetTransactionDetails ()
		{
			// An ArrayList is used so the result can be empty when the chosen code maps to no
			// transaction.
			ArrayList _list = new ArrayList();

			//we will have either a status to change to, or a new policy to patient
			if (_combChangeStatus.SelectedValue != null) {
				// The cast expects ASSIGNMENTCODE values to be strings, and indexing the first
				// character needs a non-empty string.
				String _selection = (String) _combChangeStatus.SelectedValue;

				// Examples: "123" assigns policy 123, "A45" auto-bills policy 45, and "N7" adds
				// nothing. Convert.ToInt32 throws FormatException on any non-numeric remainder.
				if (_selection[0] != 'N' && _selection[0] != 'R' && _selection[0] != 'S' && _selection[0] != 'A') {
					ClaimAssignmentTransaction _transaction = new ClaimAssignmentTransaction();
					_transaction.PracticeID = this.practiceId;
					_transaction.AssignedInsurancePolicyID = Convert.ToInt32( _selection );
					_transaction.Notes = _txtMemo.Text;
					_list.Add (_transaction);
				} else if (_selection[0] == 'A') {
					ClaimAutoBillTransaction _transaction = new ClaimAutoBillTransaction();
					_transaction.PracticeID = this.practiceId;
					_transaction.AssignedInsurancePolicyID = Convert.ToInt32( _selection.Substring (1) );
					_transaction.Notes = _txtMemo.Text;
					_list.Add (_transaction);
				}
			}
		
			// The typed ToArray call makes the ArrayList castable to ClaimTransaction[], which has
			// either zero or one element.
			return (ClaimTransaction[]) _list.ToArray(typeof(ClaimTransaction));
		}

        public override void UpdateCurrentClaim(int ID, DateTime claimCreationDate, DateTime claimFirstBillDate, decimal claimBalance)
        {
            base.UpdateCurrentClaim(ID, claimCreationDate, claimFirstBillDate, claimBalance);

            //reconstruct the assignment codes to show
            //only allowable change status codes
            if (_dvAssignmentCodes != null)
            {
                // For ID 77 the filter is "CLAIMID = 77 AND TRANSFEROPTION = true", which keeps
                // only that claim's rows that are flagged for transfer.
                _dvAssignmentCodes.RowFilter = String.Format("CLAIMID = {0} AND TRANSFEROPTION = true", ID);
                // Clearing the selection stops a code left over from the previous claim from being
                // applied, and it also disables Apply through EnableApply.
                _combChangeStatus.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// set assignment codes
        /// </summary>
        public void SetAssignmentCodes(DataView dvAssignmentCodes)
        {
            // A null argument leaves the field unchanged, so the combo rebinds to the previous
            // view, or to null on the first call.
            if(dvAssignmentCodes!=null)
	            this._dvAssignmentCodes = new DataView(dvAssignmentCodes.Table);
            this._combChangeStatus.DataSource = this._dvAssignmentCodes;
            // Rows need ASSIGNMENTNAME for display and ASSIGNMENTCODE, the string
            // GetTransactionDetails decodes.
            this._combChangeStatus.DisplayMember = "ASSIGNMENTNAME";
            this._combChangeStatus.ValueMember = "ASSIGNMENTCODE";
        }

		
		/// <summary>
		/// enable the apply button
		/// </summary>
		protected override bool EnableApply ()
		{
			// Apply stays disabled until a status is chosen.
			if (_combChangeStatus.SelectedIndex < 0)
				return false;

			return true;
		}


        /// <summary>
        /// perform in line validation on the data before proceeding
        /// with the transaction
        /// </summary>
        protected override Boolean ValidateData()
        {
            // This repeats the EnableApply rule, so a transfer without a status is rejected even
            // if Apply was pressed.
            if (_combChangeStatus.SelectedIndex < 0)
                return ReturnValidationError("You must select a valid status");

            return true;
        }

		
		/// <summary>
		/// control change event, update UI based on selection
		/// </summary>
		private void _combChangeStatus_SelectedIndexChanged (object sender, EventArgs e)
		{
			// This hands off to the base UpdateUI on every index change, including the reset to -1
			// in UpdateCurrentClaim.
			UpdateUI ();
		}

        protected internal override void RegisterControlsForResizing()
        {
            base.RegisterControlsForResizing();

            this.CaptionsCol1.Add(this._lblChangeStatus);

            this.ControlsCol1.Add(this._combChangeStatus);

            this.CaptionsCol2.Add(this._lblMemo);

            this.ControlsCol2.Add(this._txtMemo);
        }
    }
}
