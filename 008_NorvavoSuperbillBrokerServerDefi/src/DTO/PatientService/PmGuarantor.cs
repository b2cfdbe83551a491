namespace Norvavo.Superbill.BrokerServer.Definition.DTO.PatientService
{
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    /// <summary>
    ///     PmGuarantor DTO class.
    /// </summary>
    public class PmGuarantor
    {
        /// <summary>
        ///     Gets or Sets FirstName
        /// </summary>
        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        /// <summary>
        ///     Gets or Sets LastName
        /// </summary>
        [JsonProperty("lastName")]
        public string LastName { get; set; }

        /// <summary>
        ///     Gets or Sets MiddleName
        /// </summary>
        [JsonProperty("middleName")]
        public string MiddleName { get; set; }

        /// <summary>
        ///     Gets or Sets Prefix
        /// </summary>
        [JsonProperty("prefix")]
        public string Prefix { get; set; }

        /// <summary>
        ///     Gets or Sets RelationshipToPatient
        /// </summary>
        [JsonProperty("relationshipToPatient")]
        public string RelationshipToPatient { get; set; }

        /// <summary>
        ///     Gets or Sets Suffix
        /// </summary>
        [JsonProperty("suffix")]
        public string Suffix { get; set; }

        /// <summary>
        ///     Gets or Sets DOB
        /// </summary>
        [JsonProperty("dob")]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime? Dob { get; set; }

        /// <summary>
        ///     Gets or Sets SSN
        /// </summary>
        [JsonProperty("ssn")]
        public string Ssn { get; set; }

        /// <summary>
        ///     Gets or Sets PmAddress
        /// </summary>
        [JsonProperty("pmAddress")]
        public PmAddress PmAddress { get; set; }
    }
}
