using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    /// <summary>
    /// Asks for the e-mail address of the user to create for a provider. EmailAddress returns the
    /// address only after OK with a valid address; otherwise it is empty.
    /// </summary>
    public class CreateNewUserFromEmail : Form
    {
        private readonly TextBox _email = new TextBox { Width = 250 };
        private readonly Label _error = new Label { Text = "Please enter a valid e-mail address.", AutoSize = true, ForeColor = System.Drawing.Color.Red, Visible = false };

        public CreateNewUserFromEmail()
        {
            Text = "Create New User";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var ok = new Button { Text = "OK" };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) =>
            {
                _error.Visible = !new Norvavo.Superbill.Windows.Tasks.Domain.EmailAddress(_email.Text.Trim()).IsValid;
                if (!_error.Visible)
                    DialogResult = DialogResult.OK;
            };
            AcceptButton = ok;
            CancelButton = cancel;

            // Not docked: the form sizes itself to the table, which a docked child leaves no width.
            var table = new FieldTable { Dock = DockStyle.None };
            table.AddWide(new Label { Text = "Enter the e-mail address of the new user:", AutoSize = true });
            table.Add("E-mail:", _email);
            table.AddWide(_error);
            table.AddWide(FieldTable.Line(ok, cancel));
            Controls.Add(table);
        }

        public string EmailAddress
        {
            get { return DialogResult == DialogResult.OK ? _email.Text.Trim() : string.Empty; }
            set { _email.Text = value; }
        }
    }
}
