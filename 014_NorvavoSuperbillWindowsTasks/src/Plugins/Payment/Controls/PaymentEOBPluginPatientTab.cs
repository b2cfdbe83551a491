/*
 * Shows and takes the patient side of an EOB line: what was paid on account, the copay due, two
 * status lists and a multi-line note. The fields are public, and the caller fills the lists and
 * reads the entries back; the control only lays them out in labelled rows.
 */
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls
{
    /// <summary>
    /// The EOB plugin's patient tab: what the patient paid and owes, the claim's assignment and
    /// status reason, and a note.
    /// </summary>
    public class PaymentEOBPluginPatientTab : UserControl
    {
        public readonly TextBox AccountPaidTextbox = new TextBox();
        public readonly Label CopayDue = new Label();
        /// <summary>
        /// Both status lists are drop-down only, so a value can be picked from the bound items but
        /// not typed.
        /// </summary>
        public readonly ComboBox StatusCombobox = NewList();
        public readonly ComboBox StatusCombobox2 = NewList();
        public readonly TextBox NoteTextbox = new TextBox();

        public PaymentEOBPluginPatientTab()
        {
            // Multiline has to be set before Height, because a single-line TextBox keeps the
            // height its font gives it and ignores 50.
            NoteTextbox.Multiline = true;
            NoteTextbox.Height = 50;
            LabeledRows rows = new LabeledRows(this);
            rows.Add("Paid on account:", AccountPaidTextbox);
            rows.Add("Copay due:", CopayDue);
            rows.Add("Status:", StatusCombobox);
            rows.Add("Status reason:", StatusCombobox2);
            rows.Add("Note:", NoteTextbox);
            AutoScroll = true;
            Size = new System.Drawing.Size(rows.Width, rows.Height);
        }

        /// <summary>
        /// Builds a list that accepts only its own items; the two status lists share this set-up.
        /// </summary>
        private static ComboBox NewList()
        {
            ComboBox list = new ComboBox();
            list.DropDownStyle = ComboBoxStyle.DropDownList;
            return list;
        }
    }
}
