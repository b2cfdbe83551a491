/*
 * Lets the user edit one practice's calendar and appointment reminder options and save them
 * through the appointment broker. The constructor loads the options DataSet, binds its Practice
 * table view to the options control, and wires Save (button and Ctrl+S) and Cancel. Save first
 * ends any pending grid edit and validates the first Practice row. Only when no errors remain does
 * it send the whole DataSet back; otherwise all errors appear together in one message box. On
 * unload the task reports whether it saved, passing the edited DataSet only after a successful
 * save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar
{
	/// <summary>
	///  Edit Appointment Options Task.
	/// </summary>
	[HelpTopicId("82")]
    [TaskName("Appointment Options")]
    [SoftwareFeatureRestriction(SoftwareFeature.AppointmentManagement)]
	public class AppointmentOptionsTask : GenericTaskController
	{
		private const string _Title				    = "Edit Appointment Options";
		/// <summary>
		/// Name of the table in the loaded DataSet that holds the options; validation reads only
		/// its first row, so that row must exist.
		/// </summary>
		private const string _CalendarOptionsTable  = "Practice";
        private const string _DateValidationError   = "Sorry, the end time must be a later time than the start time";
		
		private AppointmentOptionsControl _optionsControl;
		/// <summary>
		/// Practice whose options are loaded and whose service locations are checked for time
		/// zones.
		/// </summary>
		private int _practiceID						= -1;
        /// <summary>
        /// Set true only after a successful save; OnUnload uses it to decide whether the DataSet is
        /// returned.
        /// </summary>
        private bool				_result		    = false;
        /// <summary>
        /// Stays null when loading fails, in which case the control is left unbound and Save does
        /// nothing.
        /// </summary>
        private DataSet				_data		    = null;

		public AppointmentOptionsTask(int practiceID)
		{
            _practiceID = practiceID;
			_control = _optionsControl = new AppointmentOptionsControl(_practiceID);
            _data = GetCalendarOptions(_practiceID);
            if (_data != null)
                _optionsControl.OptionsData = _data.Tables[_CalendarOptionsTable].DefaultView;
            _optionsControl.Save += Event_Save;
            // Ctrl+S runs the same handler as the Save event, so both paths validate before
            // saving.
            RegisterShortcut(new ShortcutEntry(Event_Save, Shortcut.CtrlS, typeof(SaveButton)));
            _optionsControl.Cancel += Event_Cancel;
			SetTitle(_Title);
		}


        #region Validation
        private List<string> ValidateData()
        {
            List<string> errors = new List<string>();

            // The comparison is strictly greater, so equal start and end times, e.g. 09:00 and
            // 09:00, pass this check.
            if(Convert.ToDateTime(_data.Tables[_CalendarOptionsTable].Rows[0]["CalendarStartTime"]) >
                Convert.ToDateTime(_data.Tables[_CalendarOptionsTable].Rows[0]["CalendarEndTime"]))
            {
                errors.Add(_DateValidationError);
            }

            //Validate Appointment Reminder Options
            if (Convert.ToBoolean(_data.Tables[_CalendarOptionsTable].Rows[0]["AppointmentRemindersEnabled"]))
            {
                // A null result, returned when the lookup fails and has already been reported, is
                // treated like an empty list and adds no error.
                List<string> officesMissingTimeZone = VerifyTimeZones();
                if(officesMissingTimeZone != null && officesMissingTimeZone.Count > 0)
                {
                    errors.Add("In order to enable email appointment reminders, you must enter a time zone for every service location in your practice.  " +
                        "Select the menu item Settings > Service Locations to enter a time zone for each service location, then you will be able to enable appointment reminders.");
                }
            }

            // The CC list is checked whether or not reminders are enabled; a DBNull value converts
            // to an empty string and skips the check.
            string emailList = Convert.ToString(_data.Tables[_CalendarOptionsTable].Rows[0]["AppointmentRemindersCCList"]);
            if(emailList != "")
            {
                string[] emails = emailList.Split(';');
                foreach(string email in emails)
                {
                    if(!IsValidEmail(email.Trim()))
                    {
                        errors.Add("Make sure the emails are formatted correctly, e.g. 'xxx@xxx.com' and if there are more than one, ensure they are seperated by semi-colons.");
                        // Only one email error is reported, however many entries fail.
                        break;
                    }
                }
            }

            return errors;
        }

        /// <summary>
        /// Matches the whole string against one anchored pattern; no other checks are made.
        /// </summary>
        private bool IsValidEmail(string email)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(email, "^(?(\")(\".+?\"@)|(([0-9a-zA-Z]((\\.(?!\\.))|[-!#\\$%&'\\*\\+/=\\?\\^`\\{\\}\\|~\\w])*)(?<=[0-9a-zA-Z])@))(?(\\[)(\\[(\\d{1,3}\\.){3}\\d{1,3}\\])|(([0-9a-zA-Z][-\\w]*[0-9a-zA-Z]\\.)+[a-zA-Z]{2,6}))$");
        }
        #endregion

        #region Events
        void Event_Cancel(object sender, EventArgs e)
        {
            _result = false;
            // Leaving without saving makes OnUnload report a false result with no data.
            Close();
        }

        /// <summary>
		/// Saves the calendar options.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void Event_Save(object sender, EventArgs e)
		{
            
            // No data was loaded, so there is nothing to validate or save.
            if (_data == null)
                return;
			_optionsControl.EndCurrentEdit();    // while in edit mode on the grid when the modify button is pressed the changes are not incorporated into the dataview, force edit mode to exit

            //Validate
            List<string> errors = ValidateData();
            if(errors.Count == 0)
            {
                if (!SaveCalendarOptions(_data))
                {
                    // The failure has already been reported by the exception handler; the task
                    // stays open so the user can retry.
                    return;
                }
                _result = true;
                Close();
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                foreach (string error in errors)
                {
                    sb.Append(error);
                    // Errors are separated by carriage returns within one message box.
                    sb.Append('\r');
                }

                // The caption falls back to a fixed title when no form is active.
                MessageBox.Show(sb.ToString(), Form.ActiveForm != null ? Form.ActiveForm.Text : "Business Manager", MessageBoxButtons.OK);
            }
		}

        protected override void OnUnload()
        {
            DataSetResultObject resultObject;
            if (_result)
            {
                resultObject = new DataSetResultObject(_result, _data);
            }
            else
            {
                resultObject = new DataSetResultObject(_result, null);
            }

            // The result is raised before the base unload runs.
            OnResult(resultObject);
            base.OnUnload();
        }
        #endregion

        #region Private method


        private List<string> VerifyTimeZones()
		{
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                IServiceLocationBroker broker = BrokerFactory.GetServiceLocationBroker();
                // Requests all service locations of the practice with an empty search criteria.
                QueryServiceResponse response = broker.GetServiceLocationSummary(_practiceID, new SearchCriteria());
                if (response.Success == false)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return null;
                }
                List<string> locationsWithMissinsTimeZones = new List<string>();
                // Any location in SERVICELOCATIONS whose TimeZoneID is DBNull is listed by name.
                foreach (DataRow serviceLocationRow in response.Data.Tables["SERVICELOCATIONS"].Rows)
                {
                    if (serviceLocationRow["TimeZoneID"] == DBNull.Value)
                    {
                        locationsWithMissinsTimeZones.Add(serviceLocationRow["Name"].ToString());
                    }
                }
                return locationsWithMissinsTimeZones;
			}
			catch(Exception exception)
			{
				ExceptionHandler.HandleException(exception);
			}
			finally
			{
				// The cursor is reset on every path, including the early returns above.
				Cursor.Current = Cursors.Default;
			}
            // Reached only after an exception was handled.
            return null;
		}

        private DataSet GetCalendarOptions(int practiceID)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();
                QueryServiceResponse response = broker.GetCalendarOptions(practiceID);
                if (response.Success == false)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return null;
                }
                // The whole response DataSet is kept; the constructor and validation expect it to
                // contain the Practice table.
                return response.Data;
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(exception);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return null;
        }

        /// <summary>
        /// Save the calendar options.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool SaveCalendarOptions(DataSet data)
        {
            // Returns true only when the update call succeeds; a failed response and an exception
            // are both reported and return false.
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();
                UpdateServiceResponse response = broker.UpdateCalendarOptions(data);
                if (response.Success == false)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return false;
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(exception);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return true;
        }
        #endregion
	}
}
