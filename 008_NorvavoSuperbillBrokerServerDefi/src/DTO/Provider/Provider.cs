/*
 * Describes one provider: login and name details, user, practice and provider ids with two Guids,
 * specialty and type ids, billing identifiers, and the user ids and times of creation and update.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Provider
{
    [Serializable]
    public class Provider
    {
        public bool active { get; set; }
        public string userName { get; set; }
        public long providerId { get; set; }
        public string email { get; set; }
        public int practiceId { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string middleName { get; set; }
        public int userId { get; set; }
        public Guid userGuid { get; set; }
        public int norvavoSpecialtyId { get; set; }
        public int providerTypeId { get; set; }
        /// <summary>
        /// enterpriseSiteUserId is int? here and may be absent, while ProviderQuery holds the same
        /// id as long?.
        /// </summary>
        public int? enterpriseSiteUserId { get; set; }
        public int createdBy { get; set; }
        public int updatedBy { get; set; }    
        public string npi { get; set; }
        public string degree { get; set; }
        public string taxonomyCode { get; set; }
        public string ssn { get; set; }
        public string gender { get; set; }
        public Guid providerGuid { get; set; }
        /// <summary>
        /// createdAt and updatedAt are DateTime?, while createdBy and updatedBy are plain ints.
        /// </summary>
        public DateTime? createdAt { get; set; }
        public DateTime? updatedAt { get; set; }
        public int billingCredentialTypeId { get; set; }

    }
}
