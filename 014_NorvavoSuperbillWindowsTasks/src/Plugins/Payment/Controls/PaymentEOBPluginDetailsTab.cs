/*
 * A read-only form that shows the claim line being paid. It builds one labelled row per field in a
 * fixed order, with the patient first and the line note last. Callers fill in the public labels
 * directly, so the control itself never reads any data.
 */
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls
{
    /// <summary>
    /// The EOB plugin's details tab: the claim line being paid, read only.
    /// </summary>
    public class PaymentEOBPluginDetailsTab : UserControl
    {
        public readonly Label PatientName = new Label();
        public readonly Label ServiceDate = new Label();
        /// <summary>
        /// `new` hides the control's own Location property. Inside this class and through this
        /// type, `Location` means this label, not the control's position.
        /// </summary>
        public new readonly Label Location = new Label();
        public readonly Label Code = new Label();
        public readonly Label Modifier = new Label();
        public readonly Label ClaimName = new Label();
        public readonly Label Diagnoses = new Label();
        public readonly Label Units = new Label();
        public readonly Label Total = new Label();
        public readonly Label CopayAmount = new Label();
        public readonly Label Provider = new Label();
        public readonly Label Referring = new Label();
        public readonly Label LineNote = new Label();

        public PaymentEOBPluginDetailsTab()
        {
            LabeledRows rows = new LabeledRows(this);
            rows.Add("Patient:", PatientName);
            rows.Add("Service date:", ServiceDate);
            rows.Add("Location:", Location);
            rows.Add("Procedure:", Code);
            rows.Add("Modifier:", Modifier);
            rows.Add("Description:", ClaimName);
            rows.Add("Diagnoses:", Diagnoses);
            rows.Add("Units:", Units);
            rows.Add("Total charges:", Total);
            rows.Add("Copay:", CopayAmount);
            rows.Add("Provider:", Provider);
            rows.Add("Referring:", Referring);
            rows.Add("Line note:", LineNote);
            AutoScroll = true;
            // The size is taken from the rows only after all thirteen have been added. AutoScroll
            // lets the fields scroll when a host makes the tab smaller than that.
            Size = new System.Drawing.Size(rows.Width, rows.Height);
        }
    }
}
