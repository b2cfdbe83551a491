namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
    public class AppointmentOptionsGeneral : System.Windows.Forms.UserControl
    {
    }
}
