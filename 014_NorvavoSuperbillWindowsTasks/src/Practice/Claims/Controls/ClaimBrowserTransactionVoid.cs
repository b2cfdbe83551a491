/*
 * Collects a posting date and notes and turns them into a single void transaction for the current
 * claim. ValidateData requires a valid date and, unless the override box is checked, also runs the
 * base-class claim date check. The override affects validation only; the transaction carries the
 * practice, the posting date and the notes. ResetForm restores today's date, an empty note and an
 * unchecked override.
 */
using System;

using System.Drawing;
using System.Windows.Forms;

using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    /// <summary>
    /// Summary description for ClaimBrowserTransactionVoid.
    /// </summary>
    public class ClaimBrowserTransactionVoid : Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls.ClaimBrowserTransactionControlBase
    {
        private System.Windows.Forms.TextBox _txtMemo;
        private System.Windows.Forms.Label _lblMemo;
        private Norvavo.Windows.Forms.DatePicker _dtPostingDate;
        internal System.Windows.Forms.Label _lblClosingDate;
        /// <summary>
        /// When checked, ValidateData skips ValidateClaimDates, so the posting date is checked only
        /// for being a valid date.
        /// </summary>
        internal System.Windows.Forms.CheckBox overrideCheckBox;
        private System.Windows.Forms.Label _OverrideLabel;
        private System.Windows.Forms.Label _lblPostingDate;

        private void InitializeComponent()
        {
            this._lblPostingDate = new System.Windows.Forms.Label();
            this._txtMemo = new System.Windows.Forms.TextBox();
            this._lblMemo = new System.Windows.Forms.Label();
            this._dtPostingDate = new Norvavo.Windows.Forms.DatePicker();
            this._lblClosingDate = new System.Windows.Forms.Label();
            this.overrideCheckBox = new System.Windows.Forms.CheckBox();
            this._OverrideLabel = new System.Windows.Forms.Label();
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
            this._lblClosingDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Right)));
            this._lblClosingDate.Location = new System.Drawing.Point(668, 70);
            this._lblClosingDate.Name = "_lblClosingDate";
            this._lblClosingDate.Size = new System.Drawing.Size(77, 49);
            this._lblClosingDate.TabIndex = 103;
            this._lblClosingDate.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // overrideCheckBox
            // 
            this.overrideCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.overrideCheckBox.Location = new System.Drawing.Point(116, 70);
            this.overrideCheckBox.Name = "overrideCheckBox";
            this.overrideCheckBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.overrideCheckBox.Size = new System.Drawing.Size(40, 24);
            this.overrideCheckBox.TabIndex = 104;
            this.overrideCheckBox.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _OverrideLabel
            // 
            this._OverrideLabel.AutoSize = true;
            this._OverrideLabel.Location = new System.Drawing.Point(4, 100);
            this._OverrideLabel.Name = "_OverrideLabel";
            this._OverrideLabel.Size = new System.Drawing.Size(50, 13);
            this._OverrideLabel.TabIndex = 105;
            this._OverrideLabel.Text = "Override:";
            // 
            // ClaimBrowserTransactionVoid
            // 
            this.Controls.Add(this._OverrideLabel);
            this.Controls.Add(this.overrideCheckBox);
            this.Controls.Add(this._lblClosingDate);
            this.Controls.Add(this._dtPostingDate);
            this.Controls.Add(this._txtMemo);
            this.Controls.Add(this._lblMemo);
            this.Controls.Add(this._lblPostingDate);
            this.Name = "ClaimBrowserTransactionVoid";
            this.Controls.SetChildIndex(this._lblTransaction, 0);
            this.Controls.SetChildIndex(this._lblPostingDate, 0);
            this.Controls.SetChildIndex(this._lblMemo, 0);
            this.Controls.SetChildIndex(this._txtMemo, 0);
            this.Controls.SetChildIndex(this._dtPostingDate, 0);
            this.Controls.SetChildIndex(this._lblClosingDate, 0);
            this.Controls.SetChildIndex(this.overrideCheckBox, 0);
            this.Controls.SetChildIndex(this._OverrideLabel, 0);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// default constructor
        /// </summary>
        public ClaimBrowserTransactionVoid(int practiceId, ClosingTheBooksDate closingTheBooksDate)
            : base(practiceId, "9 - Void", closingTheBooksDate)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // This must follow InitializeComponent, because the controls it registers are still
            // null before that call.
            this.RegisterControlsForResizing();
        }

        /// <summary>
        /// reset the posting date, notes and override to default
        /// </summary>
        public override void ResetForm()
        {
            // The base reset runs first, and then this class's posting date, note and override are
            // restored.
            base.ResetForm();


            //selected today's date
            this._dtPostingDate.ObjectValue = DateTime.Today;

            //re-set the default note
            this._txtMemo.Text = "";

            // The override is cleared on each reset, so skipping the date check has to be chosen
            // again for every void.
            this.overrideCheckBox.Checked = false;
        }

        /// <summary>
        /// generate the transaction sent to the server
        /// </summary>
        public override ClaimTransaction[] GetTransactionDetails()
        {
            ClaimVoidTransaction _transaction = new ClaimVoidTransaction();

            _transaction.PracticeID = this.practiceId;
            // The unboxing cast throws when the picker holds null, which is the case ValidateData
            // rejects.
            _transaction.PostingDate = (DateTime)_dtPostingDate.ObjectValue;
            _transaction.Notes = _txtMemo.Text;

            return new ClaimTransaction[] { _transaction };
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
            // The date check runs even when the override is checked, so an empty picker is always
            // rejected.
            if (oPostingDate == null || oPostingDate.GetType() != typeof(DateTime))
                return ReturnValidationError("You must select a valid posting date.");

            if (!this.overrideCheckBox.Checked)
            {
                // make sure the transaction wont postdate the closing the books date
                DateTime dateTmp = (DateTime)_dtPostingDate.ObjectValue;

                // A failed base-class date check stops the void, and no further message is raised
                // here.
                if(!ValidateClaimDates(dateTmp))
                {
                    return false;
                }
            }
            return true;
        }


        protected internal override void RegisterControlsForResizing()
        {
            base.RegisterControlsForResizing();

            this.CaptionsCol1.Add(this._lblPostingDate);
            // The override caption and checkbox share column 1 with the posting date, and are
            // added in the same order as their controls.
            this.CaptionsCol1.Add(this._OverrideLabel);

            this.ControlsCol1.Add(this._dtPostingDate);
            this.ControlsCol1.Add(this.overrideCheckBox);

            this.CaptionsCol2.Add(this._lblMemo);

            this.ControlsCol2.Add(this._txtMemo);
        }
    }
}
