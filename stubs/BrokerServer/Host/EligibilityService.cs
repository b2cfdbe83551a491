// Stands in for the eligibility service (the public directory's EligibilityService) that part 014's
// EligibilityServiceClient speaks: JSON over HTTP, answered from the broker stand-in's policy records.
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Norvavo.Superbill.BrokerServer.Implementation;

namespace Norvavo.Superbill.BrokerServer.Host
{
    public static class EligibilityService
    {
        // The client's EligibilityStatus values.
        private const int Eligible = 1, Ineligible = 2;

        /// <summary>
        /// Serves, under eligibility/ (an empty step, as in "//EligibilityBatch", is skipped):
        /// POST CheckEligibilityByInsurancePolicyId (the policy by InsurancePolicyID) and
        /// CheckEligibilityByInsuranceDetail (by PatientCaseID, InsuranceCompanyPlanID and PolicyNumber):
        /// the check at DateOfService, its report as HTML (Text) and XML;
        /// GET CustomerId/ID/PolicyGuid/GUID/EligibilitySummary?DateOfService=D: the policy's latest stored
        /// check on that date (null for none); POST there: a new check, stored in the policy's history;
        /// POST EligibilityBatch: for each item's case, its first active policy checked on the batch's date,
        /// stored, and named by the case's appointments of that day; with no such policy at all, the
        /// error NO POLICIES.
        /// A policy is eligible when it is held and its dates cover the date of service.
        /// </summary>
        public static string Answer(HttpListenerRequest request, string path, out int status)
        {
            status = 200;
            string[] steps = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            JObject body = null;
            if (request.HttpMethod == "POST")
                using (var reader = new StreamReader(request.InputStream, request.ContentEncoding))
                    body = JObject.Parse(reader.ReadToEnd());
            string text, xml;
            if (steps.Length == 1 && body != null && steps[0].StartsWith("CheckEligibilityByInsurance"))
            {
                string filter = steps[0] == "CheckEligibilityByInsurancePolicyId" ? Store.Eq("InsurancePolicyID", (int)body["InsurancePolicyID"])
                    : Store.And(Store.Eq("PatientCaseID", (int?)body["PatientCaseID"]), Store.Eq("InsuranceCompanyPlanID", (int?)body["InsuranceCompanyPlanID"]),
                        Store.Eq("PolicyNumber", (string)body["PolicyNumber"]));
                int eligibility = Check(Policy(filter), (DateTime)body["DateOfService"], out text, out xml);
                return JsonConvert.SerializeObject(new { EligibilityStatus = eligibility, XMLData = xml, Text = text, RequestDate = DateTime.Now });
            }
            if (steps.Length == 5 && steps[0] == "CustomerId" && steps[2] == "PolicyGuid" && steps[4] == "EligibilitySummary")
            {
                DataRow policy = Policy(Store.Eq("InsurancePolicyGuid", new Guid(steps[3])));
                if (body != null)
                {
                    DateTime visit = ((DateTime)body["DateOfService"]).Date;
                    int eligibility;
                    int id = Stored(policy, visit, (string)body["ServiceTypeCode"], out eligibility);
                    return JsonConvert.SerializeObject(new { RequestID = id, RequestDate = visit, EligibilityStatus = eligibility });
                }
                DateTime date = DateTime.Parse(request.QueryString["DateOfService"], CultureInfo.InvariantCulture).Date;
                DataRow check = policy == null ? null : Store.Copy("ELIGIBILITYCHECKHISTORY", Store.Eq("InsurancePolicyID", policy["InsurancePolicyID"]), "RequestID DESC")
                    .Rows.Cast<DataRow>().FirstOrDefault(r => r["RequestDate"] is DateTime && ((DateTime)r["RequestDate"]).Date == date);
                return check == null ? "null"
                    : JsonConvert.SerializeObject(new { RequestID = check["RequestID"], RequestDate = check["RequestDate"], EligibilityStatus = check["EligibilityStatus"] });
            }
            if (steps.Length == 1 && body != null && steps[0] == "EligibilityBatch")
            {
                DateTime date = ((DateTime)body["DateOfService"]).Date;
                DataRow[] policies = body["EligibilityBatchItems"].Select(item => Policy(Store.And(Store.Eq("PatientCaseID", (int)item["PatientCaseID"]), "Active = true")))
                    .Where(p => p != null).ToArray();
                if (policies.Length == 0)
                {
                    status = 400;
                    return JsonConvert.SerializeObject(new { ResponseStatus = new { ErrorCode = "ERROR_INVALID_ARGUMENTS", Message = "NO POLICIES" } });
                }
                foreach (DataRow policy in policies)
                {
                    int eligibility;
                    int id = Stored(policy, date, (string)body["ServiceTypeCode"], out eligibility);
                    Store.Update("Appointment", Store.And(Store.Eq("PatientCaseID", policy["PatientCaseID"]),
                        string.Format(CultureInfo.InvariantCulture, "StartDate >= #{0:MM/dd/yyyy}# AND StartDate < #{1:MM/dd/yyyy}#", date, date.AddDays(1))), new { EligibilityHistoryID = id });
                }
                return JsonConvert.SerializeObject(new { CreateStamp = DateTime.Now, ServiceDisabled = false });
            }
            status = 404;
            return "";
        }

