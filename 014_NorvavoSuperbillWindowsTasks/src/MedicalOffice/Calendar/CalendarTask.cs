/*
 * Runs the calendar screen on top of the shared calendar base class: it creates the calendar
 * control, subscribes to its events and turns user actions into appointment broker calls or
 * switches to other tasks. Appointment data comes from GetAppointmentsByDate and reaches the
 * control through the base's AddAppointments. DisplayAppointmentOnCalendar then filters it by
 * resource, service location and cancelled status. Timeblocks are kept per resource in a
 * dictionary that the control also holds; InitializeData fills it and each reload clears it first.
 * Moves, copies and recurring-occurrence creation retry with forced flags when the user accepts a
 * business-rule question, and successful writes call OnCalendarModified. Encounter-form printing
 * builds parameter tables, checks that providers have default forms, and then either opens the
 * printing wizard or creates and prints a batch directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice;

using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments;

using Norvavo.Superbill.BrokerServer.Definition;

using Norvavo.Windows.UI.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar
{
    // -NOTE: See CalendarTaskBase for more details.
    [SoftwareFeatureRestriction(SoftwareFeature.Undefined)]
    [TaskName("Calendar")]
    [HelpTopicId("317")]
    class CalendarTask : CalendarTaskBase
    {
        /// <summary>
        /// Stored in the base's _appointmentDetailsTask by the constructor, so the base opens this
        /// task for appointment details.
        /// </summary>
        const string _DetailTask = "Appointment Details";

        /// <summary>
        /// Serves two purposes: CreateAppointment reads detail data from a table with this name,
        /// and the single-row input tables sent to the broker are created with it.
        /// </summary>
        const string _AppointmentTable = "Appointment";
        const string _AppointmentDetailReasonTable = "AppointmentDetailReason";

        /// <summary>
        /// LoadResources reads service locations from this dataset table and inserts an extra "All"
        /// row at its top.
        /// </summary>
        const string _AppointmentServiceLocations = "SERVICELOCATIONS";

        /// <summary>
        /// LoadResources binds confirmation statuses from this table and sorts them by the column
        /// named below.
        /// </summary>
        const string _AppointmentConfirmationStatusTable = "AppointmentConfirmationStatus";
        const string _AppointmentConfirmationStatusSort = "Name";

        /// <summary>
        /// DisplayAppointmentOnCalendar hides every appointment whose confirmation status code
        /// equals this value, whatever resource or location is selected.
        /// </summary>
        const string _CancelledAppointmentStatus = "X";

        const string _CalendarOptionsTable = "Practice";

        /// <summary>
        /// For a resource of this type, DisplayAppointmentOnCalendar looks the resource ID up in
        /// the appointment's Providers. For any other type it looks in PracticeResources.
        /// </summary>
        const int _ResourceTypeProviderID = 1;

        /// <summary>
        /// GetEncounterTemplate shows this message when the loaded template view has no rows.
        /// </summary>
        const string _EncounterFormRequiresEncounterTemplates = "You need to have at least one Encounter Form to print an Encounter Form";
        const string _EncounterTemplateTable = "EncounterTemplates";
        const string _EncounterTemplateValue = "EncounterTemplateID";
        const string _EncounterTemplateDisplay = "Name";

        const string _AppointmentBrowserTask = "Appointment Browser";
        const string _AppointmentShowPatientTask = "Patient Detail";
        const string _AppointmentsDetailReport = "Appointments Detail";
        const string _AppointmentsDetailTask = "Report V2 Viewer";

        const string _AddEditReasonsTask = "Appointment Reason Browser";
        const string _AddEditResourcesTask = "Scheduling Resources Browser";
        const string _AppointmentOptionsTask = "Appointment Options";

        /// <summary>
        /// ValidateProviderEncounterForms puts the quoted provider name between this prefix and the
        /// suffix below to build one Yes/No/Cancel question per provider.
        /// </summary>
        const string _ProviderWithNoEncounterWarning1 = "You are trying to print encounter forms for one or more appointments associated with provider ";
        const string _ProviderWithNoEncounterWarning2 =
            " for which you have not configured a default encounter form. Would you like to set up a default encounter form for this provider now?";

        /// <summary>
        /// SetDefaultAppointmentOptions uses these three defaults only when the options view it
        /// receives has no rows.
        /// </summary>
        const bool _DefaultUseReasonColor = false;
        const bool _DefaultUseTimeblockColor = true;
        const bool _DefaultShowTimeblockLegend = true;        

        /// <summary>
        /// Refers to the same instance that the base holds in _control and _calendarControl. This
        /// field keeps the concrete type so the calendar-specific events and properties can be
        /// used.
        /// </summary>
        CalendarControl _calendar; 
        /// <summary>
        /// CreateAppointmentBatchAndPrint uses this encounter-form printing controller to print a
        /// generated batch.
        /// </summary>
        Norvavo.Superbill.Windows.Tasks.Controllers.PrintingFormController _printingFormController;
        
        /// <summary>
        /// Currently selected service location; -1 means no location filter and matches the "All"
        /// row. Every broker query receives this value, so a change here needs a reload to take
        /// effect.
        /// </summary>
        int _currentServiceLocation = -1;
        /// <summary>
        /// True only while InitializeData binds and selects the location combo. During that time
        /// Event_ServiceLocationChanged records the new value but does not reload.
        /// </summary>
        bool _initializingServiceLocations;

        DataView _dvStatuses;
        DataView _dvLocations;
        /// <summary>
        /// Loaded on demand by GetEncounterTemplate. It is fetched again whenever it is null or has
        /// no rows, so an empty result is requested again on the next use.
        /// </summary>
        DataView _dvEncounterTemplates;
        
        /// <summary>
        /// Holds one timeblock collection per resource, filled by InitializeData. AddAppointments
        /// reads it with the indexer, so every resource passed there must already be a key.
        /// </summary>
        Dictionary<ResourceInfo, NorvavoLegendTimeblocks> _timeblocks = new Dictionary<ResourceInfo, NorvavoLegendTimeblocks>();

        //---------------------------------------------------------------------
        // Constructor/Destructor
        //---------------------------------------------------------------------
        public CalendarTask(int practiceID)
            : base(practiceID)
        {
            // The base keeps the control in both _control and _calendarControl; one chained
            // assignment makes all three fields refer to the same object.
            _control = _calendarControl = _calendar = new CalendarControl(practiceID);
            // The control gets a reference to this dictionary, not a copy, so the entries
            // InitializeData adds later are visible to the control.
            _calendar.Timeblocks = _timeblocks;

            _printingFormController = new Norvavo.Superbill.Windows.Tasks.Controllers.PrintingFormController(BusinessRuleFormType.EncounterForm, this.Control);

            // Tells the base which task name to open when an appointment's details are requested.
            _appointmentDetailsTask = _DetailTask;

            // Copies base-class settings into the control while the task is being built.
            _calendarControl.Appointments = _appointments;
            _calendarControl.LoadCalendarByMonth = _loadByMonth;
            _calendarControl.DefaultFirstResource = _defaultAllResources;
        }

        protected override void OnUnload()
        {
            // Stores the control's selected location in the settings before the base unloads.
            // InitializeData and SetDefaultAppointmentOptions later read it back from there.
            _calendarSettings.ServiceLocationID = _calendarControl.SelectedServiceLocationID;

            base.OnUnload();
        }

        //---------------------------------------------------------------------
        // Event Handlers
        //---------------------------------------------------------------------
        protected override void AttachEvents()
        {
            // Each += below adds one more subscription, so a second call to this method would make
            // every handler run twice.
            base.AttachEvents();

            _calendar.ServiceLocationChanged += new EventHandler<DataEventArgs<int>>(Event_ServiceLocationChanged);
            _calendar.AppointmentStatusModified += new EventHandler<AppointmentModifiedEventArgs>(Event_AppointmentStatusModified);
            _calendar.DisplayPatient += new EventHandler<AppointmentModifiedEventArgs>(Event_DisplayPatient);
            _calendar.EncounterFormPrintClicked += new EventHandler<AppointmentModifiedEventArgs>(Event_AppointmentEncounterFormPrintClicked);
            _calendar.DifferentEncounterFormPrintClicked += new EventHandler<AppointmentModifiedEventArgs>(Event_AppointmentDifferentEncounterFormPrintClicked);
            _calendar.CreateEncounterClicked += new EventHandler<AppointmentModifiedEventArgs>(Event_CreateEncounterClicked);
            _calendar.CreatePaymentClicked += new EventHandler<AppointmentModifiedEventArgs>(Event_CreatePaymentClicked);

            _calendar.DisplayFindAppointment += new EventHandler(Event_DisplayFindAppointment);
            _calendar.DisplayAppointmentsDetailReport += new EventHandler(Event_DisplayAppointmentsDetailReport);            
            _calendar.PrintEncounterForms += new EventHandler(Event_PrintEncounterForms);
            _calendar.PrintEncounterFormsByTime += new EventHandler(Event_PrintEncounterFormsByTime);
            _calendar.DisplayAddReasons += new EventHandler(Event_DisplayAddReasons);
            _calendar.DisplayAddResources += new EventHandler(Event_DisplayAddResources);
            _calendar.DisplayAppointmentOptions += new EventHandler(Event_DisplayAppointmentOptions);
        }

        //---------------------------------------------------------------------
        // Functions
        //---------------------------------------------------------------------
        protected override void EnforceSecurity()
        {
            // New appointments need the add permission. Opening an existing appointment is allowed
            // with either the edit or the view permission.
            _securityNewAppointment = Norvavo.Superbill.Windows.Tasks.Controllers.SystemSettingsController.HasPermission(SecurityPermission.AddAppointment);
            _securityOpenExistingAppointment = Norvavo.Superbill.Windows.Tasks.Controllers.SystemSettingsController.HasPermission(SecurityPermission.EditAppointment) ||
                Norvavo.Superbill.Windows.Tasks.Controllers.SystemSettingsController.HasPermission(SecurityPermission.ViewAppointment);

            // If we have a patient
            if (Section is global::Norvavo.Superbill.Windows.Tasks.Practice.PracticeController)
            {
                // Encounter actions follow the practice's software features only when Section is a
                // PracticeController; in any other case the control keeps its current setting.
                _calendar.EncountersEnabled = ((Section as global::Norvavo.Superbill.Windows.Tasks.Practice.PracticeController).SoftwareFeatures.AllowFeature(SoftwareFeature.Encounters));
            }
        }

        protected override void ReloadAppointmentData(AppointmentReloadType type)
        {            
            foreach (ResourceInfo info in _timeblocks.Keys)
            {
                // Every resource's timeblocks are emptied before the base reload, so the only
                // blocks left afterwards are those that the reload's AddAppointments calls supply.
                _timeblocks[info].ClearAppointments();
            }

            base.ReloadAppointmentData(type);
        }

        protected override void LoadResources(DataSet data)
        {
            // The base loads the resources first; the two views built below are bound to the
            // combos later, in InitializeData.
            base.LoadResources(data);

            //Build the service location stuff
            DataTable dtLocation = data.Tables[_AppointmentServiceLocations];
            DataRow emptyLocationRow = dtLocation.NewRow();
            // Inserts a row with ID -1 named "All" at position 0. -1 is the same value that
            // _currentServiceLocation uses for "no filter", so choosing this row turns off the
            // location check in DisplayAppointmentOnCalendar.
            emptyLocationRow["ServiceLocationID"] = -1;
            emptyLocationRow["Name"] = "All";
            dtLocation.Rows.InsertAt(emptyLocationRow, 0);
            _dvLocations = new DataView(dtLocation);

            //Get our codes
            DataTable dtStatuses =
                data.Tables[_AppointmentConfirmationStatusTable];
            _dvStatuses = new DataView(dtStatuses);
            // Sorts the statuses by name for display in the confirmation-status combo.
            _dvStatuses.Sort = _AppointmentConfirmationStatusSort;
        }

        protected override void AddAppointments(DataSet appointments,
            DateTime startDate, DateTime endDate, ResourceInfo resource)
        {
            // Add appointments
            base.AddAppointments(appointments, startDate, endDate, resource);

            // Add timeblocks
            if (_calendar.DisplayTimeblocks && appointments.Tables.Contains("Timeblock"))
            {
                DataTable dt = appointments.Tables["Timeblock"];

                // Adds this range's blocks to the collection for this resource; the indexer throws
                // KeyNotFoundException if InitializeData did not register the resource.
                _timeblocks[resource].AddAppointments(dt, startDate, endDate, resource); 

                // The legend is rebuilt only when the collection reports that it needs it. The
                // calendar itself is refreshed every time blocks are added.
                if (_timeblocks[resource].RequiresRefresh)
                {
                    _calendar.RefreshLegend();
                }

                _calendar.Refresh();
            }
        }

        protected override void SetDefaultAppointmentOptions(DataView options)
        {            
            base.SetDefaultAppointmentOptions(options);

            // Reads the three flags from the first row with Convert.ToBoolean. With no rows it
            // uses the defaults: reason colour off, timeblocks on, legend on.
            if (options.Count > 0)
            {
                _calendar.UseReasonColor = Convert.ToBoolean(options[0]["CalendarUseAppointmentPrimaryReasonColor"]);            
                _calendar.DisplayTimeblocks = Convert.ToBoolean(options[0]["CalendarUseTimeblockColor"]);
                _calendar.DisplayLegend = Convert.ToBoolean(options[0]["CalendarShowTimeblockLegend"]);                    
            }
            else
            {
                _calendar.UseReasonColor = _DefaultUseReasonColor;            
                _calendar.DisplayTimeblocks = _DefaultUseTimeblockColor;
                _calendar.DisplayLegend = _DefaultShowTimeblockLegend;                
            }

            // Switching timeblocks off clears the blocks already shown. GetAppointmentsByDate also
            // passes DisplayTimeblocks to the broker, so later queries follow the new setting.
            if (!_calendar.DisplayTimeblocks)
            {
                foreach (ResourceInfo info in _timeblocks.Keys)
                {
                    _timeblocks[info].ClearAppointments();

                }
            }

            // Restores the location filter from the settings.
            // Event_DisplayAppointmentOptions_Result saves the current location into the settings
            // just before calling this method, so the selection is kept.
            _currentServiceLocation = _calendarSettings.ServiceLocationID;
        }

        protected override void InitializeData()
        {
            // The base initializes first; the code below then binds the status and location views
            // built in LoadResources.
            base.InitializeData();

            // For binding service locations and confirm. status combos
            _calendar.AppointmentConfirmationStatusesDataSource = _dvStatuses;
            // The flag is set around the binding and the selection because both can raise
            // ServiceLocationChanged, and a reload during initialization is not wanted.
            _initializingServiceLocations = true;
            _calendar.ServiceLocationsDataSource = _dvLocations;
            _calendarControl.SelectServiceLocation(_calendarSettings.ServiceLocationID);
            _initializingServiceLocations = false;
            
            // Initialize the timeblocks
            foreach(ResourceInfo resource in _allResources)
            {
                // Each resource gets its own collection with its own factory, and all of them
                // share the control's legend items. Dictionary.Add throws on a duplicate key, so
                // this loop runs against an empty dictionary.
                _timeblocks.Add(resource, 
                    new NorvavoLegendTimeblocks(new NorvavoTimeblockFactory(), _calendar.LegendItems));
            }

        }

        protected override bool DisplayAppointmentOnCalendar(NorvavoAppointmentBase a, ResourceInfo resource)
        {
            // The base decides first; the checks below can only hide an appointment that the base
            // would show, never show a hidden one.
            bool display = base.DisplayAppointmentOnCalendar(a, resource);

            if (display)
            {
                // The direct cast assumes every appointment that reaches this method is of the
                // concrete appointment type.
                NorvavoAppointment appt = a as NorvavoAppointment;

                // Resource membership is checked only when not all resources are shown. Example: a
                // resource of the provider type with ResourceID 7 shows the appointment only if
                // its Providers has key 7.
                if (!_currentResources.AllResourcesExists)
                {
                    if (resource.AppointmentResourceTypeID == _ResourceTypeProviderID)
                    {
                        display = appt.Providers.ContainsKey(resource.ResourceID);
                    }
                    else
                    {
                        display = appt.PracticeResources.ContainsKey(resource.ResourceID);
                    }
                }

                // Filter the service location
                if (display && _currentServiceLocation != -1)
                {
                    display = (appt.ServiceLocationID == _currentServiceLocation);
                }

                // The cancelled check runs last and applies even when no resource or location
                // filter is active.
                display = display && (appt.ConfirmationStatusCode != _CancelledAppointmentStatus);
            }

            return display;
        }

        protected override void BeforeStartDetailTask(GeneralParameters parameters)
        {
            // A default location is added only for a new appointment (Editing false) and only for
            // a real location above 0, so "All" at -1 is never passed on. The unboxing cast needs
            // the "Editing" key to be present.
            if (_currentServiceLocation > 0 && !(bool)parameters["Editing"])
            {
                // Add service location to parameters
                parameters.Add("DefaultServiceLocationID",_currentServiceLocation);
            }       
        }

        protected override NorvavoAppointments CreateAppointmentsCollection()
        {
            // The collection is tied to the control's calendar info and builds appointments
            // through the appointment factory.
            return new InfragisticsAppointments(new NorvavoAppointmentFactory(),
                _calendarControl.CalendarInfo);
        }

        protected override DataSet GetAppointmentsByDate(DateTime startDate, DateTime endDate, 
            bool loadResources, ResourceInfo resource)
        {
            QueryServiceResponse res = null;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();

                // A null resource sends -1 for both the type and the ID, and false for all
                // resources.
                int appointmentResourceTypeID = -1;
                int resourceID = -1;
                bool allResources = false;
                if (resource != null)
                {
                    appointmentResourceTypeID = resource.AppointmentResourceTypeID;
                    resourceID = resource.ResourceID;
                    allResources = resource.AllResources;
                }

                // The current location and the timeblock display flag are sent with every query,
                // so changing either of them changes what the broker returns.
                res = broker.GetAppointmentsByDate(_practiceID,
                        appointmentResourceTypeID,
                        resourceID,
                        _currentServiceLocation,
                        CreateDateTable(startDate, endDate),
                        loadResources,
                        allResources,
                        _calendar.DisplayTimeblocks);

                // A failed response is reported and null is returned; the finally block still
                // restores the cursor.
                if (!res.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(res, "");
                    return null;
                }

                // Requires the result to contain Patient and Doctors tables. DataHelper is asked
                // to provide PatientName and Name columns from the name expressions.
                Norvavo.Superbill.Windows.Tasks.Controllers.DataHelper.EnsureNameAvailable(res.Data.Tables["Patient"].DefaultView, "PatientName", Norvavo.Superbill.Windows.Tasks.Controllers.DataHelper.NameExpression);
                Norvavo.Superbill.Windows.Tasks.Controllers.DataHelper.EnsureNameAvailable(res.Data.Tables["Doctors"].DefaultView, "Name", Norvavo.Superbill.Windows.Tasks.Controllers.DataHelper.DoctorNameExpression);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // res stays null only if an exception occurred before the broker answered. If the
            // exception came later, for example in EnsureNameAvailable, the broker's data is still
            // returned.
            return res != null ? res.Data : null;
        }

        protected override int CreateAppointmentFromRecurring(int appointmentID,
            DateTime startDate, DateTime endDate, bool allDay, bool copyDocuments, 
            bool checkDocuments,
            bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation)
        {
            // Returns the new appointment's ID, or -1 if the user declined or the call failed.
            // Each accepted question makes a recursive call with changed flags.
            int newAppointmentID = -1;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();

                // Builds a single-row table that identifies the occurrence by appointment ID,
                // start, end and all-day flag.
                DataTable dt = new DataTable(_AppointmentTable);
                dt.Columns.Add("AppointmentID", typeof(int));
                dt.Columns.Add("StartDate", typeof(DateTime));
                dt.Columns.Add("EndDate", typeof(DateTime));
                dt.Columns.Add("AllDay", typeof(bool));

                DataRow row = dt.NewRow();
                row["AppointmentID"] = appointmentID;
                row["StartDate"] = startDate;
                row["EndDate"] = endDate;
                row["AllDay"] = allDay;
                dt.Rows.Add(row);

                UpdateServiceResponse res;

                res = broker.CreateAppointmentBasedOnRecurringAppointment(dt, copyDocuments, checkDocuments,
                    forceSaveWithOverbooking, forceSaveWithTimeblockViolation, 
                    this.CreateClientDateTable());


                if (!res.Success)
                {
                    if (res.BusinessViolation != null && res.BusinessViolation.Length > 0)
                    {
                        // A question that mentions "document": No retries with copyDocuments false
                        // and Yes retries with copyDocuments true. Both retries clear the document
                        // check and both force flags, so an overbooking question can still come up
                        // on the retry.
                        if (res.BusinessViolation.IndexOf("?") >= 0 &&
                            res.BusinessViolation.IndexOf("document") >= 0)
                        {
                            DialogResult r = MessageBoxHelper.ShowQuestion(
                                  res.BusinessViolation);

                            if (r != DialogResult.Yes)
                            {
                                return CreateAppointmentFromRecurring(appointmentID,
                                    startDate, endDate, allDay, false,
                                    false, false, false);
                            }
                            else
                            {
                                return CreateAppointmentFromRecurring(appointmentID,
                                    startDate, endDate, allDay, true,
                                    false, false, false);
                            }
                        }

                        // Any other question: No returns -1; Yes retries with the same document
                        // flags and with both force flags set to true.
                        if (res.BusinessViolation.IndexOf("?") >= 0)
                        {
                            DialogResult r = MessageBoxHelper.ShowQuestion(
                                  res.BusinessViolation);

                            if (r != DialogResult.Yes)
                            {
                                return -1;
                            }
                            else
                            {
                                return CreateAppointmentFromRecurring(appointmentID,
                                    startDate, endDate, allDay, copyDocuments,
                                    checkDocuments, true, true);
                            }
                        }
                        else
                        {
                            // A violation that is not a question is shown as a warning. The method
                            // then does not return early but goes on to read GeneratedID and call
                            // OnCalendarModified.
                            MessageBox.Show(res.BusinessViolation, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"],
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    else
                    {
                        // A failure without a business-violation text is reported as a service
                        // error and gives -1.
                        ExceptionHandler.HandleServiceResponseError(res);
                        return -1;
                    }                        
                }

                // On an exception newAppointmentID keeps its initial -1; the catch block reports
                // the exception and the method returns that value.
                newAppointmentID = res.GeneratedID;

                OnCalendarModified();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return newAppointmentID;
        }

        protected override bool UpdateAppointment(int appointmentID,
            DateTime startDate, DateTime endDate, bool allDay,
            NorvavoAppointmentBase appointment, ResourceInfo destinationResource, bool modifyTimeOnly,
            bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation,
            DateTime? calendarDate)
        {
            try
            {
                // An appointment on a real resource (ID above 0) cannot be moved onto a
                // destination with a negative ID. The method returns false before any broker call.
                if (appointment.Resource.ResourceID > 0 &&
                    destinationResource.ResourceID < 0)
                {
                    MessageBoxHelper.ShowInformation("Cannot move providers appointment to ALL category");
                    return false;
                }

                Cursor.Current = Cursors.WaitCursor;

                IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();

                // The shared builder records both the original and the destination resource, so
                // the broker can move the appointment between resources.
                DataTable dt = CreateAppointmentTableInput(appointmentID, startDate, endDate,
                    allDay, appointment, destinationResource, calendarDate);

                UpdateServiceResponse res;

                res = broker.UpdateAppointmentDate(dt, modifyTimeOnly,
                        forceSaveWithOverbooking, forceSaveWithTimeblockViolation, 
                        this.CreateClientDateTable());

                if (!res.Success)
                {
                    if (res.BusinessViolation != null && res.BusinessViolation.Length > 0)
                    {
                        // Unlike copy and create, a move has no document question. Yes retries
                        // with both force flags set, and No returns false.
                        if (res.BusinessViolation.IndexOf("?") >= 0)
                        {
                            DialogResult r = MessageBoxHelper.ShowQuestion(
                                  res.BusinessViolation);

                            if (r != DialogResult.Yes)
                            {
                                return false;
                            }
                            else
                            {
                                return UpdateAppointment(appointmentID, startDate, endDate, allDay,
                                    appointment, destinationResource, modifyTimeOnly, true, true, calendarDate);
                            }
                        }

                        // A violation that is not a question is shown as information and the
                        // method returns false.
                        MessageBoxHelper.ShowInformation(res.BusinessViolation);
                    }
                    else
                    {
                        ExceptionHandler.HandleServiceResponseError(res);
                    }
                    return false;
                }

                OnCalendarModified();
            }
            catch (Exception ex)
            {
                // Exceptions are reported and return false; the finally block restores the cursor
                // on every path.
                ExceptionHandler.HandleException(ex);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return true;
        }

        protected override bool DeleteAppointment(int appointmentID)
        {
            // Deletion has no retry or forced-save path. A business violation is shown as a
            // warning and any other failure as a service error; both return false.
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();

                UpdateServiceResponse res = broker.DeleteAppointment(appointmentID);

                if (!res.Success)
                {
                    if (res.BusinessViolation != null && res.BusinessViolation.Length > 0)
                    {
                        MessageBox.Show(res.BusinessViolation, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"],
                           MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        ExceptionHandler.HandleServiceResponseError(res);
                    }
                    return false;
                }

                OnCalendarModified();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return true;
        }

        protected override bool DeleteRecurringAppointment(int appointmentID, DateTime startDate)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();

                // The occurrence's start is passed as both ends of the date table, which marks the
                // single occurrence to remove from the series.
                UpdateServiceResponse res = broker.DeleteRecurringAppointment(appointmentID,
                        CreateDateTable(startDate, startDate));

                if (!res.Success)
                {
                    if (res.BusinessViolation != null && res.BusinessViolation.Length > 0)
                    {
                        MessageBox.Show(res.BusinessViolation, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"],
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        ExceptionHandler.HandleServiceResponseError(res);
                    }
                    return false;
                }

                    OnCalendarModified();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return true;
        }

        protected override int CopyAppointment(int appointmentID,
            DateTime startDate, DateTime endDate, bool allDay,
            NorvavoAppointmentBase appointment, ResourceInfo destinationResource, bool copyDocuments,
            bool checkDocuments, bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation,
            DateTime? calendarDate)
        {
            // Follows the same question-and-retry rules as CreateAppointmentFromRecurring. The
            // difference is that the input row also carries the original and destination resources
            // and the calendar date.
            int newAppointmentID = -1;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();

                DataTable dt = CreateAppointmentTableInput(appointmentID, startDate, endDate,
                    allDay, appointment, destinationResource, calendarDate);

                UpdateServiceResponse res;

                res = broker.CopyAppointment(dt, copyDocuments, checkDocuments,
                    forceSaveWithOverbooking, forceSaveWithTimeblockViolation,
                    CreateClientDateTable());

                if (!res.Success)
                {
                    if (res.BusinessViolation != null && res.BusinessViolation.Length > 0)
                    {
                        // A document question: No retries without copying documents and Yes
                        // retries with copying. Both retries clear the document check and the
                        // force flags.
                        if (res.BusinessViolation.IndexOf("?") >= 0 &&
                            res.BusinessViolation.IndexOf("document") >= 0)
                        {
                            DialogResult r = MessageBoxHelper.ShowQuestion(
                                  res.BusinessViolation);

                            if (r != DialogResult.Yes)
                            {
                                return CopyAppointment(appointmentID, startDate, endDate,
                                    allDay, appointment, destinationResource, false, false,
                                     false, false, calendarDate);
                            }
                            else
                            {
                                return CopyAppointment(appointmentID, startDate, endDate,
                                    allDay, appointment, destinationResource, true, false, 
                                    false, false, calendarDate);
                            }
                        }

                        // Any other question: Yes retries with both force flags and the original
                        // document flags; No returns -1.
                        if (res.BusinessViolation.IndexOf("?") >= 0)
                        {
                            DialogResult r = MessageBoxHelper.ShowQuestion(
                                  res.BusinessViolation);

                            if (r != DialogResult.Yes)
                            {
                                return -1;
                            }
                            else
                            {
                                return CopyAppointment(appointmentID, startDate, endDate,
                                    allDay, appointment, destinationResource, copyDocuments,
                                     checkDocuments, true, true, calendarDate);
                            }
                        }

                        // A violation that is not a question is shown as information. Execution
                        // then continues to GeneratedID and OnCalendarModified instead of
                        // returning.
                        MessageBoxHelper.ShowInformation(res.BusinessViolation);
                    }
                    else
                    {
                        ExceptionHandler.HandleServiceResponseError(res);
                        return -1;
                    }                    
                }

                
                newAppointmentID = res.GeneratedID;

                OnCalendarModified();
            }
            catch (Exception ex)
            {
                // On an exception the method reports it and returns the initial -1.
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return newAppointmentID;
        }

        protected override NorvavoAppointmentBase CreateAppointment(DataSet detailTaskData, ResourceInfo resource)
        {
            DataTable dtAppt = detailTaskData.Tables[_AppointmentTable];

            // Adds an integer Color column if the detail data does not have one yet, so the
            // primary-reason colour can be stored before the base builds the appointment.
            if (!dtAppt.Columns.Contains("Color"))
            {
                dtAppt.Columns.Add("Color", typeof(int));
            }

            // Set primary reason appointment color
            DataRow[] rows = detailTaskData.Tables[_AppointmentDetailReasonTable].Select(
                "PrimaryAppointment = 1","Name");

            // Writes to the first row of the default view, so the detail data must contain at
            // least one appointment row.
            DataRowView row = dtAppt.DefaultView[0];

            // Primary reasons are sorted by Name, so with "Annual" and "Checkup" both marked
            // primary, the colour of "Annual" is used. With no primary reason the colour is 0.
            if (rows.Length > 0)
            {                
                row["Color"] = rows[0]["DefaultColorCode"];
            }
            else
            {
                row["Color"] = 0;
            }			

            return base.CreateAppointment(detailTaskData, resource);
        }

        DataTable CreateAppointmentTableInput(int appointmentID, DateTime startDate, DateTime endDate,
            bool allDay, NorvavoAppointmentBase appointment, ResourceInfo destinationResource,
            DateTime? calendarDate)
        {
            // Defines the row schema shared by moves and copies; SetStartEndDate fills the date
            // columns according to allDay.
            DataTable dt = new DataTable(_AppointmentTable);
            dt.Columns.Add("AppointmentID", typeof(int));
            dt.Columns.Add("StartDate", typeof(DateTime));
            dt.Columns.Add("EndDate", typeof(DateTime));
            dt.Columns.Add("AllDay", typeof(bool));
            dt.Columns.Add("AppointmentConfirmationStatusCode", typeof(string));
            dt.Columns.Add("AppointmentResourceTypeID", typeof(int));
            dt.Columns.Add("ResourceID", typeof(int));
            dt.Columns.Add("OriginalAppointmentResourceTypeID", typeof(int));
            dt.Columns.Add("OriginalResourceID", typeof(int));
            dt.Columns.Add("CalendarDate", typeof(DateTime));

            DataRow row = dt.NewRow();
            row["AppointmentID"] = appointmentID;

            SetStartEndDate(row, startDate, endDate, allDay);

            // The appointment is cast directly, so it must be the concrete appointment type. Its
            // current status and resource become the "Original" values.
            row["AppointmentConfirmationStatusCode"] = ((NorvavoAppointment)appointment).ConfirmationStatusCode;
            row["OriginalAppointmentResourceTypeID"] = ((NorvavoAppointment)appointment).Resource.AppointmentResourceTypeID;
            row["OriginalResourceID"] = ((NorvavoAppointment)appointment).Resource.ResourceID;

            row["AppointmentResourceTypeID"] = destinationResource.AppointmentResourceTypeID;
            row["ResourceID"] = destinationResource.ResourceID;
            // A null calendar date is stored as DBNull, not as a default DateTime.
            row["CalendarDate"] = (calendarDate != null ? calendarDate.GetValueOrDefault() : System.Convert.DBNull);

            dt.Rows.Add(row);

            return dt;
        }

        bool UpdateAppointmentConfirmationStatus(int appointmentID,
            string appointmentConfirmationStatusCode)
        {
            
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();

                // Sends only the ID and the new status code. Failures are reported and return
                // false; on success the calendar is marked as modified.
                UpdateServiceResponse res = broker.UpdateAppointmentStatus(appointmentID,
                    appointmentConfirmationStatusCode );

                if (!res.Success)
                {
                    if (res.BusinessViolation != null && res.BusinessViolation.Length > 0)
                    {
                        MessageBox.Show(res.BusinessViolation, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"],
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        ExceptionHandler.HandleServiceResponseError(res);
                    }
                    return false;
                }

                OnCalendarModified();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return true;                    
        }

        DataTable CreateAppointmentDocumentBatchParameter(int appointmentID, DateTime startDate,
            DateTime endDate, int encounterTemplateID)
        {            
            // Fills one row for one appointment with the chosen template. The patient, resource,
            // location, payer scenario and unique-ID columns stay null.
            DataTable dt = CreateAppointmentWizardParameters();

            DataRow row = dt.NewRow();
            row["PracticeID"] = _practiceID;
            row["AppointmentID"] = appointmentID;
            row["StartDate"] = startDate;
            row["EndDate"] = endDate;
            row[_EncounterTemplateValue] = encounterTemplateID;
            
            dt.Rows.Add(row);
            
            return dt;
        }

        DataTable CreateAppointmentWizardParameters()
        {
            // Both batch-parameter builders use this schema, and the printing wizard receives
            // tables built on it.
            return new DataTable()
            {
                Columns =
                { 
                    { "PracticeID", typeof(int) },
                    { "PatientID", typeof(int) },
                    { "AppointmentResourceTypeID", typeof(int) },
                    { "ResourceID", typeof(int) },
                    { "ServiceLocationID", typeof(int) },
                    { "StartDate", typeof(DateTime) },
                    { "EndDate", typeof(DateTime) },
                    { "PayerScenarioID", typeof(int) },
                    { "AppointmentID", typeof(int) },
                    { "UniqueID", typeof(string) },
                    { _EncounterTemplateValue, typeof(int) }
                }
            };
        }

        DataTable CreateAppointmentDocumentBatchParameter()
        {            
            DataTable dt = CreateAppointmentWizardParameters();
            

            // With all resources selected, one row covers the displayed day range and the current
            // location. Otherwise one row is added per selected resource; for example, two
            // resources give two rows with the same dates and location but their own type and ID.
            if (_currentResources.AllResourcesExists)
            {
                DataRow row = dt.NewRow();
                row["PracticeID"] = _practiceID;
                row["StartDate"] = _calendarControl.DisplayedFirstDay;
                row["EndDate"] = _calendarControl.DisplayedLastDay;
                row["ServiceLocationID"] = _currentServiceLocation;
                dt.Rows.Add(row);
            }
            else
            {
                foreach (ResourceInfo resource in _currentResources)
                {
                    DataRow row = dt.NewRow();
                    row["PracticeID"] = _practiceID;
                    row["StartDate"] = _calendarControl.DisplayedFirstDay;
                    row["EndDate"] = _calendarControl.DisplayedLastDay;
                    row["ServiceLocationID"] = _currentServiceLocation;
                    row["AppointmentResourceTypeID"] = resource.AppointmentResourceTypeID;
                    row["ResourceID"] = resource.ResourceID;

                    dt.Rows.Add(row);
                }
                
            }
            return dt;
        }        
        //---------------------------------------------------------------------
        // Event Handlers
        //---------------------------------------------------------------------
        void Event_ServiceLocationChanged(object sender, DataEventArgs<int> e)
        {
            // Only a real change is stored. A reload follows unless InitializeData is binding the
            // combo, where the value is recorded silently.
            if (_currentServiceLocation != e.Data)
            {
                _currentServiceLocation = e.Data;

                if (!_initializingServiceLocations)
                {
                    ReloadAppointmentData();
                }
            }            
        }

        void Event_AppointmentStatusModified(object sender, AppointmentModifiedEventArgs e)
        {
            // Assumes the event always carries the concrete appointment type; the status that gets
            // written is the one already set on that object.
            NorvavoAppointment appointment = e.Appointment as NorvavoAppointment;

            if (appointment.RecurringAppointment)
            {
                if (e.SelectionType != RecurringSelectionType.Series)
                {                    
                    // Changing status on a single occurrence first creates a standalone appointment
                    // from the recurring one. The document check is on and overbooking and
                    // timeblock conflicts are forced, so only a document question can appear. The
                    // status is then written to the new appointment's ID.
                    int appointmentID = CreateAppointmentFromRecurring(
                        appointment.ID, appointment.StartDate, appointment.EndDate,
                        appointment.AllDayEvent,
                        false, true, true, true);

                    // The status goes to the ID returned by CreateAppointmentFromRecurring, which
                    // is the new standalone appointment.
                    UpdateAppointmentConfirmationStatus(appointmentID, 
                        appointment.ConfirmationStatusCode);
                }
                else
                {
                    // For a whole series, or for a non-recurring appointment, the status is
                    // written to the appointment's own ID.
                    UpdateAppointmentConfirmationStatus(appointment.ID,
                        appointment.ConfirmationStatusCode);
                }
            }
            else
            {
                UpdateAppointmentConfirmationStatus(appointment.ID,
                    appointment.ConfirmationStatusCode);
            }


            // Reloads after every status change, even a failed one, so the calendar shows what the
            // server has stored.
            ReloadAppointmentData();
        }

        private void Event_DisplayPatient(object sender, AppointmentModifiedEventArgs e)
        {
            // Only patient appointments can open patient details; other appointment types are
            // ignored.
            NorvavoPatientAppointment appt = e.Appointment as NorvavoPatientAppointment;

            if (appt != null)
            {
                TaskRequest request = new TaskRequest();
                request.TaskName = _AppointmentShowPatientTask;
                request.RequestMode = RequestMode.Detail;

                request.Parameters = new SimpleDetailParameters(appt.PatientID, true);
                // When the patient task returns, the result handler reloads the calendar whatever
                // the result was.
                request.ResultHandler += Event_DisplayPatient_Result;

                OnSwitchTo(request);
            }    
        }

        void Event_DisplayPatient_Result(object sender, ResultEventArgs e)
        {
            // Reload calendar to reflect patient changes
            // .. such as a new gender/name change
            ReloadAppointmentData();
        }

        //---------------------------------------------------------------------
        // Event Handlers - encounters
        //---------------------------------------------------------------------
        void Event_CreateEncounterClicked(object sender, AppointmentModifiedEventArgs e)
        {
            // Non-patient appointments are ignored. The encounter task receives the appointment's
            // ID, dates and recurring flag, so it can create the encounter from this occurrence.
            NorvavoPatientAppointment appt = e.Appointment as NorvavoPatientAppointment;

            if (appt != null)
            {
                GeneralParameters parameters = new GeneralParameters();
                parameters.Add("EncounterCommand", EncounterCommand.CreateFromAppointment, true);
                parameters.Add("AppointmentID", appt.ID, true);
                parameters.Add("AppointmentStartDate", appt.StartDate, true);
                parameters.Add("AppointmentEndDate", appt.EndDate, true);
                parameters.Add("AppointmentIsRecurring", appt.RecurringAppointment);

                TaskRequest request = new TaskRequest();
                request.TaskName = "Encounter Detail";
                request.RequestMode = RequestMode.Detail;
                request.Parameters = parameters;

                OnSwitchTo(request);
            }
        }

        //---------------------------------------------------------------------
        // Event Handlers - payments
        //---------------------------------------------------------------------
        void Event_CreatePaymentClicked(object sender, AppointmentModifiedEventArgs e)
        {
            NorvavoPatientAppointment appt = e.Appointment as NorvavoPatientAppointment;

            if (appt != null)
            {
                GeneralParameters parameters = new GeneralParameters();
                // Opens the payment task as a new entry (Editing false), linked to this
                // appointment's ID, start date and recurring flag.
                parameters.Add("FromPayment", true, true);
                parameters.Add("AppointmentID", appt.ID, true);
                parameters.Add("AppointmentStartDate", appt.StartDate, true);
                parameters.Add("AppointmentIsRecurring", appt.RecurringAppointment, true);
                parameters.Add("Editing", false, true);

                TaskRequest request = new TaskRequest();
                request.TaskName = "Receive Payment New";
                request.RequestMode = RequestMode.Detail;
                request.Parameters = parameters;

                OnSwitchTo(request);
            }
        }

        void Event_AppointmentEncounterFormPrintClicked(object sender, AppointmentModifiedEventArgs e)
        {
            NorvavoPatientAppointment appt = e.Appointment as NorvavoPatientAppointment;

            // Printing needs a patient appointment with at least one provider. It uses the
            // appointment's default template and skips the provider form check that the bulk print
            // runs.
            if (appt != null && appt.Providers.Count != 0)
            {
                DataTable dt = CreateAppointmentDocumentBatchParameter(
                    appt.ID, appt.StartDate, appt.EndDate, appt.DefaultEncounterTemplateID);

                IDictionary<string, string> valuesToReplace = this.GetValuesToReplace(appt);

                // Creates a server batch from the single-row parameters, then prints it with the
                // appointment time filled into the form.
                CreateAppointmentBatchAndPrint(dt, valuesToReplace);
            }
        }

        /// <summary>
        /// Returns a list of values to replace in the form
        /// </summary>
        /// <param name="patientAppointment"></param>
        /// <returns></returns>
        private IDictionary<string, string> GetValuesToReplace(NorvavoPatientAppointment patientAppointment)
        {
            // Key points into the form data by element ID. Its value is the appointment start with
            // the month first, a 12-hour clock and an AM/PM designator; "/" is replaced by the
            // current culture's date separator.
            Dictionary<string, string> valuesToReplace = new Dictionary<string, string>();

            if (patientAppointment != null)
            {
                valuesToReplace.Add("formData/page/data[@id=\"EncounterForm.1.AppDateTime1\"]",
                    patientAppointment.StartDate.ToString("MM/dd/yyyy hh:mm tt"));  
            }

            return valuesToReplace;
        }

        void Event_AppointmentDifferentEncounterFormPrintClicked(object sender, AppointmentModifiedEventArgs e)
        {
            // GetEncounterTemplate returns -1 when no template is available or the user cancels;
            // in that case nothing is printed.
            int encounterTemplateID = GetEncounterTemplate();

            if (encounterTemplateID > 0)
            {
                IDictionary<string, string> valuesToReplace = null;
                DataTable dt = CreateAppointmentDocumentBatchParameter(
                    e.Appointment.ID, e.Appointment.StartDate, e.Appointment.EndDate,
                    encounterTemplateID);

                // Only patient appointments get the appointment-time replacement; for any other
                // type null is passed on to the printing controller.
                if (e.Appointment != null && e.Appointment is global::Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments.NorvavoPatientAppointment)
                {
                    valuesToReplace = this.GetValuesToReplace(e.Appointment as global::Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments.NorvavoPatientAppointment);
                }

                CreateAppointmentBatchAndPrint(dt, valuesToReplace);
            }
        }

        //---------------------------------------------------------------------
        // Event Handlers - calendar options
        //---------------------------------------------------------------------
        private void Event_DisplayFindAppointment(object sender, EventArgs e)
        {
            TaskRequest request = new TaskRequest();
            request.TaskName = _AppointmentBrowserTask;
            // Opens the appointment browser in normal mode with no parameters and no result
            // handler.
            request.RequestMode = RequestMode.Normal;
            
            OnSwitchTo(request);
        }

        private void Event_DisplayAppointmentsDetailReport(object sender, EventArgs e)
        {
            Hashtable overrideParameters = new Hashtable();
            // The report range is the control's appointment range. A resource is added only when
            // exactly one specific resource is selected; otherwise the report uses only the dates.
            overrideParameters.Add("BeginDate",_calendarControl.AppointmentFirstDay);
            overrideParameters.Add("EndDate",_calendarControl.AppointmentLastDay);
            if (this._currentResources.AllResourcesExists == false && _currentResources.Count == 1)
            {
                overrideParameters.Add("AppointmentResourceTypeID", _currentResources[0].AppointmentResourceTypeID);
                overrideParameters.Add("ResourceID", _currentResources[0].ResourceID);
            }                

            GeneralParameters parameters = new GeneralParameters();

            parameters.Add("ReportName", _AppointmentsDetailReport, true);
            parameters.Add("ReportOverrideParameters", overrideParameters);

            TaskRequest request = new TaskRequest();
            request.TaskName = _AppointmentsDetailTask;
            request.RequestMode = RequestMode.Normal;
            request.Parameters = parameters;

            OnSwitchTo(request);
        }

        private void Event_PrintEncounterForms(object sender, EventArgs e)
        {           
            // Builds one row per selected resource, or one row for all of them, checks the
            // providers, and opens the wizard only if that check passes.
            DataTable printingParameters = 
                CreateAppointmentDocumentBatchParameter();
                

            if (ValidateProviderEncounterForms(printingParameters))
            {
                GeneralParameters parameters = new GeneralParameters();
                // Differs from the by-time handler only in this key, which selects ordering by
                // last name in the wizard.
                parameters.Add("PrintEncounterFormsByLastName", "PrintEncounterFormsByLastName");
                parameters.Add("Parameters", printingParameters);

                TaskRequest request = new TaskRequest();
                request.TaskName = "Appointment Printing Wizard";
                request.RequestMode = RequestMode.Normal;
                request.Parameters = parameters;

                OnSwitchTo(request);
            }
        }

        private void Event_PrintEncounterFormsByTime(object sender, EventArgs e)
        {
            DataTable printingParameters =
                CreateAppointmentDocumentBatchParameter();

            if (ValidateProviderEncounterForms(printingParameters))
            {
                GeneralParameters parameters = new GeneralParameters();
                // Differs from the last-name handler only in this key, which selects ordering by
                // time.
                parameters.Add("PrintEncounterFormsByTime", "PrintEncounterFormsByTime");
                parameters.Add("Parameters", printingParameters);

                TaskRequest request = new TaskRequest();
                request.TaskName = "Appointment Printing Wizard";
                request.RequestMode = RequestMode.Normal;
                request.Parameters = parameters;

                OnSwitchTo(request);
            }
        }

        bool ValidateProviderEncounterForms(DataTable _printingParameters)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();
                
                // Null or empty parameters count as failure, so the wizard is not opened.
                if (_printingParameters == null || _printingParameters.Rows.Count == 0)
                {
                    return false;
                }

                
                // The broker returns the providers in the requested scope that have no default
                // encounter form.
                QueryServiceResponse res= broker.GetProvidersWithoutEncounterForms(_printingParameters);
                  
                if(!res.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(res);
                     return false;
                }

                DataTable dt = res.Data.Tables[0];

                foreach (DataRow dr in dt.Rows)
                {
                    string firstName = (string)dr["FirstName"];
                    string lastName = (string)dr["LastName"];
                    object o = dr["Degree"];
                    // A DBNull degree becomes an empty string, so the question reads 'Last, First
                    // ' with a trailing space and no error.
                    string degree = o==DBNull.Value?"": (string)o;
                    int doctorID = (int)dr["DoctorID"];


                    String providerLast = _ProviderWithNoEncounterWarning1
                        + "'" + lastName + ", " + firstName + " " + degree + "'"
                        + _ProviderWithNoEncounterWarning2;

                    DialogResult holdResult = MessageBoxHelper.ShowMessage(
                        providerLast, MessageBoxIcon.Question, MessageBoxButtons.YesNoCancel);

                    // Yes opens that provider's details and stops; Cancel stops; No moves on to
                    // the next provider. Example: two providers answered No then No give true and
                    // printing goes ahead.
                    if (holdResult == DialogResult.Yes)
                    {
                        TaskRequest request = new TaskRequest();
                        request.TaskName = "Provider Detail";
                        request.RequestMode = RequestMode.Detail;

                        request.Parameters = new SimpleDetailParameters(doctorID, true);

                        OnSwitchTo(request);

                        return false;
                    }
                    else if (holdResult == DialogResult.Cancel)
                    {
                        return false;
                    }
                }

                // Also reached when the broker returns no providers, so the check passes.
                return true;
                
              }
            catch (Exception ex)
            {
                 ExceptionHandler.HandleException(ex);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }       
        }
        
        void Event_DisplayAddReasons(object sender, EventArgs e)
        {
            TaskRequest request = new TaskRequest();
            request.TaskName = _AddEditReasonsTask;
            request.RequestMode = RequestMode.Detail;
            // The result handler reloads without inspecting the result, so reason edits appear on
            // the calendar.
            request.ResultHandler += new TaskResultHandler(Event_DisplayAddReasons_Result);

            OnSwitchTo(request);
        }

        void Event_DisplayAddReasons_Result(object sender, ResultEventArgs e)
        {
            // Assume the result was success and reload
            ReloadAppointmentData();
        }

        void Event_DisplayAddResources(object sender, EventArgs e)
        {
            TaskRequest request = new TaskRequest();
            request.TaskName = _AddEditResourcesTask;
            // Opens the resources browser in normal mode without a result handler, so the calendar
            // does not reload afterwards.
            request.RequestMode = RequestMode.Normal;

            OnSwitchTo(request);
        }


        void Event_DisplayAppointmentOptions(object sender, EventArgs e)
        {
            TaskRequest request = new TaskRequest();
            request.TaskName = _AppointmentOptionsTask;
            request.RequestMode = RequestMode.Detail;
            // The result handler applies the saved options and reloads only when that is needed.
            request.ResultHandler += new TaskResultHandler(Event_DisplayAppointmentOptions_Result);

            OnSwitchTo(request);
        }

        void Event_DisplayAppointmentOptions_Result(object sender, ResultEventArgs e)
        {
            DataSetResultObject r = e.ResultObject as DataSetResultObject;

            // A missing or failed result leaves the current options unchanged.
            if (r == null || r.Success == false)
            {
                return;
            }

            DataTable dt = r.DataSet.Tables[ _CalendarOptionsTable ];


            int newStatus;
            // Requires the Practice table to have at least one row. Only a change of the
            // reason-colour flag causes a reload: for example, control true and new value false
            // give 1, which reloads. Timeblock and legend changes are applied without a reload.
            if (_calendarControl.UseReasonColor == Convert.ToBoolean(dt.Rows[0]["CalendarUseAppointmentPrimaryReasonColor"]))
            {
                newStatus = 0;
            }
            else
            {
                newStatus = 1;
            }

            bool reload = (newStatus != 0);
            // SetDefaultAppointmentOptions resets _currentServiceLocation from the settings, so
            // the current selection is saved there first to keep it.
            _calendarSettings.ServiceLocationID = _currentServiceLocation;
            SetDefaultAppointmentOptions(dt.DefaultView);

            if (reload)
            {
                // Reload the appointments with new color preferences
                ReloadAppointmentData();
            }
        }

        //---------------------------------------------------------------------
        // Helper Functions
        //---------------------------------------------------------------------
        void CreateAppointmentBatchAndPrint(DataTable parameters)
        {
            // Prints without any form value replacements.
            this.CreateAppointmentBatchAndPrint(parameters, null);
        }
        void CreateAppointmentBatchAndPrint(DataTable parameters, IDictionary<string, string> valuesToReplace)
        {
            //Get the batchID...
            int batchID = CreateAppointmentPrintingBatch(parameters);

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // The empty string fills the controller's third argument. The catch rethrows
                // unchanged and the finally block restores the cursor.
                _printingFormController.PrintDocumentBatch(
                   batchID, _practiceID, "", valuesToReplace);
            }
            catch
            {
                throw;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }            
        }

        int CreateAppointmentPrintingBatch(DataTable parameters)
        {
            int _newBatchID = -1;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();

                // Sends the parameter rows together with the client's current time zone; the ID
                // generated for the new batch is returned on success.
                UpdateServiceResponse res = broker.CreateAppointmentBatch(
                   parameters, TimeZone.CurrentTimeZone);

                if (res.Success)
                {
                    // Any failure, whether a bad response or an exception, is reported and leaves
                    // the result at -1.
                    _newBatchID = res.GeneratedID;
                }
                else
                {
                    ExceptionHandler.HandleServiceResponseError(res);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return _newBatchID;
        }

        int GetEncounterTemplate()
        {
            int encounterTemplateID = -1;

            // Loads the templates on first use and again whenever the cached view is empty.
            if (_dvEncounterTemplates == null || _dvEncounterTemplates.Count == 0)
            {
                _dvEncounterTemplates = PopulateEncounterTemplateInfo();
            }

            // A load that failed (null) returns -1 without a message, because the error has
            // already been reported.
            if (_dvEncounterTemplates == null)
            {
                return encounterTemplateID;
            }

            // No templates shows a message and gives -1. Exactly one template is used without
            // asking. Two or more open a picker, and only OK returns the selection.
            if (_dvEncounterTemplates.Count == 0)
            {
                MessageBox.Show(_EncounterFormRequiresEncounterTemplates,
                    Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"],
                    MessageBoxButtons.OK);
            }
            else if(_dvEncounterTemplates.Count == 1)
            {
                 encounterTemplateID =
                    (int)_dvEncounterTemplates[0][_EncounterTemplateValue];
            }
            else
            {
                //Pick encounter form..
                ParameterDialog dialog = new ParameterDialog();
                dialog.Text = "Encounter Form Parameters";
                dialog.Message = "Please select a encounter form to print the Encounter Form";
                dialog.DisplayMember = _EncounterTemplateDisplay;
                dialog.ValueMember = _EncounterTemplateValue;
                dialog.BindData(_dvEncounterTemplates);

                if (DialogResult.OK == dialog.ShowDialog())
                {
                    encounterTemplateID = dialog.SelectedValue;
                }
            }

            return encounterTemplateID;
        }

        DataView PopulateEncounterTemplateInfo()
        {
            try
            {
                IMedicalCodeBroker broker = BrokerFactory.GetMedicalCodeBroker();
                QueryServiceResponse response = broker.GetEncounterTemplateSummary(_practiceID);

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return null;
                }

                DataTable dt = response.Data.Tables[_EncounterTemplateTable];
                // Marks the loaded rows as unchanged before the sorted view is built.
                dt.AcceptChanges();

                // Sorted by Name so the picker lists templates alphabetically. Null is returned on
                // a failed response or an exception, both after they are reported.
                return new DataView(dt) { Sort = "Name" };
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }

            return null;
        }
    }
}
