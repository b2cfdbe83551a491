/*
 * Gives the shared calendar base a timeblock-specific control, titles and detail task, and turns
 * calendar actions into appointment broker calls for timeblocks: loading by date range, moving,
 * copying, deleting, deleting one occurrence of a recurring block, and creating a block from a
 * recurring one. The write calls pack the block ID, dates and target resource into a one-row
 * DataTable, and most calls also pass the base class's client date table. Every broker call shows
 * a wait cursor that a finally block restores. Failures go to ExceptionHandler and return -1,
 * false or null. Loading also resets _includeAllResources from what the service returned.
 */
using System;
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;

using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;

using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls;

using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using System.Data;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar
{
    [SoftwareFeatureRestriction(SoftwareFeature.HighVolumeAppointments)]
    [TaskName("Timeblock Calendar")]
    [HelpTopicId("325")]
    class TimeblockCalendarTask : CalendarTaskBase
    {
        #region Variables
        /// <summary>
        /// UpdateTitle picks one of these three titles from the date selection type; any other
        /// selection type leaves the current title unchanged.
        /// </summary>
        private const string _DailyTitle = "Daily Timeblock Calendar";
        private const string _WeeklyTitle = "Weekly Timeblock Calendar";
        private const string _WorkweekTitle = "Workweek Timeblock Calendar";

        //detail task to load;
        private const string _DetailTask = "Timeblock Detail";

        #endregion
        #region Public Constructors
        public TimeblockCalendarTask(int practiceID)
            : base(practiceID)
        {
            // The same control instance is stored in both the base field _control and the
            // calendar-specific _calendarControl, so the base class and this class work on one
            // control.
            _control = _calendarControl = new TimeblockCalendarControl();

            // The base class is told which detail task, table name and ID parameter name to use
            // for timeblocks; "TimeblockID" matches the key column in the DataTables built below.
            _appointmentDetailsTask = _DetailTask;
            _appointmentTable = "Timeblock";

            // Starts false and is recomputed by GetAppointmentsByDate after every load.
            _includeAllResources = false;
            _parameterAppointmentID = "TimeblockID";

            // The control is handed whatever object _appointments holds when this constructor
            // runs, along with the base's month-loading setting.
            _calendarControl.Appointments = _appointments;
            _calendarControl.LoadCalendarByMonth = _loadByMonth;
            _calendarControl.DefaultFirstResource = true;
        }
        #endregion
        #region Protected Properties
        #endregion
        #region Protected Methods
        protected override void EnforceSecurity()
        {
            // Creating a block needs ScheduleNew; opening an existing one needs either of the two
            // open permissions.
            _securityNewAppointment = SystemSettingsController.HasPermission(SecurityPermission.ScheduleNew);
            _securityOpenExistingAppointment = SystemSettingsController.HasPermission(SecurityPermission.ScheduleOpenMyAppointments) || SystemSettingsController.HasPermission(SecurityPermission.ScheduleOpenAllAppointments);
        }

        protected override void UpdateTitle(DateSelectionType type)
        {
            switch (type)
            {
                case DateSelectionType.Day:
                    SetTitle(_DailyTitle);
                    break;
                case DateSelectionType.Week:
                    SetTitle(_WeeklyTitle);
                    break;
                case DateSelectionType.Workweek:
                    SetTitle(_WorkweekTitle);
                    break;
            }
        }

        protected override NorvavoAppointments CreateAppointmentsCollection()
        {
            // The collection uses the timeblock factory and reads the calendar info of the control
            // set in the constructor.
            return new InfragisticsAppointments(new NorvavoTimeblockFactory(),_calendarControl.CalendarInfo);
        }
        /// <summary>
        /// Returns the ID the service generates for the new block, or -1 when the service reports
        /// failure or an exception is handled.
        /// </summary>
        protected override int CreateAppointmentFromRecurring(int appointmentID, DateTime startDate, DateTime endDate, bool allDay, bool copyDocuments, bool checkDocuments, bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation)
        {
            int generatedID = -1;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();

                // This request row carries only the ID and the two dates, with no AllDay or
                // resource columns.
                DataTable appointmentDate = new DataTable();
                appointmentDate.Columns.Add("TimeblockID", typeof(int));
                appointmentDate.Columns.Add("StartDate", typeof(DateTime));
                appointmentDate.Columns.Add("EndDate", typeof(DateTime));

                DataRow newRow = appointmentDate.NewRow();

                newRow["TimeblockID"] = appointmentID;
                newRow["StartDate"] = startDate;
                newRow["EndDate"] = endDate;

                appointmentDate.Rows.Add(newRow);

                UpdateServiceResponse updateResponse = broker.CreateTimeblockBasedOnRecurringAppointment(appointmentDate, copyDocuments, checkDocuments, forceSaveWithOverbooking, CreateClientDateTable());
                if (!updateResponse.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(updateResponse, string.Empty, false);
                    return -1;
                }
                generatedID = updateResponse.GeneratedID;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                // Runs on every exit path, including the early return of -1, so the wait cursor
                // never stays up.
                Cursor.Current = Cursors.Default;
            }
            return generatedID;
        }

        /// <summary>
        /// Moves a block to new times and possibly a new resource; false is returned when the
        /// service reports failure or an exception is handled.
        /// </summary>
        protected override bool UpdateAppointment(int appointmentID, DateTime startDate, DateTime endDate, bool allDay, NorvavoAppointmentBase appointment, ResourceInfo destinationResource, bool modifyTimeOnly, bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation, DateTime? calendarDate)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();

                DataTable appointmentDate = new DataTable();
                appointmentDate.Columns.Add("TimeblockID", typeof(int));
                appointmentDate.Columns.Add("StartDate", typeof(DateTime));
                appointmentDate.Columns.Add("EndDate", typeof(DateTime));
                // Unlike the recurring case, this row also names the target resource and the
                // calendar date, so a move can change resource as well as times.
                appointmentDate.Columns.Add("AllDay", typeof(bool));

                appointmentDate.Columns.Add("AppointmentResourceTypeID", typeof(int));
                appointmentDate.Columns.Add("ResourceID", typeof(int));
                appointmentDate.Columns.Add("CalendarDate", typeof(DateTime));

                DataRow newRow = appointmentDate.NewRow();

                // A DateTime column rejects a plain null, so a missing calendar date is stored as
                // DBNull.Value.
                if(calendarDate.HasValue)
                {
                    newRow["CalendarDate"] = calendarDate.Value;
                }
                else
                {
                    newRow["CalendarDate"] = DBNull.Value;
                }

                newRow["TimeblockID"] = appointmentID;

                // destinationResource must not be null here; a null would raise an exception that
                // the catch block turns into a false return.
                newRow["AppointmentResourceTypeID"] = destinationResource.AppointmentResourceTypeID;
                newRow["ResourceID"] = destinationResource.ResourceID;

                // The start, end and all-day values are written by the base helper
                // SetStartEndDate, which receives the allDay flag together with the dates.
                SetStartEndDate(newRow, startDate, endDate, allDay);

                appointmentDate.Rows.Add(newRow);

                UpdateServiceResponse updateResponse = broker.UpdateTimeblockDate(appointmentDate, modifyTimeOnly, forceSaveWithOverbooking, CreateClientDateTable());
                if (!updateResponse.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(updateResponse, string.Empty, false);
                    return false;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return true;
        }

        protected override DataSet GetAppointmentsByDate(DateTime startDate, DateTime endDate, bool loadResources, ResourceInfo resource)
        {
            QueryServiceResponse response = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();

                // -1 for both type and ID asks for no particular resource; for example a null
                // resource sends (-1, -1), while a resource with type 2 and ID 7 sends (2, 7).
                int appResType = -1;
                int resourceID = -1;

                //assign particular resource if selected
                if (resource != null)
                {
                    appResType = resource.AppointmentResourceTypeID;
                    resourceID = resource.ResourceID;
                }

                response = broker.GetTimeblocksByDate(_practiceID, appResType, resourceID, CreateDateTable(startDate, endDate), loadResources);

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, string.Empty, false);
                    return null;
                }

                // When the resource table comes back present but empty, the flag is set so that
                // all resources are included; a missing table or one with rows clears it.
                if (response.Data.Tables.Contains(_AppointmentResourceTable) &&
                    response.Data.Tables[_AppointmentResourceTable].Rows.Count == 0)
                {
                    _includeAllResources = true;
                }
                else
                {
                    _includeAllResources = false;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            // Null comes back on a service failure or when the broker call throws; if an exception
            // is raised after the response is assigned, its Data is still returned.
            return response != null ? response.Data : null;
        }

        /// <summary>
        /// Returns true only when the service deletes the block.
        /// </summary>
        protected override bool DeleteAppointment(int appointmentID)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();
                UpdateServiceResponse response = broker.DeleteTimeblock( appointmentID);
                if (!response.Success)
                {
                    // A non-empty business rule message is shown as a warning box titled with the
                    // active form's text, or the application name when no form is active; other
                    // failures go to the general handler.
                    if (response.BusinessViolation != null && response.BusinessViolation.Length > 0)
                    {
                        MessageBox.Show(response.BusinessViolation, ((Form.ActiveForm != null) ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"]), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        ExceptionHandler.HandleServiceResponseError(response, string.Empty, false);
                    }
                    return false;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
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
                // The date range starts and ends at startDate, so the request names only the
                // occurrence on that date.
                UpdateServiceResponse response = broker.DeleteRecurringTimeblock(appointmentID, CreateDateTable(startDate, startDate));
                if (!response.Success)
                {
                    if (response.BusinessViolation != null && response.BusinessViolation.Length > 0)
                    {
                        MessageBox.Show(response.BusinessViolation, ((Form.ActiveForm != null) ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"]), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        ExceptionHandler.HandleServiceResponseError(response, string.Empty, false);
                    }
                    return false;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return true;
        }

        /// <summary>
        /// Returns the ID of the new copy, or -1 when the service fails or an exception is handled.
        /// </summary>
        protected override int CopyAppointment(int appointmentID, DateTime startDate, DateTime endDate, bool allDay, NorvavoAppointmentBase appointment, ResourceInfo destinationResource, bool copyDocuments, bool checkDocuments, bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation, DateTime? calendarDate)
        {
            int generatedID = -1;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();

                // Same columns as the move request in UpdateAppointment, except that this table is
                // named "Timeblock".
                DataTable appointmentDate = new DataTable("Timeblock");
                appointmentDate.Columns.Add("TimeblockID", typeof(int));
                appointmentDate.Columns.Add("StartDate", typeof(DateTime));
                appointmentDate.Columns.Add("EndDate", typeof(DateTime));
                appointmentDate.Columns.Add("AllDay", typeof(bool));
                appointmentDate.Columns.Add("AppointmentResourceTypeID", typeof(int));
                appointmentDate.Columns.Add("ResourceID", typeof(int));
                appointmentDate.Columns.Add("CalendarDate", typeof(DateTime));

                DataRow newRow = appointmentDate.NewRow();
                newRow["TimeblockID"] = appointmentID;
  
                SetStartEndDate(newRow, startDate, endDate, allDay);
                newRow["AppointmentResourceTypeID"] = destinationResource.AppointmentResourceTypeID;
                newRow["ResourceID"] = destinationResource.ResourceID;

                // The cast to object is needed so that both sides of ?? share a type; a null
                // calendarDate becomes DBNull.Value.
                newRow["CalendarDate"] = calendarDate ?? (object)DBNull.Value;

                appointmentDate.Rows.Add(newRow);

                // Copying goes through CopyTimeblock and passes both document flags and the
                // overbooking flag.
                UpdateServiceResponse updateResponse = broker.CopyTimeblock(appointmentDate, copyDocuments, checkDocuments, forceSaveWithOverbooking, CreateClientDateTable());


                if (!updateResponse.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(updateResponse, string.Empty, false);
                    return -1;
                }
                generatedID = updateResponse.GeneratedID;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            // generatedID keeps its initial -1 unless the service succeeds, so an exception also
            // ends in -1.
            return generatedID;
        }
        #endregion
    }
}
