using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Data;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    /// <summary>
    /// Proof of timely filing for one claim: who billed whom for what, and what the clearinghouse
    /// reported about the claim file. lblLoadStatus, a direct child, shows the task's progress
    /// while the document is hidden.
    /// </summary>
    public class TimelyFilingControl : TemplateFormControl
    {
        private readonly TextBox _document = new TextBox
        {
            Multiline = true,
            ReadOnly = true,
            ScrollBars = ScrollBars.Both,
            WordWrap = false,
            Dock = DockStyle.Fill,
            Font = new System.Drawing.Font("Courier New", 9F)
        };

        public event EventHandler Cancel;

        public TimelyFilingControl()
        {
            Controls.Add(new Label { Name = "lblLoadStatus", Dock = DockStyle.Top, Height = 60, Padding = new Padding(10) });
            AddControl(_document);

            var close = new Button { Text = "&Close" };
            close.Click += (s, e) => { if (Cancel != null) Cancel(this, EventArgs.Empty); };
            AddButton(close);
        }

        public void HideAllControls()
        {
            _document.Visible = false;
        }

        public void ShowAllControls()
        {
            _document.Visible = true;
        }

        /// <summary>
        /// Writes the document from the claim, the practice, provider, patient and plan data, and
        /// the clearinghouse's answer.
        /// </summary>
        public void Populate(string trackingNumber, DataSet generalData, DataSet claimData, DataSet insuranceData, ClearinghouseClaimInformation info)
        {
            var text = new StringBuilder();
            text.AppendLine("PROOF OF TIMELY FILING");
            text.AppendLine();
            Line(text, "Practice", Value(insuranceData, "Practice", "Name"));
            Line(text, "Provider", Value(insuranceData, "Doctor", "FirstName") + " " + Value(insuranceData, "Doctor", "LastName"));
            Line(text, "Patient", Value(insuranceData, "Patient", "FirstName") + " " + Value(insuranceData, "Patient", "LastName"));
            Line(text, "Insurance plan", Value(insuranceData, "InsurancePlan", "PlanName"));
            Line(text, "Date of service", Value(claimData, "Encounter", "DateOfService"));
            Line(text, "Claim", info.NorvavoClaimID.ToString());
            Line(text, "Tracking number", trackingNumber);
            Line(text, "Claim file", info.ClearinghouseClaimFileName);
            text.AppendLine();
            text.AppendLine("Clearinghouse messages:");
            if (info.ClaimMessages != null)
            {
                foreach (ClaimMessage message in info.ClaimMessages)
                {
                    text.AppendFormat("{0:g}  {1}  {2}", message.DateReceived, message.MessageType, message.ShortDescription).AppendLine();
                    if (!string.IsNullOrEmpty(message.Notes))
                        text.AppendLine("    " + message.Notes);
                }
            }
            _document.Text = text.ToString();
        }

        private static void Line(StringBuilder text, string caption, string value)
        {
            text.AppendFormat("{0,-18}{1}", caption + ":", value).AppendLine();
        }

        /// <summary>
        /// The value in the first row of the table, or an empty string when the table, column or
        /// row is missing.
        /// </summary>
        private static string Value(DataSet data, string table, string column)
        {
            if (data == null || !data.Tables.Contains(table))
                return string.Empty;
            DataTable t = data.Tables[table];
            if (t.Rows.Count == 0 || !t.Columns.Contains(column))
                return string.Empty;
            return Convert.ToString(t.Rows[0][column]);
        }
    }
}
