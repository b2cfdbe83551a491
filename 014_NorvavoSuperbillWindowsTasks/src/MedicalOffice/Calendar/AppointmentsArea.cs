/*
 * Routes calendar and appointment work for one practice. The constructor registers task types and
 * builds menu and toolbar shortcuts whose Tag holds the TaskRequest to run, and StartTask turns a
 * request into a new task, chosen by its full type name. Each new task is wrapped in a task
 * description, stored on the request and added to the running list. Calendar and browser tasks
 * subscribe to this area's AppointmentModified and CalendarModified events, which detail tasks
 * feed, so a saved change is relayed to the open views. Unload handlers remove those
 * subscriptions, and StartExistingTask reuses an open calendar and only switches its view mode.
 */
#region Directives

using System;
using System.Collections;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Domain;

using KD = Norvavo.Superbill.Windows.Tasks.Domain;

#endregion

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar
{
	public class AppointmentsArea : BaseAreaController
	{
		/// <summary>
		/// Raised with the result of any AppointmentDetailsTask started here; each CalendarTask and
		/// AppointmentBrowserTask started here stays subscribed until it unloads.
		/// </summary>
		public event TaskResultHandler AppointmentModified;
		/// <summary>
		/// Raised when an open CalendarTask reports a change; AppointmentBrowserTask instances
		/// started here listen to it, so a calendar edit reaches the browser.
		/// </summary>
		public event EventHandler CalendarModified; 

		/// <summary>
		/// Timeblock counterpart of AppointmentModified: fed by TimeblockDetailTask results and
		/// delivered to each TimeblockCalendarTask started here.
		/// </summary>
		public event TaskResultHandler TimeblockModified;
		/// <summary>
		/// Raised when a TimeblockCalendarTask reports a change; no task started here subscribes to
		/// it, so only outside listeners receive it.
		/// </summary>
		public event EventHandler TimeblockCalendarModified; 

		/// <summary>
		/// Practice given to most tasks this area creates, either as a constructor argument or as a
		/// default parameter value.
		/// </summary>
		private int _practiceId;

		public AppointmentsArea(int practiceId)
		{
			_practiceId = practiceId;
			// StartTask has a matching case for each registered type except
			// AppointmentReasonEmbeddedTask, which it creates only in place of the reason browser.
			RegisterTask(typeof(CalendarTask));
			RegisterTask(typeof(AppointmentDetailsTask));
			RegisterTask(typeof(AppointmentReasonBrowserTask));
			RegisterTask(typeof(AppointmentReasonDetailsTask));
			RegisterTask(typeof(AppointmentReasonEmbeddedTask));
			RegisterTask(typeof(AppointmentBrowserTask));
			RegisterTask(typeof(AppointmentSelectorTask));
			RegisterTask(typeof(AppointmentPrintingWizardTask));
			RegisterTask(typeof(TimeblockCalendarTask));
			RegisterTask(typeof(TimeblockDetailTask));

			SetupShortcuts();
		}

		/// <summary>
		/// Builds a new task by comparing the request's full type name as a string, wires its
		/// events and records it; a type with no case throws TypeLoadException.
		/// </summary>
		protected override TaskDescription StartTask(TaskRequest request)
		{
			TaskDescription td = null;
			GenericTaskController task = null;
			
			// The cases match namespace-qualified names, so moving or renaming a task class means
			// changing its case string too.
			switch (request.Type.ToString())
			{
				case "Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.CalendarTask":
					CalendarTask ctask = new CalendarTask(_practiceId);
					
					// Calendar shortcuts pass a ComplexDetailParameters whose Hashtable holds
					// "CalendarSelectionType"; any other parameter kind falls back to the day
					// view.
					ComplexDetailParameters cpar = request.Parameters as ComplexDetailParameters;
					if (cpar != null)
					{
						ctask.CalendarSelectionType = (DateSelectionType) cpar.Parameters["CalendarSelectionType"];
					} 
					else 
					{
						ctask.CalendarSelectionType = DateSelectionType.Day;
					}

					// This subscription lets an appointment saved in any details task refresh the
					// calendar; Event_CalendarTask_Unload removes it, so the area event stops
					// holding a closed calendar.
					AppointmentModified += new TaskResultHandler(ctask.Event_AppointmentDetail_Result);
					ctask.CalendarModified += new EventHandler(Event_CalendarTask_CalendarModified);
					ctask.Unload += new EventHandler(Event_CalendarTask_Unload);

					task = ctask;
					
					break;

				case "Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.AppointmentDetailsTask":
					GeneralParameters parameters = request.Parameters as GeneralParameters;
					
					// A caller-supplied "Practice" is kept; otherwise this area's practice is
					// added directly into the caller's parameter object.
					if (!parameters.ContainsKey("Practice"))
						parameters.Add("Practice", _practiceId);
					
					AppointmentDetailsTask apt = new AppointmentDetailsTask(parameters);
					// The details task's results are re-raised as AppointmentModified, with this
					// area as the sender.
					apt.AppointmentModified += new TaskResultHandler(Event_AppointmentDetailsTask_AppointmentModified);
					task = apt;
					break;

				case "Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.AppointmentReasonBrowserTask":
                    // run feature-toggled version of Appointment Reason Browser to embed
					if (!CustomerSettingsController.IsFeatureEnabled("dark-feature.pm.iframe.appointment-reasons"))
                    {
                        task = new AppointmentReasonBrowserTask(_practiceId);                        
                    }
					else
					{
						// With the setting on, the embedded task is the object recorded for a
						// request that names AppointmentReasonBrowserTask.
						task = new AppointmentReasonEmbeddedTask(_practiceId);
					}
					break;
				case "Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.AppointmentReasonDetailsTask":
					SimpleDetailParameters cp = request.Parameters as SimpleDetailParameters;
					// The SimpleDetailParameters supply which reason to open and whether it opens
					// for editing.
					task = new AppointmentReasonDetailsTask(_practiceId, cp.Id, cp.Edit);
					break;

				case "Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.AppointmentBrowserTask":
					// This one expression creates the browser, stores it in task and subscribes
					// its result handler; the cast is needed because task is typed as
					// GenericTaskController.
					AppointmentModified += new TaskResultHandler(((AppointmentBrowserTask) (task = new AppointmentBrowserTask(_practiceId))).Event_AppointmentDetail_Result);
					// Event_AppointmentBrowserTask_Unload later removes both of the area
					// subscriptions made in this case.
					task.Unload += new EventHandler(Event_AppointmentBrowserTask_Unload);
					CalendarModified += new EventHandler(((AppointmentBrowserTask)task).Event_CalendarModified);
					break;

				case "Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.AppointmentSelectorTask":
					GeneralParameters selectorParams = request.Parameters as GeneralParameters;
					// A selector request may bring its own GeneralParameters; without them, only
					// the area's practice id is passed.
					if (selectorParams != null)
					{
						task = new AppointmentSelectorTask(selectorParams);
					} 
					else 
					{
						task = new AppointmentSelectorTask(_practiceId);
					}
					break;

				case "Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.AppointmentPrintingWizardTask":
					// The parameters are cloned before "PracticeID" is added, so the caller's
					// object is left unchanged, unlike the details cases, which add into the
					// object they are given.
					GeneralParameters appWizParams = ((GeneralParameters)request.Parameters).Clone() as GeneralParameters;
					appWizParams.Add("PracticeID", _practiceId);

					task = new AppointmentPrintingWizardTask(appWizParams);
					break;

				case "Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.TimeblockCalendarTask":
					TimeblockCalendarTask tctask = new TimeblockCalendarTask(_practiceId);
					
					// Uses the same selection-type handling as the appointment calendar,
					// defaulting to the day view.
					ComplexDetailParameters tcpar = request.Parameters as ComplexDetailParameters;
					if (tcpar != null)
					{
						tctask.CalendarSelectionType = (DateSelectionType) tcpar.Parameters["CalendarSelectionType"];
					} 
					else 
					{
						tctask.CalendarSelectionType = DateSelectionType.Day;
					}

					// Timeblock results reach this calendar through TimeblockModified, and its own
					// change notice goes out on TimeblockCalendarModified.
					TimeblockModified += new TaskResultHandler(tctask.Event_AppointmentDetail_Result);
					tctask.CalendarModified += new EventHandler(Event_TimeblockCalendarTask_TimeblockCalendarModified);
					tctask.Unload += new EventHandler(Event_TimeblockCalendarTask_Unload);

					task = tctask;
					
					break;

				case "Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.TimeblockDetailTask":
					GeneralParameters tparameters = request.Parameters as GeneralParameters;
					
					// Timeblock details use the key "PracticeID", while appointment details use
					// "Practice"; a value the caller supplies under that key is kept.
					if (!tparameters.ContainsKey("PracticeID"))
						tparameters.Add("PracticeID", _practiceId);

	                TimeblockDetailTask tb = new TimeblockDetailTask(tparameters);
		            tb.TimeblockModified += new TaskResultHandler(Event_TimeblockDetailsTask_TimeblockModified);
					
	                task = tb;
					break;

				default:
					throw new TypeLoadException("Could not find or launch task type " + request.Type.ToString());
			}
			
			// StartExistingTask later reads the task back through request.RunningTask, so the
			// description is stored there as well as in the running list.
			if (task != null)
			{
				td = GetTaskDescription(task, request);
				request.RunningTask = td;
				_runningTasks.Add(td);
			}
			
			return td;
		}

		/// <summary>
		/// Handles a request for a task that is already open: only the two calendar types react,
		/// switching to the requested selection type, and every other type is left as is.
		/// </summary>
		protected override void StartExistingTask(TaskRequest request)
		{
			switch (request.Type.ToString())
			{
				case "Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.CalendarTask":
					ComplexDetailParameters cpar = request.Parameters as ComplexDetailParameters;
					if (cpar != null)
					{
						DateSelectionType seltype = (DateSelectionType) cpar.Parameters["CalendarSelectionType"];
						
						CalendarTask task = (CalendarTask) request.RunningTask.Task;
						// The mode is set only when it differs; for example, Daily Calendar chosen
						// while a day view is open leaves the task untouched.
						if (task.CalendarSelectionType != seltype)
							task.CalendarSelectionType = seltype;
						
					}

					break;
				case "Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.TimeblockCalendarTask":
					ComplexDetailParameters tcpar = request.Parameters as ComplexDetailParameters;
					if (tcpar != null)
					{
						DateSelectionType seltype = (DateSelectionType) tcpar.Parameters["CalendarSelectionType"];
                        
						TimeblockCalendarTask task = (TimeblockCalendarTask) request.RunningTask.Task;

                        if (task.CalendarSelectionType != seltype)
							task.CalendarSelectionType = seltype;
						
					}

					break;

			}

		}
		
		/// <summary>
		/// Each entry uses Event_StartTask as its handler and carries in its Tag the TaskRequest to
		/// run; all entries are handed to RegisterShortcut at the end.
		/// </summary>
		private void SetupShortcuts()
		{
			Hashtable ht;

			// The top-level Appointments entry has no handler; the other menubar entries use paths
			// under "appointments".
			ShortcutEntry shortAppointments = new ShortcutEntry("&Appointments", null, Shortcut.None,
				new ShortcutLocation("menubar", new string[] {"appointments"}),
				new ShortcutLocation("toolbar", new string[] {"appointments"}));
			
			ShortcutEntry shortAppointmentsNew = new ShortcutEntry("&New Appointment...", new EventHandler(Event_StartTask),
				ShortcutEntry.UniversalHotkey("appointments-new"),
				new ShortcutLocation("menubar", new string[] {"appointments", "new"}), new ShortcutLocation("toolbar", new string[] {"appointments-new"}));
			TaskRequest tskreqAppointmentsNew = new TaskRequest("Appointment Details");
			GeneralParameters gpAppointmentsNew = new GeneralParameters();
			gpAppointmentsNew.Add("Editing", false, true);
			// The start date is cut to the whole hour, so 14:37 becomes 14:00. It is computed once
			// here, so the Tag keeps the hour in which the area was built.
			gpAppointmentsNew.Add("StartDate", new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0), true);
			tskreqAppointmentsNew.Parameters = gpAppointmentsNew;
			shortAppointmentsNew.Tag = tskreqAppointmentsNew;
			shortAppointmentsNew.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Appointment_New");
			
			ShortcutEntry shortAppointmentsFind = new ShortcutEntry("&Find Appointment...", new EventHandler(Event_StartTask),
				ShortcutEntry.UniversalHotkey("appointments-find"),
				new ShortcutLocation("menubar", new string[] {"appointments", "find"}), new ShortcutLocation("toolbar", new string[] {"appointments-find"}));
			shortAppointmentsFind.Tag = new TaskRequest("Appointment Browser");
			shortAppointmentsFind.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Appointment_Find");
			
			ShortcutEntry shortAppointmentDailyCalendar = new ShortcutEntry("&Daily Calendar", new EventHandler(Event_StartTask),
				ShortcutEntry.UniversalHotkey("appointments-dailycalendar"),
				new ShortcutLocation("menubar", new string[] {"appointments", "dailycalendar"}), new ShortcutLocation("toolbar", new string[] {"appointments-dailycalendar"}));
			TaskRequest tskreqAppointmentDailyCalendar = new TaskRequest("Calendar");
			// A fresh Hashtable per entry keeps each request's selection type separate; StartTask
			// and StartExistingTask read the "CalendarSelectionType" key back from it.
			ht = new Hashtable();
			ht.Add("CalendarSelectionType", DateSelectionType.Day);
			tskreqAppointmentDailyCalendar.Parameters = new ComplexDetailParameters(-1, false, ht);
			shortAppointmentDailyCalendar.Tag = tskreqAppointmentDailyCalendar;
			shortAppointmentDailyCalendar.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Appointment_DailyCalendar");

			ShortcutEntry shortAppointmentWorkweekCalendar = new ShortcutEntry("&Workweek Calendar", new EventHandler(Event_StartTask), 
				ShortcutEntry.UniversalHotkey("appointments-workweekcalendar"),
				new ShortcutLocation("menubar", new string[] {"appointments", "workweekcalendar"}), new ShortcutLocation("toolbar", new string[] {"appointments-workweekcalendar"}));
			TaskRequest tskreqAppointmentWorkweekCalendar = new TaskRequest("Calendar");
			ht = new Hashtable();
			ht.Add("CalendarSelectionType", DateSelectionType.Workweek);
			tskreqAppointmentWorkweekCalendar.Parameters = new ComplexDetailParameters(-1, false, ht);
			shortAppointmentWorkweekCalendar.Tag = tskreqAppointmentWorkweekCalendar;
			shortAppointmentWorkweekCalendar.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Appointment_WeeklyCalendar");
			
			ShortcutEntry shortAppointmentWeeklyCalendar = new ShortcutEntry("Wee&kly Calendar", new EventHandler(Event_StartTask), 
				ShortcutEntry.UniversalHotkey("appointments-weeklycalendar"),
				new ShortcutLocation("menubar", new string[] {"appointments", "weeklycalendar"}), new ShortcutLocation("toolbar", new string[] {"appointments-weeklycalendar"}));
			TaskRequest tskreqAppointmentWeeklyCalendar = new TaskRequest("Calendar");
			ht = new Hashtable();
			ht.Add("CalendarSelectionType", DateSelectionType.Week);
			tskreqAppointmentWeeklyCalendar.Parameters = new ComplexDetailParameters(-1, false, ht);
			shortAppointmentWeeklyCalendar.Tag = tskreqAppointmentWeeklyCalendar;


			ShortcutEntry shortAppointmentMonthlyCalendar = new ShortcutEntry("&Monthly Calendar", new EventHandler(Event_StartTask), 
				ShortcutEntry.UniversalHotkey("appointments-monthlycalendar"),
				new ShortcutLocation("menubar", new string[] {"appointments", "monthlycalendar"}), new ShortcutLocation("toolbar", new string[] {"appointments-monthlycalendar"}));
			TaskRequest tskreqAppointmentMonthlyCalendar = new TaskRequest("Calendar");
			ht = new Hashtable();
			ht.Add("CalendarSelectionType", DateSelectionType.Month);
			tskreqAppointmentMonthlyCalendar.Parameters = new ComplexDetailParameters(-1, false, ht);
			shortAppointmentMonthlyCalendar.Tag = tskreqAppointmentMonthlyCalendar;
			shortAppointmentMonthlyCalendar.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Appointment_MonthlyCalendar");
			

			ShortcutEntry shortAppointmentReasons = new ShortcutEntry("Appointment &Reasons", new EventHandler(Event_StartTask), Shortcut.None,
				new ShortcutLocation("menubar", new string[] {"appointments", "appointmentreasons"}));
			shortAppointmentReasons.Tag = new TaskRequest("Appointment Reason Browser");


            ShortcutEntry shortAppointmentResources = new ShortcutEntry("&Scheduling Resources", new EventHandler(Event_StartTask), Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "appointments", "schedulingresources" }));
            shortAppointmentResources.Tag = new TaskRequest("Scheduling Resources Browser");


			ShortcutEntry shortAppointmentPrintingWizard = new ShortcutEntry("&Print Encounter Forms", new EventHandler(Event_StartTask), Shortcut.None,
				new ShortcutLocation("menubar", new string[] {"appointments", "appointmentprintingwizard"}));
			// StartTask casts and clones these parameters, so the request must carry an object
			// even when it is empty.
			shortAppointmentPrintingWizard.Tag = new TaskRequest("Appointment Printing Wizard", new GeneralParameters());

			ShortcutEntry shortAppointmentTimeblockDailyCalendar = new ShortcutEntry("Daily &Timeblock Calendar", new EventHandler(Event_StartTask),
				Shortcut.None,
				new ShortcutLocation("menubar", new string[] {"appointments", "dailytimeblockcalendar"}), new ShortcutLocation("toolbar", new string[] {"appointments-dailytimeblockcalendar"}));
			// The timeblock calendar entries follow the appointment calendar pattern but have no
			// hotkey (Shortcut.None).
			TaskRequest tskreqAppointmentTimeblockDailyCalendar = new TaskRequest("Timeblock Calendar");
			ht = new Hashtable();
			ht.Add("CalendarSelectionType", DateSelectionType.Day);
			tskreqAppointmentTimeblockDailyCalendar.Parameters = new ComplexDetailParameters(-1, false, ht);
			shortAppointmentTimeblockDailyCalendar.Tag = tskreqAppointmentTimeblockDailyCalendar;
			shortAppointmentTimeblockDailyCalendar.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Appointment_DailyCalendar");

			ShortcutEntry shortAppointmentTimeblockWorkweekCalendar = new ShortcutEntry("Workw&eek Timeblock Calendar", new EventHandler(Event_StartTask),
				Shortcut.None,
				new ShortcutLocation("menubar", new string[] {"appointments", "workweektimeblockcalendar"}), new ShortcutLocation("toolbar", new string[] {"appointments-workweektimeblockcalendar"}));
			TaskRequest tskreqAppointmentTimeblockWorkweekCalendar = new TaskRequest("Timeblock Calendar");
			ht = new Hashtable();
			ht.Add("CalendarSelectionType", DateSelectionType.Workweek);
			tskreqAppointmentTimeblockWorkweekCalendar.Parameters = new ComplexDetailParameters(-1, false, ht);
			shortAppointmentTimeblockWorkweekCalendar.Tag = tskreqAppointmentTimeblockWorkweekCalendar;
			shortAppointmentTimeblockWorkweekCalendar.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Appointment_WeeklyCalendar");
			

			ShortcutEntry shortAppointmentTimeblockWeeklyCalendar = new ShortcutEntry("Week&ly Timeblock Calendar", new EventHandler(Event_StartTask), 
				Shortcut.None,
				new ShortcutLocation("menubar", new string[] {"appointments", "weeklytimeblockcalendar"}), new ShortcutLocation("toolbar", new string[] {"appointments-weeklytimeblockcalendar"}));
			TaskRequest tskreqAppointmentTimeblockWeeklyCalendar = new TaskRequest("Timeblock Calendar");
			ht = new Hashtable();
			ht.Add("CalendarSelectionType", DateSelectionType.Week);
			tskreqAppointmentTimeblockWeeklyCalendar.Parameters = new ComplexDetailParameters(-1, false, ht);
			shortAppointmentTimeblockWeeklyCalendar.Tag = tskreqAppointmentTimeblockWeeklyCalendar;

			RegisterShortcut(shortAppointments);
			RegisterShortcut(shortAppointmentsNew);
			RegisterShortcut(shortAppointmentsFind);
			RegisterShortcut(shortAppointmentDailyCalendar);
			RegisterShortcut(shortAppointmentWeeklyCalendar);
			RegisterShortcut(shortAppointmentWorkweekCalendar);
			RegisterShortcut(shortAppointmentMonthlyCalendar);
			RegisterShortcut(shortAppointmentReasons);
			RegisterShortcut(shortAppointmentResources);
			RegisterShortcut(shortAppointmentPrintingWizard);
			RegisterShortcut(shortAppointmentTimeblockDailyCalendar);
			RegisterShortcut(shortAppointmentTimeblockWeeklyCalendar);
			RegisterShortcut(shortAppointmentTimeblockWorkweekCalendar);
		}
		
		/// <summary>
		/// Relays a details task's result as AppointmentModified with this area as the sender; the
		/// null check skips raising the event when nothing is subscribed.
		/// </summary>
		private void Event_AppointmentDetailsTask_AppointmentModified(object sender, ResultEventArgs args)
		{
			if (AppointmentModified != null)
				AppointmentModified(this, args);
		}

		/// <summary>
		/// Re-raises a calendar's change notice so that subscribed AppointmentBrowserTask instances
		/// can react to it.
		/// </summary>
		private void Event_CalendarTask_CalendarModified(object sender, EventArgs e)
		{
			if (CalendarModified != null)
				CalendarModified(this, e);
		}

		/// <summary>
		/// Removing a new delegate with the same target and method detaches the one added in
		/// StartTask, because delegate removal matches on target and method.
		/// </summary>
		private void Event_AppointmentBrowserTask_Unload(object sender, EventArgs e)
		{
			AppointmentBrowserTask aptbt = sender as AppointmentBrowserTask;
			AppointmentModified -= new TaskResultHandler(aptbt.Event_AppointmentDetail_Result);
			CalendarModified -= new EventHandler(aptbt.Event_CalendarModified);
		}

		/// <summary>
		/// Only AppointmentModified needs removing here: the CalendarModified subscription for this
		/// task is on the calendar's own event, not on this area's.
		/// </summary>
		private void Event_CalendarTask_Unload(object sender, EventArgs e)
		{
			CalendarTask ctask = sender as CalendarTask;
			AppointmentModified -= new TaskResultHandler(ctask.Event_AppointmentDetail_Result);
		}

		private void Event_TimeblockDetailsTask_TimeblockModified(object sender, ResultEventArgs args)
		{
			if (TimeblockModified != null)
				TimeblockModified(this, args);
		}

		/// <summary>
		/// Re-raises a timeblock calendar's change notice with this area as the sender.
		/// </summary>
		private void Event_TimeblockCalendarTask_TimeblockCalendarModified(object sender, EventArgs e)
		{
			if (TimeblockCalendarModified != null)
				TimeblockCalendarModified(this, e);
		}

		/// <summary>
		/// Mirrors Event_CalendarTask_Unload by detaching the closing timeblock calendar from
		/// TimeblockModified.
		/// </summary>
		private void Event_TimeblockCalendarTask_Unload(object sender, EventArgs e)
		{
			TimeblockCalendarTask ctask = sender as TimeblockCalendarTask;
			TimeblockModified -= new TaskResultHandler(ctask.Event_AppointmentDetail_Result);
		}
	}
}
