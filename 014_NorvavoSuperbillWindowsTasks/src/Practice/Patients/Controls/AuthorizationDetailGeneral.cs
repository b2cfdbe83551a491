using System;
using System.Windows.Forms;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    /// <summary>
    /// Editors that AuthorizationDetailControl binds to one authorization row: the policy it
    /// covers, its number, visits, effective dates and contact.
    /// </summary>
    public class AuthorizationDetailGeneral : UserControl
    {
        public ComboBox InsurancePolicy = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public TextBox AuthorizationNumber = new TextBox { MaxLength = 65 };
        public TextBox NumberOfVisits = new TextBox { Width = 60 };
        public AuthorizationDate EffectiveStart = new AuthorizationDate();
        public AuthorizationDate EffectiveEnd = new AuthorizationDate();
        public FullNameControl ContactName = new FullNameControl();
        public TextBox PhoneNumber = new TextBox();
        public TextBox PhoneNumberExt = FieldTable.Extension();
        public TextBox Notes = FieldTable.Notes();

        public AuthorizationDetailGeneral()
        {
            Dock = DockStyle.Fill;
            var table = new FieldTable();
            table.Add("Insurance policy:", InsurancePolicy);
            table.Add("Authorization number:", AuthorizationNumber);
            table.Add("Number of visits:", NumberOfVisits);
            table.Add("Start date:", EffectiveStart);
            table.Add("End date:", EffectiveEnd);
            table.Add("Contact:", ContactName);
            table.Add("Contact phone:", PhoneNumber, PhoneNumberExt);
            table.Add("Notes:", Notes);
            Controls.Add(table);
        }

        /// <summary>
        /// An optional date: ObjectValue is null while the box is unchecked.
        /// </summary>
        public class AuthorizationDate : DatePicker
        {
            public AuthorizationDate()
            {
                ShowCheckBox = true;
                Format = DateTimePickerFormat.Short;
                Width = 120;
            }

            /// <summary>
            /// The chosen day, without the time of day.
            /// </summary>
            public DateTime GetDateTime()
            {
                return Value.Date;
            }
        }
    }
}
