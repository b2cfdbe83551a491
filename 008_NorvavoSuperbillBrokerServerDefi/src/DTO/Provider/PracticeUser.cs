/*
 * Describes a user's assignment to a practice together with that user's own profile. It holds
 * roles, practice ids and Guids, the practice name and location, assignment and removal details,
 * login and name fields, contact numbers and identifiers. Four timestamps go through Newtonsoft's
 * UnixDateTimeConverter, so in JSON they are seconds since the Unix epoch, while in C# they are
 * DateTime values.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Provider
{
    [Serializable]
    public class PracticeUser
    {
        /// <summary>
        /// roles holds full Role objects, each with its privileges, unlike the int role ids in
        /// AssignPracticeUserRequest.
        /// </summary>
        public List<Role> roles { get; set; }

        public long practiceId { get; set; }

        public int customerId { get; set; }

        public Guid? practiceGuid { get; set; }

        public long assignedBy { get; set; }

        public List<Guid> practiceGuids { get; set; }

        public string practiceName { get; set; }

        public string address1 { get; set; }

        public string city { get; set; }

        /// <summary>
        /// The converter reads 86400 as one day after the epoch and writes the value back as
        /// seconds. It rejects values earlier than the epoch when writing.
        /// </summary>
        [JsonProperty(PropertyName = "assignedAt")]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime assignedAt { get; set; }

        public int removedBy { get; set; }

        /// <summary>
        /// NullValueHandling.Ignore skips a null removedAt while reading, which leaves the property
        /// at its DateTime default. A DateTime is never null, so the key is always written.
        /// </summary>
        [JsonProperty(PropertyName = "removedAt", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime removedAt { get; set; }

        public bool stub { get; set; }

        public long id { get; set; }

        public bool hidden { get; set; }

        public string userName { get; set; }

        public string password { get; set; }

        public string prefix { get; set; }

        public string suffix { get; set; }

        public Guid? guid { get; set; }

        public string email { get; set; }

        public string firstName { get; set; }

        public string lastName { get; set; }

        public int pmUserId { get; set; }

        public string phoneNumber { get; set; }

        public string phoneExtension { get; set; }

        public string middleName { get; set; }

        public string credentials { get; set; }

        public bool credentialsModified { get; set; }

        public int enterpriseSiteUserId { get; set; }

        public string npi { get; set; }

        public string fax { get; set; }

        public string dea { get; set; }

        public string stateLicense { get; set; }

        [JsonProperty(PropertyName = "createdAt")]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime createdAt { get; set; }

        [JsonProperty(PropertyName = "updatedAt")]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime updatedAt { get; set; }

        public string pagerNumber { get; set; }

        public string mobileNumber { get; set; }
    }
}
