// Stands in for the broker server's DoctorBroker (serves IDoctorBroker from the in-memory Store).
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class DoctorBroker : BrokerBase, IDoctorBroker
    {
        public QueryServiceResponse GetDoctorSummary(int practiceID, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetDoctorSummary(int practiceID, SearchCriteria sc, string doctorFilterType, string activeFilterType) => throw NotYet();
        public QueryServiceResponse GetDoctorSummaryAbridged(int practiceID) => throw NotYet();
        public QueryServiceResponse GetDoctorDetail(int doctorID) => throw NotYet();
        public QueryServiceResponse GetDoctorDetail(int doctorID, bool includeUserNameData) => throw NotYet();
        public CreateServiceResponse CreateDoctorDetail(int practiceID) => throw NotYet();
        public UpdateServiceResponse UpdateDoctorDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteDoctor(int doctorID, int practiceID) => throw NotYet();
        public QueryServiceResponse GetDepartmentSummary(int practiceID) => throw NotYet();
        public QueryServiceResponse GetDepartmentSummary(int practiceID, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetDepartmentDetail(int departmentID) => throw NotYet();
        public CreateServiceResponse CreateDepartmentDetail() => throw NotYet();
        public UpdateServiceResponse UpdateDepartmentDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteDepartment(int departmentID) => throw NotYet();
        public QueryServiceResponse GetProviderTaxonomyCodeSummary(SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse IsMarketingProductEnabledforProvider(int customerID, int practiceID) => throw NotYet();
    }
}
