/*
 * Contract for a control holding alert message text and a flag saying whether to show it.
 */
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public interface IPatientAlertDetailControl
    {
        bool DisplayAlertMessage { get; set; }
        string AlertMessage { get; set; }
    }
}
