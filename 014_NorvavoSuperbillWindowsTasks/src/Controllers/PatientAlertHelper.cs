using System;
using System.Collections.Generic;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// Shows a patient's alerts on a detail screen: the alert messages whose flag for that screen
    /// (PatientAlertSource: ShowInAppointmentFlag, ShowInClaimFlag, ...) is set, one per line, in
    /// the screen's alert banner; the banner is hidden when none applies.
    /// </summary>
    public static class PatientAlertHelper
    {
        private const string AlertMessageColumn = "AlertMessage";

        /// <summary>Asks for the patient's alerts through the given broker factory (a future one reads them later).</summary>
        public static QueryServiceResponse GetPatientAlerts(int patientID, BrokerFactoryBase brokerFactory)
        {
            return BrokerFactory.GetPatientBroker(brokerFactory).GetPatientAlert(patientID);
        }

        /// <summary>Reads the patient's alerts and shows those for the screen.</summary>
        public static void DisplayPatientAlerts(int patientID, IPatientAlertDetailControl control, PatientAlertSource source)
        {
            QueryServiceResponse response = null;
            try
            {
                response = BrokerFactory.GetPatientBroker().GetPatientAlert(patientID);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleExceptionSilent(ex);
            }
            DisplayPatientAlerts(control, source, response);
        }

        /// <summary>Shows the alerts of an answer already asked for.</summary>
        public static void DisplayPatientAlerts(IPatientAlertDetailControl control, PatientAlertSource source, QueryServiceResponse response)
        {
            if (control == null)
                return;
            List<string> messages = new List<string>();
            if (response != null && response.Success && response.Data != null && response.Data.Tables.Contains(Tables.PatientData.PatientAlert))
            {
                DataTable alerts = response.Data.Tables[Tables.PatientData.PatientAlert];
                string flagColumn = EnumDescription.GetDescription(source);
                foreach (DataRow alert in alerts.Rows)
                {
                    string message = Convert.ToString(alert[AlertMessageColumn]).Trim();
                    if (message.Length > 0 && alerts.Columns.Contains(flagColumn) && true.Equals(alert[flagColumn]))
                        messages.Add(message);
                }
            }

            control.AlertMessage = string.Join(Environment.NewLine, messages.ToArray());
            control.DisplayAlertMessage = messages.Count > 0;
        }
    }
}
