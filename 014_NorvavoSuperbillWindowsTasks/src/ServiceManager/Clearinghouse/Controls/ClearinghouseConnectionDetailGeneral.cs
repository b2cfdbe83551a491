/*
 * Lays out the editors for one clearinghouse connection. The readonly fields are built with their
 * defaults, given their few extra settings in the constructor, and then stacked as captioned rows
 * by LabeledRows, whose final width and height size the control. The owner binds to the fields
 * directly.
 */
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Clearinghouse.Controls
{
    /// <summary>
    /// A clearinghouse connection's submitter, receiver and claim sign-in fields, which
    /// ClearinghouseConnectionDetailControl binds.
    /// </summary>
    public class ClearinghouseConnectionDetailGeneral : UserControl
    {
        /// <summary>
        /// Readonly, so the owner's bindings keep referring to these same instances.
        /// </summary>
        public readonly TextBox ClearinghouseConnectionName = new TextBox();
        public readonly TextBox SubmitterName = new TextBox();
        public readonly TextBox SubmitterEtin = new TextBox();
        public readonly TextBox txtSubmitterContactName = new TextBox();
        public readonly TextBox SubmitterContactPhone = new TextBox();
        public readonly TextBox txtSubmitterContactEmail = new TextBox();
        public readonly TextBox txtSubmitterContactFax = new TextBox();
        public readonly TextBox txtClaimLogin = new TextBox();
        public readonly TextBox txtClaimPassword = new TextBox();
        public readonly CheckBox IsProduction = new CheckBox();
        public readonly TextBox ReceiverName = new TextBox();
        public readonly TextBox ReceiverEtin = new TextBox();
        public readonly TextBox Notes = new TextBox();

        public ClearinghouseConnectionDetailGeneral()
        {
            // Masks the claim password as it is typed.
            txtClaimPassword.UseSystemPasswordChar = true;
            IsProduction.Text = "Production";
            Notes.Multiline = true;
            Notes.Height = 60;

            LabeledRows rows = new LabeledRows(this);
            rows.Add("Connection name:", ClearinghouseConnectionName);
            rows.Add("Submitter name:", SubmitterName);
            rows.Add("Submitter ETIN:", SubmitterEtin);
            rows.Add("Contact name:", txtSubmitterContactName);
            rows.Add("Contact phone:", SubmitterContactPhone);
            rows.Add("Contact email:", txtSubmitterContactEmail);
            rows.Add("Contact fax:", txtSubmitterContactFax);
            rows.Add("Claim login:", txtClaimLogin);
            rows.Add("Claim password:", txtClaimPassword);
            // An empty caption, because the check box carries its own text, set to Production
            // above.
            rows.Add("", IsProduction);
            rows.Add("Receiver name:", ReceiverName);
            rows.Add("Receiver ETIN:", ReceiverEtin);
            rows.Add("Notes:", Notes);
            // Read after the last row is added, so the size covers all thirteen rows.
            Size = new System.Drawing.Size(rows.Width, rows.Height);
        }
    }
}
