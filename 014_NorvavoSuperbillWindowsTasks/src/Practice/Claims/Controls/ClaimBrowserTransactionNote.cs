/*
 * Turns a posting date and a free-text note into one memo transaction for the claim browser. The
 * constructor builds the base with the practice id and a caption, then creates the controls and
 * registers them for resizing. ResetForm restores today's date and an empty note.
 * GetTransactionDetails casts the date directly, so it expects ValidateData to have rejected a
 * missing or non-date value first.
 */
using System;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.Forms;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Domain;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    public partial class ClaimBrowserTransactionNote : ClaimBrowserTransactionControlBase
    {
        #region Constructors

        public ClaimBrowserTransactionNote(int practiceId, ClosingTheBooksDate closingTheBooksDate)
            : base(practiceId, "7 - Note", closingTheBooksDate)
        {
            InitializeComponent();
            // Runs after InitializeComponent because it adds the controls that call creates.
            RegisterControlsForResizing();
        }

        #endregion

        #region Overrides

        public override void ResetForm()
        {
            base.ResetForm();

            _dtPostingDate.ObjectValue = DateTime.Today;
            _txtMemo.Text = "";
        }

        public override ClaimTransaction[] GetTransactionDetails()
        {
            ClaimMemoTransaction transaction = new ClaimMemoTransaction();
            transaction.PracticeID = practiceId;
            transaction.PostingDate = (DateTime)_dtPostingDate.ObjectValue;
            transaction.Notes = _txtMemo.Text;

            // The result always holds exactly one transaction.
            return new ClaimTransaction[] { transaction };
        }

        protected override bool EnableApply()
        {
            // Apply stays enabled whatever the input; the checks happen in ValidateData.
            return true;
        }

        protected override bool ValidateData()
        {
            // The picker allows no value, so a null or non-DateTime value is caught here before
            // the cast below.
            if (_dtPostingDate.ObjectValue == null || _dtPostingDate.ObjectValue.GetType() != typeof(DateTime))
            {
                return ReturnValidationError("You must select a valid posting date.");
            }

            DateTime postingDate = (DateTime)_dtPostingDate.ObjectValue;

            // Further date checks are left to ValidateClaimDates, and a false result ends
            // validation.
            if (!ValidateClaimDates(postingDate))
            {
                return false;
            }

            return true;
        }

        protected internal override void RegisterControlsForResizing()
        {
            base.RegisterControlsForResizing();

            // Column 1 pairs the posting date caption and picker, and column 2 pairs the note
            // caption and text box.
            CaptionsCol1.Add(_lblPostingDate);
            ControlsCol1.Add(_dtPostingDate);

            CaptionsCol2.Add(_lblMemo);
            ControlsCol2.Add(_txtMemo);
        }

        #endregion
    }
}
