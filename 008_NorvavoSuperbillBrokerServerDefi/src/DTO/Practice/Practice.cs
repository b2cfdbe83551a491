/*
 * Describes one practice record: customer and practice ids, the practice Guid kept as a string,
 * name, status and edition, address and contact numbers, file ids and billing identifiers. It also
 * holds creation and modification stamps with the Guids of the users behind them.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Practice
{
    [Serializable]
    public class Practice
    {
        public long customerId { get; set; }
        public long practiceId { get; set; }
        public string practiceGuid { get; set; }
        public string name { get; set; }
        public bool hasPartnerEHR { get; set; }
        public int practiceStatus { get; set; }
        public long createStamp { get; set; }
        public long modifiedStamp { get; set; }        
        public string createdUserGuid { get; set; }
        public string modifiedUserGuid { get; set; }
        public long editionTypeId { get; set; }        
        public string siteName { get; set; }
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string city { get; set; }
        /// <summary>
        /// State and country are held both as text and as ids; stateId is a plain long, while
        /// countryId is long? and may be null.
        /// </summary>
        public string state { get; set; }
        public long stateId { get; set; }
        public string zip { get; set; }
        public string country { get; set; }
        public long? countryId { get; set; }
        public string phoneNumber { get; set; }
        public string phoneExtension { get; set; }
        public string faxNumber { get; set; }
        public string contact { get; set; }
        public long? contactId { get; set; }
        /// <summary>
        /// preRegistrationFileId is int? while logoFileId is long?, so the two file ids differ in
        /// range.
        /// </summary>
        public int? preRegistrationFileId { get; set; }
        public long? logoFileId { get; set; }
        public string npi { get; set; }
        public string ein { get; set; }
        public bool pmenabled { get; set; }
    }
}
