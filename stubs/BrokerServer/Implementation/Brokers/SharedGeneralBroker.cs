// Stands in for the broker server's SharedGeneralBroker (serves ISharedGeneralBroker from the in-memory Store).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class SharedGeneralBroker : BrokerBase, ISharedGeneralBroker
    {
        /// <summary>
        /// The key the portal tokens are signed with, new at every start of the host.
        /// </summary>
        private static readonly byte[] TokenKey = Guid.NewGuid().ToByteArray().Concat(Guid.NewGuid().ToByteArray()).ToArray();

        private static QueryServiceResponse CodeList(string table) => GeneralBroker.CodeList(table);

        public QueryServiceResponse GetCountryCodes() => CodeList("COUNTRIES");
        public QueryServiceResponse GetRemittanceRemarks() => CodeList("RemittanceRemark");
        public QueryServiceResponse GetGroupNumberTypes() => GeneralBroker.NumberTypes("GROUPNUMBERTYPES");
        public QueryServiceResponse GetHCFADiagnosisReferenceFormats() => CodeList("HCFADIAGNOSISREFERENCEFORMATS");

        /// <summary>
        /// The deactivation reasons of a topic type (Practice, Provider or NorvavoAdmin).
        /// </summary>
        public QueryServiceResponse GetDeactivationTopics(string type)
        {
            Session();
            return Query(Store.Copy("DEACTIVATIONTOPIC", Store.Eq("TopicType", type ?? ""), "SortOrder"));
        }

        public QueryServiceResponse GetHCFASameAsInsuredFormats() => CodeList("HCFASAMEASINSUREDFORMATS");
        public QueryServiceResponse GetProviderNumberTypes() => GeneralBroker.NumberTypes("PROVIDERNUMBERTYPES");
        public QueryServiceResponse GetStateCodes() => CodeList("STATES");
        public QueryServiceResponse GetTypesOfService() => CodeList("TYPESOFSERVICE");
        public QueryServiceResponse GetInsurancePrograms() => CodeList("INSURANCEPROGRAMS");
        public QueryServiceResponse GetZipCodeInfo(string zipCode) => throw Uncalled();
        public QueryServiceResponse GetZipByCityState(string city, string state) => throw Uncalled();

        /// <summary>
        /// Checks an encounter's lines (ENCOUNTERPROCEDURES with ProcedureCode) against the code
        /// lists: each procedure code must be an active PROCEDURECODEDICTIONARY code and each
        /// modifier a PROCEDUREMODIFIERS code. Answers &lt;Errors&gt; with one &lt;Error&gt; per problem.
        /// </summary>
        public QueryServiceResponse GetCodeCorrectResult(DataSet input)
        {
            Session();
            var result = new XmlDocument();
            XmlElement errors = result.CreateElement("Errors");
            result.AppendChild(errors);
            DataTable lines = input.Tables["ENCOUNTERPROCEDURES"];
            foreach (DataRow line in lines == null ? new DataRow[0] : lines.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted))
            {
                string code = lines.Columns.Contains("ProcedureCode") ? Convert.ToString(line["ProcedureCode"]) : "";
                if (code.Length > 0 && Store.Copy("PROCEDURECODEDICTIONARY", Store.And(Store.Eq("ProcedureCode", code), "Active = true")).Rows.Count == 0)
                    errors.AppendChild(result.CreateElement("Error")).InnerText = "Procedure code " + code + " is not an active procedure code.";
                for (int i = 1; i <= 4; i++)
                {
                    string modifier = lines.Columns.Contains("ProcedureModifier" + i) ? Convert.ToString(line["ProcedureModifier" + i]).Trim() : "";
                    if (modifier.Length > 0 && Store.Copy("PROCEDUREMODIFIERS", Store.Eq("ProcedureModifierCode", modifier)).Rows.Count == 0)
                        errors.AppendChild(result.CreateElement("Error")).InnerText = "Procedure " + code + ": modifier " + modifier + " is not a known modifier.";
                }
            }
            return new QueryServiceResponse(result);
        }

        public QueryServiceResponse GetCurrentUser()
        {
            DataTable user = Store.Copy("USERS", Store.Eq("UserID", Session().UserId));
            user.Columns.Remove("PasswordHash");
            return Query(user);
        }

        public QueryServiceResponse GetDashboardTypes() => CodeList("DashboardTypes");

        /// <summary>
        /// The messages shown above tasks, by TaskName (TASKMESSAGE).
        /// </summary>
        public QueryServiceResponse GetTaskMessages()
        {
            Session();
            return Query(Store.Copy("TASKMESSAGE"));
        }

        public QueryServiceResponse GetSoftwareFeatureUsages() => CodeList("SoftwareFeatureUsage");
        public QueryServiceResponse GetSoftwareFeatures() => CodeList("SoftwareFeature");
        public QueryServiceResponse GetSupportType() => CodeList("SUPPORTTYPE");
        public QueryServiceResponse GetSupportCaseTypes() => throw Uncalled();
        public QueryServiceResponse GetPaymentType() => throw Uncalled();
        public QueryServiceResponse GetClearinghouses() => GetClearinghouses(false);
        public QueryServiceResponse GetHL7Partners() => CodeList("HL7Partners");
        public QueryServiceResponse GetEDIVersions() => CodeList("EDIVersions");
        public QueryServiceResponse GetMedicareFeeScheduleSelectorInfo() => throw Uncalled();
        public QueryServiceResponse GetMedicareFeeSchedule(string filterXML) => throw Uncalled();

        /// <summary>
        /// A signed token (JWT, HMAC-SHA256) naming the user, customer and practice, valid one hour.
        /// </summary>
        public string CreateJWTToken(string username, long customerId, long practiceId, string ipAddress)
        {
            Session();
            return Token(new Dictionary<string, object> { { "sub", username }, { "customerId", customerId }, { "practiceId", practiceId }, { "ip", ipAddress ?? "" } });
        }

        /// <summary>
        /// The clearinghouses (CLEARINGHOUSES); those for workers' compensation only when that
        /// feature is on.
        /// </summary>
        public QueryServiceResponse GetClearinghouses(bool WorkersCompFeatureEnabled = false)
        {
            Session();
            return Query(Store.Copy("CLEARINGHOUSES", WorkersCompFeatureEnabled ? null : "WorkersCompOnly = false", "ClearinghouseName"));
        }

        public string CreateJWTTokenCommunityPortal(string username)
        {
            Session();
            return Token(new Dictionary<string, object> { { "sub", username } });
        }

        private static string Token(Dictionary<string, object> claims)
        {
            long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
            claims["iat"] = now;
            claims["exp"] = now + 3600;
            string payload = "{" + string.Join(",", claims.Select(c => "\"" + c.Key + "\":" + (c.Value is string ? Newtonsoft.Json.JsonConvert.ToString((string)c.Value) : Convert.ToString(c.Value)))) + "}";
            string unsigned = Base64Url("{\"alg\":\"HS256\",\"typ\":\"JWT\"}") + "." + Base64Url(payload);
            using (var hmac = new HMACSHA256(TokenKey))
                return unsigned + "." + Base64Url(hmac.ComputeHash(Encoding.ASCII.GetBytes(unsigned)));
        }

        private static string Base64Url(string text) => Base64Url(Encoding.UTF8.GetBytes(text));

        private static string Base64Url(byte[] bytes) => Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }
}
