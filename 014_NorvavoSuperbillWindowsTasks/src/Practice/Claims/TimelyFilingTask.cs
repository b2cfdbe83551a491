/*
 * Shows a proof-of-timely-filing view for one claim. The constructor reads the claim, practice and
 * clearinghouse identifiers and two preloaded DataSets from the parameters. It builds the detail
 * control with only a loading message visible, then starts a background worker. On the worker
 * thread, FetchInsuranceData merges patient case, doctor, practice and insurance-plan tables from
 * the brokers into one DataSet, and GetClaimInformationFromClearinghouse asks the timely filing
 * service for the claim's record. The completion callback reads the two fields those calls set: if
 * both are non-null it populates and reveals the control, otherwise it shows the error text.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using Norvavo.Superbill.Windows.Tasks.Data;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
    [Norvavo.Windows.Tasks.TaskName("Timely Filing")]
    public class TimelyFilingTask : Norvavo.Windows.Tasks.GenericTaskController
    {
        /// <summary>
        /// Shown in the status label when either fetch left its field null, including when an
        /// exception was swallowed during the background work.
        /// </summary>
        private const string _TFErrorMessage = "Sorry... We were unable to connect to the clearinghouse to generate your proof of timely filing report.\n\n\n\nPlease try again later, or contact Norvavo support.";
        private TimelyFilingControl _detail;
        /// <summary>
        /// Static, so every instance shares one field, and each construction replaces it with a new
        /// worker.
        /// </summary>
        private static BackgroundWorker _tfBackgroundWorker;

        private readonly int _practiceID;
        private readonly int _claimID;
        private readonly int _clearinghouseID;
        private readonly string _clearinghouseTrackingNumber;

        private DataSet _generalData;
        private DataSet _claimData;
        /// <summary>
        /// This field and _chClaimInfo are written on the worker thread and read only in the
        /// completion callback, where null in either means failure.
        /// </summary>
        private DataSet _insurancePlanData;
        private ClearinghouseClaimInformation _chClaimInfo;

        public TimelyFilingTask(GeneralParameters parameters)
        {
            // The parameters must supply all six keys, and the four identifiers must be
            // convertible to int or string.
            _practiceID = Convert.ToInt32(parameters["PracticeID"]);
            _claimID = Convert.ToInt32(parameters["ClaimID"]);
            _clearinghouseID = Convert.ToInt32(parameters["ClearinghouseID"]);
            _clearinghouseTrackingNumber = Convert.ToString(parameters["ClearinghouseTrackingNumber"]);
            _claimData = (DataSet)parameters["ClaimData"];
            _generalData = (DataSet)parameters["GeneralData"];
            // Stored both as the base controller's control and as the typed field, so the callback
            // can call Populate and the label helpers.
            this._control = this._detail = new TimelyFilingControl();
            this._detail.Dock = DockStyle.Fill;
            this._detail.Cancel += new EventHandler(Event_Cancel);

            this.SetTitle("Proof of Timely Filing");
            // Everything except the status label stays hidden until the background fetch
            // completes.
            _detail.HideAllControls();
            ((Label)_detail.Controls["lblLoadStatus"]).Text = "Please wait while we contact the clearinghouse and prepare your proof of timely filing document ...";
            ((Label)_detail.Controls["lblLoadStatus"]).Show();

            _tfBackgroundWorker = new BackgroundWorker();
            _tfBackgroundWorker.DoWork += new DoWorkEventHandler(FetchControlData);
            _tfBackgroundWorker.RunWorkerAsync();
            _tfBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(FetchControlDataCallback);
        }

        private void FetchControlData(Object sender, DoWorkEventArgs e)
        {
            try
            {
                // An exception from either call is swallowed here, so the field it would have set
                // stays null and the callback reports the generic error.
                _insurancePlanData = FetchInsuranceData();
                _chClaimInfo = GetClaimInformationFromClearinghouse();
            }
            catch (Exception) { }
        }

        private void FetchControlDataCallback(Object sender, RunWorkerCompletedEventArgs e)
        {
            // The task may have been closed before the fetch returned, and updating a disposed
            // control would throw.
            if (_detail.IsDisposed)
            {
                return;
            }

            if (_insurancePlanData != null && _chClaimInfo != null)
            {
                _detail.Populate(_clearinghouseTrackingNumber, _generalData, _claimData, _insurancePlanData, _chClaimInfo);
                _detail.ShowAllControls();
                ((Label)_detail.Controls["lblLoadStatus"]).Text = "Timely Filing report successfully generated ...";
                ((Label)_detail.Controls["lblLoadStatus"]).Hide();
            }
            else
            {
                ((Label)_detail.Controls["lblLoadStatus"]).Text = _TFErrorMessage;
                ((Label)_detail.Controls["lblLoadStatus"]).Show();
            }
        }

        private System.Data.DataSet FetchInsuranceData()
        {
            System.Data.DataSet _chData = new DataSet();

            QueryServiceResponse response;
            IPracticeBroker practiceBroker = BrokerFactory.GetPracticeBroker();
            IDoctorBroker doctorBroker = BrokerFactory.GetDoctorBroker();
            IInsurancePlanBroker insurancePlanBroker = BrokerFactory.GetInsurancePlanBroker();
            IPatientBroker patientBroker = BrokerFactory.GetPatientBroker();

            int _insurancePlanID = -1;
            int _caseID = -1;

            // Takes the plan and case from the first transaction row that has a patient case; if
            // no row has one, both IDs stay -1 and are passed to the brokers unchanged.
            foreach (DataRow rowClaim in _claimData.Tables["ClaimTransactions"].Rows)
            {
                if (rowClaim["PatientCaseID"] != DBNull.Value)
                {
                    _insurancePlanID = Convert.ToInt32(rowClaim["InsuranceCompanyPlanID"].ToString());
                    _caseID = Convert.ToInt32(rowClaim["PatientCaseID"].ToString());
                    break;
                }
            }

            //Get Patient Details
            response = patientBroker.GetPatientCaseDetail(_caseID);
            if (!response.Success)
            {
                // Each failed broker call reports the error without throwing and returns null,
                // which the callback treats as failure.
                ExceptionHandler.HandleServiceResponseError(response, "", false);
                return null;
            }
            // Merge adds each table to _chData by name, so the result ends up holding Patient,
            // CaseDetails, InsurancePolicies, ClaimsSettings, Doctor, Practice and InsurancePlan.
            _chData.Merge(response.Data.Tables["Patient"]);
            _chData.Merge(response.Data.Tables["CaseDetails"]);
            _chData.Merge(response.Data.Tables["InsurancePolicies"]);

            //Get Encounter Details
            DataRow encRow = _claimData.Tables["Encounter"].Rows[0];

            //get DoctorDetails for the Encounter
            response = doctorBroker.GetDoctorDetail(Convert.ToInt32(encRow["DoctorID"]));
            if (!response.Success)
            {
                ExceptionHandler.HandleServiceResponseError(response, "", false);
                return null;
            }
            _chData.Merge(response.Data.Tables["ClaimsSettings"]);
            _chData.Merge(response.Data.Tables["Doctor"]);

            //get Practice details
            response = practiceBroker.GetPracticeDetail(_practiceID);
            if (!response.Success)
            {
                ExceptionHandler.HandleServiceResponseError(response, "", false);
                return null;
            }
            _chData.Merge(response.Data.Tables["Practice"]);

            //get InsurancePlan details
            response = insurancePlanBroker.GetInsurancePlanDetail(_insurancePlanID);
            if (!response.Success)
            {
                ExceptionHandler.HandleServiceResponseError(response, "", false);
                return null;
            }
            _chData.Merge(response.Data.Tables["InsurancePlan"]);

            return _chData;
        }

        private ClearinghouseClaimInformation GetClaimInformationFromClearinghouse()
        {
            ClearinghouseClaimInformation chClaimInfo = null;
            TimelyFilingServiceClient tfClient = new TimelyFilingServiceClient();

            // The request carries the customer ID plus the practice, clearinghouse, claim and
            // tracking identifiers read in the constructor.
            chClaimInfo = tfClient.GetClearinghouseClaimInformation(new ClearinghouseClaimInformation(SystemSettingsController.CustomerId, _practiceID, _clearinghouseID, _claimID, _clearinghouseTrackingNumber));
            // A disabled clearinghouse becomes an exception, which FetchControlData swallows, so
            // _chClaimInfo stays null.
            if (!chClaimInfo.ClearinghouseEnabled)
            {
                chClaimInfo = null;
                throw new ApplicationException("Timely filing features have been temporarily disabled, please check back later.");
            }

            return chClaimInfo;
        }
        
        private void Event_Cancel(object sender, EventArgs args)
        {
            this.Close();
        }
    }
}
