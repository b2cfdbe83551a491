/*
 * Serves as the base for appointment detail tasks. It loads a practice's calendar options through
 * the appointment broker and derives the time-slot interval from them. It also offers helpers that
 * set a row's start and end dates and load an embedded XML resource. The subclass needs to set
 * _practiceID before the options are read, because the field starts at -1 and is passed as it
 * stands.
 */
using System;
using System.Data;
using System.Reflection;
using System.Xml;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using System.Windows.Forms;


namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar
{
    public class AppointmentDetailBaseTask : GenericDetailTaskController
    {
        private const string _CalendarOptionsTable = "Practice";
        private const int _DefaultIntervalMinutes = 15;
        
        protected int _practiceID = -1;

        public AppointmentDetailBaseTask()
        {
        }

        /// <summary>
        /// Uses CalendarIntervalMinutes from the first options row; when the lookup fails or
        /// returns no rows, it falls back to 15 minutes.
        /// </summary>
        protected void SetDefaultAppointmentOptions (ref int timeSlotIntervalMinutes)
        {
            DataView dataView = GetCalendarOptions(_practiceID);

            if (dataView != null && dataView.Count > 0)
                timeSlotIntervalMinutes = Convert.ToInt32(dataView[0]["CalendarIntervalMinutes"]);           
            else
                timeSlotIntervalMinutes = _DefaultIntervalMinutes;
        }

        #region utility methods
        /// <summary>
        /// For all-day appointments the end argument is ignored and the row spans the whole start
        /// day; for example, a start of 5 March 14:00 gives 00:00 to 23:59:59 on 5 March.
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

        protected static XmlDocument LoadDocumentFromResource (Type type, string name)
        {
            // The resource name is the given type's namespace, then ".Data.", then the name, and
            // it is read from the assembly that called this method.
            Assembly callingAssembly = Assembly.GetCallingAssembly ();
            XmlTextReader reader = new XmlTextReader (callingAssembly.GetManifestResourceStream (type.Namespace + ".Data." + name));

            XmlDocument returnValue = new XmlDocument ();
            returnValue.Load (reader);

            return returnValue;
        }
        #endregion

        /// <summary>
        /// Returns a view over the response's Practice table. It returns null after reporting a
        /// failed response or an exception, and the wait cursor is restored in finally.
        /// </summary>
        protected DataView GetCalendarOptions (int practiceID)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker ();
                QueryServiceResponse response = broker.GetCalendarOptions (practiceID);

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError (response, string.Empty);
                    return null;
                }

                return (new DataView(response.Data.Tables[_CalendarOptionsTable]));
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException (e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;                
            }

            return null;
        }        
    }
}
