#region Using

using System.Collections.Generic;
using System.Data;

#endregion

namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// Contract for customer accounts, customer databases, signup, referrals, newsletter
    /// subscriptions, clearinghouse connections and inventory.
    /// </summary>
    public interface ICustomerBroker
    {
        CreateServiceResponse CreateCustomerOrder();

        UpdateServiceResponse UpdateCustomerOrder(DataSet data);

        QueryServiceResponse GetCustomerSummary(SearchCriteria sc);

        QueryServiceResponse GetCustomerDetail(int customerID);

        /// <summary>
        /// Customer details together with a user's terms-of-service details.
        /// </summary>
        QueryServiceResponse GetKMBToSCustomerDetail(int customerID, int UserID);

        /// <summary>
        /// Saves whether the user accepted the terms, for the given customer, user and practice.
        /// </summary>
        UpdateServiceResponse UpdateToSKMBCustomerUserDetails(int customerID, int userID, string practiceName, int practiceID,
            bool userIsCustomerAdmin, bool tosAcceptanceState);

        QueryServiceResponse GetCustomerDetailAbridged(int customerID);

        UpdateServiceResponse DeleteCustomer(int customerID);

        CreateServiceResponse CreateCustomerDetail();

        UpdateServiceResponse UpdateCustomerDetail(DataSet data);

        /// <summary>
        /// Takes a password hash rather than a plain password.
        /// </summary>
        UpdateServiceResponse CreateCustomerDatabase(
            int customerID,
            string contactPasswordHash);

        /// <summary>
        /// allowExistingEmail controls whether the contact email may already be in use.
        /// </summary>
        UpdateServiceResponse CreateCustomerDatabase(
            int customerID,
            string contactPasswordHash,
            bool allowExistingEmail);

        /// <summary>
        /// prepopulate is passed together with the request for the next customer ID.
        /// </summary>
        GenericResponse<int> GetNextCustomerID(bool prepopulate);

        /// <summary>
        /// Takes a password hash, the same as CreateCustomerDatabase.
        /// </summary>
        UpdateServiceResponse InitializeCustomerDatabase(int customerID, string contactPasswordHash);

        QueryServiceResponse GetUserByEmailAddress(string emailAddress);

        /// <summary>
        /// Create a customer key.
        /// </summary>		
        /// <returns>
        /// <see cref="CreateServiceResponse">cs:CreateServiceResponse</see>
        /// </returns>
        CreateServiceResponse CreateCustomerKey(int customerID, string customerKey);

        /// <summary>
        /// Get customer signup settings
        /// </summary>		
        /// <returns>
        /// <see cref="QueryServiceResponse">cs:QueryServiceResponse</see>
        ///		<dl>
        /// <dt><b>ResultDataSet</b></dt>
        ///     <dd>DataSet</dd>
        /// </dl>
        /// </returns>
        QueryServiceResponse GetSignupSettings();

        /// <summary>
        /// Update customer signup settings
        /// </summary>		
        /// <returns>
        /// <see cref="GenericResponse">cs:GenericResponse</see>
        /// </returns>
        GenericResponse UpdateSignupSettings(DataSet data);

        /// <summary>
        /// Get customer Claim Setting edition
        /// </summary>		
        /// <returns>
        /// <see cref="QueryServiceResponse">cs:QueryServiceResponse</see>        
        /// </returns>
        QueryServiceResponse GetClaimSettings();

        ///<summary>Update customer Claim Setting edition</summary>
        UpdateServiceResponse UpdateClaimSettings(int claimSettingEdition);
        
        /// <summary>Get EnforceTimeZoneChange flag value.</summary>
        QueryServiceResponse GetTimeZoneEnforceFlag();

        /// <summary>
        /// Opt user out of practice fusion pop-up
        /// </summary>
        /// <returns>
        /// <see cref="GenericResponse">cs:GenericResponse</see>
        /// </returns>
        GenericResponse OptUserOutOfPracticeFusionByEmail(string emailAddress);

        /// <summary>Get customer referral by referal code.</summary>
        QueryServiceResponse GetCustomerReferral(string referralCode);

        /// <summary>Create customer referrals.</summary>
        CreateServiceResponse CreateCustomerReferrals(DataSet data);

        ///<summary>Returns the customer subscription by email address, if exists.</summary>
        QueryServiceResponse GetNewsletterSubscription(string emailAddress);

        ///<summary>Creates a customer newsletter subscription, if one does not already exist</summary>
        GenericResponse<bool> CreateNewsletterSubscription(string emailAddress, System.DateTime datetime, bool physicianPractice, bool billingService);

        /// <summary>Get customer promotion code offered to customers.</summary>
        GenericResponse<int> GetPromoCodeID(string PromoCode);

        /// <summary>Get customer grant code.</summary>
        GenericResponse<int> GetGrantPricingID(string grantCode);

        /// <summary>Get partners.</summary>
        QueryServiceResponse GetPartners();

        /// <summary>
        /// Retrieve user features.
        /// </summary>
        /// <param name="customerId">Customer ID.</param>
        /// <returns>List of features key that current customer has access to.</returns>
        GenericResponse<List<string>> GetFeatures(int customerId);

        /// <summary>
        /// Clearinghouse connection maintenance follows the same summary, detail, create, update
        /// and delete pattern as the other entities.
        /// </summary>
        QueryServiceResponse GetClearinghouseConnectionSummary(SearchCriteria sc);

        QueryServiceResponse GetClearinghouseConnectionDetail(int clearinghouseConnectionID);

        CreateServiceResponse CreateClearinghouseConnectionDetail();

        UpdateServiceResponse UpdateClearingConnectionDetail(DataSet data);

        UpdateServiceResponse DeleteClearinghouseConnection(int clearinghouseConnectionID);

        /// <summary>
        /// Returns an empty inventory data set. Changes to it are saved with UpdateInventory.
        /// </summary>
        QueryServiceResponse GetEmptyInventory();

        UpdateServiceResponse UpdateInventory(DataSet data);

        /// <summary>
        /// Checks tiered pricing for one customer and one edition set.
        /// </summary>
        GenericResponse<bool> IsTieredPricing(int customerId, int editionSetId);
    }
}
