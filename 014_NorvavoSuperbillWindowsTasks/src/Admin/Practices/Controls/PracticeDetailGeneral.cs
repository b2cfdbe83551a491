/*
 * Builds one scrolling form of captioned editors: practice identity, phone and address, then the
 * billing and administrative contacts, then administrator-only fields and notes. Callers bind the
 * public fields. Three set-only properties hide the edition, hide all administrator fields or lock
 * the billing contact. Captions that must be hidden with their editor are taken from
 * LabeledRows.LastCaption right after the matching Add.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Practices.Controls
{
    /// <summary>
    /// A practice's name, numbers, address and web site, its billing and administrative contacts,
    /// and the administrator's fields (edition, support plan, fax number, metrics), which the two
    /// practice detail controls bind.
    /// </summary>
    public class PracticeDetailGeneral : UserControl
    {
        public readonly TextBox PracticeName = new TextBox();
        /// <summary>
        /// Assigned in the constructor from the caption row, so callers can hide the caption
        /// together with PracticeActive.
        /// </summary>
        public readonly Label LabelPracticeActive;
        public readonly CheckBox PracticeActive = new CheckBox();
        public readonly TextBox PracticeEIN = new TextBox();
        public readonly TextBox NPI = new TextBox();
        public readonly TextBox PracticePhone = new TextBox();
        public readonly TextBox PracticePhoneExt = new TextBox();
        public readonly TextBox PracticeFax = new TextBox();
        public readonly TextBox PracticeFaxExt = new TextBox();
        public readonly TextBox Email = new TextBox();
        public readonly TextBox PracticeWebsite = new TextBox();
        public readonly AutoAddressControl PracticeAddress = new AutoAddressControl();

        public readonly FullNameControl BillingFullname = new FullNameControl();
        public readonly TextBox BillingPhone = new TextBox();
        public readonly TextBox BillingPhoneExt = new TextBox();
        public readonly TextBox BillingFax = new TextBox();
        public readonly TextBox BillingFaxExt = new TextBox();
        public readonly TextBox BillingEmail = new TextBox();
        public readonly AutoAddressControl BillingAddress = new AutoAddressControl();

        public readonly FullNameControl ContactFullname = new FullNameControl();
        public readonly TextBox ContactPhone = new TextBox();
        public readonly TextBox ContactPhoneExt = new TextBox();
        public readonly TextBox ContactFax = new TextBox();
        public readonly TextBox ContactFaxExt = new TextBox();
        public readonly TextBox ContactEmail = new TextBox();
        public readonly AutoAddressControl ContactAddress = new AutoAddressControl();

        /// <summary>
        /// Built by a static helper because field initializers cannot call instance methods.
        /// </summary>
        public readonly ComboBox SubEditionTypes = NewList();
        public readonly ComboBox SupportPlans = NewList();
        public readonly TextBox DNIS = new TextBox();
        public readonly Label LabelMetrics;
        public readonly CheckBox Metrics = new CheckBox();
        public readonly TextBox Notes = new TextBox();

        private readonly Label _subEditionLabel;
        /// <summary>
        /// Holds editors and their captions in pairs, so ShowAdministratorControls hides both.
        /// </summary>
        private readonly List<Control> _administratorControls = new List<Control>();

        public PracticeDetailGeneral()
        {
            Notes.Multiline = true;
            Notes.Height = 60;

            LabeledRows rows = new LabeledRows(this);
            rows.Add("Practice name:", PracticeName);
            rows.Add("Active:", PracticeActive);
            // Read right after the Add, because the next Add replaces LastCaption.
            LabelPracticeActive = rows.LastCaption;
            rows.Add("Tax ID (EIN):", PracticeEIN);
            rows.Add("NPI:", NPI);
            rows.Add("Phone:", PracticePhone);
            rows.Add("Phone ext.:", PracticePhoneExt);
            rows.Add("Fax:", PracticeFax);
            rows.Add("Fax ext.:", PracticeFaxExt);
            rows.Add("Email:", Email);
            rows.Add("Web site:", PracticeWebsite);
            rows.Add("Address:", PracticeAddress);

            rows.AddNote("Billing contact");
            rows.Add("Name:", BillingFullname);
            rows.Add("Phone:", BillingPhone);
            rows.Add("Phone ext.:", BillingPhoneExt);
            rows.Add("Fax:", BillingFax);
            rows.Add("Fax ext.:", BillingFaxExt);
            rows.Add("Email:", BillingEmail);
            rows.Add("Address:", BillingAddress);

            rows.AddNote("Administrative contact");
            rows.Add("Name:", ContactFullname);
            rows.Add("Phone:", ContactPhone);
            rows.Add("Phone ext.:", ContactPhoneExt);
            rows.Add("Fax:", ContactFax);
            rows.Add("Fax ext.:", ContactFaxExt);
            rows.Add("Email:", ContactEmail);
            rows.Add("Address:", ContactAddress);

            rows.Add("Edition:", SubEditionTypes);
            _subEditionLabel = rows.LastCaption;
            // For the same reason, Administrator must follow its Add directly, or it would record
            // another row's caption.
            Administrator(rows, SubEditionTypes);
            rows.Add("Support plan:", SupportPlans);
            Administrator(rows, SupportPlans);
            rows.Add("Fax number (DNIS):", DNIS);
            Administrator(rows, DNIS);
            rows.Add("Metrics:", Metrics);
            // LabelMetrics is exposed and is also recorded by Administrator. It is therefore
            // hidden with the administrator fields as well as on its own.
            LabelMetrics = rows.LastCaption;
            Administrator(rows, Metrics);
            // Notes is not registered as an administrator field, so it stays visible whatever
            // ShowAdministratorControls is set to.
            rows.Add("Notes:", Notes);
            AutoScroll = true;
        }

        /// <summary>
        /// Whether the edition can be chosen.
        /// </summary>
        public bool ShowSubEdition
        {
            // The edition and its caption are also in the administrator list, so the later setter
            // wins. Setting ShowSubEdition to false and then ShowAdministratorControls to true
            // shows the edition again; the reverse order leaves it hidden.
            set
            {
                SubEditionTypes.Visible = value;
                _subEditionLabel.Visible = value;
            }
        }

        /// <summary>
        /// Whether the administrator's fields (edition, support plan, fax number, metrics) show.
        /// </summary>
        public bool ShowAdministratorControls
        {
            set
            {
                foreach (Control control in _administratorControls)
                {
                    control.Visible = value;
                }
            }
        }

        /// <summary>
        /// When set, the billing contact can be read but not changed.
        /// </summary>
        public bool behaviorBillingContactReadOnly
        {
            set
            {
                // Enabled works on every control type, including the name and address controls, so
                // one loop covers the whole billing block. False leaves the controls visible but
                // not editable.
                foreach (Control control in new Control[] { BillingFullname, BillingPhone, BillingPhoneExt, BillingFax, BillingFaxExt, BillingEmail, BillingAddress })
                {
                    control.Enabled = !value;
                }
            }
        }

        /// <summary>
        /// Records the editor and the caption made by the latest Add as one administrator field.
        /// </summary>
        private void Administrator(LabeledRows rows, Control editor)
        {
            _administratorControls.Add(editor);
            _administratorControls.Add(rows.LastCaption);
        }

        private static ComboBox NewList()
        {
            ComboBox list = new ComboBox();
            // The fixed-list style makes the edition and support plan accept only bound items.
            list.DropDownStyle = ComboBoxStyle.DropDownList;
            return list;
        }
    }
}
