/*
 * Drives the Find Appointment browser for one practice. A find control supplies a date range and
 * search text, the broker returns appointment summaries, and the New, Edit and Delete buttons open
 * the Appointment Details task or delete rows. PopulateSummaryData reads the find control that
 * InitBrowser creates, so each constructor builds the browser before populating it and sets the
 * security permissions last. Recurring appointments go through a series-or-occurrence dialog, and
 * its choice decides which delete call runs or which parameters go to the edit task. A ticket
 * number typed in the search text narrows the search to one day counted from a fixed base date.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar
{
	[TaskName("Appointment Browser")]
    [HelpTopicId("193")]
    [SoftwareFeatureRestriction(SoftwareFeature.Scheduling)]
    public class AppointmentBrowserTask : BaseBrowserTaskController
	{
		#region variables and constants
        /// <summary>
        /// These are the parameter keys that ReadTaskParameters reads from GeneralParameters; the
        /// first two are required.
        /// </summary>
        public const string ParameterPracticeID = "Practice ID";
        public const string ParameterSearchCriteria = "Search Criteria";
        public const string ParameterAppointmentType = "AppointmentType";
		protected const int PAGE_SIZE = 20; 		

		protected AppointmentFindControl _findControl;
		private int _practiceID;	
		// this is the date that the appointment ticket numbers are based off of.
		private DateTime _baseAppointmentStartDate = DateTime.Parse("1/1/2006 12:00AM");
        /// <summary>
        /// Passed unchanged to the broker's summary query. The practice-ID constructor leaves it at
        /// "All", while ReadTaskParameters falls back to AppointmentType.Both when the key is
        /// missing.
        /// </summary>
        private string _appointmentType = "All";

		private const string NEW_BLOCK_REASON = "Please close the Add Appointment window before returning to Practice editing.";
		private const string EDIT_BLOCK_REASON = "Please close the Edit Appointment window before returning to Practice editing";
		private const string DATE_ERROR_MESSAGE = "Please select an end date greater than the start date.";
		private const string EDIT_TASK_NAME = "Appointment Details";				
		private const string TITLE_NAME = "Find Appointment";
		private const string SHORTCUT_NAME = "Find Appointment";
		private const string DELETE_FAIL_MESSAGE = "You cannot remove {0} because there are other records associated with this appointment.";
		private const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
		private const string DELETE_COLUMN_NAME = "Name";
		private const string EDIT_ID_COLUMN_NAME = "AppointmentID";		
		private const string _AppointmentTable = "Appointment";
		#endregion

		/// <summary>
		/// Parameters are read first so the practice ID, search criteria and appointment type are
		/// set before the first population.
		/// </summary>
		public AppointmentBrowserTask(GeneralParameters parameters)
		{
            // do this before we read practice id
            _getDataAsync = true;

			ReadTaskParameters(parameters);
			InitBrowser ();
			PopulateBrowser ();
			EnforceSecurity ();
            
			SetTitle (TITLE_NAME);            
		}

		/// <summary>
		/// Takes the practice ID directly instead of from parameters; no search criteria or
		/// appointment type is read on this path.
		/// </summary>
		public AppointmentBrowserTask(int practiceID)
		{
			_practiceID = practiceID;

            _getDataAsync = true;

			InitBrowser ();
			PopulateBrowser ();
			EnforceSecurity ();
			
			SetTitle (TITLE_NAME);
		}

		#region appointment detail event
		/// <summary>
		/// Refreshes the list after the Appointment Details task reports a result, so additions and
		/// edits made there show up in the browser.
		/// </summary>
		internal void Event_AppointmentDetail_Result(object sender, ResultEventArgs args)
		{			
			PopulateBrowser();			
		}
		#endregion

        /// <summary>
        /// Reloads the list whenever the calendar reports a change.
        /// </summary>
        internal void Event_CalendarModified(object sender, EventArgs e)
        {
            PopulateBrowser();	
        }
		
        protected void ReadTaskParameters(GeneralParameters parameters)
		{
			// A missing practice ID or search criteria throws ArgumentException; a search criteria
			// value of another type becomes null through the as cast.
			if (parameters.ContainsKey(ParameterPracticeID))
				_practiceID = (int)parameters[ParameterPracticeID];
			else
				throw new ArgumentException("Practice ID parameter is required in GeneralParameters.");
			if (parameters.ContainsKey(ParameterSearchCriteria))
				_browserQuery = parameters[ParameterSearchCriteria] as SearchCriteria;
			else
                throw new ArgumentException("Search Criteria parameter is required in GeneralParameters.");
            if (parameters.ContainsKey(ParameterAppointmentType))
                _appointmentType = (string)parameters[ParameterAppointmentType];
            else
                _appointmentType = AppointmentType.Both.ToString();
		}

		protected virtual void InitBrowser ()
		{
			PageSize = PAGE_SIZE;
			// The find control opens on a default range that runs from ten days before today to
			// the end of the thirtieth day after today.
			_findControl = new AppointmentFindControl ();
			_findControl.Dock = DockStyle.Top;
            _findControl.SetDateRange(GetStartDate(), GetEndDate());
			_browser.FindControl = _findControl;		
			_browser.TopControl = _findControl;
			_findControl.FindNowClicked += new EventHandler(Event_FindNowClicked);
			_findControl.ShowAllClicked += new EventHandler(Event_FindShowAllClicked);
			this.SetSearchTopics (typeof (AppointmentSearchQueryDomain));
			// The delete and edit settings below are handed to the base browser;
			// DELETE_COLUMN_NAME refers to the computed Name column that FilterData adds.
			AddButtons (BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);
			DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;			
			DeleteFailMessage = DELETE_FAIL_MESSAGE;
            DeleteDataItemColumnName = DELETE_COLUMN_NAME;
			EditTaskName = EDIT_TASK_NAME;
			EditBlock = true;
			EditBlockMessage = EDIT_BLOCK_REASON;
			EditIDColumnName = EDIT_ID_COLUMN_NAME;
		}

		protected override void EnforceSecurity ()
		{
            // Each browser action needs one appointment permission, and these are set before
            // base.EnforceSecurity so the base applies them.
            NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.AddNewAppointments);
            ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.ViewAppointmentInformation);
            EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.EditAppointmentInformation);
            DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.DeleteAppointment);

			base.EnforceSecurity ();
		}

		protected override QueryServiceResponse PopulateSummaryData()
		{			
			// When the start date is after the end date, the user is told and null is returned in
			// place of a broker response.
			if (Convert.ToDateTime(_findControl.StartDate.ObjectValue) > Convert.ToDateTime(_findControl.EndDate.ObjectValue))
			{
				MessageBoxHelper.ShowInformation(DATE_ERROR_MESSAGE);
				return null;
			}            
      
            DateTime startDate = Convert.ToDateTime(_findControl.StartDate.ObjectValue);
            // The end date is stretched to the last minute of the chosen day; for example, an end
            // of 5 March becomes 5 March 23:59.
            DateTime endDate = Convert.ToDateTime(_findControl.EndDate.ObjectValue).AddDays(1).AddMinutes(-1);
            int appointmentId;
            int appointmentNumber;
            // if the search box is an appointment number/ID find it
            ConversionUtil.ParseAppointmentTicketNumber(_browserQuery.Query, out appointmentId, out appointmentNumber);
            // When the search text parses to an appointment ID, the query is replaced by that ID
            // alone.
            if (appointmentId > 0)
            {
                _browserQuery.Query = appointmentId.ToString();

                // if we also have an appointment (ticket) number, update the dates to try 
                // to find them
                if (appointmentNumber > 0)
                {
                    // The ticket number counts days from _baseAppointmentStartDate and overrides
                    // the find control's dates; for example, number 10 gives a range of 11 January
                    // 2006 from 00:00 to 23:59.
                    startDate = _baseAppointmentStartDate.AddDays(appointmentNumber);
                    endDate = startDate.AddDays(1).AddMinutes(-1);
                }
            }

			IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker ();
            return broker.GetAppointmentSummary(_practiceID, startDate, endDate, _browserQuery, _appointmentType);
		}

		protected override void OnDeleteClicked(BrowserEventArgs e)
		{
			if (e == null)
				return;
			
			if (ConfirmDelete)
			{				
                // A blank IsRecurring value, which is what a DBNull gives through ToString, counts
                // as not recurring; any other value is cast to bool.
                bool isRecurring = !string.IsNullOrEmpty(e.Row["IsRecurring"].ToString()) && (bool)e.Row["IsRecurring"];
                if (isRecurring)
                {
                    RecurringSelectionType selectionType;	
                    // For recurring rows the series-or-occurrence dialog serves as the
                    // confirmation, so DeleteAllowed and the confirm message are not used on this
                    // path.
                    bool success = OpenSeriesOrOccurrence (RecurringItemStyle.Delete, Convert.ToString(e.Row[DELETE_COLUMN_NAME]), out selectionType);
				
                    // Cancelling stops the delete. Choosing the whole series clears IsRecurring so
                    // DeleteData deletes by AppointmentID alone; choosing one occurrence keeps it
                    // set so only that occurrence's start date is deleted.
                    if (!success)
                        return;
                    else if (selectionType == RecurringSelectionType.Series)
                        e.Row["IsRecurring"] = 0;
                }
                else // is a single appointment
                {
                    if (!DeleteAllowed(e.Row))
                    {
                        return;
                    }

                    // The confirm text is filled in from the row's computed Name column.
                    string message = FormatDeleteMessage(e.Row, _deleteConfirmMessage);
                    if (DialogResult.Yes != MessageBoxHelper.ShowQuestion(message))
                    {
                        return;
                    }
                }
			}

			// When ConfirmDelete is off, rows go straight to DeleteData with no dialog at all.
			DeleteData (e);
		}        
        
		/// <summary>
		/// Deletes either one occurrence of a recurring appointment, identified by its ID and start
		/// date, or the appointment by ID alone. A failed response is reported and returned;
		/// success or an exception leads to a refresh and a null return.
		/// </summary>
		protected override UpdateServiceResponse DeleteData (BrowserEventArgs args)
		{            
            try
            {    
                Cursor.Current = Cursors.WaitCursor;

                UpdateServiceResponse returnValue = null;			
                IAppointmentBroker appointmentBroker = BrokerFactory.GetAppointmentBroker ();
                int appointmentID = (int)args.Row[EDIT_ID_COLUMN_NAME];

                bool isRecurring = !string.IsNullOrEmpty(args.Row["IsRecurring"].ToString()) && (bool)args.Row["IsRecurring"];
                if (isRecurring)
                {
                    // The occurrence is identified by passing its StartDate in the one-row table
                    // that CreateDateTable builds.
                    returnValue = appointmentBroker.DeleteRecurringAppointment(
                        appointmentID,
                        CreateDateTable((DateTime)args.Row["StartDate"]));
                }
                else // is a single appointment
                {
                    returnValue = appointmentBroker.DeleteAppointment(appointmentID);
                }

			    if (returnValue != null && !returnValue.Success)					
			    {
				    ExceptionHandler.HandleServiceResponseError (returnValue, string.Empty);
                    return returnValue;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                // The cursor is reset in finally so it returns to normal even after an exception.
                Cursor.Current = Cursors.Default;
            }

            // If a single appointment tries to delete from a recurring series on occurrence where that occurrence
            // has attached data, we return a business error with a message.
            // In its case the message should be displayed to the user.
            // Wherever else we saw errors returned the standard approach was to simply refresh the screen so the
            // user can see the real state of the system on their own.
            PopulateBrowser ();

			return null;
		}

        /// <summary>
        /// Builds a table with one StartDate column and one row holding the given date, which is
        /// the shape DeleteRecurringAppointment receives here.
        /// </summary>
        private DataTable CreateDateTable(DateTime begin)
        {
            DataTable table = new DataTable();
            table.Columns.Add("StartDate", typeof(DateTime));

            DataRow row = table.NewRow();
            row["StartDate"] = begin;

            table.Rows.Add(row);

            return table;
        }
        /// <summary>
        /// Adds two computed columns to the Appointment table: PatientName, built from the
        /// Patient-prefixed name columns, and Name, which shows PatientName for type 'P' and
        /// Subject otherwise. Name feeds the delete messages and the subject text of the recurring
        /// dialog.
        /// </summary>
        protected override DataTable FilterData(DataSet data)
		{
			DataTable returnValue = data.Tables[_AppointmentTable];
            
            returnValue.Columns.Add("PatientName", typeof(string), DataHelper.PrefixedNameExpression("Patient"));            
            
            returnValue.Columns.Add(DELETE_COLUMN_NAME, typeof(string), "IIF (AppointmentTypeDescription = 'P', PatientName, Subject)");
            
            return returnValue;
		}

		/// <summary>
		/// Opens Appointment Details in add mode with a start time at the current hour; for
		/// example, 14:37 gives 14:00 today.
		/// </summary>
		protected override void StartNewTask (BrowserEventArgs args)
		{			
			GeneralParameters parameters = new GeneralParameters ();						
			TaskRequest request = new TaskRequest ();
			request.TaskName = EDIT_TASK_NAME;
			request.RequestMode = RequestMode.Task;

			parameters.Add ("Editing", false, true);
            parameters.Add("StartDate", new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0), true);
			request.Parameters = parameters;
			OnSwitchTo (request);
		}

		/// <summary>
		/// Opens Appointment Details for the selected row's AppointmentID. Recurring rows first ask
		/// whether to open the series or one occurrence, and cancelling opens nothing.
		/// </summary>
		protected override void StartEditTask (BrowserEventArgs args)
		{			
			GeneralParameters parameters = new GeneralParameters ();
			int id = (int)args.Row[EDIT_ID_COLUMN_NAME];
			bool isRecurring = !string.IsNullOrEmpty(args.Row["IsRecurring"].ToString()) && (bool)args.Row["IsRecurring"];
			RecurringSelectionType selectionType;

			// show recurring appointment select dialog
			if (isRecurring)
			{				
				bool success = OpenSeriesOrOccurrence (RecurringItemStyle.Edit, Convert.ToString(args.Row[DELETE_COLUMN_NAME]), out selectionType);
				
				if (!success)
                {					
                    return;
                }
				else if (selectionType == RecurringSelectionType.Series)
				{
					// opening entire recurring series
					parameters.Add ("RecurrenceSeriesOpened", true, true);					
				}
				else
				{
					// open single instance in recurring series
					parameters.Add ("RecurrenceSeriesOpened", false, true);
				}
			}

			parameters.Add(EDIT_ID_COLUMN_NAME, id, true);
			parameters.Add("Editing", true);
			parameters.Add("Recurring", isRecurring);
			
			// Only recurring rows pass their StartDate and EndDate along with the ID.
			if (isRecurring)
			{
				parameters.Add("StartDate", (DateTime)args.Row["StartDate"], true);
				parameters.Add ("EndDate", (DateTime)args.Row ["EndDate"]);
			}
			
			TaskRequest request = new TaskRequest ();
			request.TaskName = EDIT_TASK_NAME;
			request.RequestMode = RequestMode.Task;			
			request.Parameters = parameters;
			OnSwitchTo (request);
		}

		/// <summary>
		/// Shows the recurring-item dialog and returns true only when the user presses OK. The
		/// selection type is read from the form in either case, so callers check the return value
		/// before using it.
		/// </summary>
		private bool OpenSeriesOrOccurrence (RecurringItemStyle style, string subject, out RecurringSelectionType type)
		{			
			bool returnValue = false;

			RecurringItemForm form = new RecurringItemForm(style, subject, "appointment");

			if (DialogResult.OK == form.ShowDialog ())
			{
				returnValue = true;
			}
			else
			{
				returnValue = false;				
			}
            
			type = form.SelectionType;
			return returnValue;
		}

        /// <summary>
        /// Returns midnight today minus ten days; for example, 1 March gives 19 February 00:00 in a
        /// non-leap year.
        /// </summary>
        protected DateTime GetStartDate()
        {
            DateTime newDate = DateTime.Now;
            newDate = new DateTime(newDate.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            return newDate.AddDays(-10);
        }

        /// <summary>
        /// Returns midnight today plus 31 days less one minute; for example, 1 March gives 31 March
        /// 23:59.
        /// </summary>
        protected DateTime GetEndDate()
        {
            DateTime newDate = DateTime.Now;
            newDate = new DateTime(newDate.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            return newDate.AddDays(31).AddMinutes(-1);
        }

	}
}
