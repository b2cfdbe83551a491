using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    /// <summary>
    /// The insurance section of the patient detail General tab: the patient's payer scenario.
    /// </summary>
    public class PatientDetailInsuranceInfo : PatientDetailInfoBase
    {
        public ComboBox PayerScenarioComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public PatientDetailInsuranceInfo()
        {
            LeftFields.Add("Payer scenario:", PayerScenarioComboBox);
        }
    }
}
