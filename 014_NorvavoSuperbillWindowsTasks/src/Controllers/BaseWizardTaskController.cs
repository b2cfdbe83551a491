namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public class BaseWizardTaskController : Norvavo.Windows.Tasks.GenericTaskController
    {
    }
}
