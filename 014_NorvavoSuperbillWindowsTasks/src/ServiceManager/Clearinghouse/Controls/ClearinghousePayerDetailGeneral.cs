/*
 * Builds the editors for one clearinghouse payer. Every control is a readonly field made either by
 * a small factory or by a plain constructor, and the constructor stacks them as captioned rows
 * through LabeledRows. Drop-down lists come from NewList and check boxes from NewCheck. Each
 * supported transaction's check box is followed by its EDI version row and its agreement row. The
 * control takes the rows' total size and scrolls if its host gives it less.
 */
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Clearinghouse.Controls
{
    /// <summary>
    /// A clearinghouse payer's names, clearinghouse, enrollment needs, supported transactions and
    /// their EDI versions, which ClearinghousePayerDetailControl binds.
    /// </summary>
    public class ClearinghousePayerDetailGeneral : UserControl
    {
        public readonly TextBox PayerName = new TextBox();
        public readonly TextBox TransmittedName = new TextBox();
        public readonly TextBox PayerNumber = new TextBox();
        /// <summary>
        /// Field initializers cannot use instance members, so these factories are static. They run
        /// before the constructor body, so every control already exists when the rows are added.
        /// </summary>
        public readonly ComboBox ClearinghouseComboBox = NewList();
        public readonly ComboBox PayerTypeComboBox = NewList();
        public readonly ComboBox StateScopeComboBox = NewList();
        public readonly ComboBox ResponseLevelComboBox = NewList();
        public readonly NullableCheckbox ActiveCheckbox = NewCheck("Active");
        public readonly NullableCheckbox ParticipatesCheckbox = NewCheck("Participating payer");
        public readonly NullableCheckbox RequiresEnrollmentCheckbox = NewCheck("Requires enrollment");
        public readonly NullableCheckbox RequiresProviderIDCheckbox = NewCheck("Requires provider ID");
        public readonly NullableCheckbox RequiresTestCheckbox = NewCheck("Requires test claims");
        public readonly NullableCheckbox SupportEClaimsCheckbox = NewCheck("Electronic claims");
        public readonly NullableCheckbox SupportERACheckbox = NewCheck("Electronic remittance (ERA)");
        public readonly NullableCheckbox SupportEligibilityCheckbox = NewCheck("Eligibility requests");
        public readonly NullableCheckbox SupportsSecondaryElectronicBilling = NewCheck("Secondary electronic billing");
        public readonly NullableCheckbox SupportsCoordinationOfBenefits = NewCheck("Coordination of benefits");
        public readonly ComboBox comboClaimEdiVersion = NewList();
        public readonly ComboBox comboEraEdiVersion = NewList();
        public readonly ComboBox comboEligibilityEdiVersion = NewList();
        public readonly TextBox EClaimsAgreementUrl = new TextBox();
        public readonly TextBox ERAAgreementUrl = new TextBox();
        public readonly TextBox EligibilityAgreementUrl = new TextBox();
        /// <summary>
        /// Made read-only in the constructor, so this box only displays a value.
        /// </summary>
        public readonly TextBox LastUpdated = new TextBox();
        public readonly TextBox Notes = new TextBox();

        public ClearinghousePayerDetailGeneral()
        {
            LastUpdated.ReadOnly = true;
            Notes.Multiline = true;
            Notes.Height = 60;

            LabeledRows rows = new LabeledRows(this);
            rows.Add("Payer name:", PayerName);
            rows.Add("Transmitted name:", TransmittedName);
            rows.Add("Payer number:", PayerNumber);
            rows.Add("Clearinghouse:", ClearinghouseComboBox);
            rows.Add("Payer type:", PayerTypeComboBox);
            rows.Add("State scope:", StateScopeComboBox);
            rows.Add("Response level:", ResponseLevelComboBox);
            // Empty captions give each check box a row of its own; the check box's own text names
            // it.
            rows.Add("", ActiveCheckbox);
            rows.Add("", ParticipatesCheckbox);
            rows.Add("", RequiresEnrollmentCheckbox);
            rows.Add("", RequiresProviderIDCheckbox);
            rows.Add("", RequiresTestCheckbox);
            // Only the first supported-transaction box takes the Supports: caption. The ERA and
            // eligibility boxes that follow use empty captions, so that one caption heads the
            // whole group.
            rows.Add("Supports:", SupportEClaimsCheckbox);
            rows.Add("Claim EDI version:", comboClaimEdiVersion);
            rows.Add("Claims agreement:", EClaimsAgreementUrl);
            rows.Add("", SupportERACheckbox);
            rows.Add("ERA EDI version:", comboEraEdiVersion);
            rows.Add("ERA agreement:", ERAAgreementUrl);
            rows.Add("", SupportEligibilityCheckbox);
            rows.Add("Eligibility EDI version:", comboEligibilityEdiVersion);
            rows.Add("Eligibility agreement:", EligibilityAgreementUrl);
            rows.Add("", SupportsSecondaryElectronicBilling);
            rows.Add("", SupportsCoordinationOfBenefits);
            rows.Add("Last updated:", LastUpdated);
            rows.Add("Notes:", Notes);
            // With Size fixed from the rows, AutoScroll lets the control scroll when its host
            // makes it smaller.
            AutoScroll = true;
            Size = new System.Drawing.Size(rows.Width, rows.Height);
        }

        private static ComboBox NewList()
        {
            ComboBox list = new ComboBox();
            // DropDownList limits the choice to the list's items, so nothing can be typed.
            list.DropDownStyle = ComboBoxStyle.DropDownList;
            return list;
        }

        private static NullableCheckbox NewCheck(string text)
        {
            NullableCheckbox check = new NullableCheckbox();
            check.Text = text;
            // A fixed width instead of AutoSize, so every check box is 250 pixels wide whatever
            // its caption.
            check.Width = 250;
            return check;
        }
    }
}
