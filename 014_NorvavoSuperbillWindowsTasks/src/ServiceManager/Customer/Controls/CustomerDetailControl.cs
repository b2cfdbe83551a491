namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.Controls
{
    public class CustomerDetailControl : Norvavo.Windows.UI.Controls.Tasks.TemplateFormControl
    {
    }
}
