/*
 * Places the responsible party's relationship, name, SSN and birth date in the left column and the
 * full address editor across the right column of PatientDetailInfoBase's tables. It only builds
 * editors; the owner binds them and decides when the section shows.
 */
using System.Windows.Forms;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    /// <summary>
    /// The responsible party section of the patient detail General tab, shown when the
    /// responsible party is not the patient.
    /// </summary>
    public class PatientDetailGuarantorInfo : PatientDetailInfoBase
    {
        public ComboBox RelationshipToPatientComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public FullNameControl GuarantorName = new FullNameControl();
        public TextBox SSN = new TextBox { MaxLength = 11 };
        public DatePicker DOB = new DatePicker { ShowCheckBox = true, Format = DateTimePickerFormat.Short, Width = 120 };
        public Label Age = new Label { AutoSize = true };
        public AutoAddressControl GuarantorAddress = new AutoAddressControl();

        public PatientDetailGuarantorInfo()
        {
            LeftFields.Add("Relationship:", RelationshipToPatientComboBox);
            LeftFields.Add("Name:", GuarantorName);
            LeftFields.Add("SSN:", SSN);
            // Age shares the DOB row and stays empty until the owner fills it.
            LeftFields.Add("Date of birth:", DOB, Age);
            RightFields.AddWide(GuarantorAddress);
        }
    }
}
