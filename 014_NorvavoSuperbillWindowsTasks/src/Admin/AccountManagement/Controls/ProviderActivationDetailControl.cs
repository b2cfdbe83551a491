/*
 * Lays out the controls for activating a provider and holds no logic. The fields are public so
 * another class can set their texts, show or hide the NPI panels and read the answers. Two small
 * panels are laid out on their own and then stacked with the policies and the check box.
 */
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement.Controls
{
    /// <summary>
    /// Activating a provider: the introduction, whether the provider has an NPI (and which), the
    /// discount question with its policy, and the pricing policy to accept. ActivateDetailControl
    /// fills the texts and follows the choices.
    /// </summary>
    public class ProviderActivationDetailControl : UserControl
    {
        public readonly Label introText = new Label();
        public readonly Panel hasNPIFlow = new Panel();
        public readonly RadioButton hasNpiYesRadio = new RadioButton();
        public readonly RadioButton hasNpiNoRadio = new RadioButton();
        public readonly Panel enterNpiPanel = new Panel();
        public readonly TextBox npiTextbox = new TextBox();
        public readonly PolicyControl DiscountPolicy = new PolicyControl();
        public readonly RadioButton checkDiscountYesRadio = new RadioButton();
        public readonly RadioButton checkDiscountNoRadio = new RadioButton();
        public readonly PolicyControl ActivationPolicy = new PolicyControl();
        public readonly CheckBox pricingPolicyCheckBox = new CheckBox();

        public ProviderActivationDetailControl()
        {
            introText.Height = 40;
            hasNpiYesRadio.Text = "Yes";
            hasNpiNoRadio.Text = "No";
            checkDiscountYesRadio.Text = "Yes";
            checkDiscountNoRadio.Text = "No";
            pricingPolicyCheckBox.Text = "I accept the pricing policy";

            // The NPI pair and the discount pair sit in separate panels. WinForms groups radio
            // buttons by parent, so picking one pair's answer does not clear the other pair's.
            LabeledRows npi = new LabeledRows(hasNPIFlow);
            npi.Add("Provider has an NPI:", hasNpiYesRadio);
            // The empty caption leaves no label beside No.
            npi.Add("", hasNpiNoRadio);
            // Each sub-panel is sized from its rows before it is stacked below, so the outer
            // layout can give it its height.
            hasNPIFlow.Size = new System.Drawing.Size(npi.Width, npi.Height);
            LabeledRows enter = new LabeledRows(enterNpiPanel);
            enter.Add("NPI:", npiTextbox);
            enterNpiPanel.Size = new System.Drawing.Size(enter.Width, enter.Height);

            // Kept local: only its two radio buttons are reachable from outside.
            Panel discount = new Panel();
            LabeledRows discountRows = new LabeledRows(discount);
            discountRows.Add("Apply for discount:", checkDiscountYesRadio);
            discountRows.Add("", checkDiscountNoRadio);
            discount.Size = new System.Drawing.Size(discountRows.Width, discountRows.Height);

            LabeledRows rows = new LabeledRows(this);
            rows.AddWide(introText);
            rows.AddWide(hasNPIFlow);
            rows.AddWide(enterNpiPanel);
            rows.AddWide(DiscountPolicy);
            rows.AddWide(discount);
            rows.AddWide(ActivationPolicy);
            rows.AddWide(pricingPolicyCheckBox);
            // The stacked height can exceed the host, so the control scrolls instead of clipping.
            AutoScroll = true;
            Size = new System.Drawing.Size(rows.Width, rows.Height);
        }
    }
}
