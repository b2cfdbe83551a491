using System.Reflection.Emit;

namespace Norvavo.Superbill.Windows.Tasks.Advertising
{
}
