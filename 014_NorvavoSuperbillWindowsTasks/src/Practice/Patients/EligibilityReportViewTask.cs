/*
 * Shows the stored eligibility response for one request row, which is passed in as the "Data"
 * parameter. The constructor creates the viewer control, titles the window from the first row of
 * the record's PATIENT table, and fills the viewer. The content comes from the row's own Response
 * column, or from the broker by RequestID when that column is missing or null. The viewer's close
 * event closes the task.
 */
using System;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients
{
    [TaskName("Eligibility Report View Task")]
    [SoftwareFeatureRestriction(SoftwareFeature.EcsPatientRegistration)]
    class EligibilityReportViewTask : GenericTaskController
    {
        #region Instance Variables
        internal EligibilityReportViewControl _detail = null;
        #endregion

        #region Public Functions


        public EligibilityReportViewTask(Domain.GeneralParameters parameters)
        {
            _control = _detail = new EligibilityReportViewControl();

            // Without a Data parameter the control exists but stays empty and untitled, with no
            // close handler wired.
            if (!parameters.ContainsKey("Data"))
                return;

            DataRowView record = (DataRowView)parameters["Data"];

            // wire up events
            _detail.CloseEligibilityViewer += new EventHandler(Detail_CloseEligibilityViewer);
           
            DataTable patientTable   = record.DataView.Table.DataSet.Tables["PATIENT"];
            DataView  patientRecord  = patientTable.DefaultView;

            // The title reads FullName, so the column is added from the name expression when
            // absent. FullName X and PatientID 42 give "View Eligibility Report for X (42) ", and
            // an empty value drops its part.
            if (!patientRecord.Table.Columns.Contains("FullName"))
                DataHelper.EnsureNameAvailable(patientRecord, "FullName", DataHelper.NameExpression);
            
            // set window title
            this.SetTitle(string.Format("View Eligibility Report{0}{1}",
                                        patientRecord[0]["FullName"].ToString().Length == 0 ? string.Empty : " for " + patientRecord[0]["FullName"].ToString(),
                                        patientRecord[0]["PatientID"].ToString().Length == 0 ? string.Empty : " (" + patientRecord[0]["PatientID"].ToString() + ") "));

            try
            {
                // The server is asked only when the row has no usable Response, and the first
                // ELIGIBILITYCHECKHISTORY row is read. Any failure, including an empty table, goes
                // to the exception handler and leaves the viewer without content.
                if(!record.DataView.Table.Columns.Contains("Response") || Convert.IsDBNull(record["Response"]))
                {
                    IPatientBroker broker = BrokerFactory.GetPatientBroker();
                    QueryServiceResponse serviceResponse = broker.GetEligibilityCheckRecord(Convert.ToInt32(record["RequestID"]));

                    DataSet ds = serviceResponse.Data;
                    _detail.Content = ds.Tables["ELIGIBILITYCHECKHISTORY"].Rows[0]["Response"].ToString();
                }
                else
                {                
                    _detail.Content = record["Response"].ToString();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
        }

        void Detail_CloseEligibilityViewer(object sender, EventArgs e)
        {
            Close();
        }

        #endregion
    }
}
