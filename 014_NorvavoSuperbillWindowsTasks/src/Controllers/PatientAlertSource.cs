/*
 * Places where a patient alert can be shown. Each value's EnumDescriptionAttribute holds the name
 * of the show flag for that place, so a flag name can be found from the value; Appointment is 0
 * and so is the default.
 */
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Definition.DTO;
using Norvavo.Superbill.Windows.Tasks.Data;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public enum PatientAlertSource
    {
        [Norvavo.Superbill.BrokerServer.Definition.EnumDescriptionAttribute("ShowInAppointmentFlag")]
        Appointment = 0,
        [Norvavo.Superbill.BrokerServer.Definition.EnumDescriptionAttribute("ShowInClaimFlag")]
        Claim = 1,
        [Norvavo.Superbill.BrokerServer.Definition.EnumDescriptionAttribute("ShowInEncounterFlag")]
        Encounter = 2,
        [Norvavo.Superbill.BrokerServer.Definition.EnumDescriptionAttribute("ShowInPatientFlag")]
        Patient = 3
    }
}
