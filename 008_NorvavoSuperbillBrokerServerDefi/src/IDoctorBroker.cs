/*
 * Manages doctors and departments for a practice through summary, detail, create, update and
 * delete calls. It also looks up provider taxonomy codes and a marketing product flag.
 */
#region Using

using System.Data;

#endregion

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface IDoctorBroker
    {
        QueryServiceResponse GetDoctorSummary(int practiceID, SearchCriteria sc);

        /// <summary>
        /// Adds doctorFilterType and activeFilterType strings to the plain summary overload; their
        /// accepted values are not fixed by this signature.
        /// </summary>
        QueryServiceResponse GetDoctorSummary(int practiceID, SearchCriteria sc, string doctorFilterType, string activeFilterType);

        QueryServiceResponse GetDoctorSummaryAbridged(int practiceID);

        QueryServiceResponse GetDoctorDetail(int doctorID);

        /// <summary>
        /// includeUserNameData selects whether user name data is included; the one-argument
        /// overload leaves the choice to the implementation.
        /// </summary>
        QueryServiceResponse GetDoctorDetail(int doctorID, bool includeUserNameData);

        /// <summary>
        /// Unlike CreateDepartmentDetail, doctor creation requires a practice ID, and DeleteDoctor
        /// also takes one alongside the doctor ID.
        /// </summary>
        CreateServiceResponse CreateDoctorDetail(int practiceID);

        UpdateServiceResponse UpdateDoctorDetail(DataSet data);

        UpdateServiceResponse DeleteDoctor(int doctorID, int practiceID);

        // Department
        QueryServiceResponse GetDepartmentSummary(int practiceID);

        QueryServiceResponse GetDepartmentSummary(int practiceID, SearchCriteria sc);

        QueryServiceResponse GetDepartmentDetail(int departmentID);

        CreateServiceResponse CreateDepartmentDetail();

        UpdateServiceResponse UpdateDepartmentDetail(DataSet data);

        UpdateServiceResponse DeleteDepartment(int departmentID);

        QueryServiceResponse GetProviderTaxonomyCodeSummary(SearchCriteria sc);

        //returns 0 when Marketing enabled flag is not set
        //returns 1 otherwise -- enabled flag is yet to set at top level of Practice provider table
        QueryServiceResponse IsMarketingProductEnabledforProvider(int customerID, int practiceID);

    }
}
