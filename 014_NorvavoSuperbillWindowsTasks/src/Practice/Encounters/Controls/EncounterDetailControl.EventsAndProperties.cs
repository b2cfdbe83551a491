namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    using Domain;
    using Norvavo.Superbill.Exceptions;
    using Norvavo.Superbill.Windows.Tasks.Controllers;
    using Norvavo.Superbill.Windows.Tasks.Properties;
    using Norvavo.Superbill.Windows.UI.Controls;
    using Norvavo.Windows.Forms;
    using Norvavo.Windows.Styling;
    using Norvavo.Windows.UI.Controls.Tasks;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Data;

    /// <summary>
    /// Represents the encounter detail user control<see cref="EncounterDetailControl"/>
    /// </summary>
    public partial class EncounterDetailControl : TemplateFormControl, IPatientAlertDetailControl
    {
        #region Public Events
        /// <summary>
        /// Fires when assigning an Appointment to a encounter.
        /// </summary>
        public event AppointmentSelectionEventHandler AssignAppointment;

        /// <summary>
        /// Fires when assigning a Patient to an encounter.
        /// </summary>
        public event DoubleStringIntEventHandler AssignPatient;
        
        /// <summary>
        /// The event (delegate)
        /// </summary>
        public event ShowPatientSelectorHandler SelectPatient;

        /// <summary>
        /// Launches the Eligibility Report for the primary insurance company
        /// when the drill-down button on the row header (on the insurance
        /// company grid) is clicked.
        /// </summary>
        public event EventHandler ShowEligibilityReportPrimary;

        /// <summary>
        /// Launches the Eligibility Report for the secondary insurance company
        /// when the drill-down button on the row header (on the insurance
        /// company grid) is clicked.
        /// </summary>
        public event EventHandler ShowEligibilityReportSecondary;

        /// <summary>
        /// Launched when the Case List drill-down button was clicked.
        /// </summary>
        public event EventHandler ShowCaseDetail;

        /// <summary>
        /// Launched when "Scan" from the Case drop down is clicked.
        /// </summary>
        public event EventHandler ShowCaseSelect;

        /// <summary>
        /// Launched when the Validate Eligibility button was clicked.
        /// </summary>
        public event EventHandler ValidateEligibility;

        /// <summary>
        /// Launched when the Authorization List drill-down button was clicked.
        /// </summary>
        public event EventHandler ShowAuthorizationDetail;

        /// <summary>
        /// Launched when "Scan" from the Authorization drop down is clicked.
        /// </summary>
        public event EventHandler ShowAuthorizationSelect;

        /// <summary>
        /// Launched when the Referring Physician selector button was clicked.
        /// </summary>
        public event EventHandler ShowReferringPhysicianSelector;

        /// <summary>
        /// Launched when the Referring Physician drill-down button was clicked.
        /// </summary>
        public event EventHandler ShowReferringPhysicianDetail;

        /// <summary>
        /// Launched when the Referring Physician has been cleared from the field.
        /// </summary>
        public event EventHandler OnReferringPhysicianCleared;

        /// <summary>
        /// Launched when the Supervising Physician selector button was clicked.
        /// </summary>
        public event EventHandler ShowSupervisingPhysicianSelector;

        /// <summary>
        /// Launched when the Supervising Physician drill-down button was clicked.
        /// </summary>
        public event EventHandler ShowSupervisingPhysicianDetail;

        /// <summary>
        /// Launched when the diagnoses list view header drop down displays.
        /// </summary>
        public event DiagnosesRequestEventHandler RequestLastUsedDiagnoses;

        /// <summary>
        /// Launched when fees have changed
        /// </summary>
        public event FeeRequestEventHandler FeeRequest;

        /// <summary>
        /// Launched when a procedure was selected
        /// </summary>
        public event ShowProcedureSelectorEventHandler SelectProcedure;

        /// <summary>
        /// Launched when a diagnosis was selected
        /// </summary>
        public event ShowDiagnosisSelectorEventHandler SelectDiagnosis;

        /// <summary>
        /// Launched when the start date of service field value changed.
        /// </summary>
        public event EventHandler DateOfServiceChanged;

        /// <summary>
        /// Launched when a procedure's date of service has changed.
        /// </summary>
        public event EventHandler ProcedureDateOfServiceChanged;

        /// <summary>
        /// Launched when the Diagnosis page is selected by F3 key
        /// </summary>
        public event EventHandler SelectTabPage;

        /// <summary>
        /// The event (delegate)
        /// </summary>
        public event ShowPaymentDetailHandher ShowPayment;

        #endregion Public Events

        #region Private Members

        // Re-entry guards of the two ambulance text handlers below.
        private bool _in_mtxtAmbWeight_TextChanged;
        private bool _in_mtxtDistance_TextChanged;

        #region Event handlers
        /// <summary>
        /// moved here from event handlers after cleaning the Designer 
        /// from the custom code.
        /// </summary>
        private void ProcessDecimalTextChanged(ConvertEventArgs e, String columnName)
        {
            // Only string values are converted; anything else passes through unchanged and the
            // bound row is not written.
            if (!(e.Value is String))
                return;

            String str = (String)e.Value;
            double value;
            // TryParse and Format use the current culture, so the decimal separator follows the
            // user's regional settings.
            bool parsed = double.TryParse(str, out value);
            // Values that do not parse, are negative, or exceed 99999999999999.89 become an empty
            // string. Anything else is shown with the "F" format, which normally gives two
            // decimals, so "12.345" becomes "12.35" and "7" becomes "7.00".
            String result = !parsed
                || value < 0
                || value > 99999999999999.89D
                ? String.Empty
                : String.Format("{0,1:F}", value);
            // The normalized text replaces the typed text, so the control always shows either an
            // empty field or a formatted number.
            e.Value = result;
            // An empty result stores DBNull rather than zero, so a cleared or rejected entry
            // leaves the column with no value.
            if (String.IsNullOrEmpty(result))
            {
                // This writes to the first row of the view, so the view must already hold at least
                // one row. AddNewAmbulanceTransportRow adds that row when the table is empty.
                _ambulanceTransportDV[0][columnName] = Convert.DBNull;
            }else
            {
                // The stored decimal is parsed from the rounded text, so the column holds the
                // value as displayed, not the raw input.
                _ambulanceTransportDV[0][columnName] = Convert.ToDecimal(result);
            }
        }

        /// <summary>
        /// moved here from event handlers after cleaning the Designer 
        /// from the custom code.
        /// </summary>
        private void mtxtAmbWeight_TextChanged(object sender, System.Windows.Forms.ConvertEventArgs e)
        {
            // This is a re-entrancy guard. Writing to the bound row can raise this handler again,
            // and the flag stops the nested call from converting and writing a second time.
            if (_in_mtxtAmbWeight_TextChanged)
                return;

            // The flag is set before any work, so a nested call made during
            // ProcessDecimalTextChanged returns at once.
            _in_mtxtAmbWeight_TextChanged = true;
            try
            {
                // "Weight" must match the column name in the ambulance transport table.
                ProcessDecimalTextChanged(e, "Weight");

                // The flag is cleared on both the normal and the exception path. If it stayed set,
                // every later edit of this field would be ignored.
                _in_mtxtAmbWeight_TextChanged = false;
            }
            catch (Exception err)
            {
                _in_mtxtAmbWeight_TextChanged = false;
                throw err;
            }
        }

        /// <summary>
        /// moved here from event handlers after cleaning the Designer 
        /// from the custom code.
        /// </summary>
        private void mtxtDistance_TextChanged(object sender, System.Windows.Forms.ConvertEventArgs e)
        {
            // This uses its own guard, separate from the weight field, so editing one field never
            // blocks the other.
            if (_in_mtxtDistance_TextChanged)
                return;

            _in_mtxtDistance_TextChanged = true;
            try
            {
                // "Miles" must match the column name in the ambulance transport table.
                ProcessDecimalTextChanged(e, "Miles");

                _in_mtxtDistance_TextChanged = false;
            }
            catch (Exception err)
            {
                // The flag is cleared before rethrowing, so later distance edits are still
                // processed.
                _in_mtxtDistance_TextChanged = false;
                throw err;
            }
        }
        #endregion
        #endregion Private Members

        #region  Public Properties
        /// <summary>
        /// Sets the add HTML Link plugin for the image surface.
        /// </summary>
        public bool CanAddHTMLPlugin
        {
            // This property is write-only; the value is kept in _canAddHTMLPlugin for later use.
            set
            {
                _canAddHTMLPlugin = value;
            }
        }

        /// <summary>
        /// Get/set the add HTML Link plugin for the Render ICD 10 surface.
        /// </summary>
        public bool CanAddICDHTMLPlugin
        {
            get { return _canAddICDHTMLPlugin; }
            set { _canAddICDHTMLPlugin = value; }
        }

        /// <summary>
        /// Get/Set the boolean to indicate if the ICD tab page is added or not.
        /// </summary>
        public Boolean ICDTabAdded { get; set; }

        /// <summary>
        /// Get/Set the code convert dialog message.
        /// </summary>
        public String CodeConvertDiaglogMessage { get; set; }

        /// <summary>
        /// Gets the tab control
        /// </summary>
        public TabStrip TabControl { get; private set; }

        /// <summary>
        /// Show message boxes when user tries to modify a field
        /// that it is specified based on the behavior notes fields
        /// </summary>
        public bool BehaviorNotesFieldsMedicalOfficeBehavior { get; set; }

        /// <summary>
        /// Keeps track of whether or not code checking is allowed.
        /// </summary>
        public bool AllowCodeCheck
        {
            get { return _allowCodeCheck; }
            set { _allowCodeCheck = value; }
        }

        /// <summary>
        /// Tracks whether or not appointment scheduling is allowed.
        /// </summary>
        public bool AllowAppointments
        {
            get { return _allowAppointments; }
            set { _allowAppointments = value; }
        }

        /// <summary>
        /// Sets the closing date of this control.
        /// </summary>
        public Norvavo.Superbill.Windows.Tasks.Domain.ClosingTheBooksDate ClosingDate
        { 
            // This is write-only and forwards to ClosingTheBooksDate.
            set { ClosingTheBooksDate = value; }
        }

        /// <summary>
        /// Gets whether or not the hospitalization dates checkbox is checked.
        /// </summary>
        public bool IsHospitalizationDatesChecked
        {
            get
            {
                bool rtnValue = false;
                // With no add-on items, the result is false. Otherwise only the first item's
                // checkbox is read, so the hospitalization dates item must stay first in the list.
                if(_generalView.addOnsControl.Items.Count > 0)
                {
                    // This cast fails if the first item is not an AddOnItem.
                    AddOnItem addOnItem = (AddOnItem)_generalView.addOnsControl.Items[0];
                    rtnValue = addOnItem.checkBox.Checked;
                }

                return rtnValue;
            }
        }

        /// <summary>
        /// Returns the Appointment Look Up Box's Text field.
        /// </summary>
        public string AppointmentLookupBoxText
        {
            // The text is trimmed, so input made only of spaces reads as an empty string.
            get { return _generalView.AppointmentEdit.Text.Trim(); }
        }

        /// <summary>
        /// determines if documents are enabled.
        /// </summary>
        public bool DocumentsEnabled
        {
            get { return _documentsEnabled; }
            set { _documentsEnabled = value; }
        }

        /// <summary>
        /// determines if the ScanDocument task is enabled.
        /// </summary>
        public bool UserTasksEnabled
        {
            get { return _userTasksEnabled; }
            set { _userTasksEnabled = value; }
        }

        /// <summary>
        /// Gets/Sets the primary to eligibility alert message
        /// </summary>
        public string AlertMessage
        {
            // This reads and writes the alert panel directly, with no local copy of the message.
            get { return _alertMessagePanel.Message; }
            set { _alertMessagePanel.Message = value; }      
        }

        /// <summary>
        /// Gets/Sets if is indended to display the 
        /// primary to eligibility alert message
        /// </summary>
        public bool DisplayAlertMessage
        {
            // Visibility here is the panel's own Visible flag, so it also reflects the parent's
            // visibility when read.
            get { return _alertMessagePanel.Visible; }
            set { _alertMessagePanel.Visible = value; }
        }

        /// <summary>
        /// Gets/Sets the error message
        /// </summary>
        public string ErrorMessage
        {
            get { return _messagePanel.Message; }
            set { _messagePanel.Message = value; }
        }

        /// <summary>
        /// Gets/Sets if is indended to display the 
        /// error message
        /// </summary>
        public bool DisplayMessage
        {
            get { return _messagePanel.Visible; }
            set { _messagePanel.Visible = value; }  
        }

        /// <summary>
        /// Gets/Sets whether the control is forced to be read-only.
        /// </summary>
        public bool ForceReadOnly { get; set; }
        #endregion Public Properties

        #region Private Properties
        /// <summary>
        /// This method adds new row to AmbulanceTransportInformation and 
        /// AmbulanceCertificationInformation tables
        /// </summary>
        /// <param name="data">encounter data</param>
        private void AddNewAmbulanceTransportRow(DataSet data)
        {
            //AmbulanceCertificationInformation should be the parent because sometimes the row is added ad the ExitEncounter
            DataHelper.SetNotNullableDefaults(data.Tables[_AmbulanceCertificationInformationTable]);
            // Certification defaults are applied on every call, but a transport row is added only
            // when the table is empty, so repeated calls never create a second row.
            if (data.Tables[_AmbulanceTransportInformationTable].Rows.Count > 0)
                return;
            // Defaults are set before NewRow so that non-nullable columns start with values and
            // Rows.Add does not reject the row.
            DataHelper.SetNotNullableDefaults(data.Tables[_AmbulanceTransportInformationTable]);

            DataRow newRow = data.Tables[_AmbulanceTransportInformationTable].NewRow();
            // EndEdit closes any pending edit on the new row before it is attached to the table.
            newRow.EndEdit();
            data.Tables[_AmbulanceTransportInformationTable].Rows.Add(newRow);
        }
        #endregion Private Properties
    }
}
