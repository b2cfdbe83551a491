/*
 * Builds TaskRequest objects that open detail screens for an encounter, an ERA clearinghouse
 * report, an insurance plan, an insurance policy within a patient case, and a payment. Most
 * requests only pack IDs into parameter objects and use RequestMode.Switch. The insurance policy
 * request first loads the whole patient case and adds display columns to it. It then hands over a
 * data view positioned on the requested policy, and it returns null when the case data can't be
 * loaded, so callers must check for that.
 */
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Helper
{
    public static class PaymentTransactionTaskRequestCreator
    {
        /// <summary>
        /// Opens the encounter screen in edit mode for the given encounter ID.
        /// </summary>
        public static TaskRequest Encounter(int encounterID)
        {
            GeneralParameters generalParameters = new GeneralParameters();
            generalParameters.Add("EncounterCommand", Practice.Encounters.EncounterCommand.Edit, true);
            generalParameters.Add("EncounterID", encounterID, true);

            return new TaskRequest
            {
                TaskName = "Encounter Detail",
                RequestMode = RequestMode.Switch,
                Parameters = generalParameters
            };
        }

        /// <summary>
        /// practiceID defaults to -1 when the caller passes none, and the request is always flagged
        /// as practice specific.
        /// </summary>
        public static TaskRequest EraReport(int clearinghouseReportID, int practiceID = -1)
        {
            TaskRequest request = new TaskRequest();
            request.TaskName = "Clearinghouse ERA Detail";
            request.RequestMode = RequestMode.Switch;

            GeneralParameters generalParameters = new GeneralParameters();
            generalParameters.Add("ClearinghouseReportID", clearinghouseReportID);
            generalParameters.Add("PracticeSpecific", true);
            generalParameters.Add("PracticeID", practiceID);

            request.Parameters = generalParameters;

            return request;
        }

        public static TaskRequest InsurancePlan(int insurancePlanID)
        {
            return new TaskRequest
                              {
                                  TaskName = "Insurance Plan Detail",
                                  RequestMode = RequestMode.Switch,
                                  Parameters = new SimpleDetailParameters(insurancePlanID, true)
                              };
        }

        /// <summary>
        /// Loads the patient case and finds the policy row whose InsurancePolicyID equals
        /// insurancePolicyID. It then opens the policy screen read-only at that row, or returns
        /// null when loading the case fails.
        /// </summary>
        public static TaskRequest InsurancePolicyByCase(int insurancePolicyID, int patientCaseID)
        {
            DataSet data = GetInsurancePatientCaseData(patientCaseID);
            if (data == null)
            {
                return null;
            }

            // Both views come from the same DataSet, so the policy view carries the columns added
            // in GetInsurancePatientCaseData.
            DataView dv = data.Tables["INSURANCEPOLICIES"].DefaultView;
            DataView dvEligibilityHistory = data.Tables["ELIGIBILITYCHECKHISTORY"].DefaultView;

            // The control supplies a BindingContext whose position can be moved, and it is bound
            // to the same view that the detail screen receives.
            var control = new OrderableListDetailControl(string.Empty) {DataSource = dv};
            for (int i = 0; i < dv.Count; i++)
            {
                DataRowView currentRow = dv[i];
                // The cast requires InsurancePolicyID to hold an int, and if no row matches, the
                // loop ends without moving the position.
                if ((int)currentRow["InsurancePolicyID"] == insurancePolicyID)
                {
                    control.BindingManager.Position = i;
                    break;
                }
            }

            var request = new TaskRequest
                              {
                                  TaskName = "Insurance Policy Detail",
                                  RequestMode = RequestMode.Previous,
                                  Parameters = new DataBoundDetailParameters(dv, null, dvEligibilityHistory,
                                                                             control.BindingContext, true)
                                                   {
                                                       ReadOnly = true
                                                   }
                              };
            // The helper control is disposed when the opened task reports a result, so it lives as
            // long as that screen.
            request.ResultHandler += (sender, args) => control.Dispose();

            return request;
        }

        /// <summary>
        /// Opens the payment screen for an existing payment, with Editing set to true.
        /// </summary>
        public static TaskRequest Payment(int paymentID)
        {
            var generalParameters = new GeneralParameters();
            generalParameters.Add("PaymentID", paymentID, true);
            generalParameters.Add("Editing", true);

            return new TaskRequest
            {
                TaskName = "Receive Payment New",
                RequestMode = RequestMode.Switch,
                Parameters = generalParameters
            };
        }

       /// <summary>
        /// Gets the patient case data for Insurance.
        /// </summary>
        /// <param name="patientCaseID">The patient case ID.</param>
        private static DataSet GetInsurancePatientCaseData(int patientCaseID)
        {
            // ds is returned only when the broker call succeeds and every column below is added;
            // every failure path returns null.
            DataSet ds = null;

            // The wait cursor stays up for the whole fetch and is restored when the scope is
            // disposed, including on the early returns.
            using (new CursorScope(Cursors.WaitCursor))
            {
                try
                {
                    IPatientBroker patientBroker = BrokerFactory.GetPatientBroker();
                    QueryServiceResponse serviceResponse = patientBroker.GetPatientCaseDetail(patientCaseID);

                    if (!serviceResponse.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(serviceResponse, "", false);
                        return null;
                    }

                    ds = serviceResponse.Data;
                    // DisplayedPrecedence is a plain column, while the four after it are
                    // expression columns that DataTable computes per row from the DataHelper
                    // expressions. A name that already exists, or a missing INSURANCEPOLICIES
                    // table, throws and is caught below.
                    ds.Tables["INSURANCEPOLICIES"].Columns.Add("DisplayedPrecedence", typeof(string));
                    ds.Tables["INSURANCEPOLICIES"].Columns.Add("PrecedenceName", typeof(string),
                                                               DataHelper.GetInsurancePolicyPrecedenceExpression());
                    ds.Tables["INSURANCEPOLICIES"].Columns.Add("DisplayName", typeof(string),
                                                               DataHelper.GetInsurancePolicyDisplayExpression());
                    ds.Tables["INSURANCEPOLICIES"].Columns.Add("FullPhoneNumber", typeof (string),
                                                               DataHelper.PhoneExpression);
                    ds.Tables["INSURANCEPOLICIES"].Columns.Add("Address", typeof (string), DataHelper.AddressExpression);
                }
                catch (System.Exception ex)
                {
                    // Any exception, from the broker or from the column setup, goes to the handler
                    // and becomes a null result.
                    ExceptionHandler.HandleException(ex);
                    return null;
                }
            }
            return ds;
        }
    }
}
