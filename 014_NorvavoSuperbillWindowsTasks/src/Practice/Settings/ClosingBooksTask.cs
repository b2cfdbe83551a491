/*
 * Lets a user turn the practice's books closing date on or off and set a new one. The constructor
 * loads the current state from the practice broker, hands it to ClosingBooksControl and wires
 * Save, which Ctrl+S also triggers, and Cancel. Save checks the new date against the previous
 * closing date and today, writes through the broker, and closes only when the write succeeds. Any
 * failure leaves the task open.
 */
using System;
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;
using Norvavo.Superbill.Windows.UI.Controls;

using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    [TaskName("Closing the Books")]
    [HelpTopicId("272")]
    public class ClosingBooksTask : GenericTaskController
    {
        #region Constants

        private const string _Title = "Edit Closing the Books Options";

        private const string _PracticeTable = "PRACTICE";
        private const string _MedicalOfficeMaxDate = "MedicalOfficeReportMaxDate";
        private const string _InvalidDate = "Sorry, this is not a valid closing date. Please select a different date.";
        private const string _ClosingDateMustBeInPast = "Sorry, you cannot pick a date in the future to be the closing date.";
        private const string _InvalidDateSelected = "Sorry, you typed in an invalid date. Please re-enter and try saving again.";
        private const string _ClosingDateMustBeAfterOldClosingDate = "The new closing date must be later than the previous closing date.";
        #endregion

        #region Variables

        private Int32 _practiceID = -1;

        private ClosingBooksControl _optionsControl;
        private Boolean _closingDateEnabled;
        /// <summary>
        /// Stays MinValue when no closing date is stored, and then the later-than-previous check
        /// always passes.
        /// </summary>
        private DateTime _lastClosingDate = DateTime.MinValue;
        /// <summary>
        /// Sent to the broker even when closing is disabled; in that case it holds whatever it last
        /// held, which is MinValue if no date was validated in this task.
        /// </summary>
        private DateTime _newClosingDate = DateTime.MinValue;

        #endregion

        #region Contructors

        public ClosingBooksTask(Int32 practiceID)
        {
            _practiceID = practiceID;
            _control = _optionsControl = new ClosingBooksControl();

            // Must run before the control is given the enabled flag and the last closing date
            // below.
            this.GetPracticeClosingDateData();

            _optionsControl.ClosingDateEnabled = _closingDateEnabled;
            _optionsControl.LastClosingDate = _lastClosingDate;
            _optionsControl.Save += this.Event_Save;
            this.RegisterShortcut(new ShortcutEntry(this.Event_Save, Shortcut.CtrlS, typeof(SaveButton)));
            _optionsControl.Cancel += this.Event_Cancel;
            this.SetTitle(_Title);
        }

        #endregion

        #region Event Handlers

        void Event_Cancel(object sender, EventArgs e)
        {
            this.Close();
        }

        void Event_Save(object sender, EventArgs e)
        {
            _closingDateEnabled = _optionsControl.ClosingDateEnabled;
            
            if (_closingDateEnabled)
            {
                // Any time of day becomes 12:00 on the chosen day, both for validation and for
                // saving.
                _newClosingDate = _optionsControl.NewClosingDate.Date.AddHours(12);

                if (!ValidateDate(_newClosingDate, _lastClosingDate))
                {
                    return;
                }
            }

            // Also reached when closing is disabled, so turning closing off is saved without any
            // date check.
            if (!this.SaveClosingDate())
            {
                return;
            }
            this.Close();
        }

        #endregion

        #region Data Services

        /// <summary>
        /// No row, or a DBNull ClosingDate, leaves closing disabled. A failed response or an
        /// exception also leaves the defaults (disabled, MinValue) once the error has been shown.
        /// </summary>
        private void GetPracticeClosingDateData()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                IPracticeBroker practiceBroker = BrokerFactory.GetPracticeBroker();
                QueryServiceResponse response = practiceBroker.GetPracticeClosingDate(_practiceID);

                if (!response.Success)
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                else
                {
                    if (response.Data.Tables[0].Rows.Count == 0)
                    {
                        _closingDateEnabled = false;
                    }
                    else if (DBNull.Value == response.Data.Tables[0].Rows[0]["ClosingDate"])
                    {
                        _closingDateEnabled = false;
                    }
                    else
                    {
                        _closingDateEnabled = true;
                        _lastClosingDate = (DateTime)response.Data.Tables[0].Rows[0]["ClosingDate"]; 
                    }

                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns true only when the broker reports success. An error response or an exception is
        /// shown and yields false, which keeps the task open.
        /// </summary>
        private Boolean SaveClosingDate()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IPracticeBroker practiceBroker = BrokerFactory.GetPracticeBroker();
                UpdateServiceResponse response = practiceBroker.UpdatePracticeClosingDate(_practiceID, _closingDateEnabled, _newClosingDate);
                
                if (!response.Success)
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                else
                    return true;
                
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// The checks run in order and stop at the first failure, each with its own message box.
        /// Only the date part is compared with today, so today itself is accepted.
        /// </summary>
        private bool ValidateDate(DateTime newClosingDate, DateTime lastClosingDate)
        {
            if(newClosingDate < lastClosingDate)
            {
                MessageBox.Show(_control, _ClosingDateMustBeAfterOldClosingDate);
                return false;
            }
            
            if (newClosingDate.Year == 1800)
            {
                MessageBox.Show(_control, _InvalidDateSelected);
                return false;
            }

            //if closing date is in the future, show error
            if (newClosingDate.Date > DateTime.Today)
            {
                MessageBox.Show(_control, _ClosingDateMustBeInPast);
                return false;
            }

            return true;
        }

    }
}
