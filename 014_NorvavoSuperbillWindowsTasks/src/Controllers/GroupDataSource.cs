using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
}
