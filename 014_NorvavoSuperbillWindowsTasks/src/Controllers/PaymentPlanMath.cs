#region Using directives


#endregion

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
}
