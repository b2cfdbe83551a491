// Stands in for the broker server's SharedGeneralBroker (serves ISharedGeneralBroker from the in-memory Store).
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class SharedGeneralBroker : BrokerBase, ISharedGeneralBroker
    {
        public QueryServiceResponse GetCountryCodes() => throw NotYet();
        public QueryServiceResponse GetRemittanceRemarks() => throw NotYet();
        public QueryServiceResponse GetGroupNumberTypes() => throw NotYet();
        public QueryServiceResponse GetHCFADiagnosisReferenceFormats() => throw NotYet();
        public QueryServiceResponse GetDeactivationTopics(string type) => throw NotYet();
        public QueryServiceResponse GetHCFASameAsInsuredFormats() => throw NotYet();
        public QueryServiceResponse GetProviderNumberTypes() => throw NotYet();
        public QueryServiceResponse GetStateCodes() => throw NotYet();
        public QueryServiceResponse GetTypesOfService() => throw NotYet();
        public QueryServiceResponse GetInsurancePrograms() => throw NotYet();
        public QueryServiceResponse GetZipCodeInfo(string zipCode) => throw Uncalled();
        public QueryServiceResponse GetZipByCityState(string city, string state) => throw Uncalled();
        public QueryServiceResponse GetCodeCorrectResult(DataSet input) => throw NotYet();
        public QueryServiceResponse GetCurrentUser()
        {
            DataTable user = Store.Copy("USERS", Store.Eq("UserID", Session().UserId));
            user.Columns.Remove("PasswordHash");
            return Query(user);
        }

        public QueryServiceResponse GetDashboardTypes() => throw NotYet();
        
        /// <summary>
        /// The messages shown above tasks, by TaskName (TASKMESSAGE).
        /// </summary>
        public QueryServiceResponse GetTaskMessages()
        {
            Session();
            return Query(Store.Copy("TASKMESSAGE"));
        }

        public QueryServiceResponse GetSoftwareFeatureUsages() => throw NotYet();
        public QueryServiceResponse GetSoftwareFeatures() => throw NotYet();
        public QueryServiceResponse GetSupportType() => throw NotYet();
        public QueryServiceResponse GetSupportCaseTypes() => throw Uncalled();
        public QueryServiceResponse GetPaymentType() => throw Uncalled();
        public QueryServiceResponse GetClearinghouses() => throw NotYet();
        public QueryServiceResponse GetHL7Partners() => throw NotYet();
        public QueryServiceResponse GetEDIVersions() => throw NotYet();
        public QueryServiceResponse GetMedicareFeeScheduleSelectorInfo() => throw Uncalled();
        public QueryServiceResponse GetMedicareFeeSchedule(string filterXML) => throw Uncalled();
        public string CreateJWTToken(string username, long customerId, long practiceId, string ipAddress) => throw NotYet();
        public QueryServiceResponse GetClearinghouses(bool WorkersCompFeatureEnabled = false) => throw NotYet();
        public string CreateJWTTokenCommunityPortal(string username) => throw NotYet();
    }
}
