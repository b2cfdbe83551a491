/*
 * Builds the insurance policy General tab from two FieldTable columns and exposes every editor as
 * a public field, so the owner binds and reads them directly. The control holds no policy data
 * itself. It only turns the plan button, the relationship list and the employer flag into its own
 * events for the owner to handle. _readOnly matters only when the owner asks it to re-evaluate the
 * program type list.
 */
using System;
using System.Windows.Forms;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    /// <summary>
    /// General tab of InsurancePolicyDetailControl: the plan and policy on the left, the insured
    /// person on the right. It raises PatientRelationToInsuredChanged when the relationship
    /// changes, EmployerPolicyChanged when the employer flag changes and SelectInsurancePlan
    /// when the plan button is clicked.
    /// </summary>
    public class InsurancePolicyDetailGeneral : UserControl
    {
        /// <summary>
        /// This is the Relation value that marks the patient as the insured. It is compared after
        /// Convert.ToString, so a null selection reads as empty and never matches.
        /// </summary>
        private const string RELATION_SELF = "S";

        /// <summary>
        /// Set by the owner before it applies its permissions.
        /// </summary>
        internal bool _readOnly;

        /// <summary>
        /// These events are raised with this control as the sender and EventArgs.Empty. Nothing
        /// happens when no handler is attached.
        /// </summary>
        public event EventHandler PatientRelationToInsuredChanged;
        public event EventHandler EmployerPolicyChanged;
        public event EventHandler SelectInsurancePlan;

        /// <summary>
        /// The editors are created with the instance, before the constructor body places them in
        /// the tables, and the owner reaches them through these public fields.
        /// </summary>
        public LinkEditDeletable Insurance = new LinkEditDeletable { Width = 250 };
        public Button InsuranceBtn = new Button { Text = "Plan...", AutoSize = true };
        public AutoAddressControl Address = new AutoAddressControl();
        public TextBox PhoneNumber = new TextBox();
        public TextBox PhoneNumberExt = FieldTable.Extension();
        public TextBox FaxNumber = new TextBox();
        public TextBox FaxNumberExt = FieldTable.Extension();
        public FullNameControl AdjusterName = new FullNameControl();
        public TextBox Policy = new TextBox();
        public TextBox Group = new TextBox();
        public TextBox GroupNameEdit = new TextBox();
        public TextBox Copay = new TextBox { Width = 80 };
        public TextBox Deductible = new TextBox { Width = 80 };
        public DatePicker EffectiveStart = new DatePicker { ShowCheckBox = true, Format = DateTimePickerFormat.Short, Width = 120 };
        public DatePicker EffectiveEnd = new DatePicker { ShowCheckBox = true, Format = DateTimePickerFormat.Short, Width = 120 };
        public ComboBox InsuranceProgramType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public ComboBox ReleaseOfInformation = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public CheckBox ActiveCheckbox = new CheckBox { Text = "Active", AutoSize = true };
        public TextBox Notes = FieldTable.Notes();

        public ComboBox Relation = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public FullNameControl FullName = new FullNameControl();
        public AutoAddressControl insuredAddress = new AutoAddressControl();
        /// <summary>
        /// Eleven characters fit nine digits plus two separators.
        /// </summary>
        public TextBox InsuredSSN = new TextBox { MaxLength = 11 };
        public DatePicker DOB = new DatePicker { ShowCheckBox = true, Format = DateTimePickerFormat.Short, Width = 120 };
        public ComboBox Gender = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public TextBox PatientPolicy = new TextBox();
        public NullableCheckbox EmployerPolicy = new NullableCheckbox { Text = "Insured through an employer", AutoSize = true };
        public TextBox Employer = new TextBox();

        public InsurancePolicyDetailGeneral()
        {
            // The order of the Add calls is the top-to-bottom order on screen.
            var policy = new FieldTable();
            // The plan link and its button share one row; the button raises SelectInsurancePlan.
            policy.Add("Insurance plan:", Insurance, InsuranceBtn);
            policy.AddWide(Address);
            policy.Add("Phone:", PhoneNumber, PhoneNumberExt);
            policy.Add("Fax:", FaxNumber, FaxNumberExt);
            policy.Add("Adjuster:", AdjusterName);
            policy.Add("Policy number:", Policy);
            policy.Add("Group number:", Group);
            policy.Add("Group name:", GroupNameEdit);
            policy.Add("Copay:", Copay);
            policy.Add("Deductible:", Deductible);
            policy.Add("Effective start:", EffectiveStart);
            policy.Add("Effective end:", EffectiveEnd);
            policy.Add("Program type:", InsuranceProgramType);
            policy.Add("Release of info:", ReleaseOfInformation);
            policy.Add("Status:", ActiveCheckbox);
            policy.Add("Notes:", Notes);

            var insured = new FieldTable();
            insured.Add("Patient is the insured's:", Relation);
            insured.Add("Insured:", FullName);
            insured.AddWide(insuredAddress);
            insured.Add("SSN:", InsuredSSN);
            insured.Add("Date of birth:", DOB);
            insured.Add("Gender:", Gender);
            insured.Add("Policy number:", PatientPolicy);
            insured.Add("Employer:", EmployerPolicy);
            insured.Add("Employer name:", Employer);

            // AutoScroll lets the two columns scroll when the tab is smaller than their content.
            AutoScroll = true;
            Controls.Add(FieldTable.Columns(policy, insured));

            // Each lambda reads the event field when it fires, not when it was wired, so handlers
            // attached later by the owner are still called.
            InsuranceBtn.Click += (s, e) => Raise(SelectInsurancePlan);
            // SelectedValueChanged also fires when the value changes through binding or code, not
            // only when the user picks an entry.
            Relation.SelectedValueChanged += (s, e) => Raise(PatientRelationToInsuredChanged);
            EmployerPolicy.ObjectValueChanged += (s, e) => Raise(EmployerPolicyChanged);
        }

        /// <summary>
        /// True while the patient is the insured person.
        /// </summary>
        public bool RelationshipToSelf
        {
            // For example, SelectedValue "S" gives true, while any other code or no selection
            // gives false.
            get { return Convert.ToString(Relation.SelectedValue) == RELATION_SELF; }
        }

        /// <summary>
        /// Re-evaluates the program type editor after the program type or its list changed: it can
        /// be used only with a list to pick from and while the form is editable.
        /// </summary>
        public void InsuranceProgramType_ValueChanged()
        {
            // For example, an editable form whose DataSource is set but holds 0 items leaves the
            // list disabled; read-only always disables it.
            InsuranceProgramType.Enabled = !_readOnly && InsuranceProgramType.DataSource != null && InsuranceProgramType.Items.Count > 0;
        }

        /// <summary>
        /// Because the delegate arrives as a parameter, the null check and the call use the same
        /// value.
        /// </summary>
        private void Raise(EventHandler handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
