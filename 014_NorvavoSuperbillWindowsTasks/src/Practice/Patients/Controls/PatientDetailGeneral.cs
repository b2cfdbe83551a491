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
    }
}
