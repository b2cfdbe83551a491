/*
 * Runs after the designer builds the editors and fills the lookups: expiration months 01–12,
 * expiration years from the current year through ten years ahead, and the account types Checking
 * and Savings, each preselecting its first entry. It also starts the amount at zero and drops '%'
 * keystrokes from the account number. InitializeComponent must run before SetupControls, because
 * the setup writes to editors it creates.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    public partial class PaymentAuthorizationGeneral : UserControl
    {
        public PaymentAuthorizationGeneral()
        {
            InitializeComponent();
            SetupControls();
        }

        void SetupControls()
        {
            FillCardExpirationMonthsAndYears();
            this.AmountEdit.EditValue = 0;
            this.SetupAccountType();
        }

        void FillCardExpirationMonthsAndYears()
        {
            List<string> expirationMonths = new List<string>();
            List<string> expirationYears = new List<string>();

            for (int i = 1;i <= 12;i++)
            {
                // Pads single digits, so 7 becomes "07" while 12 stays "12".
                expirationMonths.Add((i <= 9 ? "0" + i : i.ToString()));
            }

            int today = DateTime.Today.Year;
            // The inclusive bound yields eleven years, current year Y through Y+10.
            for (int i = today; i <= today + 10; i++)
            {
                expirationYears.Add(i.ToString());
            }

            this.ExpirationMonthEdit.Properties.DataSource = expirationMonths;
            this.ExpirationYearEdit.Properties.DataSource = expirationYears;
            // Both lists always hold entries, so index 0 exists.
            this.ExpirationMonthEdit.EditValue = expirationMonths[0];
            this.ExpirationYearEdit.EditValue = expirationYears[0];
        }

        void SetupAccountType()
        {
            List<string> accountTypes = new List<string>();
            accountTypes.Add("Checking");
            accountTypes.Add("Savings");

            this.AccountTypeEdit.Properties.DataSource = accountTypes;
            this.AccountTypeEdit.EditValue = accountTypes[0];
        }

        private void AccountNumberEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '%')
            {
                // Marking the key handled stops the '%' character from reaching the editor.
                e.Handled = true;
            }
        }
    }
}
