/*
 * Declares reads of shared reference lists such as state codes, service types, clearinghouses and
 * EDI versions. It also declares zip code lookups, a code-correct check on a DataSet, current user
 * data and JWT creation.
 */
using System.Data;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface ISharedGeneralBroker
    {
        /// <summary>
        /// Returns a list of all foreign countries
        /// </summary>
        QueryServiceResponse GetCountryCodes();

        /// <summary>
        /// Returns a list of all remittance remarks
        /// </summary>
        QueryServiceResponse GetRemittanceRemarks();
        QueryServiceResponse GetGroupNumberTypes();
        QueryServiceResponse GetHCFADiagnosisReferenceFormats();
        QueryServiceResponse GetDeactivationTopics(string type);
        QueryServiceResponse GetHCFASameAsInsuredFormats();
        QueryServiceResponse GetProviderNumberTypes();
        QueryServiceResponse GetStateCodes();
        QueryServiceResponse GetTypesOfService();
        QueryServiceResponse GetInsurancePrograms();
        QueryServiceResponse GetZipCodeInfo(string zipCode);
        QueryServiceResponse GetZipByCityState(string city, string state);
        QueryServiceResponse GetCodeCorrectResult(DataSet input);
        QueryServiceResponse GetCurrentUser();
        QueryServiceResponse GetDashboardTypes();
        QueryServiceResponse GetTaskMessages();
        QueryServiceResponse GetSoftwareFeatureUsages();
        QueryServiceResponse GetSoftwareFeatures();
        QueryServiceResponse GetSupportType();
        QueryServiceResponse GetSupportCaseTypes();
        QueryServiceResponse GetPaymentType();
        QueryServiceResponse GetClearinghouses();
        QueryServiceResponse GetHL7Partners();
        QueryServiceResponse GetEDIVersions();
        QueryServiceResponse GetMedicareFeeScheduleSelectorInfo();
        QueryServiceResponse GetMedicareFeeSchedule(string filterXML);
        /// <summary>
        /// Returns the token as a plain string. customerId and practiceId are long here, whereas
        /// the other brokers take int practice IDs.
        /// </summary>
        string CreateJWTToken(string username, long customerId, long practiceId, string ipAddress);
		/// <summary>
		/// A call to GetClearinghouses() with no arguments binds to the parameterless overload,
		/// because C# prefers a candidate that needs no default filled in. This overload is reached
		/// only when a bool is passed explicitly.
		/// </summary>
		QueryServiceResponse GetClearinghouses(bool WorkersCompFeatureEnabled = false);

        string CreateJWTTokenCommunityPortal(string username);
    }
}
