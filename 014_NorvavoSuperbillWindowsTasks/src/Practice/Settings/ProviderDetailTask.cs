#region NorvavoEHR.Superbill.Windows.Tasks.Practice.Settings.ProviderDetailTask.cs

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings {
    using System;
    using System.Collections;
    using System.Configuration;
    using System.Data;
    using System.IO;
    using System.Windows.Forms;
    using Norvavo.Windows.Tasks;
    using Norvavo.Windows.Forms;
    using Norvavo.Windows.UI.Controls;
    using Norvavo.Windows.UI.Controllers;
    using Norvavo.Superbill.BrokerServer.Definition;
    using Norvavo.Superbill.Windows.Tasks.Controllers;
    using Norvavo.Superbill.Windows.Tasks.Domain;
    using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement;
    using Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5;
    using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;
    using Norvavo.Superbill.Windows.UI.Controls;
    using Norvavo.Superbill.Windows.UI.Controls.Forms;
    using Norvavo.Windows;

    /// <summary>
    /// Provides task controller for working with the Provider.
    /// </summary>
    [TaskName( "Provider Detail" )]
    public class ProviderDetailTask : BaseDetailTask, IDisposable {
        #region "Validation messages"

        /// <summary>
        /// Validation key for the user account.  
        /// </summary>
        protected const string _ValidationUserAccount = "The provider needs to be associated with a User Account.";
        /// <summary>
        /// Validation key for the first name.
        /// </summary>
        protected const string _ValidationFirstNameRequired = "The provider first name needs to be provided.";
        /// <summary>
        /// Validation key for the last name.
        /// </summary>
        protected const string _ValidationLastNameRequired = "The provider last name needs to be provided.";
        /// <summary>
        /// Validation key for the phone number.
        /// </summary>
        private const string _ValidationError_PhoneRequired = "Either a home, work, or cell phone needs to be provided.";
        /// <summary>
        /// Validation key for the email address.
        /// </summary>
        private const string _ValidationEmailRequired = "An email in the form xxx@yyy.zzz is required.";
        /// <summary>
        /// Validation key for not correct length NPI.
        /// </summary>
        private const string _ValidationError_NPIIncorrectLength = "The NPI you provided is not the correct length. NPIs must have 10 digits.";
        /// <summary>
        /// Validation key for invalid check digit.
        /// </summary>
        private const string _ValidationError_NPIInvalid = "The NPI you provided is invalid (the check digit does not match).";
        /// <summary>
        /// Validation key for when choosing frequency weekly/monthly and the delaydays are too big/small.
        /// </summary>
        private const string _ValidationError_DailyDelayFormat = "When choosing a frequency of {0} you have to have a delay between {1} days.";
        /// <summary>
        /// Validation key for the carbon copy email addresses.
        /// </summary>
        private const string _ValidationError_EmailInvalid = "Please provide Carbon Copy Email recipient email addresses in the form xxx@yyy.zzz.";
        /// <summary>
        /// Validation key when the SSN is not 9 digits.
        /// </summary>
        private const string _ValidationError_SSNIncorrectLength = "The SSN you provided is not the correct length. SSNs must have 9 digits.";
        /// <summary>
        /// Validation key when the date of birth can be set to future date.
        /// </summary>
        private const string _Validation_DOBInvalid = "Date of Birth cannot be greater than current date";
        /// <summary>
        /// Validation key when the Address Line 1 OR Adress Line 2 is P.O BOX
        /// </summary>
        private const string _Validation_AddressLine = "Address cannot be P.O. Box";
        /// <summary>
        /// Validation key when the phone number are not of 7 or 10 digits 
        /// </summary>
        private const string _Validation_PhoneNumber = "Phone number must be 7 or 10 digits";

        #endregion

        #region "Helper Topic Constants"

        /// <summary>
        /// The help topic id to use when configuring provider
        /// </summary>
        private const string _NewProviderHelpTopicID = "22";
        
        /// <summary>
        /// The help topic id to use when configuring referring provider
        /// </summary>
        private const string _NewReferringPhysicianHelpTopicID = "23";

        /// <summary>
        /// The help topic id to use when configuring edit provider
        /// </summary>
        private const string _EditProviderHelpTopicID = "60";
        
        /// <summary>
        /// The help topic id to use when configuring edit referring physician
        /// </summary>
        private const string _EditReferringPhysicianHelpTopicID = "61";

        /// <summary>
        /// The help topic id to use general provider
        /// </summary>
        private const string _GeneralProviderHelpTopicID = "159";

        /// <summary>
        /// The help topic id to use general referring physician
        /// </summary>
        private const string _GeneralReferringPhysicianHelpTopicID = "158";

        /// <summary>
        /// The help topic id to use documents
        /// </summary>
        private const string _DocumentsHelpTopicID = "215";

        #endregion

        #region "Active/Inactive Provider Messages"

        /// <summary>
        /// Activate Provider - failure message.  
        /// </summary>
        private const string _ActivateProvider_Failure = "Sorry, there was an error activating your provider. Please contact technical support for assistance.";

        /// <summary>
        /// Deactivate Provider - failure message.  
        /// </summary>
        private const string _DeactivateProvider_Failure = "Sorry, there was an error deactivating your provider. Please contact technical support for assistance.";

        /// <summary>
        /// Activate Provider - mid level failure message.  
        /// </summary>
        private const string _ActivateProvider_MidLevel_Failure = "Sorry, there was an error updating your mid level discount.  Please contact technical support for assistance.";

        /// <summary>
        /// Update Provider - failure midlevel validation.  
        /// </summary>
        private const string _UpdateProvider_MidLevelVerification_Failure = "Sorry, this NPI could not be verified for mid level discount.  Please contact technical support for assistance.";

        #endregion
        
        #region "Editing Warning Messages"

        /// <summary>
        /// Provider Settings - Changing Warning  
        /// </summary>
        private const string Provider_Settings_WARNING = "IMPORTANT: The Claim Settings for this provider have changed. Any changes may impact one or more claims for this provider. Are you sure you want to make these changes? \n\n Click 'Yes' to continue. Click 'No' to cancel.";
        #endregion

        #region "Data Fields"

        /// <summary>
        /// It set focus to control
        /// </summary>
        private ProviderDetailControl.FocusedControl _setFocusTo = ProviderDetailControl.FocusedControl.None;

        /// <summary>
        /// Stores the audit type for encounters log.
        /// </summary>
        private string _auditType = "5";

        /// <summary>
        /// Stores the practice id.
        /// </summary>
        protected int _practiceID = -1;
        /// <summary>
        /// Stores the doctor id.
        /// </summary>
        protected int _doctorID = -1;
        /// <summary>
        /// The detail control to use when editing/creating Providers
        /// </summary>
        protected ProviderDetailControl _detail = null;
        /// <summary>
        /// Stores the document container.
        /// </summary>
        protected DocumentContainerPlugin _documentContainer;
        /// <summary>
        /// Stores the audit encounter log.
        /// </summary>
        private GenericHtml5Plugin _auditEncounterLog;
        /// <summary>
        /// The data set of Provider information 
        /// </summary>
        protected DataSet _providerDS = null;
        /// <summary>
        /// The dataview of Provider information
        /// </summary>
        protected DataView _providerDV = null;
        /// <summary>
        /// The dataview of users information
        /// </summary>
        protected DataView _usersDV = null;
        /// <summary>
        /// The dataview of provider number information
        /// </summary>
        protected DataView _providerNumbersDV = null;
        /// <summary>
        /// The BindingContext for _providerDV
        /// </summary>
        protected BindingContext _bindingContext = null;
        /// <summary>
        /// The default value to return as the state (returned by the OnUnload method Result data member value) - should be changed to true once user performs a save
        /// </summary>
        protected bool _result = false;
        /// <summary>
        /// Stores the provider type.
        /// </summary>
        private DoctorFilterType _providerType;
         /// <summary>
        /// Holds the email prompt for associating an email address with a user.
        /// </summary>
        private CreateNewUserFromEmail emailPrompt = null;
        /// <summary>
        /// Track the last email address prompted
        /// </summary>
        private string _newUserEmail = null;
      
        /// <summary>
        /// Doctor provider settings, we will use this to check that only the provider specific data should be update.
        /// </summary>
        private readonly string[] _PracticeSettingDataColumns = new string[] { "ProviderPerformanceScope", "ProviderPerformanceFrequency", "ProviderPerformanceDelay", "ProviderPerformanceCarbonCopyEmailRecipients", "ProviderPerformanceReportActive" };
        /// <summary>
        /// Holds the data before changes, so it could be used to compared.
        /// </summary>
        private DataSet _originalData = null;
        /// <summary>
        /// Is the task in a disposed state. 
        /// </summary>
        private bool _isDisposed = false;

        /// <summary>
        /// Holds the row edited for a new provider number.
        /// </summary>
        private DataRowView _newRow;

        #endregion

        #region "Constructors"
        /// <summary>
        /// Task Constructor.
        /// </summary>
        /// <param name="parameters">The parameters to use when constructing the 
        /// ProviderDetail task.</param>
        public ProviderDetailTask( GeneralParameters parameters )
        {
            // PracticeID and Editing are always required. ProviderType is required only when
            // creating. When editing, ProviderID is required, and the type is later reloaded from
            // the record.
            if (!parameters.ContainsKey("PracticeID"))
                throw new ArgumentException( "PracticeID is required for creating or editing providers" );
            // These are unboxing casts, so each parameter must hold a boxed int, bool or
            // DoctorFilterType, or an InvalidCastException is thrown.
            _practiceID = (int)parameters["PracticeID"];
            if (!parameters.ContainsKey(BaseDetailTask.GeneralParameterEditing))
                throw new ArgumentException("An Editing parameter is required for creating or editing providers");
            _editing = (bool)parameters[BaseDetailTask.GeneralParameterEditing];
            if (parameters.ContainsKey("ProviderType"))
            {
                _providerType = (DoctorFilterType)parameters["ProviderType"];
            }

            if (!_editing)
            {
                if (!parameters.ContainsKey("ProviderType"))
                    throw new ArgumentException("A Provider Type parameter is required for creating providers");
                // -1 marks a provider that has not been saved yet. It becomes the generated id in
                // SaveProviderData.
                _doctorID = -1;
            }
            else
            {
                if (!parameters.ContainsKey("ProviderID"))
                    throw new ArgumentException("ProviderID is required for creating or editing providers");
                _doctorID = (int)parameters["ProviderID"];
            }

            if (CustomerSettingsController.Instance.IsNewMode)
            {
                LoadTaskMessageInfo("Claim Settings");
            }
        }
        #endregion

        #region Methods - public

        /// <summary>
        /// Provides an abstraction layer for the code to be executed when a task loads.
        /// </summary>
        /// <remarks>
        /// Provides a consistent means for executing code when a task is loaded.
        /// </remarks>
        public override void OnLoadTask()
        {
            // The order matters. The control must exist before its BindingContext is captured,
            // events are wired before data is bound, and the title needs _providerDV, which
            // PopulateDetail fills.
            ContentControl = _detail = new ProviderDetailControl( _providerType, _editing );
            _bindingContext = _control.BindingContext;
            InitDetail();
            PopulateDetail();
            base.SetTitle( CreateTaskTitle() );

            //set up user associations
            // if editing there was probably a user associated so allow any way shape or form for edit
            _detail.HideUserSelector();

            if( _editing )
            {
                // UserID may be DBNull, which maps to -1. Only a positive id locks the
                // association. A pending new-user marker of -1 leaves the selector editable.
                int usrID = System.Convert.IsDBNull(_providerDS.Tables[0].Rows[0]["UserID"]) ? -1 : System.Convert.ToInt32( _providerDS.Tables[0].Rows[0]["UserID"] );
                if( usrID > 0 )
                {
                    _detail.SetUserAssociation( usrID );
                    _detail.DisableUserAssociation(); // editing don't allow change to user association
                }
            }

            // _providerType here is the value reloaded from the record when editing, not
            // necessarily the constructor parameter.
            if( _providerType == DoctorFilterType.ReferringProvider )
                _detail.RenderForReferringProvider();

            if( _providerType != DoctorFilterType.InternalProvider )
                _detail.InternalProviderDetailsVisible = false;

            bool docFeatureEnabled = false;
            if( Section is PracticeController )
            {
                docFeatureEnabled = ( Section as PracticeController ).SoftwareFeatures.AllowFeature( SoftwareFeature.DocumentManagement );
            }

            // Documents need an existing doctor id, so they are available only when editing, with
            // the permission, and with the feature enabled on a PracticeController section.
            if (SystemSettingsController.HasPermission(SecurityPermission.ProviderManagement_EditDocuments)
                && _editing && docFeatureEnabled != false)
            {
                var docgenericParameters = new GeneralParameters();
                docgenericParameters.Add("RecordType", DMSRecordType.Doctor);
                docgenericParameters.Add("RecordID", _doctorID);
                docgenericParameters.Add("PracticeID", _practiceID);
                _documentContainer = new DocumentContainerPlugin(docgenericParameters, _detail.TabControl, "Documents");


                _documentContainer.EditSecurityPermissions
                    = new SecurityPermissions( SecurityPermission.ProviderManagement );
                AttachPluginControl( _detail.DocumentControlPluginPanel, _documentContainer );
            }
            else
            {
                _detail.DocumentsEnabled = false;
            }
            
            _detail.OnLoadTask();

            if( _editing )
            {
                if( _providerType == DoctorFilterType.InternalProvider )
                    HelpTopicId = _EditProviderHelpTopicID;
                if( _providerType == DoctorFilterType.ReferringProvider )
                    HelpTopicId = _EditReferringPhysicianHelpTopicID;
            }
            else
            {
                if( _providerType == DoctorFilterType.InternalProvider )
                    HelpTopicId = _NewProviderHelpTopicID;
                if( _providerType == DoctorFilterType.ReferringProvider )
                    HelpTopicId = _NewReferringPhysicianHelpTopicID;
            }

            // Without EncounterManagement the log tab is not given a plugin.
            if (SystemSettingsController.HasPermission(SecurityPermission.EncounterManagement))
            {
                CreateEncounterLogHTMLPlugin();
            }
            else
            {
                _detail.CanAddHTMLPlugin = false;
            }

            base.OnLoadTask();
        }
       
        /// <summary>
        /// Create a plugin with the encounter log.
        /// </summary>
        private void CreateEncounterLogHTMLPlugin()
        {
            try
            {
                // The placeholders are customer id, practice id, audit type, doctor id and the
                // local standard time zone name. For a new provider the doctor id segment is -1.
                string auditUrl = "/audit/page/{0}/{1}/{2}/{3}?TimeZone={4}";

                _auditEncounterLog = new LegacyHtml5Plugin(
                    GetAuthUrl(string.Format(auditUrl,
                        SystemSettingsController.CustomerId,
                        _practiceID.ToString(),
                        _auditType,
                        _doctorID,
                        TimeZone.CurrentTimeZone.StandardName
                    )),
                    GetAuthUrl);

                _auditEncounterLog.PopupBehaviour = PopupBehaviourType.NavigateDefaultBrowser;
                AttachPluginControl( _detail.LogControlPluginPanel, _auditEncounterLog );
            }
            catch( Exception )
            {
                _detail.CanAddHTMLPlugin = false;
            }
        }
        /// <summary>
        /// gets the url to login with the token
        /// </summary>
        /// <returns></returns>
        private string GetAuthUrl() 
        {
            return GetAuthUrl(null);
        }

        /// <summary>
        /// gets the url to login with the token
        /// </summary>
        /// <returns></returns>
        private string GetAuthUrl( string redirect )
        {
            string baseUrl;
            new PublicDirectoryServiceRepository().TryGetServiceAddressByName("K3.Web.Audit", out baseUrl);
            string login = baseUrl + "/login/index?Token={0}&Redirect={1}";
            IAuthenticationBroker authBroker = BrokerFactory.GetAuthenticationBroker();
            QueryServiceResponse authToken = authBroker.GetAuthenticationToken();

            // On a token failure the error is shown and null is returned instead of a URL.
            if (!authToken.Success)
            {
                ExceptionHandler.HandleServiceResponseError(authToken, "", false);
                return null;
            }
            // The token is the first column of the first row of the first table.
            string token = authToken.Data.Tables[0].Rows[0][0].ToString();

            // For example, with token "t1" and redirect "/audit/page/..." the result is base +
            // "/login/index?Token=t1&Redirect=/audit/page/...". A null redirect formats as an
            // empty string.
            return string.Format(login, token, redirect);
        }
        /// <summary>
        /// Calculates the title for this task.
        /// </summary>
        /// <returns>The string value of the task title.</returns>
        protected string CreateTaskTitle() {
            // Provider types other than internal and referring give an empty title. When editing,
            // the id is appended, for example "Edit Referring Physician - <name> (42)".
            string result = "";

            if( _editing && _providerType == DoctorFilterType.InternalProvider ) {
                result = "Edit Provider - " +
                    System.Convert.ToString(
                        _providerDV[0]["DisplayDoctorName"] +
                        " (" +
                        _doctorID +
                        ")"
                    );
            }
            else if( !_editing && _providerType == DoctorFilterType.InternalProvider )
                result = "New Provider";
            else if( _editing && _providerType == DoctorFilterType.ReferringProvider )
                result = "Edit Referring Physician - " +
                    System.Convert.ToString(
                        _providerDV[0]["DisplayDoctorName"] + 
                        " (" +
                        _doctorID +
                        ")"
                    );
            else if( !_editing && _providerType == DoctorFilterType.ReferringProvider )
                result = "New Referring Physician";

            return result;
        }

        /// <summary>
        /// Provides an abstraction layer for the code to be executed when a task is broken into a separate Unload method
        /// </summary>
        /// <remarks>
        ///    Executed when a task instance is being closed. The only exception is when 
        ///    the task was closed as a result of a call to Close.
        /// </remarks>
        protected override void OnUnload()
        {
            // Flag detail as complete.
            // Clear the cache for encounter broker service reference so that it will be refreshed with the latest url fro directory service inside broker factory
            BrokerFactory.ClearBrokerProxyCache(typeof(IEncounterBroker));
            DetachPluginControl( _documentContainer );
            // The result carries the save flag and the current provider row so the caller can
            // react. It is built and raised before Dispose tears down the detail control.
            DataRowViewResultObject result = 
                new DataRowViewResultObject( 
                    _result, 
                    _bindingContext[_providerDV].Current as DataRowView );
            OnResult( result );
            // Clean up
            Dispose();
            base.OnUnload();
        }
        #endregion
        #region Methods - private

        /// <summary>
        /// Hooks up the event handlers to the detail control.
        /// </summary>
        private void InitDetail() {
            _detail.SelectUser += new EventHandler( Event_SelectUser );
            _detail.ShowUserDetails += new EventHandler( Event_ShowUserDetails );
            _detail.RemoveUser += new EventHandler( Event_RemoveUser );
            _detail.Cancel += new EventHandler( Event_Cancel );
            _detail.Save += new EventHandler( Event_Save );
            // Ctrl+S goes through the same Event_Save as the Save button, including validation and
            // prompts.
            this.RegisterShortcut( new ShortcutEntry( new EventHandler( Event_Save ), Shortcut.CtrlS, typeof( SaveButton ) ) );
            _detail.AddProviderNumber += new EventHandler( Event_AddProviderNumber );
            _detail.EditProviderNumber += new EventHandler( Event_EditProviderNumber );
            _detail.RemoveProviderNumber += new EventHandler( Event_RemoveProviderNumber );
            _detail.AssignTaxonomy += new DoubleStringEventHandler( Detail_AssignTaxonomy );
            _detail.SelectSpecialty += new EventHandler( Detail_SelectTaxonomy );
            _detail.SpecialtyCleared += new EventHandler( Detail_SpecialtyCleared );
            _detail.SelectTabPage += new EventHandler( Event_SelectTabPage );

            _detail.ClaimSettingsAddButtonPressed += new EventHandler(ClaimSetting_AddOverride);
            _detail.ClaimSettingsEditButtonPressed += new EventHandler(ClaimSetting_EditOverride);
            _detail.ClaimSettingsDeleteButtonPressed += new EventHandler(ClaimSettings_DeleteOverride);

            //link for activate/deactivate provider
            _detail.Provider_Management += new EventHandler( Event_ProviderManagement );
        }

        /// <summary>
        /// Populates the data in the detail control.
        /// </summary>
        private void PopulateDetail() {
            try {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                /* PROVIDER */
                IDoctorBroker doctorBroker = BrokerFactory.GetDoctorBroker();

                DataSet providerViewData = null;
                if (_editing) {
                    QueryServiceResponse response = doctorBroker.GetDoctorDetail(_doctorID, true);

                    // On any failed load the method returns with the views left unset, and the
                    // finally block still restores the cursor.
                    if (!response.Success) {
                        ExceptionHandler.HandleServiceResponseError(response, string.Empty, false);
                        return;
                    }
                    providerViewData = response.Data;
                }
                else {
                    CreateServiceResponse response = doctorBroker.CreateDoctorDetail(_practiceID);

                    if (!response.Success) {
                        ExceptionHandler.HandleServiceResponseError(response, string.Empty, false);
                        return;
                    }
                    providerViewData = response.BlankData;
                }

                // Provider
                _providerDV = providerViewData.Tables["DOCTOR"].DefaultView;
                _usersDV = providerViewData.Tables["USERS"].DefaultView;
                _usersDV.Sort = "LastName, FirstName, Email";
                // This adds the computed DisplayDoctorName column that the title and the activate
                // and deactivate labels read. Columns.Add throws DuplicateNameException if it runs
                // twice on the same table.
                FilterData(_providerDV.Table);
                _providerDS = providerViewData;
                if (_editing)
                {
                    // When editing, the provider type is taken from the record's External column,
                    // which replaces any ProviderType parameter. AddNew writes the same
                    // enum-to-int mapping for new rows.
                    _providerType = (DoctorFilterType)Convert.ToInt32(_providerDV[0]["External"]);
                }
                /* PROVIDER NUMBERS*/
                var providerNumberBroker = BrokerFactory.GetProviderNumberBroker();
                // For a new provider, _doctorID is still -1 here.
                QueryServiceResponse provNumberResponse = providerNumberBroker.GetProviderNumbers(_doctorID);

                if (!provNumberResponse.Success) {
                    ExceptionHandler.HandleServiceResponseError(provNumberResponse, string.Empty, false);
                    return;
                }
                _providerNumbersDV = provNumberResponse.Data.Tables["PROVIDERNUMBERS"].DefaultView;


                /* SPECIALTIES */
                var generalBroker = BrokerFactory.GetGeneralBroker();
                QueryServiceResponse providerSpecResponse = generalBroker.GetProviderSpecialties();

                if (!providerSpecResponse.Success) {
                    ExceptionHandler.HandleServiceResponseError(providerSpecResponse, string.Empty, false);
                    return;
                }
                var specialtiesDV = providerSpecResponse.Data.Tables["PROVIDERSPECIALTIES"].DefaultView;

                //for new provider blank row added to views
                if (!_editing) {
                    // The blank row is added before any DataSource is assigned, so the bound
                    // controls start on it.
                    AddNew(_providerDS);
                }

                // encounter templates
                DataView encounterTemplatesDV = new DataView();

                // Without the permission an empty DataView is bound. A failed fetch returns null
                // instead.
                if( SystemSettingsController.HasPermission( SecurityPermission.EncounterManagement_UseEncounterTemplates ) ) {
                    encounterTemplatesDV = GetEncounterTemplates();
                }

                // Departments
                DataView departmentDV = new DataView();
                if( SystemSettingsController.HasPermission( SecurityPermission.Features_DepartmentManagement ) ) {
                    departmentDV = GetDepartments();
                }

                DataView providerTypesDV = new DataView();
                providerTypesDV = GetProviderTypes();

                _detail.SpecialtiesDataSource = specialtiesDV;
                _detail.EncounterTemplatesDataSource = encounterTemplatesDV;
                _detail.DepartmentsDataSource = departmentDV;
                _detail.ProviderNumberDataSource = _providerNumbersDV;
                _detail.ProviderNumberColumns = GetColumnData( "Doctor Provider Numbers" );
                _detail.ProviderTypesDataSource = providerTypesDV;
                _detail.DoctorDataSource = _providerDV;
                _detail.UserDataSource = _usersDV;
                // ClaimsSettings rows are split by DoctorDefault. Rows with 0 feed the overrides
                // grid and the single row with 1 feeds the provider's own settings.
                _detail.ClaimSettingsOverride = new DataView(_providerDS.Tables["ClaimsSettings"], "DoctorDefault=0", "", DataViewRowState.CurrentRows);
                _detail.ClaimSettingsOverrideColumns = GetColumnData("ClaimSettingsOverridesGrid");
                _detail.ClaimSettingsDataSource = new DataView(_providerDS.Tables["ClaimsSettings"], "DoctorDefault=1", "", DataViewRowState.CurrentRows);

                // if there are no settings initialize with default settings
                // otherwise each grid handles undefined columns itself
                if( _detail.ClaimSettingsDataSource.Count == 0 ) {
                    DataRow dr = _providerDS.Tables["ClaimsSettings"].NewRow();
                    dr["InsuranceCompanyID"] = DBNull.Value;
                    dr["LocationID"] = DBNull.Value;
                    dr["DoctorID"] = _doctorID;
                    dr["DoctorDefault"] = 1;
                    _providerDS.Tables["ClaimsSettings"].Rows.Add(dr);
                }
                // The snapshot is taken after AddNew and after the default ClaimsSettings row is
                // seeded. That way those rows exist on both sides of IsProviderSpecificDataChange
                // and are not reported as user changes. Anything added to the dataset before this
                // point is treated as original.
                _originalData = _providerDS.Copy();
            } 
            catch( Exception exception ) {
                ExceptionHandler.HandleException( exception );
            }
            finally {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Takes a new record and sets it for "new".
        /// </summary>
        /// <param name="data">The data to use to add a new row to TABLE.</param> 
        private void AddNew( DataSet data) {
            // Set default values to not null fields
            DataHelper.SetNotNullableDefaults(data.Tables["DOCTOR"]);
           
            DataRow row = data.Tables["DOCTOR"].NewRow();
            row["PracticeID"] = _practiceID;
            row["External"] = ( int )this._providerType;
            row["GlobalPayToAddressFlag"] = false;
            // The provider type starts at 1. The mid-level verification in ValidateData applies
            // only to type 2.
            row["ProviderTypeID"] = 1;
            
            data.Tables["DOCTOR"].Rows.Add( row );

             
        }
        /// <summary>
        /// Gets the list of encounter templates.
        /// </summary>
        /// <returns>The data view of encounter templates.</returns>
        private DataView GetEncounterTemplates() {
            var medicalCodeBroker = BrokerFactory.GetMedicalCodeBroker();
            QueryServiceResponse response = medicalCodeBroker.GetEncounterTemplateSummary(_practiceID);

            if (!response.Success) {
                ExceptionHandler.HandleServiceResponseError(response, string.Empty, false);
                return null;
            }

            // "EncounterTemplateS" resolves through the case-insensitive fallback of the table
            // lookup. A "None" entry keyed on EncounterTemplateID is added to the list.
            return DataHelper.AddNoneRecord(response.Data.Tables["EncounterTemplateS"], "Name", "EncounterTemplateID", "None");
        }

        /// <summary>
        /// Gets the list of departments.
        /// </summary>
        /// <returns>The data view of departments.</returns>
        private DataView GetDepartments()
        {
            var doctorBroker = BrokerFactory.GetDoctorBroker();
            QueryServiceResponse response = doctorBroker.GetDepartmentSummary(_practiceID);

            if (!response.Success)
            {
                ExceptionHandler.HandleServiceResponseError(response, string.Empty, false);
                return null;
            }
            return DataHelper.AddNoneRecord(response.Data.Tables["DEPARTMENTS"], "Name", "DepartmentID", "None");
        }

        /// <summary>
        /// Gets the list of provider types.
        /// </summary>
        /// <returns>The data view of provider types.</returns>
        private DataView GetProviderTypes()
        {
            var generalBroker = BrokerFactory.GetGeneralBroker();
            QueryServiceResponse response = generalBroker.GetProviderTypeCodeSummary();

            if (!response.Success)
            {
                ExceptionHandler.HandleServiceResponseError(response, string.Empty, false);
                return null;
            }
            return response.Data.Tables["PROVIDERTYPE"].DefaultView;
        }

        /// <summary>
        /// Filters the given table
        /// </summary>
        /// <param name="data">The table to apply the filters to.</param>
        private void FilterData( DataTable data ) {
            data.Columns.Add(
                "DisplayDoctorName",
                typeof( string ),
                DataHelper.DoctorNameExpression );
        }

        /// <summary>
        /// Event handler for the SelectUser event.
        /// </summary>
        /// <param name="sender">Object generated the event.</param>
        /// <param name="args">The event arguments.</param>
        private void Event_SelectUser( object sender, EventArgs args ) {
            // Show dialog to get E-mail adddress
            emailPrompt = new CreateNewUserFromEmail();
            // The prompt is pre-filled with the last e-mail entered, so reopening it keeps what
            // the user typed.
            emailPrompt.EmailAddress = _newUserEmail;
            emailPrompt.StartPosition = FormStartPosition.CenterParent;
            emailPrompt.ShowDialog(Form.ActiveForm);
            // Only a non-empty e-mail is taken, and it is also remembered in _newUserEmail for the
            // next prompt.
            if (emailPrompt.EmailAddress.Length > 0)
            {
                _detail.EmailAddress = _newUserEmail = emailPrompt.EmailAddress;
                _detail.InsertNewUserEmail();
            }
        }
        /// <summary>
        /// Event handler for the ShowUserDetails event.
        /// </summary>
        /// <param name="sender">Object which generated the event.</param>
        /// <param name="e">The event arguments.</param>
        /// <remarks>Shows the user detail task if an associate user exists.</remarks>
        private void Event_ShowUserDetails( object sender, EventArgs e ) {
            // Get the associated User ID assuming there is a valid
            // currency manager and a valid user. 
			
			// Currency Manager may not be initialized
			int userID = -1;
			DataRowView dataRowView;
			// Current throws when the view has no rows, and the int cast throws on a DBNull
			// UserID. Either case ends the handler without opening the user detail.
			try
			{
				dataRowView = _bindingContext[ _providerDV ].Current as DataRowView;
				userID = ( int )dataRowView[ "UserID" ];
			} catch { return; }
            
            // Show the User Detail task.
            TaskRequest request = new TaskRequest();
            request.TaskName = "User Detail";
            request.RequestMode = RequestMode.Forward;
            request.Parameters = new SimpleDetailParameters( userID, true );
            request.ResultHandler = new TaskResultHandler( General_ShowUserDetails_Result );

            base.OnSwitchTo( request );
        }
        /// <summary>
        /// Event handler for the ShowUserDetails_Result event.
        /// </summary>
        /// <param name="sender">Object which generated the event.</param>
        /// <param name="e">The event arguments.</param>
        /// <remarks>
        ///     Performs the updates to a contact based on selection
        ///     from the corresponding show user detail task. 
        /// </remarks>
        private void General_ShowUserDetails_Result( object sender, ResultEventArgs e ) {

            // Casts the result and checks for any errors.
            DataRowViewResultObject result = e.ResultObject as 
                DataRowViewResultObject;

            // Provide for those tasks which do not return
            // the appropriate object. 
            if( result == null || !e.ResultObject.Success ) return;

            // Provide for empty or null result data.
            if( result.DataRowView == null ) return;

            // Set the doctor record data
            int userID = ( int )result.DataRowView[ "UserID" ];
            // The returned user's id and e-mail are written to the current provider row. EndEdit
            // commits them before the currency manager refresh repaints the controls.
            DataRowView dataRowView = 
                _bindingContext[ _providerDV ].Current as DataRowView;
            dataRowView[ "UserID" ] = userID;
            dataRowView[ "UserName" ] = Convert.ToString(
                result.DataRowView[ "EmailAddress" ] );
            dataRowView.EndEdit();

            // Wire the displayed controls back.
            ( ( CurrencyManager )this._detail.BindingContext[ _providerDV ] ).Refresh();
        }
        /// <summary>
        /// Event handler for the RemoveUser event.
        /// </summary>
        /// <param name="sender">Object which generated the event.</param>
        /// <param name="e">The event arguments.</param>
        private void Event_RemoveUser( object sender, EventArgs e ) {
             DataRowView dataRowView = 
                _bindingContext[ _providerDV ].Current as DataRowView;
            if( dataRowView == null ) return;

            // Set values for user username/UserID to DBNull
            dataRowView[ "UserID" ] = DBNull.Value;
            dataRowView[ "UserName" ] = "";
            dataRowView.EndEdit();

            // Wire the displayed controls back.
            ( ( CurrencyManager )_bindingContext[ _providerDV ] ).Refresh();
        }
        /// <summary>
        /// Event handler for the Save event
        /// </summary>
        /// <param name="sender">Object sending the event</param>
        /// <param name="args">Event arguments</param>
        private void Event_Save( object sender, EventArgs args ) {
            if( !Save() ) {
                return;
            }
            // Save was successful and the task was new: 
            // Set result for save (true) and close the task.
            if( _doctorID > 0 ) {
                _result = true;
                Close();
            }
        }

        /// <summary>
        /// Save data in the control.
        /// </summary>
        /// <returns>
        ///     Returns a bool based on if the save succeeded (true) or 
        ///     failed (false).
        /// </returns>
        private bool Save() {
            // pulls together all the data across the tabs.
            this._detail.SaveProviderDetail();

            // Using a local data view to manage the validation...
            bool validation = this.ValidateData();

            if (validation) {
                if (_providerType != DoctorFilterType.ReferringProvider) {
                    // The fallback e-mail is filled in after ValidateData, so ValidateData does
                    // not check this value.
                    if (Convert.ToString(_providerDS.Tables[0].Rows[0]["EmailAddress"]).Length == 0) {
                        string userEmail = _detail.GetEmailFromSelectedUser;
                        _providerDS.Tables[0].Rows[0]["EmailAddress"] = userEmail;
                    }
                    // Check for new user assocation
                    if (_editing && !ConfirmUserLink()) {
                        return false;
                    }
                }
                if (SaveProviderData()) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Validate the data in the control.
        /// </summary>
        /// <returns>
        ///     Returns a bool based on the validation being successful(true) or 
        ///     not (false).
        /// </returns>
        private bool ValidateData() {
            ArrayList errors;
            if (ValidateData(out errors))
                return true;

            // Messages are joined with a trailing "\n" each, so two errors give "A\nB\n".
            string message = String.Empty;
            foreach (string error in errors)
                message += error + "\n";

            // Apply the error messages to the control.
            this._detail.ErrorMessage = message;
            this._detail.DisplayMessage = true;
            return false;
        }
        /// <summary>
        /// Saves the provider data to the data tier.
        /// </summary>
        /// <returns>True if save was successful otherwise false.</returns>
        private bool SaveProviderData() {
            try {
                // The && short-circuits, so the warning dialog appears only when a change was
                // detected. Answering No aborts before any service call.
                if (IsProviderSpecificDataChange() && this.ShowSaveWarning() == DialogResult.No)
                    return false;

                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                //Save Provider
                var doctorBroker = BrokerFactory.GetDoctorBroker();

                UpdateServiceResponse response = doctorBroker.UpdateDoctorDetail(_providerDS);

                if (!response.Success) {
                    //custom error if the email address needs to be unique.
                    if (response.BusinessViolation.Contains("The Provider could not be created")
                        || response.BusinessViolation.Contains("Error: User account could not be created at this time"))
                    {
                        _detail.ErrorMessage = response.BusinessViolation;
                        return false;
                    }

                     ExceptionHandler.HandleServiceResponseError(response, string.Empty, false);
                     return false;
                }
                else {
                    // A new provider's rows were created with DoctorID -1. The generated id is
                    // copied onto the provider row and onto every provider-number row before the
                    // numbers are saved.
                    if (!_editing) {
                        _doctorID = response.GeneratedID;
                        foreach (DataRowView row in _providerDV) {
                            row["DoctorID"] = _doctorID;
                        }
                        foreach (DataRowView row in _providerNumbersDV) {
                            row["DoctorID"] = _doctorID;
                        }
                    }
                }

                // Save Provider Numbers
                var providerNumberBroker = BrokerFactory.GetProviderNumberBroker();
                // The numbers are saved through the dataset that owns the provider-number table.
                // The method's result depends on this second call.
                UpdateServiceResponse providerNumResponse = providerNumberBroker.UpdateProviderNumbers(_providerNumbersDV.Table.DataSet);

                if (providerNumResponse.Success) {
                    return true;
                }
                else {
                    ExceptionHandler.HandleServiceResponseError(providerNumResponse, string.Empty, false);
                }
            }
            catch (Exception e) {
                ExceptionHandler.HandleException(e);
            }
            finally {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
            return false;
        }
        /// <summary>
        /// Determines if a section specific data has been changed, so the user is aware that the settings will affect
        /// the whole practice, not just the provider.
        /// </summary>
        /// <returns>True when any section specific data is changed, otherwise false.</returns>
        private bool IsProviderSpecificDataChange()
        {
            // Tables are compared row by row and column by column, matching rows by index against
            // the snapshot, with every value turned into a string. "Doctor" finds the "DOCTOR"
            // table because DataSet table lookup falls back to a case-insensitive match when there
            // is no exact match.
            DataTable orginalDoctorDV = _originalData.Tables["Doctor"];
            DataTable doctorDV = _providerDS.Tables["Doctor"];
            
            for (int rowIndex = 0; rowIndex < orginalDoctorDV.Rows.Count; rowIndex++)
            {
                foreach (DataColumn column in orginalDoctorDV.Columns)
                {
                    // Ignore doctor settings columns
                    if (! Array.Exists(_PracticeSettingDataColumns, c => c == column.ColumnName))
                    {
                        // Compare original doctor value to the current doctor value. If there is change we know it's a doctor change
                        string originalValue = orginalDoctorDV.Rows[rowIndex][column.ColumnName].ToString();
                        string currentValue = doctorDV.Rows[rowIndex][column.ColumnName].ToString();
                        if (originalValue != currentValue)
                        {
                            return true;
                        }
                    }
                }
            }
            DataTable orginalClaimsSettingsdDV = _originalData.Tables["ClaimsSettings"];
            DataTable claimsSettingsDV = _providerDS.Tables["ClaimsSettings"];

            // A different row count means an override was added since the snapshot, and that
            // counts as a change without comparing any values.
            if (orginalClaimsSettingsdDV.Rows.Count != claimsSettingsDV.Rows.Count)
            {
                return true;
            }

            foreach (DataRow dr in claimsSettingsDV.Rows)
            {
                // Deleted rows are checked before the value loop below for two reasons.
                // Row.Delete() leaves a row in the table until AcceptChanges, so deleting an
                // override does not change Rows.Count. Reading a deleted row's current values
                // throws DeletedRowInaccessibleException, so the loop could not compare it.
                if (dr.RowState == DataRowState.Deleted) return true;
            }
            
            for (int rowIndex = 0; rowIndex < orginalClaimsSettingsdDV.Rows.Count; rowIndex++)
            {
                foreach (DataColumn column in orginalClaimsSettingsdDV.Columns)
                {
                    // Ignore doctor settings columns
                    if (!Array.Exists(_PracticeSettingDataColumns, c => c == column.ColumnName))
                    {
                        // Compare original doctor value to the current doctor value. If there is change we know it's a doctor change
                        string originalValue = orginalClaimsSettingsdDV.Rows[rowIndex][column.ColumnName].ToString();
                        string currentValue = claimsSettingsDV.Rows[rowIndex][column.ColumnName].ToString();
                        if (originalValue != currentValue)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;


        }

        /// <summary>
        /// Show Warning to the user that the settings may impact one or more claims for this provider" 
        /// </summary>
        /// <returns>Dialog result about the yes/no result</returns>
        private DialogResult ShowSaveWarning()
        {
            return MessageBox.Show(
                this._detail,
                ProviderDetailTask.Provider_Settings_WARNING,
                "Confirmation",
                MessageBoxButtons.YesNo);
        }

        /// <summary>
        /// Event handler for the Cancel event.
        /// </summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="args">Event arguments.</param>
        private void Event_Cancel( object sender, EventArgs args ) {
            //reject changes to newly added add delete provider numbers, etc.
            _providerNumbersDV.Table.RejectChanges();

            // Set flag for cancel and close the task.
            _result = false;
            Close();
        }
        /// <summary>
        /// Event handler for the AddProviderNumber event.
        /// </summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event arguments.</param>
        private void Event_AddProviderNumber( object sender, EventArgs e ) {
            // Clone copies only the schema, so the new number is edited in a separate holding
            // table. If the dialog is cancelled, _providerNumbersDV is left untouched.
            DataView newDataView = new DataView(_providerNumbersDV.Table.Clone());
            DataHelper.SetNotNullableDefaults(newDataView.Table);

            // Get a new row from the holding view.
            DataRowView row = _newRow  =  newDataView.AddNew();

            // Set provider number defaults.
            row.BeginEdit();
            // For a provider that has not been saved yet, this is -1. SaveProviderData rewrites
            // DoctorID on every provider-number row once the generated id is known.
            row[ "DoctorID" ] =  _doctorID;
            row[ "ProviderNumberTypeID" ] = DBNull.Value;
            row[ "ProviderNumberTypeName" ] = "";
            row[ "ProviderNumber" ] = "";
            row[ "InsuranceCompanyPlanID" ] = DBNull.Value;
            row[ "InsuranceCompanyPlanName" ] = "";
            row[ "LocationID" ] = DBNull.Value;
            row[ "LocationName" ] = "All Locations";
            row[ "AttachConditionsTypeID" ] = ( int )ProviderNumberAttachConditions.IndividualOrNPI; 
            row[ "AttachConditionsTypeName" ]  = "";
            row[ "BillingNumberInsuranceScopeID" ] = ( int )ProviderNumberInsuranceScope.SecondaryInsurancePayments;
            row[ "InsuranceCompanyID" ] = DBNull.Value;
            row[ "InsuranceCompanyName" ] = "";
            row[ "GlobalPayToAddressFlag" ] = false;
            row.EndEdit();

            // The existing numbers are copied into the holding table after the new row, so the
            // dialog sees them next to it. ImportRow keeps each row's RowState.
            foreach (DataRow tempRow in _providerNumbersDV.Table.Rows)
            {
                newDataView.Table.ImportRow(tempRow);
            }

            // Show the provider number detail.
            TaskRequest request = new TaskRequest();
            request.TaskName = "Provider Number Detail";

            // Set the request to show as a modal dialog.
            request.RequestMode = RequestMode.Modal;
            request.ResultHandler = 
                new TaskResultHandler( Event_AddProviderNumber_Result );
            request.Parameters = new MultiInputDataBoundDetailParameters(
                newDataView, new DataView[]{ _providerDV }, _bindingContext, false );

            if( base.OnSwitchTo( request ) ) {
                Blocked = true;
                BlockReason = "Please close the Add Provider Number window before " +
                    "returning to Doctor editing.";
                BlockTask = request.RunningTask;
            }
        }
        /// <summary>
        /// Event handler for the AddProviderNumber_Result event.
        /// </summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="args">Event arguments.</param>
        private void Event_AddProviderNumber_Result( object sender, ResultEventArgs args ) {
            Blocked = false;

            // Provide for any error session.
            if( args.ResultObject == null || !args.ResultObject.Success ) return;

            // ImportRow copies the held row, with its Added state, into the live table. This
            // happens only on a successful result, so it is then sent by UpdateProviderNumbers.
            _providerNumbersDV.Table.ImportRow(_newRow.Row);
        }
        /// <summary>
        /// Event handler for the EditProviderNumber event.
        /// </summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event arguments.</param>
        private void Event_EditProviderNumber( object sender, EventArgs e ) {
            // Prevent editing this task when it is blocked.
            if( Blocked ) return;
            
            // Show the provider number detail.
            TaskRequest request = new TaskRequest();
            request.TaskName = "Provider Number Detail";

            // Set the request to show as a modal dialog.
            request.RequestMode = RequestMode.Modal;
            request.ResultHandler = 
                new TaskResultHandler( Event_EditProviderNumber_Result );
            // Unlike add, the live view and the shared binding context are passed instead of a
            // cloned table. The final true is the flag that add passes as false.
            request.Parameters = new MultiInputDataBoundDetailParameters(
                _providerNumbersDV, new DataView[]{ _providerDV }, _bindingContext, true );

            if( base.OnSwitchTo( request ) ) {
                Blocked = true;
                BlockReason = "Please close the Edit Provider Number window before " +
                    "returning to Doctor editing";
                BlockTask = request.RunningTask;
            }
        }
        /// <summary>
        /// Event handler for the EditProviderNumber_Result event.
        /// </summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="args">Event arguments.</param>
        private void Event_EditProviderNumber_Result( object sender, ResultEventArgs args ) {
            Blocked = false;
        }
        /// <summary>
        /// Event handler for the RemoveProviderNumber event.
        /// </summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event arguments.</param>
        private void Event_RemoveProviderNumber( object sender, EventArgs e ) {
            // Nothing is removed when no provider number is selected.
            DataRowView row = _bindingContext[ _providerNumbersDV ].Current as DataRowView;
            if (row != null)
            {
                // Delete marks an existing row as Deleted so UpdateProviderNumbers can send the
                // removal, and it removes an Added row outright. Event_Cancel's RejectChanges
                // restores it.
                row.Delete();
            }
        }

        /// <summary>
        /// Event hander for the SelectTabPage event.
        /// </summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event arguments.</param>
        private void Event_SelectTabPage( object sender, EventArgs e ) {
            //display contexts sensitive help id's
            string selectedTabPageTitle = _detail.GetTabPageTitle();

            // Tab titles must match exactly. An unlisted title keeps the current help topic. The
            // Log tab uses the provider topics whatever the provider type.
            switch (selectedTabPageTitle)
            {
                case "General":
                    if (_editing)
                    {
                        if (_providerType == DoctorFilterType.InternalProvider)
                        {
                            HelpTopicId = _EditProviderHelpTopicID; 
                        }
                        if (_providerType == DoctorFilterType.ReferringProvider)
                        {
                            HelpTopicId = _EditReferringPhysicianHelpTopicID; 
                        }
                    }
                    else
                    {
                        if (_providerType == DoctorFilterType.InternalProvider)
                        {
                            HelpTopicId = _GeneralProviderHelpTopicID;  
                        }
                        if (_providerType == DoctorFilterType.ReferringProvider)
                        {
                            HelpTopicId = _GeneralReferringPhysicianHelpTopicID; 
                        }
                    }
                    break;
                case "Provider Numbers":
                    if (_editing)
                    {
                        if (_providerType == DoctorFilterType.InternalProvider)
                        {
                            HelpTopicId = _EditProviderHelpTopicID;
                        }
                        if (_providerType == DoctorFilterType.ReferringProvider)
                        {
                            HelpTopicId = _EditReferringPhysicianHelpTopicID; 
                        }
                    }
                    else
                    {
                        if (_providerType == DoctorFilterType.InternalProvider)
                        {
                            HelpTopicId = _NewProviderHelpTopicID;
                        }
                        if (_providerType == DoctorFilterType.ReferringProvider)
                        {
                            HelpTopicId = _NewReferringPhysicianHelpTopicID;
                        }
                    }
                    break;
                case "Log":
                    if (_editing)
                    {
                        HelpTopicId = _EditProviderHelpTopicID;
                    }
                    else
                    {
                        HelpTopicId = _NewProviderHelpTopicID;
                    }
                    break;
                case "Documents":
                    HelpTopicId = _DocumentsHelpTopicID;
                    break;
            }
        }

        private void Detail_AssignTaxonomy(string taxonomyCode, string taxonomyDescription)
        {
            //gets the dataview currently being viewed.
            DataRow row = _providerDV.Table.Rows[0];

            //update the dataview with the new specialty
            row[ "TaxonomyDescription" ] = taxonomyDescription ;
            // An empty code clears the taxonomy. For non-referring providers this triggers the
            // required-specialty error on save.
            if (String.Empty != taxonomyCode)
            {
                row["TaxonomyCode"] = taxonomyCode;
            }
            else
            {
                row["TaxonomyCode"] = null;
            }
            // EndEdit commits the change to row 0.
            row.EndEdit();
        }

        /// <summary>
        /// Generates the selector task for selecting a provider taxonomy.
        /// </summary>
        /// <param name="Sender">The sender that triggered the event.</param>
        /// <param name="args">The event arguments.</param>
        private void Detail_SelectTaxonomy( object Sender, EventArgs args )
        {

            TaskRequest selectTaxonomyRequest = new TaskRequest( "Provider Taxonomy Selector" );
            selectTaxonomyRequest.ResultHandler += 
                new TaskResultHandler( Detail_SelectTaxonomyResult );
            selectTaxonomyRequest.RequestMode = RequestMode.Forward;

            OnSwitchTo( selectTaxonomyRequest );
        }
        /// <summary>
        /// Applies the selected provider taxonomy.
        /// </summary>
        /// <param name="Sender">The sender that triggered the event.</param>
        /// <param name="args">The event arguments.</param>
        private void Detail_SelectTaxonomyResult( Object Sender, ResultEventArgs args )
        {
            DataRowViewResultObject result = args.ResultObject as DataRowViewResultObject;
            if( result != null && result.Success )
            {
                // Focus is deferred to OnTaskActivated, because the selector task holds the screen
                // when this result arrives.
                _setFocusTo = ProviderDetailControl.FocusedControl.DegreeBox;
                Detail_AssignTaxonomy(result.DataRowView["TaxonomyCode"].ToString(),result.DataRowView["SpecialtyName"].ToString());
            }
        }

        /// <summary>
        /// Handle remove dataview for taxonomy
        /// </summary>
        /// <param name="sender">The sender that triggered the event.</param>
        /// <param name="e">The event arguments.</param>
        private void Detail_SpecialtyCleared( object sender, EventArgs e ) {
            Detail_AssignTaxonomy(string.Empty, string.Empty);
        }

        /// <summary>
        /// Handle add an override for a practice claim setting
        /// </summary>
        /// <param name="sender">The sender that triggered the event.</param>
        /// <param name="e">The event arguments.</param>
        private void ClaimSetting_AddOverride(object sender, EventArgs e)
        {
            Hashtable hashtable = new Hashtable();
            // The whole dataset is handed over. The result handler does nothing, so any override
            // must be added to _providerDS itself to be saved with UpdateDoctorDetail.
            hashtable.Add("Data", _providerDS);
            hashtable.Add("DoctorID", _doctorID);
            TaskRequest request = new TaskRequest("Claim Settings");
            // The edit path passes the selected override id and true here.
            request.Parameters = new ComplexDetailParameters(0, false, hashtable);
            request.RequestMode = RequestMode.Forward;
            request.ResultHandler += new TaskResultHandler(ClaimSetting_AddOverrideResult);
            OnSwitchTo(request);
        }

        /// <summary>
        /// Callback for add an override for a practice claim setting
        /// </summary>
        /// <param name="sender">The sender that triggered the event.</param>
        /// <param name="args">The event arguments.</param>
        private void ClaimSetting_AddOverrideResult(object sender, ResultEventArgs args)
        {
        }

        /// <summary>
        /// Handle editing an override for a practice claim setting
        /// </summary>
        /// <param name="sender">The sender that triggered the event.</param>
        /// <param name="e">The event arguments.</param>
        private void ClaimSetting_EditOverride(object sender, EventArgs e)
        {
            // No execution with no record
            if (_detail.SelectedClaimSettingOverride == 0)
            {
                return;
            }

            Hashtable hashtable = new Hashtable();
            hashtable.Add("Data", _providerDS);
            hashtable.Add("DoctorID", _doctorID);
            TaskRequest request = new TaskRequest("Claim Settings");
            request.Parameters = new ComplexDetailParameters(_detail.SelectedClaimSettingOverride, true, hashtable);
            request.RequestMode = RequestMode.Forward;
            request.ResultHandler += new TaskResultHandler(ClaimSetting_EditOverrideResult);

            if (OnSwitchTo(request))
            {
                Blocked = true;
                BlockReason = "Please close Claim Setting Override screen.";
                BlockTask = request.RunningTask;
            }
        }
        /// <summary>
        /// Callback for editing an override for a practice claim setting
        /// </summary>
        /// <param name="sender">The sender that triggered the event.</param>
        /// <param name="args">The event arguments.</param>
        private void ClaimSetting_EditOverrideResult(object sender, ResultEventArgs args)
        {
        }


        /// <summary>
        /// Delete an override for a practice claim setting
        /// </summary>
        /// <param name="sender">The sender that triggered the event.</param>
        /// <param name="e">The event arguments.</param>
        private void ClaimSettings_DeleteOverride(object sender, EventArgs e)
        {
            // No execution with no record
            if (_detail.SelectedClaimSettingOverride == 0)
            {
                return;
            }

            // Delete?
            DataView dv = new DataView(_providerDS.Tables["ClaimsSettings"],
                                       String.Format("ClaimSettingsID={0}", _detail.SelectedClaimSettingOverride),
                                       "", DataViewRowState.CurrentRows);

            if (dv.Count > 0)
            {
                // The row is only marked Deleted. IsProviderSpecificDataChange detects it and
                // shows the claim-settings warning on save.
                dv[0].Delete();
            }
        }

        /// <summary>
        /// Returns the data from a resource file as a DataSet.
        /// </summary>
        /// <param name="key">The key to the embedded resource to get text from.</param>
        /// <returns>The xml data from the specified resource.</returns>
        private DataSet GetColumnData( string key ) {
            DataSet dataSet = new DataSet();
            // The resource must be a string. The XML read here defines the grid columns.
            string xmlData = ( string )LoadNamedResource( key, "ColumnDefinitions" );
            dataSet.ReadXml( new StringReader( xmlData ) );

            return dataSet;
        }
        /// <summary>
        /// Validated the data being saved for the Provider.  
        /// </summary>
        /// <param name="errorMessages">ArrayList containing validation messages</param>
        /// <returns>true - no validation issues otherwise false - contains validation issues.</returns>
        private bool ValidateData(out ArrayList errorMessages) {
            // Every check adds to the list instead of returning early, so all messages are shown
            // together.
            ArrayList errorList = new ArrayList();
            try {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                // Need to verify the specialty, because it can not be validated by fluent

                string taxonomyCode = _providerDV[_bindingContext[_providerDV].Position]["TaxonomyCode"] != DBNull.Value ? _providerDV[_bindingContext[_providerDV].Position]["TaxonomyCode"].ToString() : string.Empty;

                if (_providerType != DoctorFilterType.ReferringProvider)
                    if (string.IsNullOrEmpty(taxonomyCode)) errorList.Add("Specialty of a Provider is a required field.");

                //Verify the first and last names
                if( Convert.ToString( _providerDV[ _bindingContext[_providerDV].Position ][ "FirstName" ] ).Trim() == "" ) {
                    // First Name is required
                    errorList.Add( _ValidationFirstNameRequired );
                }

                if( Convert.ToString( _providerDV[ _bindingContext[_providerDV].Position ][ "LastName" ] ).Trim() == "" ) {
                    // Last Name is required
                    errorList.Add( _ValidationLastNameRequired );
                }

                // First and last name are joined with no separator only for the special-character
                // test.
                string name = _providerDV[_bindingContext[_providerDV].Position]["FirstName"].ToString() +  _providerDV[_bindingContext[_providerDV].Position]["LastName"].ToString();

                if (SpecialCharactersHelper.HasInvalidCharacters(name)) {
                    errorList.Add(SpecialCharactersHelper.ToErrorMessage("Physician's Name", false));
                }

                // If the user has entered a NPI, it needs to be valid
                if( ( _providerDV[ _bindingContext[ _providerDV ].Position ][ "NPI" ] != DBNull.Value ) &&
                     ( Convert.ToString( _providerDV[ _bindingContext[ _providerDV ].Position ][ "NPI" ] ) != string.Empty ) )
                {
                    String provNPI = Convert.ToString( _providerDV[ _bindingContext[ _providerDV ].Position ][ "NPI" ] );

                    // The length is checked first, and the check digit is tested only on a
                    // 10-character NPI.
                    if (provNPI.Length != 10)
                        errorList.Add(_ValidationError_NPIIncorrectLength);
                    else 
                        if (!NPI.IsValid(provNPI))
                            errorList.Add(_ValidationError_NPIInvalid);

                    //ensure individual and group NPI (from practice details) is not the same
                    var practiceBroker = BrokerFactory.GetPracticeBroker();
                    QueryServiceResponse response = practiceBroker.GetPracticeDetail(_practiceID);
                    DataRow practiceRow = response.Data.Tables["PRACTICE"].Rows[0];
                    string practiceNPI = System.Convert.IsDBNull(practiceRow["NPI"]) ? string.Empty : System.Convert.ToString(practiceRow["NPI"]);
                    // A matching group and individual NPI is rejected only in the control's
                    // both-NPI mode and only when the practice has an NPI.
                    if (!String.IsNullOrEmpty(practiceNPI) && String.Equals(provNPI, practiceNPI) && _detail.NPIBothMode)
                    {
                        errorList.Add("Group NPI and Individual NPI cannot be the same");
                    }
                }

                if (_providerType != DoctorFilterType.ReferringProvider)
                {
                    if (!HasUserAssociated())
                    {
                        // For a pending new user (UserID -1), HasUserAssociated is false, but "-1"
                        // is not empty, so no error is added. Only a DBNull or empty UserID raises
                        // the user-account message.
                        if (string.IsNullOrEmpty(_providerDV[_bindingContext[_providerDV].Position]["UserID"].ToString()) || _providerDV[_bindingContext[_providerDV].Position]["UserID"].ToString() == "")
                            errorList.Add(_ValidationUserAccount);
                    }
                }
                // Any one of home, work or cell phone is enough. DBNull.ToString() is empty, so
                // null columns count as missing.
                if(
                    _providerDV[ _bindingContext[_providerDV].Position ][ "HomePhone" ].ToString().Length == 0 && 
                    _providerDV[_bindingContext[_providerDV].Position]["WorkPhone"].ToString().Length == 0 &&
                    _providerDV[_bindingContext[_providerDV].Position]["MobilePhone"].ToString().Length == 0
                    )
                {
                    errorList.Add( _ValidationError_PhoneRequired );
                }                
                // *****Validation For Special Characters**
                if (SpecialCharactersHelper.HasInvalidCharacters(_providerDV[_bindingContext[_providerDV].Position]["NPI"].ToString()))
                {
                    errorList.Add(SpecialCharactersHelper.ToErrorMessage("Individual NPI", false));
                }

                string ssn = ( _providerDV[ _bindingContext[ _providerDV ].Position ][ "SSN" ] != DBNull.Value ) ? 
                    _providerDV[_bindingContext[_providerDV].Position]["SSN"].ToString() : "";
                // The length counts raw characters, so "123456789" passes and "123-45-6789" (11
                // characters) fails. An empty SSN is allowed.
                if (!String.IsNullOrEmpty(ssn) && ssn.Length!=9)
                {
                    errorList.Add(_ValidationError_SSNIncorrectLength);
                }
                
                // Mid-level verification runs only for users who lack the VerifyMidLevelProvider
                // permission, and only for an existing row (Modified) with provider type 2.
                if (!SystemSettingsController.HasPermission(SecurityPermission.Superbill_VerifyMidLevelProvider))
                {  
                    DataRow row = _providerDV.Table.Rows[0];
                    if (row.RowState == DataRowState.Modified && row[ "ProviderTypeID" ] != DBNull.Value && System.Convert.ToInt32(row[ "ProviderTypeID" ]) == 2)
                    {
                        DataColumn npiColumn = _providerDV.Table.Columns["NPI"];
                        string npiOrig = Convert.ToString(row[npiColumn, DataRowVersion.Current]).Trim().ToLower();
                        DataColumn lastNameColumn = _providerDV.Table.Columns["LastName"];
                        string lastnameOrig = Convert.ToString(row[lastNameColumn, DataRowVersion.Current]).Trim().ToLower();
    
                        if (row[npiColumn, DataRowVersion.Current] != row[npiColumn, DataRowVersion.Original] || row[lastNameColumn, DataRowVersion.Current] != row[lastNameColumn, DataRowVersion.Original])
                        {
                            var broker = BrokerFactory.GetAccountManagementBroker();
                            NpiLookupResponse response = broker.VerifyMidlevelDiscount(npiOrig).Response;
                            // Verification fails if the registry does not report a mid-level
                            // provider, if the NPI does not match, or if the last name differs
                            // after lower-casing.
                            if (response.IsMidlevelProvider == false || response.NPIMatch == false || response.ProviderLastName.ToLower() != lastnameOrig)
                            {
                                errorList.Add(_UpdateProvider_MidLevelVerification_Failure);
                            }
                        }
                    }
                }

                //Verify performance report settings
                string selectedPerformanceFrequency = Convert.ToString(_providerDV[_bindingContext[_providerDV].Position]["ProviderPerformanceFrequency"]);
                int delayDays = 0;
                // An unparsable or empty delay becomes 0, which is inside every range.
                int.TryParse(Convert.ToString(_providerDV[_bindingContext[_providerDV].Position]["ProviderPerformanceDelay"]), out delayDays);
                
                // The allowed delays are D 0–7, W 0–14 and M 0–30 days, and other codes are not
                // checked. For example, W with 20 gives "When choosing a frequency of Weekly you
                // have to have a delay between 0-14 days."
                switch (selectedPerformanceFrequency)
                {
                    case "D":
                        if ((delayDays > 7) || (delayDays < 0))
                        {
                            errorList.Add(string.Format(_ValidationError_DailyDelayFormat, "Daily", "0-7"));
                        }
                        break;                    
                    case "W":
                        if ((delayDays > 14) || (delayDays < 0))
                        {
                            errorList.Add(string.Format(_ValidationError_DailyDelayFormat, "Weekly", "0-14"));
                        }
                        break;
                    case "M":
                        if ((delayDays > 30) || (delayDays < 0))
                        {
                            errorList.Add(string.Format(_ValidationError_DailyDelayFormat, "Monthly", "0-30"));
                        }
                        break;
                }

                if( Convert.ToString(
                    _providerDV[_bindingContext[_providerDV].Position]["EmailAddress"])
                    .Length > 0) {
                        string email = Convert.ToString(
                        _providerDV[_bindingContext[_providerDV].Position]["EmailAddress"]);

                    // An e-mail is checked only when one was entered, and it is trimmed first.
                    var emailAddress = new EmailAddress(email.Trim());
                    if( email.Length == 0 || !emailAddress.IsValid) {
                        errorList.Add(_ValidationEmailRequired);
                    }
                }

                if( !_detail.IsGroupNPIValid ) {
                    errorList.Add( "You must enter a valid Group NPI in order to override the Group NPI " +
                        "used for this provider." );
                }

                if( !_detail.IsEINOverrideValid ) {
                    errorList.Add( "You must enter a valid EIN in order to override the EIN used for this provider." );
                }

                // Provider is not international: no country, the country list's "USA", or its long name
                if( _detail.View.Table.Rows.Count > 0 && AddressHelper.IsDomestic( _detail.View[ 0 ][ "country" ].ToString() ) ) {
                    bool isProvider4DigitExtValid = _detail.ValidateZip4( "PROVIDER" );
                    bool isPaytTo4DigitExtValid = _detail.ValidateZip4( "PAYTO" );

                    // When both addresses fail, one combined plural message replaces the two
                    // single ones.
                    if( !isProvider4DigitExtValid && isPaytTo4DigitExtValid ) {
                        errorList.Add( AddressHelper.ToFourDigitExtensionError( "provider", false ) );
                    }
                    else if( !isProvider4DigitExtValid && !isPaytTo4DigitExtValid ) {
                        errorList.Add( AddressHelper.ToFourDigitExtensionError( "provider and pay-to", true ) );
                    }
                    else if( isProvider4DigitExtValid && !isPaytTo4DigitExtValid ) {
                        errorList.Add( AddressHelper.ToFourDigitExtensionError( "pay-to", false ) );
                    }
                }

                // Date of Birth cannot be greater than current date
                if (_detail.DOB > DateTime.Today)
                {
                    errorList.Add(_Validation_DOBInvalid);
                }

                // Address cannot be P.O box
                if (_detail.Address.ToString().Trim() != string.Empty && IsDropBoxOrPOAddress(_detail.Address))
                {
                    errorList.Add(_Validation_AddressLine);
                }

                // Pager and fax are length-checked too, even though they do not satisfy the phone
                // requirement.
                if (!PhoneIs7Or10digit(new string[] { _detail.Phone_Home, _detail.Phone_Work, _detail.Phone_Mobile, _detail.Phone_Pager, _detail.Phone_Fax }))
                {
                    errorList.Add(_Validation_PhoneNumber);
                }

            } catch (Exception exception) {
                ExceptionHandler.HandleException(exception);
            }
            finally {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                // The out parameter is assigned in finally, so it is set even when a check throws.
                errorMessages = errorList;
            }
            return (errorList.Count == 0 ? true : false);
        }
        /// <summary>
        ///  Check wether User associated or not
        /// </summary>
        /// <returns></returns>
        private bool HasUserAssociated()
        {
            bool associated = false;
            // A UserID of -1, meaning a pending new user, is not positive, so it counts as not
            // associated here.
            if ( !Convert.IsDBNull(_providerDV[_bindingContext[_providerDV].Position]["UserID"])
                && Convert.ToInt32( _providerDV[_bindingContext[_providerDV].Position]["UserID"]) > 0)
                associated = true;

            return associated;
        }
        /// <summary>
        /// Ignores all the special charcters and ACSII code and return true if phone number is of 7 or 10 digits
        /// alphabets are allowed in phone number and are ignored and used for count of total digits
        /// </summary>
        /// <param name="phone"></param>
        /// <returns></returns>
        private bool PhoneIs7Or10digit(string[] phone)
        {
            bool returnFlag = true;
            foreach (string value in phone)
            {
                // Every non-digit is removed, so letters are dropped rather than counted. "(555)
                // 123-4567" gives 10 digits and passes, while "555-12" gives 5 and fails. An empty
                // value passes.
                string phoneNumber = System.Text.RegularExpressions.Regex.Replace(value, @"[\D]", "");
                if ((phoneNumber.Trim() != string.Empty) && (phoneNumber.Length != 7 && phoneNumber.Length != 10))
                {
                    returnFlag = false;
                    break;
                }
            }
            return returnFlag;
        }
        /// <summary>
        /// Checks where the Address is dropbox or PO BOX
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        private bool IsDropBoxOrPOAddress(AutoAddressControl address)
        {
            bool status = false;
            // Spaces and dots are removed and the text is upper-cased, so "P. O. Box 12" becomes
            // "POBOX12" and matches. Both lines are searched.
            string addressLine1 = address.AddressStreetLine1.Replace(" ", "").Replace(".", "").ToUpper();
            string addressLine2 = address.AddressStreetLine2.Replace(" ", "").Replace(".", "").ToUpper();

            if ((addressLine1.Contains("POBOX") || addressLine2.Contains("POBOX")) || (addressLine1.Contains("DROPBOX") || addressLine2.Contains("DROPBOX")))
            {
                status = true;
            }

            return status;
        }

        public override void OnTaskActivated()
        {
            //set focust to control
            if (!(ProviderDetailControl.FocusedControl.None == _setFocusTo))
            {
                _detail.SetFocusToControl(_setFocusTo);
                _setFocusTo = ProviderDetailControl.FocusedControl.None;
            }
            base.OnTaskActivated();
        }

        private void Event_ProviderManagement( object sender, EventArgs e ) {
            //activate provider depending on the status of the provider. 
            this._detail.SaveProviderDetail();
            if(!this.ValidateData()) { return; }
            // Check for new user association
            if(!this.ConfirmUserLink()) { return; }
            TaskRequest request;

            // Only an active provider that is being edited can be deactivated. A new provider
            // always goes to activation.
            if (_detail.IsActiveDoctor && this._editing) {
                request = new TaskRequest("Deactivate Detail");

                GeneralParameters generalParams = new GeneralParameters();
                generalParams.Add("TopicType", "Provider");
                generalParams.Add("IdToDeactivate", _doctorID);

                string providerName = "";
                providerName = System.Convert.ToString(
                        _providerDV[_bindingContext[_providerDV].Position]["DisplayDoctorName"]
                    ).Trim();
                generalParams.Add("DeactivateLabel", providerName);
                request.Parameters = generalParams;


                request.RequestMode = RequestMode.Modal;
                request.ResultHandler += new TaskResultHandler(Detail_DeactivateProviderResult);
                // BlockReason is set before switching, but Blocked is set only when the switch
                // succeeds.
                BlockReason = "Please close the Deactivate Provider window first";
            }
            else {
                request = new TaskRequest("Activate Detail");
                GeneralParameters generalParams = new GeneralParameters();
                generalParams.Add("TopicType", "Provider");
                generalParams.Add("IdToActivate", _doctorID);

                string providerName = "";
                providerName = System.Convert.ToString(
                        _providerDV[_bindingContext[_providerDV].Position]["DisplayDoctorName"]
                    ).Trim();
                generalParams.Add("ActivateLabel", providerName);

                // Only new providers pass NPI and last name, which comes back in the result. When
                // editing, provNPI stays empty in the result handler.
                if (!_editing) {
                    // Stores the NPI
                    string provNPI = "";
                    if (DBNull.Value != _providerDV[_bindingContext[_providerDV].Position]["NPI"])
                    {
                        provNPI = System.Convert.ToString(_providerDV[_bindingContext[_providerDV].Position]["NPI"]);
                    }
                    generalParams.Add("ActivateProviderNPI", provNPI);

                    // LastName
                    string lastName = System.Convert.ToString(
                        _providerDV[_bindingContext[_providerDV].Position]["LastName"]
                    ).Trim();
                    generalParams.Add("ActivateProviderLastName", lastName);
                }
                request.Parameters = generalParams;

                request.RequestMode = RequestMode.Modal;
                request.ResultHandler += new TaskResultHandler(Detail_ActivateProviderResult);
                BlockReason = "Please close the Activate Provider window first";
            }
            if (OnSwitchTo(request)) {
                Blocked = true;
                BlockTask = request.RunningTask;
            }            
        }
        /// <summary>
        /// Method that verifies if a user is linked to a provider.  If it was a brand new account, say so,
        /// If there was already an existing user account select, say so .
        /// </summary>
        /// <returns>A boolean indicating results for the search.</returns>
        private bool ConfirmUserLink()
        {
            //This method performs a check to ascertain if a a link between a user and a provider is being made
            //3 steps to this process

            //Step 1.  This checks to see if a user account needs to be created from scratch.  If so, populate strAccountMessage.
            bool retStatus = true;
            // A UserID of -1 marks a user account that will be created from the entered e-mail,
            // rather than an existing user. It adds the extra paragraph to the confirmation.
            bool hasNewUserBeenEntered = null != this._providerDS &&
                !Convert.IsDBNull(this._providerDS.Tables[0].Rows[0]["UserID"]) &&
                Convert.ToInt32(this._providerDS.Tables[0].Rows[0]["UserID"]) == -1;

            // This selects the original version of modified rows whose UserID was positive before
            // editing. In other words, it finds a row that already had a user linked and has since
            // been changed in any column. The filter string '0' is converted to the column type
            // for the comparison.
            bool hasExistingUserBeenDeleted = null != this._providerDS &&
                this._providerDS.Tables.Count > 0 &&
                this._providerDS.Tables[0].Select("UserID > '0'", null, DataViewRowState.ModifiedOriginal).Length > 0;

            //Every validation needs to be updated only if this isn't an edit or if there is some unsaved user data.
            if (!this._editing || !hasExistingUserBeenDeleted)
            {
                //create the message
                string message = string.Empty;

                //Concantenate a message for new user provided.
                if (hasNewUserBeenEntered)
                {
                    message += "A new user account will be automatically created using the name and email address entered. " +
                        "This new user account will not have any permissions by default. To add permissions, go to User Accounts. " +
                        "\r\n\r\n";
                }

                message += "Please confirm the selected user account for this provider. It cannot be changed once you save. " +
                           "Press Yes to save and continue or No to edit.";

                //Prompt the user with the message created
                DialogResult result = MessageBox.Show(
                        message,
                        Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"],
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button2
                    );

                //If the user did not confirm, stop here.
                if (result != DialogResult.Yes) { retStatus = false; }
            }
            return retStatus; 
        }

        /// <summary>
        /// Provides a result handler for the DetailDoctor DetailDeactiveProvider result.
        /// </summary>
        /// <param name="Sender">The object sending the result.</param>
        /// <param name="args">The event argumnets including the dataview
        /// as well as the success value.</param>
        private void Detail_DeactivateProviderResult( Object Sender, ResultEventArgs args )
        {
            // On success the result is marked and the task closes.
            if( !args.ResultObject.Success ) return;
            this._result = true;

            // Close the task.
            base.Close();
        }

        /// <summary>
        /// Provides a result handler for the DetailDoctor DetailActiveProvider result.
        /// </summary>
        /// <param name="Sender">The object sending the result.</param>
        /// <param name="args">The ActivateProviderResultArgs includng the
        /// dataview as well as the success code</param>
        private void Detail_ActivateProviderResult( Object Sender, ResultEventArgs args ) {
            if (!args.ResultObject.Success) { return; }
            UpdateServiceResponse response;
            var broker = BrokerFactory.GetAccountManagementBroker();
            string provNPI = "";
            if (!this._editing){

                //Save any changes as they may show a change in the card count
                //also save any changes as the user may have selected
                if (((HashtableResultObject)args.ResultObject).Hashtable.ContainsKey("ActivateProviderNPI"))
                {
                    provNPI = ((HashtableResultObject)args.ResultObject).Hashtable["ActivateProviderNPI"].ToString();
                    // The NPI returned by the activation dialog is written into row 0 before Save,
                    // so it is stored with the record.
                    this._providerDV[0]["NPI"] = provNPI;
                }

                // Save must come before ActivateDoctor, because a new provider only gets its
                // _doctorID from the save.
                if(!this.Save()) { return; }   

                response = broker.ActivateDoctor(this._practiceID, this._doctorID);
            }
            else {
                //Save any changes as some information may be out of date
                if(!this.Save()) { return; }   

                response = broker.ReactivateDoctor(this._practiceID, this._doctorID);
            }

            if(response.Success) { 
                // The mid-level update and discount messages run only when the dialog returned an
                // NPI, which happens only for new providers.
                if (provNPI != "")
                {
                    //if an NPI is entered then do a midlevel update.  The steps will verify this and make the updates as necessary
                    response = broker.UpdateMidlevelDoctor(this._doctorID);

                    if (!response.Success)
                    {
                        Norvavo.Superbill.Windows.Tasks.Controllers.MessageBoxHelper.ShowError(ProviderDetailTask._ActivateProvider_MidLevel_Failure);
                        _result = false;
                        base.Close();
                        return;
                    }

                    GenericResponse<int> countResponse = broker.GetActiveDoctorsForPractice(_practiceID);

                    if (countResponse.Success)
                    {
                        // A count of 1 active provider gives the message that the discount applies
                        // once another provider is added. Any other count, or a failed count,
                        // gives the qualifying message.
                        if (countResponse.Response == 1)
                        {
                            Norvavo.Superbill.Windows.Tasks.Controllers.MessageBoxHelper.Show("Success!  According to the information contained in the official NPI registry, this provider is a non-physician provider and will qualify for the discount once you have added at least one additional provider to your account.");
                        }
                        else
                        {
                            Norvavo.Superbill.Windows.Tasks.Controllers.MessageBoxHelper.Show(Norvavo.Windows.UI.Controllers.AppearanceManager.RebrandString("Success!  According to the information contained in the official NPI registry, this provider is a non-physician provider and does qualify for the discount as long as you continue to have two or more active providers in your Velvato account."));
                        }
                    }
                    else
                    {
                        Norvavo.Superbill.Windows.Tasks.Controllers.MessageBoxHelper.Show(Norvavo.Windows.UI.Controllers.AppearanceManager.RebrandString("Success!  According to the information contained in the official NPI registry, this provider is a non-physician provider and does qualify for the discount as long as you have two or more active providers in your Velvato account."));
                    }
                }
                //set result for save (true) and close the task
                this._result = true;
            }
            else { 
                // Activation failure keeps the task open. The provider was already saved by this
                // point.
                Norvavo.Superbill.Windows.Tasks.Controllers.MessageBoxHelper.ShowError(ProviderDetailTask._ActivateProvider_Failure);
                return; 
            }

            // Close the task.
            base.Close();
        }
        #endregion

        /// <summary>
        /// VC dtor.
        /// </summary>
        ~ProviderDetailTask()
        {
            // The finalizer passes false, so _detail is never disposed from the finalizer thread.
            Dispose( false );
        }

        /// <summary>
        /// Implementation of the dispose methods from IDisposable.
        /// </summary>
        public void Dispose() 
        {
            Dispose( true );
            GC.SuppressFinalize(this);
        }
  
        /// <summary>
        /// Dispose behavior for the object.
        /// </summary>
        /// <param name="disposing">True is called from public Dispose method, false otherwise.</param>
        protected virtual void Dispose(bool disposing) 
        {
            // Execute dispose only once.
            if (_isDisposed)
            {
                // OnUnload calls Dispose, so later calls return here without doing anything.
                return;
            }
            // Free other state (managed objects and dispose the
            // bound control.
            if (disposing && this._detail != null)
            {
                this._detail.Dispose();
            }
            // Mark the method as disposed
            _isDisposed = true;
        }

    }
}
#endregion
