/*
 * Hosts the first step of the appointment printing wizard. It embeds an
 * AppointmentPrintingWizardStep1General panel and fills that panel's combo boxes from DataViews
 * the caller supplies. It then binds the date pickers, service location, payer scenario and this
 * control's own ProviderID and PatientID to a parameters DataView. Button clicks, double-clicks
 * and deletes on the patient and provider fields are not handled here; they are re-raised as this
 * control's events, so the host does the selecting and then sets the names and IDs. Selections are
 * read back through the ID properties, which turn a DBNull selection into -1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Practice;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Exceptions;

using Norvavo.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Styling;


using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
    /// <summary>
    /// Summary description for AppointmentPrintingWizardStep1Control.
    /// </summary>
    public class AppointmentPrintingWizardStep1Control : TemplateFormControl
    {
        #region Private Methods

        #endregion Private Methods
        #region Events

        /// <summary>
        /// Each of these events is raised with this control as sender and null event arguments, and
        /// nothing happens when no handler is attached.
        /// </summary>
        public event EventHandler ShowPatientDetail;
        public event EventHandler ShowPatientSelect;
        public event EventHandler PatientDelete;
        public event EventHandler ShowProviderDetail;
        public event EventHandler ShowProviderSelect;
        public event EventHandler ProviderDelete;
        #endregion Events
        #region Public Properties

        /// <summary>
        /// Write-only and forwarded straight to the instruction rich text box.
        /// </summary>
        public Color AppointmentInstructionBackColor
        {
            set
            {
                _general.AppointmentInstruction.BackColor = value;
            }
        }
        /// <summary>
        /// Setting a view immediately binds the parameter controls to it through BindParameters,
        /// and the getter returns that same instance.
        /// </summary>
        public DataView ParametersDataSource
        {
            get
            {
                return _parametersDV;
            }
            set
            {
                _parametersDV = value;

                BindParameters();
            }
        }
        /// <summary>
        /// Setting a view replaces the service location combo box list right away.
        /// </summary>
        public DataView ServiceLocationsDataSource
        {
            get
            {
                return _serviceLocationsDV;
            }
            set
            {
                _serviceLocationsDV = value;

                BindServiceLocations();
            }
        }

        public DataView PayerScenariosDataSource
        {
            get
            {
                return _payerScenariosDV;
            }
            set
            {
                _payerScenariosDV = value;

                BindPayerScenarios();
            }
        }

        public DataView EncounterFormsOrderDataSource
        {
            get
            {
                return _encounterFormsOrderDV;
            }
            set
            {
                _encounterFormsOrderDV = value;

                BindEncounterFormsOrder();
            }
        }


        /// <summary>
        /// A plain backing value that also serves as the binding target for the PatientID column.
        /// The Patient link text is set separately through PatientName, so the ID and the shown
        /// name can differ.
        /// </summary>
        public int PatientID
        {
            get
            {
                return _patientID;
            }
            set
            {
                _patientID = value;
            }

        }

        public string PatientName
        {
            set
            {
                _general.Patient.Text = value;
            }

        }
        /// <summary>
        /// A plain backing value that serves as the binding target for the ResourceID column of the
        /// parameters view, not a ProviderID column.
        /// </summary>
        public int ProviderID
        {
            get
            {
                return _providerID;
            }
            set
            {
                _providerID = value;
            }
        }

        public string ProviderName
        {
            set
            {
                _general.Provider.Text = value;
            }

        }
        /// <summary>
        /// A DBNull selection, such as a parameter row whose ServiceLocationID is null, gives -1.
        /// Any other value is unboxed as int, so the ServiceLocationID column must hold Int32
        /// values.
        /// </summary>
        public int ServiceLocationID
        {
            get
            {
                if (DBNull.Value == _general.ServiceLocation.SelectedValue)
                    return -1;
                return (int)_general.ServiceLocation.SelectedValue;
            }
        }

        /// <summary>
        /// Works like ServiceLocationID, but the value comes from the Code column set as
        /// ValueMember in BindPayerScenarios, so that column must hold Int32 values.
        /// </summary>
        public int PayerScenarioID
        {
            get
            {
                if (DBNull.Value == _general.PayerScenarioCombobox.SelectedValue)
                    return -1;
                return (int)_general.PayerScenarioCombobox.SelectedValue;
            }
        }

        /// <summary>
        /// Falls back to PrintEncounterFormsByLastName when nothing is selected or no order list
        /// was bound. Otherwise it returns the EncounterOrderName column of the selected row as
        /// text.
        /// </summary>
        public string EncounterOrderName
        {
            get
            {
                if (null == _general.EncounterOrderCombobox.SelectedValue || DBNull.Value == _general.EncounterOrderCombobox.SelectedValue)
                    return "PrintEncounterFormsByLastName";
                return _general.EncounterOrderCombobox.SelectedValue.ToString();
            }
        }

        #endregion Public Properties
        #region Private / Protected Members

        /// <summary>
        /// The RTF shown in the read-only instruction box at the top of the step; the constructor
        /// assigns it once.
        /// </summary>
        private const string _InstructionRTFFormat1 = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fswiss\\fprq2\\fcharset0 Microsoft Sans Serif;}{\\f1\\fswiss\\fcharset0 Arial;}}" + 
			"\\viewkind4\\uc1\\pard\\f0\\fs17 Select the appointment printing options below and click \\b Print Encounter Forms\\b0  to start printing.\\f1\\fs20\\par}";

        private DataView _parametersDV;
        private DataView _serviceLocationsDV;
        private DataView _payerScenariosDV;
        private DataView _encounterFormsOrderDV;

        /// <summary>
        /// The child panel that holds every visible control. It is created in the constructor and
        /// never replaced, so all properties and bindings go through it.
        /// </summary>
        private AppointmentPrintingWizardStep1General _general;
        private int _providerID;
        private int _patientID;
        #endregion Private / Protected Members

        #region Constructors

        public AppointmentPrintingWizardStep1Control()
        {
            // Hides the base class button panel.
            ButtonPanelVisible = false;

            _general = new AppointmentPrintingWizardStep1General();
            _general.Dock = DockStyle.Fill;
            _general.AppointmentInstruction.Rtf = _InstructionRTFFormat1;
            AddControl(_general);
            
            // The feature flag is read only once, at construction, so a later change does not show
            // or hide the order controls.
            if(! PracticeController.AppointmentEncounterPrintOrderFeatureEnabled)
            {
                _general.EncounterOrderCombobox.Visible = false;
                _general.EncounterOrderLabel.Visible = false;
            }
            // Connects the child controls' events to the handlers below, which pass them on as
            // this control's public events.
            _general.PatientButton.Click += new System.EventHandler(Event_PatientButton_Click);
            _general.Patient.DoubleClicked += new System.EventHandler(Event_Patient_DoubleClick);
            _general.Patient.DeleteEvent += new System.EventHandler(Event_Patient_Delete);
            _general.ProviderButton.Click += new System.EventHandler(Event_ProviderButton_Click);
            _general.Provider.DoubleClicked += new System.EventHandler(Event_Provider_DoubleClick);
            _general.Provider.DeleteEvent += new System.EventHandler(Event_Provider_Delete);
        }

        #endregion Constructors

        #region Events

        private void Event_PatientButton_Click(object sender, System.EventArgs e)
        {
            if (ShowPatientSelect != null)
                ShowPatientSelect.Invoke(this, null);
        }

        private void Event_Patient_DoubleClick(object sender, System.EventArgs e)
        {
            if (ShowPatientDetail != null)
                ShowPatientDetail.Invoke(this, null);
        }

        private void Event_Patient_Delete(object sender, System.EventArgs e)
        {
            if (PatientDelete != null)
                PatientDelete.Invoke(this, null);
        }

        private void Event_ProviderButton_Click(object sender, System.EventArgs e)
        {
            if (ShowProviderSelect != null)
                ShowProviderSelect.Invoke(this, null);
        }

        private void Event_Provider_DoubleClick(object sender, System.EventArgs e)
        {
            if (ShowProviderDetail != null)
                ShowProviderDetail.Invoke(this, null);
        }

        private void Event_Provider_Delete(object sender, System.EventArgs e)
        {
            if (ProviderDelete != null)
                ProviderDelete.Invoke(this, null);
        }

        #endregion Events



        #region Design Time Methods
        /// <summary>
        /// Binds each control property to a column of the current parameters view through the base
        /// AddBinding. The combo box lists should already be set, so that SelectedValue can match
        /// the bound IDs.
        /// </summary>
        private void BindParameters()
        {
            AddBinding(_general.StartDatePicker, "ObjectValue", _parametersDV, "StartDate");
            AddBinding(_general.EndDatePicker, "ObjectValue", _parametersDV, "EndDate");
            AddBinding(_general.ServiceLocation, "SelectedValue", _parametersDV, "ServiceLocationID");
            // Here this control itself, not a child control, is the binding target, so ProviderID
            // and PatientID carry the selected IDs to and from the parameter row.
            AddBinding(              this, "ProviderID", _parametersDV, "ResourceID");
            AddBinding(              this, "PatientID", _parametersDV, "PatientID");
            AddBinding(_general.PayerScenarioCombobox, "SelectedValue", _parametersDV, "PayerScenarioID");
        }

        /// <summary>
        /// ValueMember ServiceLocationID is the column that the ServiceLocationID property unboxes
        /// as int.
        /// </summary>
        private void BindServiceLocations()
        {
            _general.ServiceLocation.DataSource = _serviceLocationsDV;
            _general.ServiceLocation.DisplayMember = "Name";
            _general.ServiceLocation.ValueMember = "ServiceLocationID";
        }

        private void BindPayerScenarios()
        {
            _general.PayerScenarioCombobox.DataSource = _payerScenariosDV;
            _general.PayerScenarioCombobox.DisplayMember = "Description";
            _general.PayerScenarioCombobox.ValueMember ="Code";
        }

        /// <summary>
        /// The ValueMember here is the string that EncounterOrderName returns to the caller.
        /// </summary>
        private void BindEncounterFormsOrder()
        {
            _general.EncounterOrderCombobox.DataSource = _encounterFormsOrderDV;
            _general.EncounterOrderCombobox.DisplayMember = "EncounterOrderDisplayName";
            _general.EncounterOrderCombobox.ValueMember = "EncounterOrderName";
        }
        #endregion Design Time Methods
    }
}
