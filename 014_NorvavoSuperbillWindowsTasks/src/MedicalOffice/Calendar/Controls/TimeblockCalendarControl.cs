using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
    /// <summary>
    /// The calendar view of the timeblock calendar: the shared view in timeblock mode (no legend,
    /// service locations or Actions button), its messages and the series dialog speaking of
    /// timeblocks, and adding, editing and deleting allowed by the timeblock permissions.
    /// </summary>
    internal class TimeblockCalendarControl : CalendarControlBase
    {
        public TimeblockCalendarControl()
        {
            _appointmentType = "timeblock";
            _control.TimeblockMode = true;
        }

        protected override void EnforceSecurity()
        {
            base.EnforceSecurity();
            _securityNewAppointment = SystemSettingsController.HasPermission(SecurityPermission.CreateTimeblockData);
            _securityEditAppointment = SystemSettingsController.HasPermission(SecurityPermission.EditTimeblockData);
            _securityDeleteAppointment = SystemSettingsController.HasPermission(SecurityPermission.DeleteTimeblock);
        }
    }
}
