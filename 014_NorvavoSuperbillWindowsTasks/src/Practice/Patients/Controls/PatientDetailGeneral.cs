namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    /// <summary>
    /// The General tab of PatientDetailControl is the same layout as PatientDetailNewGeneral.
    /// </summary>
    public class PatientDetailGeneral : PatientDetailNewGeneral
    {
        public PatientDetailGeneral(int practiceId)
            : base(practiceId)
        {
        }

        /// <summary>
        /// For Quest customers the phone call reminder choice shows only where the practice
        /// offers phone call reminders.
        /// </summary>
        public void SetPhoneCallReminderVisibleStateForQuest(bool practiceOffersReminders)
        {
            ContactInfoCtrl.pnlEnableAutoPhoneCallReminders.Visible = practiceOffersReminders;
        }
    }
}
