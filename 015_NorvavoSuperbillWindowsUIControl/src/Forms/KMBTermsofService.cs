using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.UI.Controls.Forms
{
    /// <summary>
    /// The updated terms of service shown once after sign-in to the customers of the collection
    /// service. An account administrator accepts them with the check box; closing the window
    /// records that it was shown, and the practice then sends the answer to the server.
    /// </summary>
    public class KMBTermsofService : Form
    {
        /// <summary>The customer's contract is yearly (set before the window is made).</summary>
        public static bool isKMBYearlyCustomer;
        /// <summary>The signed-in user administers the customer's account, so may accept.</summary>
        public static bool isCustomerAdmin;
        /// <summary>The window was shown this session, so there is an answer to record.</summary>
        public static bool isTermsofServiceDialogEnabled;
        public static bool isTermsofServiceAccepted;

        private readonly CheckBox _accept = new CheckBox();

        public KMBTermsofService()
        {
            Text = "Terms of Service";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(440, 170);

            Label terms = new Label();
            terms.SetBounds(12, 12, 416, 84);
            terms.Text = "The terms of service of your " + (isKMBYearlyCustomer ? "yearly " : "") +
                "collection service contract have been updated." +
                (isCustomerAdmin ? " Please read them and accept them for your account." : " Your account administrator can accept them for your account.");
            _accept.SetBounds(12, 100, 416, 20);
            _accept.Text = "I accept the updated terms of service";
            _accept.Enabled = isCustomerAdmin;

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(353, 134, 75, 24);
            AcceptButton = ok;
            Controls.AddRange(new Control[] { terms, _accept, ok });
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            isTermsofServiceDialogEnabled = true;
            isTermsofServiceAccepted = isCustomerAdmin && _accept.Checked;
            base.OnFormClosed(e);
        }
    }
}
