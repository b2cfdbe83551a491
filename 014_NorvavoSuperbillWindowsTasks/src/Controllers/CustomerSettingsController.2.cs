namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
}
