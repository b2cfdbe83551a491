/*
 * Hosts a calendar task: on load it reads the practice's saved calendar settings and workday
 * options, applies security, wires the calendar control's events, then loads appointments for the
 * displayed date range. `_calendarControl` must be set by a derived class before `OnLoadTask`
 * runs, since every step uses it. Appointments are cached per resource in `_appointments`. Only
 * the displayed range is queried for each checked resource, and only when its collection reports
 * that range as not yet loaded. Control events such as paste, drag, delete and open become calls
 * to the abstract data methods, usually followed by a full reload. The checked resources are saved
 * back on unload.
 */
using Infragistics.Win.UltraWinSchedule;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using Norvavo.Windows.Tasks;
using DevExpress.XtraEditors.Controls;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar
{

	internal abstract class CalendarTaskBase : GenericTaskController
	{
		/// <summary>
		/// Raised by `OnCalendarModified` after the date control is refreshed; holds at most the
		/// delegates assigned to it and is skipped when null.
		/// </summary>
		public EventHandler CalendarModified = null;

		#region Private Member Variables

		/// <summary>
		/// Column names of the `AppointmentResource` table that `LoadResources` turns into
		/// `ResourceInfo` entries; the type and ID names double as detail-task parameter names
		/// below.
		/// </summary>
		private const string _ResourceDisplay = "Name";
		private const string _ResourceTypeID = "AppointmentResourceTypeID";
		private const string _ResourceID = "ResourceID";

        private const string _DailyTitle = "Daily Calendar";
        private const string _WeeklyTitle = "Weekly Calendar";
        private const string _WorkweekTitle = "Workweek Calendar";
        private const string _MonthlyTitle = "Monthly Calendar";

		/// <summary>
		/// Table read from the calendar-options response by `GetCalendarOptions`.
		/// </summary>
		private const string _CalendarOptionsTable = "Practice";
		protected const string _AppointmentResourceTable = "AppointmentResource";
		/// <summary>
		/// Slot length in minutes used when no practice options are available.
		/// </summary>
		private const int _DefaultInterval = 15;

		#endregion

		#region Protected Member Variables

		protected CalendarControlBase _calendarControl = null;
		private bool _taskLoaded = false;
		protected int _practiceID = -1;
		/// <summary>
		/// One appointment collection per resource in `_allResources`, created in `InitializeData`;
		/// lookups depend on `ResourceInfo` matching as a dictionary key.
		/// </summary>
		protected Dictionary<ResourceInfo, NorvavoAppointments> _appointments = new Dictionary<ResourceInfo, NorvavoAppointments>();
		/// <summary>
		/// Resources currently checked in the control, rebuilt under its `SyncRoot` lock by
		/// `AddSelectedResourcesToCalendar`.
		/// </summary>
		protected ResourceInfoList _currentResources = new ResourceInfoList();
		protected bool _loadByMonth = false;
		/// <summary>
		/// Stays false until a first query returns an appointment table, so `LoadAppointments`
		/// retries the first-time path after a failed query.
		/// </summary>
		private bool _resourcesLoaded = false;
		protected bool _defaultAllResources = false;
		/// <summary>
		/// When true, `LoadResources` puts an "All" entry with type and ID -1 at the top of the
		/// resource list.
		/// </summary>
		protected bool _includeAllResources = true;
		protected string _appointmentDetailsTask = "Appointment Details";
		protected string _appointmentTable = "Appointment";
		/// <summary>
		/// Appointment type code compared in `Event_DisplayAppointment`; such appointments are not
		/// opened.
		/// </summary>
		protected string _groupAppointment = "G";

		protected string _parameterStartDate = "StartDate";
		protected string _parameterEndDate = "EndDate";

		protected string _parameterAppointmentID = "AppointmentID";
		protected string _parameterEditing = "Editing";
		protected string _parameterRecurring = "Recurring";
		protected string _parameterRecurrenceSeriesOpened = "RecurrenceSeriesOpened";
		protected string _parameterAppointmentResourceTypeID = _ResourceTypeID;
		protected string _parameterResourceID = _ResourceID;
		protected string _parameterResourceDisplayName = "ResourceDisplayName";
		protected ResourceInfoList _allResources = new ResourceInfoList();

		/// <summary>
		/// Only the time of day matters here: 8:00 to 16:59, matching the options path where a
		/// configured 17:00 end becomes 16:59.
		/// </summary>
		private readonly DateTime _DefaultStartTime = new DateTime(1, 1, 1, 8, 0, 0);
		private readonly DateTime _DefaultEndTime = new DateTime(1, 1, 1, 16, 59, 0);
		protected CalendarSettings _calendarSettings = null;
		/// <summary>
		/// Both flags start false, so no detail dialog opens unless `EnforceSecurity` grants the
		/// permission.
		/// </summary>
		protected bool _securityNewAppointment = false;
		protected bool _securityOpenExistingAppointment = false;

		#endregion

		#region Abstract Methods

		protected abstract void EnforceSecurity();
		/// <summary>
		/// Called with `loadResources` true on the first load, so the result also carries the
		/// `AppointmentResource` table; the resource may be null or the -1/-1 "All" entry.
		/// </summary>
		protected abstract DataSet GetAppointmentsByDate(DateTime startDate, DateTime endDate, bool loadResources, ResourceInfo resource);
		/// <summary>
		/// The returned value is used as the new appointment's ID; a negative value means nothing
		/// was created.
		/// </summary>
		protected abstract int CreateAppointmentFromRecurring(int appointmentID, DateTime startDate, DateTime endDate, bool allDay, bool copyDocuments, bool checkDocuments, bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation);
		protected abstract bool UpdateAppointment(int appointmentID, DateTime startDate, DateTime endDate, bool allDay, NorvavoAppointmentBase appointment, ResourceInfo destinationResource, bool modifyTimeOnly, bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation, DateTime? calendarDate);
		protected abstract bool DeleteAppointment(int appointmentID);
		protected abstract bool DeleteRecurringAppointment(int appointmentID, DateTime startDate);
		/// <summary>
		/// A positive result triggers a full reload after a paste.
		/// </summary>
		protected abstract int CopyAppointment(int appointmentID, DateTime startDate, DateTime endDate, bool allDay, NorvavoAppointmentBase appointment, ResourceInfo destinationResource, bool copyDocuments, bool checkDocuments, bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation, DateTime? calendarDate);
		protected abstract NorvavoAppointments CreateAppointmentsCollection();

		#endregion

		#region Public probperties

		/// <summary>
		/// The setter updates the title before switching the control's view. It reloads only once
		/// the task has loaded, so setting it during setup does not query before settings and
		/// resources exist.
		/// </summary>
		public DateSelectionType CalendarSelectionType
		{
			get
			{
				return _calendarControl.SelectionType;
			}

			set
			{
				UpdateTitle(value);
				_calendarControl.SelectionType = value;

				if (_taskLoaded)
					ReloadAppointmentData();
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Ctrl+T on the calendar opens the control's add-note UI through `Event_AddNoteShortcut`.
		/// </summary>
		public CalendarTaskBase(int practiceID)
		{
			_practiceID = practiceID;
			RegisterShortcut(new ShortcutEntry(Event_AddNoteShortcut, Shortcut.CtrlT, typeof(CalendareButton)));
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Order matters: settings must exist before appointments load, and workday options are
		/// applied before handlers are attached. `_taskLoaded` is set last, so view changes during
		/// setup do not trigger reloads.
		/// </summary>
		public override void OnLoadTask()
		{
			base.OnLoadTask();

			// Gets the CalendarSettings for the specified practice ID
			_calendarSettings = CalendarSettings.Load(_practiceID);

			// Sets the appointment options
			SetDefaultAppointmentOptions(GetCalendarOptions(_practiceID));

			EnforceSecurity();

			// Attaches the event to all the controls
			AttachEvents();

			//Load the appointments
			LoadAppointments();
			_taskLoaded = true;
		}

		/// <summary>
		/// Persists the checked resources so the next first-time load starts with the first of
		/// them.
		/// </summary>
		protected override void OnUnload()
		{
			_calendarSettings.Resources = _calendarControl.SelectedResources;
			_calendarSettings.Save();

			base.OnUnload();
		}

		/// <summary>
		/// The first call may also build the resource list and fill the first resource from the
		/// same query. Each other checked resource is queried only when its collection has not
		/// loaded the range yet, so scrolling back to a seen week costs no query.
		/// </summary>
		protected virtual void LoadAppointments()
		{
			DateTime startDate = DateTime.MinValue;
			DateTime endDate = DateTime.MinValue;
			ResourceInfo firstResource = null;
			DataSet data = null;
			NorvavoAppointments resourceAppointments = null;

			GetStartAndEndDatesToQuery(out startDate, out endDate);

			// load the first resource and the resource list
			if (_resourcesLoaded == false)
			{
				firstResource = LoadAppointmentsFirstTime(startDate, endDate);
			}

			foreach (ResourceInfo item in _currentResources)
			{
				// The first resource was already filled from the first-time query, so it is
				// skipped here.
				if (item != firstResource)
				{
					resourceAppointments = _appointments[item];
					if (resourceAppointments.CheckForDatesLoaded(startDate, endDate) == false)
					{
						data = GetAppointmentsByDate(startDate, endDate, false, item);

						if (data != null && data.Tables.Contains(_appointmentTable))
						{
							AddAppointments(data, startDate, endDate, item);
						}
					}
				}
			}
		}

		/// <summary>
		/// Starts from the first saved resource, using an empty display name, and asks for
		/// resources as well as appointments. If that resource's ID is missing from the returned
		/// resource table, it retries with the -1/-1 "All" entry. If no appointment table comes
		/// back, nothing is initialized and null is returned.
		/// </summary>
		private ResourceInfo LoadAppointmentsFirstTime(DateTime startDate, DateTime endDate)
		{
			ResourceInfo firstResource = null;
			DataSet data = null;

			if (_calendarSettings.Resources.Count > 0)
			{
				firstResource = new ResourceInfo("", _calendarSettings.Resources[0].AppointmentResourceTypeID, _calendarSettings.Resources[0].ResourceID);
			}

			data = GetAppointmentsByDate(startDate, endDate, true, firstResource);

			// The saved resource may have been deleted
			if ((firstResource != null) && (firstResource.ResourceID != -1) &&
				(data != null) && GetAppointmentResourceRowFromAppointments(data, firstResource.ResourceID) == null)
			{
				// The -1/-1 IDs are the same ones `LoadResources` gives the "All" entry.
				firstResource = new ResourceInfo(AppointmentType.Appointment.ToString(), -1, -1);
				data = GetAppointmentsByDate(startDate, endDate, true, firstResource);
			}

			if (data != null && data.Tables.Contains(_appointmentTable))
			{
				LoadResources(data);
				// Set before `InitializeData`, which adds keys to `_appointments` with
				// `Dictionary.Add` and would throw if it ran a second time.
				_resourcesLoaded = true;
				InitializeData();

				// Swaps in the control's own checked instance so the data is stored under the key
				// that `_appointments` and `_currentResources` hold.
				if (_calendarControl.ResourcesControl.CheckedItems.Count > 0)
					firstResource = _calendarControl.ResourcesControl.CheckedItems[0] as ResourceInfo;

				// Add Appointments for First Resource
				if (firstResource != null)
				{
					AddAppointments(data, startDate, endDate, firstResource);
				}
			}

			return firstResource;
		}

		/// <summary>
		/// Returns the first row whose non-null ResourceID equals `resourceId`, or null when the
		/// table or a matching row is absent; the value is cast directly to int.
		/// </summary>
		private DataRow GetAppointmentResourceRowFromAppointments(DataSet appointments, int resourceId)
		{
			//data may contain multiple AppointmentResource rows, find the one that matches the
			//current resource
			if (!appointments.Tables.Contains(_AppointmentResourceTable))
			{
				return null;
			}

			foreach (DataRow appointmentResourceRow in appointments.Tables[_AppointmentResourceTable].Rows)
			{
				if ((appointmentResourceRow.IsNull(_ResourceID) == false) &&
				    (((int)appointmentResourceRow[_ResourceID]) == resourceId))
				{
					return appointmentResourceRow;
				}
			}

			return null;
		}

		/// <summary>
		/// Passes the range along so the collection can record it as loaded; data for a resource
		/// without a collection is dropped.
		/// </summary>
		protected virtual void AddAppointments(DataSet appointments, DateTime startDate, DateTime endDate, ResourceInfo resource)
		{
			DataTable table = appointments.Tables[_appointmentTable];

			if (_appointments.ContainsKey(resource))
				_appointments[resource].AddAppointments(table, startDate, endDate, resource);
		}

		/// <summary>
		/// `clearCopyBuffer` decides whether a copied appointment survives the clear;
		/// `LoadAppointments` then refetches the displayed range.
		/// </summary>
		protected void ClearReloadAppointments(bool clearCopyBuffer)
		{
            _calendarControl.ClearAppointments(clearCopyBuffer);
            // Reload the appointment collection
            LoadAppointments();
        }

		/// <summary>
		/// Meant to run once per load; each extra call would add every handler again and double the
		/// reloads.
		/// </summary>
		protected virtual void AttachEvents()
		{
			_calendarControl.AppointmentPaste += new EventHandler<AppointmentCopyPasteEventArgs>(Event_AppointmentPaste);
			_calendarControl.RefreshButtonClicked += new EventHandler(Event_RefreshButtonClicked);
			_calendarControl.ResourceChanged += new EventHandler(Event_ResourceChanged);

			_calendarControl.DisplayAppointment += new EventHandler<DisplayAppointmentEventArgs>(Event_DisplayAppointment);
			_calendarControl.VisibleMonthChanged += new EventHandler(Event_VisibleMonthChanged);
			_calendarControl.VisibleDaysChanged += new EventHandler(Event_VisibleDaysChanged);
			_calendarControl.VisibleMonthScroll += new EventHandler(Event_VisibleMonthScroll);

			_calendarControl.AppointmentModified += new EventHandler<AppointmentModifiedEventArgs>(Event_AppointmentModified);
			_calendarControl.AppointmentDeleted += new EventHandler<AppointmentModifiedEventArgs>(Event_AppointmentDeleted);
		}

		/// <summary>
		/// Any other selection type leaves the current title unchanged.
		/// </summary>
		protected virtual void UpdateTitle(DateSelectionType type)
		{
			switch (type)
			{
				case (DateSelectionType.Day):
					SetTitle(_DailyTitle);
					break;
				case (DateSelectionType.Week):
					SetTitle(_WeeklyTitle);
					break;
				case (DateSelectionType.Workweek):
					SetTitle(_WorkweekTitle);
					break;
				case (DateSelectionType.Month):
					SetTitle(_MonthlyTitle);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// The "All" row is inserted into the dataset's own table at index 0, so it heads both that
		/// table and `_allResources`, which is rebuilt from scratch each time.
		/// </summary>
		protected virtual void LoadResources(DataSet data)
		{
			DataTable resources = data.Tables[_AppointmentResourceTable];

			if (_includeAllResources)
			{
				DataRow row = resources.NewRow();
				row[_ResourceTypeID] = -1;
				row[_ResourceID] = -1;
				row[_ResourceDisplay] = "All";
				resources.Rows.InsertAt(row, 0);
			}

			_allResources.Clear();

			foreach (DataRow row in resources.Rows)
			{
				_allResources.Add(new ResourceInfo(Convert.ToString(row[_ResourceDisplay]),
					Convert.ToInt32(row[_ResourceTypeID]), Convert.ToInt32(row[_ResourceID])));
			}
		}

		/// <summary>
		/// Binds the full list, points the control at `_currentResources` and checks the saved
		/// resources before syncing the owners. A collection is then made for every resource, not
		/// only the checked ones, so later checks need no setup.
		/// </summary>
		protected virtual void InitializeData()
		{
			_calendarControl.ResourcesDataSource = _allResources;
			_calendarControl.CurrentResources = _currentResources;
			_calendarControl.SelectResources(_calendarSettings.Resources);
			AddSelectedResourcesToCalendar();

			//create a collection of appointments for each possible resource
			foreach (ResourceInfo item in _allResources)
			{
				_appointments.Add(item, CreateAppointmentsCollection());
			}
		}

		/// <summary>
		/// Rebuilds `_currentResources` from the checked items, then makes the calendar's owners
		/// match. Owners are removed back to front so `RemoveAt` does not shift indices still to be
		/// visited, and the loop stops before index 0, so the first owner is always kept. New
		/// owners are keyed by `resource.Key` and carry the `ResourceInfo` in `Tag`, which the
		/// removal pass reads back.
		/// </summary>
		protected virtual void AddSelectedResourcesToCalendar()
		{
		    bool lockTaken = false;
		    try
		    {
		        Monitor.Enter(_currentResources.SyncRoot, ref lockTaken);
		        _currentResources.Clear();
		        for (int i = 0; i < _calendarControl.ResourcesControl.CheckedItems.Count; i++)
		        {
		            _currentResources.Resources.Add(_calendarControl.ResourcesControl.CheckedItems[i] as ResourceInfo);
		        }
                //Remove all owners that are not checked or currently displayed
                for (int i = _calendarControl.CalendarInfo.Owners.Count - 1; i > 0; i--)
		        {
		            if (_currentResources.Resources.Contains(_calendarControl.CalendarInfo.Owners[i].Tag as ResourceInfo) == false)
		            {
		                _calendarControl.CalendarInfo.Owners.RemoveAt(i);
		            }
		        }

                //Add all owners that are not there previously
                foreach (ResourceInfo resource in _currentResources)
		        {
		            if (_calendarControl.CalendarInfo.Owners.Exists(resource.Key) == false)
		            {
		                Owner owner = _calendarControl.CalendarInfo.Owners.Add(resource.Key, resource.DisplayText);
		                owner.Tag = resource;
		            }
		        }
		    }
		    finally
		    {
		        if (lockTaken)
		        {
		            Monitor.Exit(_currentResources.SyncRoot);
		        }
		    }
		}

        /// <summary>
        /// Hook that lets derived tasks filter appointments out of the per-resource collections
        /// after a detail edit; the base shows everything.
        /// </summary>
        protected virtual bool DisplayAppointmentOnCalendar(NorvavoAppointmentBase a, ResourceInfo resource)
		{
			return true;
		}

		/// <summary>
		/// Builds from the first row of the first table through the resource's own collection
		/// factory.
		/// </summary>
		protected virtual NorvavoAppointmentBase CreateAppointment(DataSet detailTaskData, ResourceInfo resource)
		{
			return _appointments[resource].Factory.CreateAppointment(detailTaskData.Tables[0].Rows[0], resource);
		}

		/// <summary>
		/// Uses the first options row; the end time is moved one minute earlier, so a configured
		/// 17:00 shows a last working minute of 16:59. A null or empty view, as from a failed
		/// options call, falls back to the built-in defaults.
		/// </summary>
		protected virtual void SetDefaultAppointmentOptions(DataView options)
		{
			if (options != null && options.Count > 0)
			{
				_calendarControl.WorkDayStartTime = Convert.ToDateTime(options[0]["CalendarStartTime"]);
				_calendarControl.WorkDayEndTime = Convert.ToDateTime(options[0]["CalendarEndTime"]).AddMinutes(-1);
				_calendarControl.TimeSlotIntervalMinutes = Convert.ToInt32(options[0]["CalendarIntervalMinutes"]);
			}
			else
			{
				_calendarControl.WorkDayStartTime = _DefaultStartTime;
				_calendarControl.WorkDayEndTime = _DefaultEndTime;
				_calendarControl.TimeSlotIntervalMinutes = _DefaultInterval;
			}
		}

		/// <summary>
		/// Called after the detail task's parameter object 
		/// has been initialized but before the detail task
		/// is started 
		/// </summary>
		/// <param name="parameters"></param>
		protected virtual void BeforeStartDetailTask(GeneralParameters parameters)
		{
		}

		/// <summary>
		/// One-row table holding today's local date at midnight.
		/// </summary>
		protected DataTable CreateClientDateTable()
		{
			DataTable table = null;
			DataRow row = null;

			table = new DataTable();

			table.Columns.Add("ClientDate", typeof(System.DateTime));

			row = table.NewRow();
			row["ClientDate"] = DateTime.Now.Date;
			table.Rows.Add(row);

			return table;
		}

		protected DataTable CreateDateTable(DateTime begin, DateTime end)
		{
			DataTable table = null;
			DataRow row = null;

			table = new DataTable();

			table.Columns.Add("StartDate", typeof(System.DateTime));
			table.Columns.Add("EndDate", typeof(System.DateTime));

			row = table.NewRow();
			row["StartDate"] = begin;
			row["EndDate"] = end;
			table.Rows.Add(row);

			return table;
		}

		/// <summary>
		/// For all-day rows `end` is ignored: a start at 10:30 on some day becomes 00:00:00 to
		/// 23:59:59 on that same day.
		/// </summary>
		protected void SetStartEndDate(DataRow row, DateTime start, DateTime end, bool allDay)
		{
			row["AllDay"] = allDay;

			if (allDay)
			{
				row["StartDate"] = start.Date;
				row["EndDate"] = start.Date.AddDays(1).AddSeconds(-1);
			}
			else
			{
				row["StartDate"] = start;
				row["EndDate"] = end;
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Keeps the copied duration: an appointment from 9:00 to 9:45 pasted at 14:00 ends at
		/// 14:45. Documents are checked but not copied, overbooking and time-block rules are not
		/// overridden, and the original start is passed as the calendar date. The calendar reloads
		/// only when something was copied.
		/// </summary>
		private void Event_AppointmentPaste(object sender, AppointmentCopyPasteEventArgs e)
		{
			TimeSpan ts;
			DateTime endDate;
			DateTime? calendarDate;
			int count;

			ts = new TimeSpan(e.CopyAppointment.EndDate.Ticks - e.CopyAppointment.StartDate.Ticks);
			endDate = e.PasteStartDate.AddTicks(ts.Ticks);

			calendarDate = e.CopyAppointment.StartDate;

			count = CopyAppointment(
				e.CopyAppointment.ID,
				e.PasteStartDate,
				endDate,
				e.AllDay,
				e.CopyAppointment,
				e.DestinationResource,
				false,
				true,
				false,
				false,
				calendarDate);

			if (count > 0)
			{
				ReloadAppointmentData();
			}
		}

		private void Event_RefreshButtonClicked(object sender, EventArgs e)
		{
			ReloadAppointmentData();
		}

		/// <summary>
		/// Refreshes the date control before notifying listeners.
		/// </summary>
		protected virtual void OnCalendarModified()
		{
			_calendarControl.RefreshDateControl();
			if (CalendarModified != null)
			{
				CalendarModified(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Owners are synced before the reload; the ResourceChanged reason keeps the copy buffer so
		/// a copied appointment can be pasted to another resource.
		/// </summary>
		private void Event_ResourceChanged(object sender, EventArgs e)
		{
			AddSelectedResourcesToCalendar();
			ReloadAppointmentData(AppointmentReloadType.ResourceChanged);
		}

		/// <summary>
		/// Builds parameters for the appointment detail dialog. Existing appointments need the open
		/// permission; for a recurring one the user picks series or occurrence, and cancelling ends
		/// the handler. New appointments need the create permission and pass the clicked start as
		/// both start and end. A specific resource is passed only when it is not "All".
		/// </summary>
		void Event_DisplayAppointment(object sender, DisplayAppointmentEventArgs e)
		{
			bool allowDisplay = true;
			int appointmentID = -1;
			bool isRecurringAppointment = false;

			GeneralParameters parameters = new GeneralParameters();

			if (e.Appointment.AppointmentType == _groupAppointment)
			{
				MessageBoxHelper.ShowInformation("Group appointment details are currently not viewable within the PM client. To view group appointment details, please open in the EHR web application");
				return;
			}

			if (e.IsExistingAppointment)
			{
				if (_securityOpenExistingAppointment)
				{
					appointmentID = e.Appointment.ID;

					isRecurringAppointment = e.Appointment.RecurringAppointment;
					if (isRecurringAppointment)
					{
						RecurringSelectionType selectionType;

						if (_calendarControl.OpenSeriesOrOccurrence(RecurringItemStyle.Appointment, e.Appointment, out selectionType) == false)
							return;

						if (selectionType == RecurringSelectionType.AllInSeries)
						{
							parameters.Add(_parameterRecurrenceSeriesOpened, true, true);
						}
						else
						{
							parameters.Add(_parameterRecurrenceSeriesOpened, false, true);
						}
					}

					parameters.Add(_parameterAppointmentID, appointmentID, true);
					parameters.Add(_parameterEditing, true);
					parameters.Add(_parameterRecurring, isRecurringAppointment);
					if (isRecurringAppointment)
					{
						parameters.Add(_parameterStartDate, e.Appointment.StartDate, true);
						parameters.Add(_parameterEndDate, e.Appointment.EndDate, true);
					}
				}
				else
				{
					allowDisplay = false;
				}
			}
			else if (_securityNewAppointment)
			{
				parameters.Add(_parameterStartDate, e.Appointment.StartDate, true);
				parameters.Add(_parameterEndDate, e.Appointment.StartDate, true);
				parameters.Add(_parameterEditing, false);
				if (e.Resource != null && !e.Resource.AllResources)
				{
					parameters.Add(_parameterAppointmentResourceTypeID, e.Resource.AppointmentResourceTypeID, true);
					parameters.Add(_parameterResourceID, e.Resource.ResourceID, true);
					parameters.Add(_parameterResourceDisplayName, e.Resource.ToString());
				}
			}
			else
			{
				allowDisplay = false;
			}

			if (allowDisplay)
			{
				BeforeStartDetailTask(parameters);

				TaskRequest request = new TaskRequest();
				request.TaskName = _appointmentDetailsTask;
				request.RequestMode = RequestMode.Dialog;
				request.Parameters = parameters;
				OnSwitchTo(request);
			}
		}

		/// <summary>
		/// Each visible-range handler relies on `LoadAppointments` querying only ranges not yet
		/// loaded.
		/// </summary>
		void Event_VisibleMonthChanged(object sender, EventArgs e)
		{
			LoadAppointments();
		}

		void Event_VisibleDaysChanged(object sender, EventArgs e)
		{
			LoadAppointments();
		}

		void Event_VisibleMonthScroll(object sender, EventArgs e)
		{
			LoadAppointments();
		}

		/// <summary>
		/// The first selected appointment's start is passed as the calendar date when any is
		/// selected. A non-recurring move is a plain update, and a series change updates only the
		/// time. A single occurrence first becomes its own appointment, and that new ID is then
		/// updated with overbooking and time-block rules forced. The calendar is always reloaded.
		/// </summary>
		private void Event_AppointmentModified(object sender, AppointmentModifiedEventArgs e)
		{
			DateTime? calendarDate = null;

			if (_calendarControl.CalendarInfo.SelectedAppointments.Count > 0)
			{
				calendarDate = _calendarControl.CalendarInfo.SelectedAppointments[0].StartDateTime;
			}

			if (!e.Appointment.RecurringAppointment)
			{
				UpdateAppointment(e.Appointment.ID, e.Appointment.StartDate, e.Appointment.EndDate,
						          e.Appointment.AllDayEvent, e.Appointment, e.NewResource, false, false, false, calendarDate);
			}
			else
			{
				if (e.SelectionType == RecurringSelectionType.SingleInSeries)
				{
					int count = CreateAppointmentFromRecurring(e.Appointment.ID, e.Appointment.StartDate, e.Appointment.EndDate, e.Appointment.AllDayEvent,
					                                            false, true, false, false);

					// The returned value is the new appointment's ID, so zero is accepted and only
					// negatives mean failure.
					if (count >= 0)
					{
						UpdateAppointment(count, e.Appointment.StartDate, e.Appointment.EndDate,
							            e.Appointment.AllDayEvent, e.Appointment, e.NewResource, false, true, true, calendarDate);
					}
				}
				else
				{
					UpdateAppointment(e.Appointment.ID, e.Appointment.StartDate, e.Appointment.EndDate,
						            e.Appointment.AllDayEvent, e.Appointment, e.NewResource, true, false, false, calendarDate);
				}
			}

			ReloadAppointmentData();
		}

		/// <summary>
		/// Ignores results that are not hashtable results and failures that ask for no refresh. A
		/// refresh request, or an edit made to the whole series, reloads everything. Otherwise the
		/// saved row replaces the old copy, found by UniqueID, in each checked resource's
		/// collection, subject to `DisplayAppointmentOnCalendar`.
		/// </summary>
		internal void Event_AppointmentDetail_Result(object sender, ResultEventArgs args)
		{
			HashtableResultObject resultObject = args.ResultObject as HashtableResultObject;

			if (resultObject == null || (!resultObject.Success && !(bool)resultObject.Hashtable["Refresh"]))
			{
				return;
			}

			if (Convert.ToBoolean(resultObject.Hashtable["Refresh"]) ||
				Convert.ToBoolean(resultObject.Hashtable["RecurrenceSeriesOpened"]))
			{
				ReloadAppointmentData();
			}
			else if (resultObject.Success)
			{
				DataSet data = resultObject.Hashtable["Data"] as DataSet;

				DataRow appointmentRow = data.Tables[_appointmentTable].Rows[0];

				NorvavoAppointmentBase oldAppointment;
				NorvavoAppointmentBase updatedAppointment;
				bool displayAppointment;

				foreach (ResourceInfo resource in _currentResources)
				{
					oldAppointment = _appointments[resource].FindAppointment(Convert.ToString(appointmentRow["UniqueID"]));

					if (oldAppointment != null)
					{
						//remove the appointment from the calendar.
						_calendarControl.RemoveAppointment(oldAppointment);
					}

					updatedAppointment = CreateAppointment(data, resource);

					displayAppointment = DisplayAppointmentOnCalendar(updatedAppointment, resource);

					if (displayAppointment)
					{
						//add the new appointment to the calendar.
						_appointments[resource].AddAppointment(updatedAppointment);
					}
				}
			}
		}

		private void Event_AppointmentDeleted(object sender, AppointmentModifiedEventArgs e)
		{
			// A non-recurring delete is removed locally on success; on failure the reload puts the
			// appointment back on the calendar.
			if (!e.Appointment.RecurringAppointment)
			{
				if (DeleteAppointment(e.Appointment.ID))
				{
					_calendarControl.RemoveAppointment(e.Appointment);
				}
				else
				{
					ReloadAppointmentData();
				}
			}
			else
			{
				// Deleting a whole series can affect many visible occurrences, so everything is
				// reloaded. A single occurrence is deleted by its start date and only removed
				// locally, or the calendar is reloaded if the delete fails.
				if (e.SelectionType == RecurringSelectionType.AllInSeries)
				{
					DeleteAppointment(e.Appointment.ID);
					ReloadAppointmentData();
				}
				else
				{
					if (DeleteRecurringAppointment(e.Appointment.ID, e.Appointment.StartDate))
						_calendarControl.RemoveAppointment(e.Appointment);
					else
						ReloadAppointmentData();
				}
			}
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Covers whole displayed days: a week shown from Monday to Sunday queries Monday 00:00:00
		/// through Sunday 23:59:59.
		/// </summary>
		private void GetStartAndEndDatesToQuery(out DateTime begin, out DateTime end)
		{
			begin = _calendarControl.DisplayedFirstDay.Date;
			end = _calendarControl.DisplayedLastDay.Date;
			end = end.AddDays(1).AddSeconds(-1);
		}

		/// <summary>
		/// Reloads the appointment data, clearing appointments
		/// and copy buffer.
		/// </summary>
		protected void ReloadAppointmentData()
		{
			ReloadAppointmentData(AppointmentReloadType.Other);
		}

		/// <summary>
		/// Clears and reloads appointments. The copy buffer is kept
		/// only when the resources changed.
		/// </summary>
		/// <param name="type">Indicates why we're reloading our data.</param>
		protected virtual void ReloadAppointmentData(AppointmentReloadType type)
		{
			if(type == AppointmentReloadType.ResourceChanged)
			{
				ClearReloadAppointments(false);
			}
			else
			{
				ClearReloadAppointments(true);
			}
		}

		/// <summary>
		/// Shows a wait cursor, which the finally block always restores. A failed response or
		/// exception is reported and yields null, which makes `SetDefaultAppointmentOptions` use
		/// the built-in defaults.
		/// </summary>
		protected virtual DataView GetCalendarOptions(int practiceID)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				IAppointmentBroker appointmentBroker = BrokerFactory.GetAppointmentBroker();

				QueryServiceResponse response = appointmentBroker.GetCalendarOptions(practiceID);

				if (response.Success == false)
				{
					ExceptionHandler.HandleServiceResponseError(response, "", false);
					return null;
				}

				return new DataView(response.Data.Tables[_CalendarOptionsTable]);
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			return null;
		}

		#endregion

		/// <summary>
		/// Target of the Ctrl+T shortcut registered in the constructor.
		/// </summary>
		private void Event_AddNoteShortcut(object sender, EventArgs e)
		{
			_calendarControl.ShowAddNote();
		}
	}

}
