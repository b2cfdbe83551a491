namespace Norvavo.Superbill.BrokerServer.Definition.DTO.PatientService
{
    using Newtonsoft.Json;

    /// <summary>
    ///     PmAddress DTO class.
    /// </summary>
    public class PmAddress
    {
        /// <summary>
        ///     Gets or Sets AddressLine1
        /// </summary>
        [JsonProperty("addressLine1")]
        public string AddressLine1 { get; set; }

        /// <summary>
        ///     Gets or Sets AddressLine2
        /// </summary>
        [JsonProperty("addressLine2")]
        public string AddressLine2 { get; set; }

        /// <summary>
        ///     Gets or Sets City
        /// </summary>
        [JsonProperty("city")]
        public string City { get; set; }

        /// <summary>
        ///     Gets or Sets State
        /// </summary>
        [JsonProperty("state")]
        public string State { get; set; }

        /// <summary>
        ///     Gets or Sets Country
        /// </summary>
        [JsonProperty("country")]
        public string Country { get; set; }

        /// <summary>
        ///     Gets or Sets ZipCode
        /// </summary>
        [JsonProperty("zipCode")]
        public string ZipCode { get; set; }
    }
}
