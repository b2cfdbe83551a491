#region using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;

#endregion using directives

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar
{
    [global::Norvavo.Superbill.Windows.Tasks.Controllers.SoftwareFeatureRestriction(global::Norvavo.Superbill.BrokerServer.Definition.SoftwareFeature.None)]
    [global::Norvavo.Windows.Tasks.TaskName("Timeblock Detail")]
    public class TimeblockDetailTask : AppointmentDetailBaseTask
    {
        #region constants

        /// <summary>
        /// Parameter Indicating the practice the user is working on
        /// </summary>
        public const string ParameterPracticeID = "PracticeID";

        /// <summary>
        /// Parameter Indicating the action is for an edit
        /// </summary>
        public const string ParameterEditing = "Editing";

        /// <summary>
        /// Parameter Indicating the timeblock start date, optional for new timeblocks required for subsequent edits.
        /// </summary>
        public const string ParameterStartDate = "StartDate";

        /// <summary>
        /// Parameter Indicating the timeblock end date, optional for new timeblocks required for subsequent edits.
        /// </summary>
        public const string ParameterEndDate = "EndDate";

        /// <summary>
        /// Parameter Indicating the TimeblockID to edit
        /// </summary>
        public const string ParameterTimeblockID = "TimeblockID";

        /// <summary>
        /// Parameter Indicating the timeblock is for a recurring series
        /// </summary>
        public const string ParameterRecurring = "Recurring";

        /// <summary>
        /// Parameter indicating if this timeblock is editing the recurring series or editing only one instance of a recurring series
        /// </summary>
        public const string ParameterRecurrenceSeriesOpened = "RecurrenceSeriesOpened";

        /// <summary>
        /// Parameter indicating the resource to ensure an appointment type exists for when creating timeblocks this is an optional parameter used when intiating the timeblock from the resources instead of clicking into the grid
        /// </summary>
        public const string ParameterAppointmentResourceTypeID = "AppointmentResourceTypeID";

        /// <summary>
        /// Parameter indicating the resource to ensure an appointment type exists for when creating timeblocks this is an optional parameter
        /// </summary>
        public const string ParameterResourceID = "ResourceID";

        /// <summary>
        /// Parameter indicating the display name of the resource, optional parameter
        /// </summary>
        public const string ParameterResourceDisplayName = "ResourceDisplayName";

        /// <summary>
        /// Selection value for PermittedLocationsType, permit visits at all locations
        /// </summary>
        public const string PermittedLocationsAllowAll = "A";

        /// <summary>
        /// Selection value for PermittedLocationsType, permit only visits at selected locations
        /// </summary>
        public const string PermittedLocationsAllowOnlySpecificLocations = "S";

        /// <summary>
        /// Selection value for PermittedAppointmentReasonsType, permit visits for all reasons
        /// </summary>
        public const string PermittedReasonsAllowAll = "A";

        /// <summary>
        /// Selection value for PermittedAppointmentReasonsType, permit only visits at selected reasons
        /// </summary>
        public const string PermittedReasonsAllowOnlySpecificReasons = "S";

        /// <summary>
        /// Selection value for PermittedAppointmentReasonsType, deny only visits at selected reasons
        /// </summary>
        public const string PermittedReasonsDenyOnlySpecificReasons = "D";

        /// <summary>
        /// Service LocationTable
        /// </summary>
        private const string _AppointmentServiceLocations = "SERVICELOCATIONS";

        /// <summary>
        /// Appointment Reason Table
        /// </summary>
        private const string _AppointmentReasonTable = "AppointmentReason";

        /// <summary>
        /// Duration Column
        /// </summary>
        private const string _AppointmentReasonDuration = "Duration";

        /// <summary>
        /// Expression for the Duration Column in the AppointmentReason Table
        /// </summary>
        private const string _AppointmentReasonDurationExpression = "IIF(ISNULL(LimitPerTimeblock, 0) = 0, 'No limit', LimitPerTimeblock + ' per timeblock')";

        /// <summary>
        /// The name of the table in the returned dataset for the timeblock legend data
        /// </summary>
        private const string TIMEBLOCK_LEGEND_TABLE = "TimeblockNames";

        /// <summary>
        /// Minimal block size in minutes
        /// </summary>
        private const double MINIMAL_BLOCK_INTERVAL = 15;

        /// <summary>
        /// Error Message for timeblock name validation
        /// </summary>
        private const string VALIDATION_ERROR_INVALID_TIMEBLOCK_NAME = "Sorry, the timeblock requires a name.";

        /// <summary>
        /// Error Message for date validation
        /// </summary>
        private const string VALIDATION_ERROR_SAME_DATE = "Sorry, the start and end date and time cannot be the same.";

        /// <summary>
        /// Error Message for date validation
        /// </summary>
        private const string VALIDATION_ERROR_INVALID_END_DATE = "Sorry, the end date has to be after the start date.";

        /// <summary>
        /// Error Message for service location validation
        /// </summary>
        private const string VALIDATION_ERROR_INVALID_SERVICE_LOCATIONS = "When selecting Allow Only Specific Locations you need to specify at least one location to allow.";

        /// <summary>
        /// Error Message for allowed reason validation
        /// </summary>
        private const string VALIDATION_ERROR_INVALID_REASONS = "When selecting Allow Only Specific Reasons you need to specify at least one reason to allow.";

        /// <summary>
        /// Error Message for denied reason validation
        /// </summary>
        private const string VALIDATION_ERROR_INVALID_DENY_REAONS = "When selecting Deny Only Specific Reasons you need to specify at least one reason to deny.";

        /// <summary>
        /// Error Message for reason limit validation
        /// </summary>
        private const string VALIDATION_ERROR_INVALID_REASON_PER_TIMEBLOCK_AMOUNT = "When selecting Allowed Reasons you need to specify positive limits per timeblock.";

        protected const string _NewHelpTopicID = "293";
        protected const string _EditHelpTopicID = "";

        #endregion constants

        #region variables

        protected int _timeblockID = -1;
        protected int _appointmentResourceTypeID = -1;
        protected int _resourceID = -1;
        protected string _resourceDisplayName = "";

        protected TimeblockDetailControl.FocusedControl _setFocusTo = TimeblockDetailControl.FocusedControl.None;

        protected bool _recurring = false;
        protected bool _recurrenceSeriesOpened = false;
        protected DateTime _startDate;
        protected DateTime _endDate;

        protected TimeblockDetailControl _detailControl;
        protected DataSet _timeblockDetailData;
        protected DataSet _timeblockLegendData;

        protected bool _result = false;
        protected bool _refreshCalendar = false;

        public event TaskResultHandler TimeblockModified;
        #endregion variables

        #region constructors

        public TimeblockDetailTask(GeneralParameters parameters)
        {
            // read parameters
            ReadParameters(parameters);

            // display control
            _control = _detailControl = new TimeblockDetailControl(_practiceID, _timeblockID, _recurring && _recurrenceSeriesOpened, _editing);
            _detailControl.Save += new EventHandler(this.Event_Save);
            this.RegisterShortcut(new ShortcutEntry(new EventHandler(this.Event_Save), System.Windows.Forms.Shortcut.CtrlS, typeof(SaveButton)));
            _detailControl.Cancel += new EventHandler(this.Event_Cancel);
            _detailControl.AddRecurrence += new EventHandler(this.Event_AddRecurrence);
            _detailControl.RemoveRecurrence += new EventHandler(this.Event_RemoveRecurrence);

            int timeSlotIntervalMinutes = 0;
            SetDefaultAppointmentOptions(ref timeSlotIntervalMinutes);
            _detailControl.TimeSlotIntervalMinutes = timeSlotIntervalMinutes;

            // get data
            GetData();

            // The loaders return null on failure, once they have shown the error: the task then
            // closes before it opens.
            if (_timeblockDetailData == null)
            {
                Close();
                return;
            }

            // bind grids
            BindData();

            // add Title with Resource name
            UpdateTitle(_resourceDisplayName, _timeblockID);
        }

        #endregion constructors

        #region event handling methods

        private void Event_AddRecurrence(object sender, EventArgs e)
        {
            DataTable data = _timeblockDetailData.Tables["TimeblockRecurrence"];
            // if user is trying to add an appointment recurrence and the timeblock detail data already has a recurrence that is getting deleted that means we need to reject to get the rows back if we add a new row without rejecting we will get an ado exception
            if (data.Rows.Count > 0 && data.Rows[0].RowState == DataRowState.Deleted)
            {
                // The recurrence row was marked Deleted in this session, so "add" restores it
                // instead of adding a second row. Adding a new row next to a Deleted one raises an
                // ADO.NET exception. RejectChanges rolls back every pending change in the
                // recurrence table, not only the deletion.
                data.RejectChanges();
                return;
            }
            // The new row starts with the table's column defaults. Its values are filled in
            // through the control's binding to TimeblockRecurrenceDataSource.
            DataRow recurring = data.NewRow();
            data.Rows.Add(recurring);
        }

        private void Event_Cancel(object sender, EventArgs e)
        {
            _result = false;

            Close();
        }

        private void Event_RemoveRecurrence(object sender, EventArgs e)
        {
            DataTable recurring = _timeblockDetailData.Tables["TimeblockRecurrence"];
            if (recurring.Rows.Count > 0)
            {
                // This removes an Added row outright and marks a loaded row Deleted. A Deleted row
                // stays in Rows, which is why Event_AddRecurrence and ValidateData check RowState.
                recurring.Rows[0].Delete();
            }
        }

        private void Event_Save(object sender, EventArgs e)
        {
            // The control first pushes its pending edits into the bound rows. PrepareDataSet and
            // ValidateData read those rows, so the order matters.
            _detailControl.SaveTimeBlockDetail();
            // update dataSet to include any changes made by the time control
            PrepareDataSet();

            ArrayList errors;

            if (ValidateData(out errors))
            {
                // When the save fails, the window stays open and keeps its data so the user can
                // correct and retry. SaveTimeblockData has already shown the error.
                if (!SaveTimeblockData(_timeblockDetailData, false))
                {
                    return;
                }
                
                _result = true;
                if (ClosingMessage != null)
                {
                    // The save succeeded, so the closing prompt is suppressed before Close.
                    ClosingMessage.ShowMessage = false;
                }

                Close();
            }
            else
            {
                // Each validation message goes on its own line in the control's error area.
                string strErr = "";

                foreach (String vMsg in errors)
                {
                    strErr += vMsg + "\n";
                }

                _detailControl.ErrorMessage = strErr;
                _detailControl.DisplayMessage = true;
            }
        }

        #endregion event handling methods

        #region methods

        /// <summary>
        /// Reads the parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        protected void ReadParameters(GeneralParameters parameters)
        {
            if (parameters.ContainsKey(ParameterPracticeID))
            {
                // PracticeID and Editing are required in both modes. A missing key throws
                // ArgumentException before any control is built.
                _practiceID = Convert.ToInt32(parameters[ParameterPracticeID], CultureInfo.CurrentCulture);
            }
            else
            {
                throw new ArgumentException("PracticeID parameter is required in GeneralParameters");
            }

            if (parameters.ContainsKey(ParameterEditing))
            {
                _editing = Convert.ToBoolean(parameters[ParameterEditing], CultureInfo.CurrentCulture);
            }
            else
            {
                throw new ArgumentException("Editing parameter is required in GeneralParameters");
            }
            if (_editing)
            {
                if (parameters.ContainsKey(ParameterTimeblockID))
                {
                    _timeblockID = Convert.ToInt32(parameters[ParameterTimeblockID], CultureInfo.CurrentCulture);
                }
                else
                {
                    throw new ArgumentException("TimeblockID parameter is required in GeneralParameters");
                }

                if (parameters.ContainsKey(ParameterRecurring))
                {
                    // This is a direct cast, not Convert: the value must be a boxed bool or an
                    // InvalidCastException is thrown.
                    _recurring = (bool)parameters[ParameterRecurring];
                }
                else
                {
                    throw new ArgumentException("Recurring parameter required in GeneralParameters when in edit mode");
                }

                // RecurrenceSeriesOpened is read, and required, only when Recurring is true.
                // Otherwise it stays false, so IsFromRecurring is false.
                if (_recurring && parameters.ContainsKey(ParameterRecurrenceSeriesOpened))
                {
                    _recurrenceSeriesOpened = (bool)parameters[ParameterRecurrenceSeriesOpened];
                }
                else if (_recurring && !parameters.ContainsKey(ParameterRecurrenceSeriesOpened))
                {
                    throw new ArgumentException("RecurrenceSeriesOpened parameter required in GeneralParameters when in edit mode");
                }

                // When editing, the dates are optional. They matter only for a single occurrence,
                // where they replace the series dates in GetTimeblockDetailData.
                if (parameters.ContainsKey(ParameterStartDate))
                {
                    _startDate = Convert.ToDateTime(parameters[ParameterStartDate], CultureInfo.CurrentCulture);
                }

                if (parameters.ContainsKey(ParameterEndDate))
                {
                    _endDate = Convert.ToDateTime(parameters[ParameterEndDate], CultureInfo.CurrentCulture);
                }
            }
            else
            {
                if (parameters.ContainsKey(ParameterStartDate))
                {
                    _startDate = Convert.ToDateTime(parameters[ParameterStartDate], CultureInfo.CurrentCulture);
                }
                else
                {
                    throw new ArgumentException("StartDate parameter required in GeneralParameters");
                }

                if (parameters.ContainsKey(ParameterEndDate))
                {
                    _endDate = Convert.ToDateTime(parameters[ParameterEndDate], CultureInfo.CurrentCulture);
                }
                else
                {
                    throw new ArgumentException("EndDate parameter required in GeneralParameters");
                }

                if (parameters.ContainsKey(ParameterAppointmentResourceTypeID))
                {
                    // These are direct casts, so the values must be boxed ints. When absent they
                    // default to 0, not the field initializer -1.
                    _appointmentResourceTypeID = (int)parameters[ParameterAppointmentResourceTypeID];
                }
                else
                {
                    _appointmentResourceTypeID = 0;
                }

                if (parameters.ContainsKey(ParameterResourceID))
                {
                    _resourceID = (int)parameters[ParameterResourceID];
                }
                else
                {
                    _resourceID = 0;
                }

                if (parameters.ContainsKey(ParameterResourceDisplayName))
                {
                    _resourceDisplayName = (string)parameters[ParameterResourceDisplayName];
                }

                //adjustment to check if there is any issue because of differences in the clocks between servers and/or clients
                if (_startDate.AddMinutes(MINIMAL_BLOCK_INTERVAL) > _endDate)
                {
                    _endDate = _startDate.AddMinutes(MINIMAL_BLOCK_INTERVAL);
                }
            }
        }

        /// <summary>
        /// Returns the data that will be displayed on the screen and stores updates the private variables
        /// </summary>
        protected void GetData()
        {
            // The detail data must load first. When editing, it replaces _resourceID and
            // _appointmentResourceTypeID, which the legend query then uses. A failed detail load
            // (already reported) leaves no data, and the legend is not asked for.
            GetTimeblockDetailData();
            if (_timeblockDetailData == null)
                return;
            GetTimeblockLegendData();
        }

        /// <summary>
        /// Returns the data that will be displayed on the screen and stores updates the private variables
        /// </summary>
        protected void GetTimeblockDetailData()
        {
            if (_editing)
            {
                if (IsFromRecurring())
                {
                    _timeblockDetailData = GetTimeblockDetailData(_timeblockID, _startDate, _endDate);
                }
                else
                {
                    _timeblockDetailData = GetTimeblockDetailData(_timeblockID);
                }
                if (_timeblockDetailData == null)
                    return;

                // When editing, the stored timeblock's resource and resource type win over any
                // passed parameters. The table must hold at least one row.
                _resourceID = (int)_timeblockDetailData.Tables["Timeblock"].Rows[0][ParameterResourceID];
                _appointmentResourceTypeID = (int)_timeblockDetailData.Tables["Timeblock"].Rows[0][ParameterAppointmentResourceTypeID];
            }
            else
            {
                _timeblockDetailData = CreateTimeblockDetailData();
                if (_timeblockDetailData == null)
                    return;
            }

            // add computed column for appointment reasons
            DataTable appointmentReasons = _timeblockDetailData.Tables["TimeblockToAppointmentReason"];
            // This is a computed display column. A null or 0 LimitPerTimeblock shows "No limit",
            // and 3 shows "3 per timeblock". Adding the column a second time on the same table
            // would throw a duplicate-column error.
            appointmentReasons.Columns.Add(_AppointmentReasonDuration, typeof(string), _AppointmentReasonDurationExpression);

            _refreshCalendar = true;
        }

        /// <summary>
        /// Returns the data that will be displayed on the screen and stores updates the private variables
        /// </summary>
        protected void GetTimeblockLegendData()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IAppointmentBroker appointmentBroker = BrokerFactory.GetAppointmentBroker();

                // The legend lists the distinct timeblock names for this practice, resource and
                // resource type.
                QueryServiceResponse response = appointmentBroker.GetDistinctTimeblockNames(_practiceID,
                                                                                            _resourceID,
                                                                                            _appointmentResourceTypeID);
                // On failure, _timeblockLegendData stays unset; BindData reads it afterwards.
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                    return;
                }

                _timeblockLegendData = response.Data;

            }
            catch (Exception exp)
            {
                ExceptionHandler.HandleException(exp);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Binds the required data to the controls
        /// </summary>
        protected void BindData()
        {
            _detailControl.LocationsGridSetupData = LoadDocumentFromResource(this.GetType(), "Grid_TimeblockDetails_Locations.xml");
            _detailControl.AllowedReasonsGridSetupData = LoadDocumentFromResource(this.GetType(), "Grid_TimeblockDetails_AllowedReasons.xml");
            _detailControl.DeniedReasonsGridSetupData = LoadDocumentFromResource(this.GetType(), "Grid_TimeblockDetails_DeniedReasons.xml");

            // The legend grid binds to the "TimeblockNames" table of the returned dataset.
            _detailControl.TimeblockLegendDataSource = _timeblockLegendData.Tables[TIMEBLOCK_LEGEND_TABLE].DefaultView;

            // CalendarDate is added only when the service data lacks it, so binding works for both
            // new and loaded timeblocks.
            if (!_timeblockDetailData.Tables["Timeblock"].Columns.Contains("CalendarDate"))
            {
                _timeblockDetailData.Tables["Timeblock"].Columns.Add("CalendarDate", typeof(DateTime));
            }

            _detailControl.TimeblockGeneralDataSource = _timeblockDetailData.Tables["Timeblock"].DefaultView;
            _detailControl.TimeblockRecurrenceDataSource = _timeblockDetailData.Tables["TimeblockRecurrence"].DefaultView;
            _detailControl.TimeblockToServiceLocationDataSource = _timeblockDetailData.Tables["TimeblockToServiceLocation"].DefaultView;
            // The allowed and denied reason grids share one table. ValidateData separates the rows
            // by the Allowed column (1 for allowed, 0 for denied).
            _detailControl.TimeblockToAllowedAppointmentReasonDataSource = _timeblockDetailData.Tables["TimeblockToAppointmentReason"].DefaultView;
            _detailControl.TimeblockToDeniedAppointmentReasonDataSource = _timeblockDetailData.Tables["TimeblockToAppointmentReason"].DefaultView;
            _detailControl.ServiceLocationDataSource = _timeblockDetailData.Tables[_AppointmentServiceLocations].DefaultView;
            _detailControl.AppointmentReasonDataSource = _timeblockDetailData.Tables[_AppointmentReasonTable].DefaultView;

            //information needed for Timeblock name label
            if (_timeblockDetailData.Tables["AppointmentResource"].DefaultView.Count > 0)
            {
                // The resource name from the data replaces any ResourceDisplayName parameter, and
                // UpdateTitle uses it.
                DataRowView resource = _timeblockDetailData.Tables["AppointmentResource"].DefaultView[0];
                _resourceDisplayName = Convert.ToString(resource["Name"]);
            }
        }

        /// <summary>
        /// Update the title displayed on the task window title bar
        /// </summary>
        /// <param name="resourceDisplayName">Display name of the resource</param>
        /// <param name="timeblockID">Id of the timeblock</param>
        private void UpdateTitle(string resourceDisplayName, int timeblockID)
        {
            string title = "";

            title = (_editing) ? "Edit Timeblock" : "New Timeblock";
            // New and edit modes use different help topic IDs; the edit ID is empty.
            this.HelpTopicId = (_editing) ? _EditHelpTopicID : _NewHelpTopicID;

            if (resourceDisplayName.Trim().Length > 0)
            {
                title = title + " - " + resourceDisplayName;
            }
            // -1 marks a timeblock not yet saved, so no ID is shown in the title.
            if (timeblockID != -1)
            {
                title = title + " (" + timeblockID.ToString() + ")";
            }

            SetTitle(title);
        }

        /// <summary>
        /// Returns the initial blank data. 
        /// </summary>
        private DataSet CreateTimeblockDetailData()
        {
            DataSet retValue = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IAppointmentBroker appointmentBroker = BrokerFactory.GetAppointmentBroker();

                CreateServiceResponse response = appointmentBroker.CreateTimeblockDetail(_practiceID);
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                    return null;
                }

                DataTable timeblockData = response.BlankData.Tables["Timeblock"];

                // The blank row takes the defaults: no recurrence, all locations and reasons
                // allowed, limit off with an amount of 1, and TimeblockColor -1.
                DataRow dr = timeblockData.NewRow();
                dr[TimeblockDetailTask.ParameterTimeblockID] = _timeblockID;
                dr[TimeblockDetailTask.ParameterPracticeID] = _practiceID;
                dr[TimeblockDetailTask.ParameterStartDate] = _startDate;
                dr[TimeblockDetailTask.ParameterEndDate] = _endDate;
                dr["AllDay"] = 0;
                dr["TimeblockColor"] = -1;
                dr[TimeblockDetailTask.ParameterAppointmentResourceTypeID] = _appointmentResourceTypeID;
                dr[TimeblockDetailTask.ParameterResourceID] = _resourceID;
                dr["IsRecurring"] = false;
                dr["DoNotSchedule"] = false;
                dr["AllowOverbooking"] = false;
                dr["LimitTo"] = false;
                dr["LimitToAmount"] = 1;
                dr["DisplayDenialExplanation"] = false;
                dr["PermittedLocationsType"] = TimeblockDetailTask.PermittedLocationsAllowAll;
                dr["PermittedReasonsType"] = TimeblockDetailTask.PermittedReasonsAllowAll;

                timeblockData.Rows.Add(dr);

                retValue = response.BlankData;
            }
            catch (Exception exp)
            {
                ExceptionHandler.HandleException(exp);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return retValue;
        }

        /// <summary>
        /// Returns the timeblock detail data. 
        /// </summary>
        private DataSet GetTimeblockDetailData(int timeblockID, DateTime start, DateTime end)
        {
            // A single occurrence of a series loads the series row, then takes the occurrence's
            // dates. It gets a UniqueID built from the series ID and occurrence start, and
            // IsRecurring is cleared. SaveTimeblockData then sends it through
            // AddTimeblockFromRecurringDetail.
            DataSet data = GetTimeblockDetailData(timeblockID);
            // A failed load (already reported) is passed on as null.
            if (data == null)
                return null;

            data.Tables["Timeblock"].Rows[0][TimeblockDetailTask.ParameterStartDate] = start;
            data.Tables["Timeblock"].Rows[0][TimeblockDetailTask.ParameterEndDate] = end;
            data.Tables["Timeblock"].Rows[0]["UniqueID"] = AppointmentHelper.CreateUniqueKey(_timeblockID, start);
            data.Tables["Timeblock"].Rows[0]["IsRecurring"] = false;

            _refreshCalendar = true;

            return data;
        }

        /// <summary>
        /// Returns the timeblock detail data for the timeblockid
        /// </summary>
        protected DataSet GetTimeblockDetailData(int timeblockID)
        {
            DataSet retValue = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IAppointmentBroker appointmentBroker = BrokerFactory.GetAppointmentBroker();

                QueryServiceResponse response = appointmentBroker.GetTimeblockDetail(timeblockID, _practiceID);
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                    return null;
                }

                retValue = response.Data;
            }
            catch (Exception exp)
            {
                ExceptionHandler.HandleException(exp);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return retValue;
        }

        public override void OnLoadTask()
        {
            _detailControl.OnLoadTask();
            base.OnLoadTask();
        }

        /// <summary>
        /// Called after the task has been activated; after all UI elements are rendered and initialized
        /// </summary>
        public override void OnTaskActivated()
        {
            // When nothing else is requested, focus goes to the timeblock name. It is reset to
            // None after use, so each activation starts from the default.
            if (_setFocusTo == TimeblockDetailControl.FocusedControl.None)
            {
                _setFocusTo = TimeblockDetailControl.FocusedControl.TimeblockName;
            }

            _detailControl.SetFocusToControl(_setFocusTo);
            _setFocusTo = TimeblockDetailControl.FocusedControl.None;

            base.OnTaskActivated();
        }

        /// <summary>
        /// On window close save the status
        /// </summary>
        protected override void OnUnload()
        {
            Hashtable result = new Hashtable();
            // "Refresh", "Recurring" and "RecurrenceSeriesOpened" are always returned. "Data" is
            // added only when the save succeeded.
            result.Add("Refresh", _refreshCalendar);
            result.Add(TimeblockDetailTask.ParameterRecurring, _recurring);
            result.Add(TimeblockDetailTask.ParameterRecurrenceSeriesOpened, _recurrenceSeriesOpened);

            if (_result)
            {
                result.Add("Data", _timeblockDetailData);
            }

            HashtableResultObject resultObj = new HashtableResultObject(_result, result);

            // Both the general result and the TimeblockModified event receive the same result
            // object.
            OnResult(resultObj);
            OnTimeblockModified(resultObj);

            base.OnUnload();
        }

        /// <summary>
        /// Called when Timeblock modified.
        /// </summary>
        /// <param name="result">The result.</param>
        protected virtual void OnTimeblockModified(ResultObject result)
        {
            // Copying the event into a local first keeps the null check and the call on the same
            // delegate list.
            TaskResultHandler StateChanged = this.TimeblockModified;
            if (StateChanged == null)
                return;
            TaskResultHandler vTaskSaved = StateChanged;
            ResultEventArgs resultArgs = new ResultEventArgs();
            resultArgs.ResultObject = result;
            vTaskSaved(this, resultArgs);
        }

        /// <summary>
        /// Indicates whether this instance is from recurring.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance is from recurring; otherwise, <c>false</c>.
        /// </returns>
        private bool IsFromRecurring()
        {
            // True only when one occurrence of a recurring series is edited, not the whole series.
            return _recurring && !_recurrenceSeriesOpened;
        }

        /// <summary>
        /// set Start End Date time if all day is selected
        /// </summary>
        protected void PrepareDataSet()
        {
            // Only all-day blocks are adjusted. Timed blocks keep the start and end the user
            // entered.
            if (_detailControl.AllDay)
            {
                DataRow row = _timeblockDetailData.Tables["Timeblock"].Rows[0];
                SetStartEndDate(row, (DateTime)row[TimeblockDetailTask.ParameterStartDate], (DateTime)row[TimeblockDetailTask.ParameterEndDate], _detailControl.AllDay);
            }
        }

        /// <summary>
        /// Validates the data.
        /// </summary>
        /// <param name="errorMessages">Returns a list of errors that happened during validation</param>
        /// <returns>
        /// <c>true</c> data is valid; otherwise, <c>false</c>.
        /// </returns>
        protected bool ValidateData(out ArrayList errorMessages)
        {
            ArrayList messages = new ArrayList();

            DataRow row = _timeblockDetailData.Tables["Timeblock"].Rows[0];

            if (Convert.ToString(row["TimeblockName"]).Trim().Length < 1)
            {
                messages.Add(VALIDATION_ERROR_INVALID_TIMEBLOCK_NAME);
            }
            // Time-order checks are skipped for all-day blocks, since PrepareDataSet has just set
            // their start and end.
            if (_detailControl.AllDay == false && Convert.ToDateTime(row[ParameterStartDate]) == Convert.ToDateTime(row[ParameterEndDate]))
            {
                messages.Add(VALIDATION_ERROR_SAME_DATE);
            }
            if (_detailControl.AllDay == false && Convert.ToDateTime(row[ParameterStartDate]) > Convert.ToDateTime(row[ParameterEndDate]))
            {
                messages.Add(VALIDATION_ERROR_INVALID_END_DATE);
            }
            // A Deleted recurrence row is skipped: reading its fields throws, and the recurrence
            // is being removed anyway.
            if (_timeblockDetailData.Tables.Contains("TimeblockRecurrence") && 
                _timeblockDetailData.Tables["TimeblockRecurrence"].Rows.Count > 0 &&
                _timeblockDetailData.Tables["TimeblockRecurrence"].Rows[0].RowState != DataRowState.Deleted)
            {
                DataRow recurring = _timeblockDetailData.Tables["TimeblockRecurrence"].Rows[0];
                List<string> errors = AppointmentHelper.GetRecurrenceErrors(recurring, (DateTime)row[ParameterStartDate]);

                foreach (string message in errors)
                {
                    messages.Add(message);
                }
            }

            // "Allow only specific locations" needs at least one row in the location view.
            if (_detailControl.AllowSpecificLocations && _timeblockDetailData.Tables["TimeblockToServiceLocation"].DefaultView.Count == 0)
            {
                messages.Add(VALIDATION_ERROR_INVALID_SERVICE_LOCATIONS);
            }

            if (_detailControl.AllowSpecificReasons)
            {
                DataView allowedReasons = new DataView(_timeblockDetailData.Tables["TimeblockToAppointmentReason"]);
                // Allowed = 1 marks allowed reasons and Allowed = 0 marks denied ones, in the
                // shared TimeblockToAppointmentReason table.
                allowedReasons.RowFilter = "Allowed = 1";

                if (allowedReasons.Count == 0)
                {
                    messages.Add(VALIDATION_ERROR_INVALID_REASONS);
                }
            }

            if (_detailControl.DenySpecificReasons)
            {
                DataView deniedReasons = new DataView(_timeblockDetailData.Tables["TimeblockToAppointmentReason"]);
                deniedReasons.RowFilter = "Allowed = 0";

                if (deniedReasons.Count == 0)
                {
                    messages.Add(VALIDATION_ERROR_INVALID_DENY_REAONS);
                }
            }

            if (_detailControl.AllowSpecificReasons)
            {
                DataView reasonsAllowed = _timeblockDetailData.Tables["TimeblockToAppointmentReason"].DefaultView;

                foreach (DataRowView reason in reasonsAllowed)
                {
                    // A null limit, or 0, means no limit, per the Duration expression. Only
                    // negative limits are rejected, with one message per offending row.
                    if (reason["LimitPerTimeblock"] != DBNull.Value && (int)reason["LimitPerTimeblock"] < 0)
                    {
                        messages.Add(VALIDATION_ERROR_INVALID_REASON_PER_TIMEBLOCK_AMOUNT);
                    }
                }
            }

            errorMessages = messages;

            if (messages.Count > 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Saves the timeblock data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        private bool SaveTimeblockData(DataSet data, bool forceSaveWithOverbooking)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IAppointmentBroker appointmentBroker = BrokerFactory.GetAppointmentBroker();

                UpdateServiceResponse response = null;
                // A single occurrence is saved as a new timeblock split from its series;
                // everything else goes through the update call.
                if (IsFromRecurring())
                {
                    response = appointmentBroker.AddTimeblockFromRecurringDetail(data, forceSaveWithOverbooking, CreateClientDateTable());
                }
                else
                {
                    response = appointmentBroker.UpdateTimeblockDetail(data, forceSaveWithOverbooking, CreateClientDateTable());
                }
                if (!response.Success)
                {
                    // Business rule violations are shown as information, not as errors.
                    if (response.BusinessViolation != null && response.BusinessViolation.Length > 0)
                    {
                        MessageBoxHelper.ShowInformation(response.BusinessViolation);
                        return false;
                    }
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                    return false;
                }

                // in recurring series must reload upon closing control
                if (data.Tables["TimeblockRecurrence"].Rows.Count > 0)
                {
                    if (data.Tables["TimeblockRecurrence"].Rows[0].RowState == DataRowState.Modified || data.Tables["TimeblockRecurrence"].Rows[0].RowState == DataRowState.Added)
                    {
                        _refreshCalendar = true;
                        _recurring = true;
                    }
                }

                // update task timeblockID to generated ID if this was a new timeblock that was saved.
                data.Tables["Timeblock"].Rows[0][TimeblockDetailTask.ParameterTimeblockID] = response.GeneratedID;
                data.AcceptChanges();
            }
            catch (Exception exp)
            {
                ExceptionHandler.HandleException(exp);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return true;
        }

        protected DataTable CreateClientDateTable()
        {
            DataTable retValue = new DataTable();
            retValue.Columns.Add("ClientDate", typeof(DateTime));
            DataRow dr = retValue.NewRow();
            // Only the client's local date is sent; the time of day is dropped.
            dr["ClientDate"] = System.DateTime.Now.Date;
            retValue.Rows.Add(dr);

            return retValue;
        }
        #endregion methods
    }
}