        /// <summary>
        /// The first policy (by precedence) that matches the filter, or null.
        /// </summary>
        private static DataRow Policy(string filter)
        {
            return Store.Copy("INSURANCEPOLICIES", filter, "Precedence").Rows.Cast<DataRow>().FirstOrDefault();
        }

        /// <summary>
        /// Checks the policy on the date and keeps the check in its history (ELIGIBILITYCHECKHISTORY);
        /// answers the check's RequestID (0 for a policy not held: nothing is kept).
        /// </summary>
        private static int Stored(DataRow policy, DateTime date, string serviceTypeCode, out int eligibility)
        {
            string text, xml;
            eligibility = Check(policy, date, out text, out xml);
            return policy == null ? 0 : Store.Add("ELIGIBILITYCHECKHISTORY", new { InsurancePolicyID = policy["InsurancePolicyID"], RequestDate = date,
                EligibilityStatus = eligibility, ResponseXML = xml, Response = text, PayerName = Payer(policy), ServiceTypeCode = serviceTypeCode, CreatedDate = DateTime.Now });
        }

        /// <summary>
        /// Eligible when the policy is held and its start and end dates (either may be open) cover the
        /// date of service; the report names the status, date, payer, plan, policy number and insured.
        /// </summary>
        private static int Check(DataRow policy, DateTime dateOfService, out string text, out string xml)
        {
            DateTime date = dateOfService.Date;
            bool eligible = policy != null && !(policy["PolicyStartDate"] is DateTime && (DateTime)policy["PolicyStartDate"] > date)
                && !(policy["PolicyEndDate"] is DateTime && (DateTime)policy["PolicyEndDate"] < date);
            string[][] facts =
            {
                new[] { "Status", eligible ? "Eligible" : policy == null ? "Not eligible: no such policy is held" : "Not eligible: the policy does not cover the date of service" },
                new[] { "Date of service", date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) },
                new[] { "Payer", policy == null ? "" : Payer(policy) },
                new[] { "Plan", policy == null ? "" : Convert.ToString(Store.Value("INSURANCEPLAN", policy["InsuranceCompanyPlanID"], "PlanName")) },
                new[] { "Policy number", policy == null ? "" : Convert.ToString(policy["PolicyNumber"]) },
                new[] { "Insured", policy == null ? "" : Insured(policy) },
            };
            text = "<html><body><p class='txt-header-big'>Patient Eligibility Report</p><table>"
                + string.Concat(facts.Select(f => "<tr><td>" + SecurityElement.Escape(f[0]) + "</td><td>" + SecurityElement.Escape(f[1]) + "</td></tr>")) + "</table></body></html>";
            xml = "<EligibilityResponse>" + string.Concat(facts.Select(f => "<Item Name=\"" + SecurityElement.Escape(f[0]) + "\">" + SecurityElement.Escape(f[1]) + "</Item>"))
                + "</EligibilityResponse>";
            return eligible ? Eligible : Ineligible;
        }

        private static string Payer(DataRow policy)
        {
            object company = Store.Value("INSURANCEPLAN", policy["InsuranceCompanyPlanID"], "InsuranceCompanyID");
            return company == null ? "" : Convert.ToString(Store.Value("INSURANCECOMPANY", company, "InsuranceCompanyName"));
        }

        /// <summary>
        /// The policy's insured person, or the case's patient when the policy names none (self).
        /// </summary>
        private static string Insured(DataRow policy)
        {
            if (Convert.ToString(policy["InsuredLastName"]).Length > 0)
                return (policy["InsuredFirstName"] + " " + policy["InsuredLastName"]).Trim();
            object patient = Store.Value("CASEDETAILS", policy["PatientCaseID"], "PatientID");
            return patient == null ? "" : (Store.Value("PATIENT", patient, "FirstName") + " " + Store.Value("PATIENT", patient, "LastName")).Trim();
        }
    }
}
