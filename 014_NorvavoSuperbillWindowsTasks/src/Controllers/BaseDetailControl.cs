namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public class BaseDetailControl : Norvavo.Windows.UI.Controls.Tasks.TemplateFormControl
    {
    }
}
