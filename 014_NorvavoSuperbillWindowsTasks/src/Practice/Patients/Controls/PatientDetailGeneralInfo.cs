/*
 * Builds the patient's name, demographic, employment and referral block by adding labelled editors
 * to the LeftFields and RightFields tables of PatientDetailInfoBase. The owner binds and reads the
 * public editor fields. BuildGeneralInfoControl picks this class or the demographic subclass from
 * a customer feature setting, so code that wants the feature-dependent variant creates the control
 * through it.
 */
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    /// <summary>
    /// Name, demographics, employment and referral editors at the top of the patient detail
    /// General tab.
    /// </summary>
    public class PatientDetailGeneralInfo : PatientDetailInfoBase
    {
        public FullNameControl FullName = new FullNameControl();
        public ComboBox GenderComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public DatePicker DOB = new DatePicker { ShowCheckBox = true, Format = DateTimePickerFormat.Short, Width = 120 };
        /// <summary>
        /// Age sits beside DOB on the same row and has no text until the owner sets it.
        /// </summary>
        public Label Age = new Label { AutoSize = true };
        public TextBox SSNTextBox = new TextBox { MaxLength = 11 };
        public TextBox MRNTextBox = new TextBox();
        /// <summary>
        /// The prior name is shown as a label, so it is not edited here.
        /// </summary>
        public Label PriorNameData = new Label { AutoSize = true };

        public ComboBox MaritalStatusComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public ComboBox EmploymentComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public LookupBox EmployerLookupBox = new LookupBox { Width = 200 };
        public Button EmployerButton = new Button { Text = "...", Width = 30 };
        public ComboBox ReferralComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        /// <summary>
        /// The Active row starts hidden; the owner decides whether to show it.
        /// </summary>
        public Label ActiveLabel = new Label { Text = "Active:", Visible = false };
        public CheckBox ActiveCheckbox = new CheckBox { AutoSize = true, Visible = false };

        public PatientDetailGeneralInfo()
        {
            LeftFields.Add("Name:", FullName);
            LeftFields.Add("Gender:", GenderComboBox);
            LeftFields.Add("Date of birth:", DOB, Age);
            LeftFields.Add("SSN:", SSNTextBox);
            LeftFields.Add("Medical record #:", MRNTextBox);
            LeftFields.Add("Prior name:", PriorNameData);

            RightFields.Add("Marital status:", MaritalStatusComboBox);
            RightFields.Add("Employment:", EmploymentComboBox);
            RightFields.Add("Employer:", EmployerLookupBox, EmployerButton);
            RightFields.Add("Referral source:", ReferralComboBox);
            // The label is passed as a control instead of a caption string, so the owner can
            // toggle its visibility together with the checkbox.
            RightFields.Add(ActiveLabel, ActiveCheckbox);
        }

        /// <summary>
        /// Builds the variant with the pronoun editors when the patient demographic feature is on.
        /// </summary>
        public static PatientDetailGeneralInfo BuildGeneralInfoControl()
        {
            // The setting is checked on every call, so a change affects only controls built
            // afterwards.
            if (CustomerSettingsController.IsFeatureEnabled("dark-feature.patient-demographic"))
            {
                return new PatientDetailGeneralInfoDemographic();
            }
            return new PatientDetailGeneralInfo();
        }
    }
}
