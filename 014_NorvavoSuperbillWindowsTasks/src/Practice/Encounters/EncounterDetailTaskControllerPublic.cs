/*
 * Sets up the controller behind the "Encounter Detail" task and builds the encounter DataSet the
 * detail screen edits. The constructor reads the practice and the command from the parameters,
 * then fetches options, detail, closing date and general data through brokers. It waits for the
 * lookup data and only then fills _encounterData in a way that depends on the command: blank, from
 * an appointment, from a patient, or from a saved encounter. Last it reads the status and the
 * linked patient from the first ENCOUNTER row. The private members below read that row or the row
 * bound to the detail control. The patient and service-date setters start a duplicate-encounter
 * check only when the value actually changes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System.Linq;
using System.Linq.Expressions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.UI.Controls.Helpers;
using Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5;
using Norvavo.Superbill.Windows.Tasks.Plugins.Task;
using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
    [HelpTopicId("142", HelpTopicIdType.New)]
    [HelpTopicId("74", HelpTopicIdType.Edit)]
    [TaskName("Encounter Detail")]
    [SoftwareFeatureRestriction(SoftwareFeature.EHREntrySuperBill)]
    public partial class EncounterDetailTaskController : GenericDetailTaskController, IDisposable
    {
        public event TaskResultHandler OnUpdateEncounter;

        #region FIELDS

        private string _auditType = "4";

        /// <summary>
        /// Fixed texts shown to the user as messages, prompts and validation errors; the few that
        /// contain {0} or {1} are format strings and need arguments filled in before they are
        /// shown.
        /// </summary>
        private const string MESSAGE_SELECT_PATIENT = "Please finish selecting a patient prior to returning to editing the encounter.";
        private const string MESSAGE_PATIENT_ELIGIBLE = "Patient is eligible for a visit on ";
        private const string MESSAGE_PATIENT_ELIGIBLE_NO_AUTOCHECK = "Eligibility check is currently not supported. || View report for status information.";
        /// <summary>
        /// The text is the other eligibility messages joined with " || " separators, so it is not a
        /// single sentence.
        /// </summary>
        private const string MESSAGE_PATIENT_NO_ELIGIBILITY_ISSUEFLAG = "Patient is eligible for a visit on || Eligibility could not be determined for a visit on  || Eligibility check is currently not supported. || View report for status information.";
        private const string PROMPT_SELECT_APPOINTMENT = "Selecting an appointment will reset all fields; continue?";
        private const string PROMPT_SELECT_EXISTING_APPOINTMENT = "Selecting a different appointment will reset the case; continue?";
        private const string PROMPT_CHANGE_PATIENT_FOR_APPOINTMENT = "Changing the patient for the appointment will reset all fields; continue?";
        private const string PROMPT_SELECT_PATIENT = "Selecting a patient will reset all fields; continue?";
        private const string PROMPT_SELECT_EXISTING_PATIENT = "Selecting a different patient will reset the case; continue?";
        private const string PROMPT_SELECT_PATIENT_CASE = "Selecting a case will reset all fields; continue?";
        private const string PROMPT_SELECT_EXISTING_PATIENT_CASE = "Selecting a different case will reassign any claims related to this encounter; continue?";
        private const string PROMPT_UNAPPROVE_ENCOUNTER = "Unapproving this Encounter will remove all Claims and any Payments\ncreated by this Encounter. Would you like to continue?";
        private const string PROMP_CANCEL_TASK = "Are you sure you want to cancel and abort your change to encounter record?";
        private const string PROMPT_DELETE_CLAIM_AND_PAYMENT_PERMISSION_REQUIRED = "Sorry, you cannot unapprove this encounter because you do not have Delete Claim and Delete Payment permissions";
        private const string PROMPT_UPDATE_CLOSED_TRANSACTIONS = "Are you sure you want to update the encounter that belongs to a closed period?";
        private const string PROMPT_CANNOT_UPDATE_CLOSED_TRANSACTIONS = "Sorry, you do not have the permissions to update this encounter posted in a closed period";
        private const string PROMPT_REBILL_ENCOUNTER = "Are you sure you want to rebill all of the claims related to this encounter?";
        private const string PROMPT_APPROVE_ZERO_SERVICECHARGE_ENCOUNTER = "One or more of the procedures have a zero unit charge amount.\n\nYou can right-click on the procedure list and choose \"Refresh All Fees\" to update the charge amounts.\n\n\nAre you sure you want to approve this encounter?";
        /// <summary>
        /// Slot {0} takes the patient currently linked to the integrated EHR and slot {1} takes the
        /// corrected patient, which matches the _currentLinkedPatient value captured at the end of
        /// the constructor.
        /// </summary>
        private const string PROMPT_CONFIRM_PATIENT_REMAPPING = "Do you want to change the patient mapping link between the integrated EHR and Norvavo? \n\nCurrently linked patient: {0}\nCorrcted patient: {1}";
        private const string VALIDATION_ERROR_EACH_ENCOUNTERPROCEDURE_REQUIRES_DIAGNOSIS = "Every encounter procedure requires at least one diagnosis";
        private const string VALIDATION_ERROR_WORKERCOMPS_INSURENCECASE_CONDITION = "Warning: The patient's insurance case condition does not match the insurance company's program code. This will likely result in a clearinghouse rejection. Would you like to Approve as is?\n\nClick 'Yes' to approve as is. Click 'No' to cancel.";
        /// <summary>
        /// The approve and save variants differ only in their last question; each takes the list of
        /// excluded codes in {0}.
        /// </summary>
        private const string PROMPT_APPROVE_ENCOUNTER_DUPLICATE_ENCOUNTER_LEVEL_CODES = "Diagnosis codes must not be entered more than once within the encounter-level diagnosis codes. The following code(s) will be excluded.\n\n{0}\n\nAre you sure you would like to continue approving this encounter?";
        private const string PROMPT_APPROVE_ENCOUNTER_DUPLICATE_ENCOUNTER_LEVEL_CODES_MAPPED_PROCEDURE = "ICD codes that are mapped to procedures cannot be added to encounter-level codes. The following code(s) will be excluded from encounter-level codes.\n\n{0}\n\nAre you sure you would like to continue approving this encounter?";
        private const string PROMPT_SAVE_ENCOUNTER_DUPLICATE_ENCOUNTER_LEVEL_CODES = "Diagnosis codes must not be entered more than once within the encounter-level diagnosis codes. The following code(s) will be excluded.\n\n{0}\n\nAre you sure you would like to continue saving this encounter?";
        private const string PROMPT_SAVE_ENCOUNTER_DUPLICATE_ENCOUNTER_LEVEL_CODES_MAPPED_PROCEDURE = "ICD codes that are mapped to procedures cannot be added to encounter-level codes. The following code(s) will be excluded from encounter-level codes.\n\n{0}\n\nAre you sure you would like to continue saving this encounter?";
        private const string VALIDATION_ERROR_PATIENT_REQUIRED = "You need to select a patient before selecting a case";
        private const string VALIDATION_ERROR_CASE_REQUIRED = "You need to select a case before selecting an authorization";
        private const string VALIDATION_ERROR_MUST_HAVE_VALID_PATIENT = "You must select a valid patient.";
        private const string VALIDATION_ERROR_MUST_HAVE_VALID_PATIENT_CASE = "You must select a valid case.";
        private const string VALIDATION_ERROR_MUST_HAVE_VALID_RENDERING_PROVIDER = "You must select a rendering provider.";
        private const string VALIDATION_ERROR_MUST_HAVE_VALID_FROM_DATE = "You must select a valid from date.";
        private const string VALIDATION_ERROR_POLICYNUMBER_MBI_FORMAT = "Please be aware that the policy number used on the insurance case for the patient doesn’t follow the new Medicare MBI format.\n\nFor more information regarding the Medicare MBI format please click on the Help button. \n\nWould you like to continue with the existing format?";
        /// <summary>
        /// Names of DataTables inside the DataSets this controller holds; lookups such as
        /// Tables[_EncounterTable] depend on these exact strings.
        /// </summary>
        private const string _AppointmentTable = "APPOINTMENT";
        private const string _EncounterTable = "ENCOUNTER";
        private const string _ProceduresTable = "ENCOUNTERPROCEDURES";
        private const string _DoctorsTable = "DOCTORS";
        private const string _SupervizingTable = "SUPERVISING";
        private const string _SchedulingTable = "SCHEDULING";
        private const string _PTATable = "PTA";
        private const string _ServiceLocationsTable = "SERVICELOCATIONS";
        private const string _ProcedureModifierTable = "PROCEDUREMODIFIERS";
        private const string _POSTable = "PLACESOFSERVICE";
        private const string _ICDModeTable = "ICDMode";
        private const string _PaymentMethodTable = "PAYMENTMETHODCODES";
        private const string _EDINoteReferenceTypesTable = "EDINOTEREFERENCETYPES";
        private const string _TypeOfServiceCodeTable = "TYPESOFSERVICE";
        private const string _CategoriesTable = "CATEGORIES";
        private const string _OrphanDxCodesTable = "ORPHANDXCODES";

        /// <summary>
        /// These repeat the ids given in the HelpTopicId attributes on the class, so the attribute
        /// and the constant must change together.
        /// </summary>
        private const string _NewHelpTopicID = "142";
        private const string _EditHelpTopicID = "74";
        private const string _DocumentsHelpTopicID = "215";
        private const string _ICD_TAB_ = "ICD-9/ICD-10";

        /// <summary>
        /// Stays null until the detail control is created, and PatientCaseID returns -1 while it is
        /// null.
        /// </summary>
        private EncounterDetailControl _detail = null;
        private EncounterDetailControl.FocusedControl _setFocusTo;

        public DocumentContainerPlugin _documentContainer;

        private UserTaskContainerPlugin _userTaskContainer;
        private GenericHtml5Plugin _auditEncounterLog;
        private GalvatronHtml5Plugin _icdDiagnosisSummary;
        private int _practiceID;
        /// <summary>
        /// -1 means no encounter; Edit fills it from the EncounterID parameter or by translating
        /// the Guid.
        /// </summary>
        private int _encounterID = -1;
        private int _patientID = -1;
        private string _patientDOB = string.Empty;
        private Guid _encounterGuid;
        private EncounterStatus _status = EncounterStatus.Closed;
        /// <summary>
        /// Starts true and stays true only for the plain Create command; Edit,
        /// CreateFromAppointment and CreateFromPatient set it to false.
        /// </summary>
        private bool _blankEncounterData = true;
        private EncounterCommand _command;
        private bool _result = false;
        private bool _readOnly = false;
        private DataSet _encounterData = null;
        private DataSet _generalData = null;
        private DataSet _profLookupData = null;
        private bool _canReadPatient;
        private string _currentLinkedPatient = default(string);
        private int _currentLinkedPatientID;
        private bool _isPatientRemapping;

        /// <summary>
        /// The constructor replaces this default with the value built from the broker's
        /// closing-date response.
        /// </summary>
        private Domain.ClosingTheBooksDate _closingDT = new Domain.ClosingTheBooksDate();

        private bool _isRecurringAppointment = false;
        private bool ambulancePickUpValidated = false;
        private bool ambulanceDropOffValidated = false;
        /// <summary>
        /// -1 means no appointment; it is filled by CreateFromAppointment, or by Edit when the
        /// saved encounter has an appointment row with a non-null AppointmentID.
        /// </summary>
        private int _appointmentID = -1;
        private DateTime _appointmentStartDate = DateTime.Now;
        private DateTime _appointmentEndDate = DateTime.Now;
        /// <summary>
        /// The last patient and service date that a duplicate check ran for; comparing new values
        /// against these stops repeated checks for the same value.
        /// </summary>
        private int _checkDuplicatePatientID = -1;
        private DateTime? _checkDuplicateDateOfService = null;
        private bool _checkingDuplicate = false;
        /// <summary>
        /// Created along with the controller and disposed with neither; _checkingDuplicate sits
        /// beside it.
        /// </summary>
        private BackgroundWorker _duplicateBackgroundWorker = new BackgroundWorker();
        private EncounterOptions _encounterOptions;
        private bool _checkClosingDateOverridePermissions;
        private bool _allowAppointments;

        //For validating Authorizations engine rule
        private DateTime? _authorizationStartDate = null;
        private DateTime? _authorizationEndDate = null;
        private bool _isNewEncounterConvertCodes = false;
        private bool _isSavedAsDraft = false;
        private bool _isDraftAutomaticEligibility = false;
        private bool _isSaveClick = false;

        /// <summary>
        /// Set only for Create, and only when the caller passes a PersistentSessionData parameter;
        /// otherwise it stays null.
        /// </summary>
        private PersistentSessionData _persistentSessionData;

        /// <summary>
        /// This one instance is passed to every BrokerFactory call in the constructor.
        /// </summary>
        private BrokerFactoryBase _futureBrokerFactory = new FutureBrokerFactory();

        #endregion Fields

        #region Constructor Zone
        /// <summary>
        /// This form is constructed with the following parameters:
        ///		lookupData - supplies the dataset that is used
        ///                     to populate the combos on the detail tab page
        ///                     of this form
        ///		parameters - supplies the practice, the encounter command
        ///                     and the values that command requires
        ///	</summary>
        public EncounterDetailTaskController(DataSet lookupData, GeneralParameters parameters)
            : base()
        {
            // Both values are required; a missing key or a value of the wrong type throws here,
            // before any broker call.
            _practiceID = (int)parameters["PracticeID"];
            _command = (EncounterCommand)parameters["EncounterCommand"];

            // The option response is fetched here but used twice: once to build a blank encounter
            // and once in LoadEncounterOptionData near the end.
            IEncounterBroker broker = BrokerFactory.GetEncounterBroker(_futureBrokerFactory);
            QueryServiceResponse optionResponse = broker.GetEncounterOption(_practiceID);

            CreateServiceResponse detailCreateResponse = null;
            QueryServiceResponse detailQueryResponse = null;

            // The first pass over the command only fetches broker responses; the DataSet itself is
            // built in the second switch below, after lookup data is ready.
            switch (_command)
            {
                case EncounterCommand.Create:

                    detailCreateResponse = broker.CreateEncounterDetail();

                    break;
                case EncounterCommand.Edit:
                    // Edit needs at least one identifier; when both are given, the Guid is stored
                    // and the EncounterID parameter is used as is, with no translation.
                    if (!parameters.ContainsKey("EncounterID") &&
                        !parameters.ContainsKey("EncounterGuid"))
                    {
                        throw new ApplicationException("You need an EncounterID or EncounterGuid parameter when EncounterCommand is Edit.");
                    }

                    _editing = true;
                    _blankEncounterData = false;
                    if (parameters.ContainsKey("EncounterGuid"))
                    {
                        _encounterGuid = (Guid)parameters["EncounterGuid"]; 
                        
                        // Only a Guid given, so the id is looked up from it.
                        if (!parameters.ContainsKey("EncounterID"))
                        {
                            _encounterID = TranslateEncounterGuidToEncounterId(_encounterGuid);
                        }
                        else
                        {
                            _encounterID = (int)parameters["EncounterID"];
                        }
                    }
                    else
                    {
                        _encounterID = (int)parameters["EncounterID"];

                        //Get the EncounterGuid for later use
                        var encounterGuidResponse = broker.GetEncounterGuidFromEncounterID(_encounterID);
                        // The Guid is read from the first cell of the first row; if the response
                        // or its data is null, _encounterGuid keeps its default value.
                        if (encounterGuidResponse != null && encounterGuidResponse.Data != null)
                        {
                            _encounterGuid = (Guid)encounterGuidResponse.Data.Tables[0].Rows[0][0];
                        }
                    }

                    detailQueryResponse = broker.GetEncounterDetail(_encounterID);

                    //Remove the 12 hours added to the health info dates
                    DataSetHelper.RemoveAdded12HoursFromColumn(detailQueryResponse, "ENCOUNTERHEALTHINFO",
                                                               new string[] { "DateFrom", "DateTo" });
                    break;
            }

            // The closing-date response is fetched now but turned into _closingDT only after the
            // encounter data is built.
            IPracticeBroker pb = BrokerFactory.GetPracticeBroker(_futureBrokerFactory);

            QueryServiceResponse response = pb.GetPracticeClosingDate(_practiceID);

            // General data and the caller's lookup DataSet must both be in place before
            // WaitForLookupData and before any of the Fetch methods in the second switch run.
            _generalData = FetchGeneralData();

            this.LayoutIsConfigurable = SystemSettingsController.HasPermission(SecurityPermission.EditEncounterLayout);
            _profLookupData = lookupData;

            WaitForLookupData();

            // Each branch below must leave _encounterData holding an ENCOUNTER table with at least
            // one row, because the block after the switch reads Rows[0] without checking.
            switch (_command)
            {
                case EncounterCommand.Create:
                    _editing = false;
                    
                    // Get necessary values from a previous open-close cycle, if any
                    if (parameters.ContainsKey("PersistentSessionData"))
                    {
                        _persistentSessionData = parameters["PersistentSessionData"] as PersistentSessionData;
                    }
                    // Built from the create response and the practice options; the PostingDate and
                    // BatchID carried over in the session data then overwrite the defaults in the
                    // first ENCOUNTER row.
                    _encounterData = FetchEncounterDataFromBlank(detailCreateResponse, optionResponse);
                    if (_persistentSessionData != null && _persistentSessionData.PostingDate != null)
                    {
                        _encounterData.Tables[_EncounterTable].Rows[0]["PostingDate"] = _persistentSessionData.PostingDate;
                    }
                    if (_persistentSessionData != null && _persistentSessionData.BatchID != null)
                    {
                        _encounterData.Tables[_EncounterTable].Rows[0]["BatchID"] = _persistentSessionData.BatchID;
                    }
                    break;
                // Three keys are checked here, and AppointmentEndDate is also read below.
                case EncounterCommand.CreateFromAppointment:
                    if (!parameters.ContainsKey("AppointmentID"))
                    {
                        throw new ApplicationException("You need the AppointmentID parameter when EncounterCommand is CreateFromAppointment.");
                    }
                    if (!parameters.ContainsKey("AppointmentStartDate"))
                    {
                        throw new ApplicationException("You need the AppointmentStartDate parameter when EncounterCommand is CreateFromAppointment.");
                    }
                    if (!parameters.ContainsKey("AppointmentIsRecurring"))
                    {
                        throw new ApplicationException("You need the AppointmentIsRecurring parameter when EncounterCommand is CreateFromAppointment.");
                    }

                    _editing = false;
                    _blankEncounterData = false;

                    _appointmentID = (int)parameters["AppointmentID"];
                    _appointmentStartDate = (DateTime)parameters["AppointmentStartDate"];
                    _appointmentEndDate = (DateTime)parameters["AppointmentEndDate"];
                    _isRecurringAppointment = (bool)parameters["AppointmentIsRecurring"];

                    // The recurring flag and the start date are passed together, so the data is
                    // built for the chosen occurrence's date.
                    _encounterData = FetchEncounterDataFromAppointment(_appointmentID, _appointmentStartDate, _isRecurringAppointment);
                    break;

                case EncounterCommand.CreateFromPatient:
                    if (!parameters.ContainsKey("PatientID"))
                    {
                        throw new ApplicationException("You need the PatientID parameter when EncounterCommand is CreateFromPatient.");

                    }

                    _editing = false;
                    _blankEncounterData = false;

                    // Goes through the PatientID setter, so a duplicate-encounter check starts
                    // here unless the id is -1.
                    PatientID = (int)parameters["PatientID"];
                    _encounterData = FetchEncounterDataFromPatient();
                    break;

                case EncounterCommand.Edit:
                    // The appointment fields are restored only when the APPOINTMENT view has a row
                    // whose AppointmentID is not null; ShowHidePaymentInfo runs only in that case.
                    _encounterData = FetchEncounterData(detailQueryResponse, _encounterID);
                    //
                    // Recover the start and end time's date from the procedure's service date, and
                    //				start and end times in Procedures table.
                    //
                    if (_encounterData.Tables[_AppointmentTable].DefaultView.Count > 0)
                    {
                        DataRowView drv = _encounterData.Tables[_AppointmentTable].DefaultView[0];

                        if (drv["AppointmentID"] != System.DBNull.Value)
                        {
                            _appointmentID = (int)drv["AppointmentID"];
                            _appointmentStartDate = (DateTime)drv["StartDate"];
                            _appointmentEndDate = (DateTime)drv["EndDate"];
                            _isRecurringAppointment = (bool)drv["IsRecurring"];

                            ShowHidePaymentInfo();
                        }
                    }

                    // StartTimeText and EndTimeText hold four digits, hours then minutes, and each
                    // one is joined to the date part of its service date to rebuild a full
                    // DateTime.
                    foreach (DataRow row in _encounterData.Tables[_ProceduresTable].Rows)
                    {
                        if (row["StartTime"] != null &&
                            row["StartTime"].ToString().Length > 0)
                        {
                            // Example: a ProcedureDateOfService on some day with StartTimeText
                            // "0930" gives 9 hours and 30 minutes, so StartTime becomes 09:30 on
                            // that day.
                            DateTime procDate = DateTime.Parse(row["ProcedureDateOfService"].ToString());
                            string procStartTime = row["StartTimeText"].ToString();
                            TimeSpan procStartSpan = new TimeSpan(int.Parse(procStartTime.Substring(0, 2)),
                                                                  int.Parse(procStartTime.Substring(2, 2)), 0);
                            row["StartTime"] = procDate.Date + procStartSpan;
                        }

                        if (row["EndTime"] != null &&
                            row["EndTime"].ToString().Length > 0)
                        {
                            DateTime procStartDate = DateTime.Parse(row["ProcedureDateOfService"].ToString());
                            DateTime procEndDate;
                            // An end time with no ServiceEndDate falls on the start day, so
                            // EndTimeText "1715" gives 17:15 on the procedure's service date.
                            if (row["ServiceEndDate"] == DBNull.Value || row["ServiceEndDate"].ToString().Equals(""))
                            {
                                procEndDate = procStartDate;
                            }
                            else
                            {
                                procEndDate = DateTime.Parse(row["ServiceEndDate"].ToString());
                            }
                            string procEndTime = row["EndTimeText"].ToString();
                            TimeSpan procEndSpan = new TimeSpan(int.Parse(procEndTime.Substring(0, 2)),
                                                                int.Parse(procEndTime.Substring(2, 2)), 0);
                            row["EndTime"] = procEndDate.Date + procEndSpan;
                        }
                    }
                    break;
                default:
                    _encounterID = -1;
                    _encounterData = null;
                    break;
            }

            // Reads the closing-date response fetched before the encounter data was built.
            _closingDT = Domain.ClosingTheBooksDate.Retrieve(response);

            LoadEncounterOptionData(optionResponse);

            // Without a ReadOnly parameter, _readOnly keeps its default of false.
            if (parameters.ContainsKey("ReadOnly"))
            {
                _readOnly = (bool)parameters["ReadOnly"];
            }

            {
                // From here on, the encounter's status and linked patient are always read from the
                // first ENCOUNTER row, whatever command built it.
                DataRow row = _encounterData.Tables[_EncounterTable].Rows[0];
                if (row != null)
                {
                    _status = (EncounterStatus)row["EncounterStatusID"];
                }

                // Stored once at construction; a permission change during the session is not
                // picked up here.
                _canReadPatient = SystemSettingsController.HasPermission(SecurityPermission.ViewPatients);

                // The display name is copied only when it is not null, so _currentLinkedPatient
                // can stay null; PatientID is cast directly.
                if (!row.IsNull("PatientDisplayName"))
                {
                    _currentLinkedPatient = (string)row["PatientDisplayName"];
                }
                _currentLinkedPatientID = (int)row["PatientID"];
                SetPatientMappingInEncounterData();
            }
        }
        #endregion Constructor Zone

        #region PROPERTIES

        /// <summary>
        /// Reads PatientID from the first ENCOUNTER row of the DataSet itself, not from the bound
        /// control, and returns -1 on any failure: no DataSet, no row, or a value that is not an
        /// int.
        /// </summary>
        private int Patient
        {
            get
            {
                int result;
                try
                {
                    DataRow row = _encounterData.Tables[_EncounterTable].Rows[0];
                    result = (int)row["PatientID"];
                }
                catch
                {
                    result = -1;
                }

                return result;
            }
        }

        /// <summary>
        /// Write-only; a value equal to the last one checked, including the starting -1, does not
        /// start another duplicate check.
        /// </summary>
        private int PatientID
        {
            set
            {
                _patientID = value;
                if (_patientID != _checkDuplicatePatientID)
                {
                    _checkDuplicatePatientID = _patientID;
                    CheckDuplicateEncounter();
                }
            }
        }

        /// <summary>
        /// Writes the raw value into the row, then passes a DateTime to the overload below; null or
        /// DBNull becomes DataHelper.MinSqlDate, which that overload ignores.
        /// </summary>
        private void SetServiceDate(DataRow row, object serviceDate)
        {
            row["ServiceDate"] = serviceDate;
            DateTime duplicateserviceDate = DataHelper.MinSqlDate;
            // The finally block runs even when Convert.ToDateTime throws, so the overload below
            // still runs with MinSqlDate, and the exception still reaches the caller afterwards.
            try
            {
                if (serviceDate != null && serviceDate != DBNull.Value)
                {
                    duplicateserviceDate = Convert.ToDateTime(serviceDate);
                }
            }
            finally
            {
                // The argument is a DateTime, so this call binds to the DateTime overload and not
                // back to this method.
                SetServiceDate(row, duplicateserviceDate);
            }
        }
        /// <summary>
        /// Starts a duplicate check only for a date later than DataHelper.MinSqlDate that differs
        /// from the last date checked; setting the same date twice starts one check.
        /// </summary>
        private void SetServiceDate(DataRow row, DateTime serviceDate)
        {
            if (serviceDate > DataHelper.MinSqlDate)
            {
                if (_checkDuplicateDateOfService == null || (DateTime)_checkDuplicateDateOfService != serviceDate)
                {
                    _checkDuplicateDateOfService = serviceDate;
                    CheckDuplicateEncounter();
                }
            }
        }

        /// <summary>
        /// True only for an Approved encounter whose first ENCOUNTER row was modified so that its
        /// PatientCaseID differs from its original value; in every other case it returns false.
        /// </summary>
        private bool ReassignClaims
        {
            get
            {
                bool result;
                if (_status == EncounterStatus.Approved)
                {
                    DataRow row = _encounterData.Tables[_EncounterTable].Rows[0];
                    // Both versions are read only when the row state is Modified, because the
                    // Original and Current versions can differ only then.
                    if (row.RowState == DataRowState.Modified &&
                        (int)row["PatientCaseID", DataRowVersion.Original] != (int)row["PatientCaseID", DataRowVersion.Current])
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    result = false;
                }

                return result;
            }
        }

        /// <summary>
        /// Unlike Patient, this reads the row currently bound in the detail control, so it reflects
        /// edits that are not yet in the DataSet row.
        /// </summary>
        private int PatientCaseID
        {
            get
            {
                int result = -1;
                // A Position of -1 means the binding has no current row; in that case, and while
                // _detail is null, the result stays -1.
                if (_detail != null && _detail.BindingContext[_detail.EncounterDataSource].Position >= 0)
                {
                    DataRowView row = _detail.BindingContext[_detail.EncounterDataSource].Current as DataRowView;
                    // A DBNull case id also gives -1, so the callers see one value for "no case".
                    if (row != null && DBNull.Value != row["PatientCaseID"])
                    {
                        result = (int)row["PatientCaseID"];
                    }
                }
                return result;
            }
        }

        #endregion PROPERTIES
    }
}
