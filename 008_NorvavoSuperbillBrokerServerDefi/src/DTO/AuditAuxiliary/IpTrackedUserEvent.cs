namespace Norvavo.Superbill.BrokerServer.Definition.DTO.AuditAuxiliary
{
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    /// <summary>
    ///     ipTrackedUserEvent save request
    /// </summary>
    public class IpTrackedUserEvent
    {
        /// <summary>
        ///     Gets and sets for ipTrackedUserEventId
        /// </summary>
        [JsonProperty("ipTrackedUserEventId")]
        public int IpTrackedUserEventId { get; set; }

        /// <summary>
        ///     Gets and sets for customerId
        /// </summary>
        [JsonProperty("customerId")]
        public int CustomerId { get; set; }

        /// <summary>
        ///     Gets and sets for userGuid
        /// </summary>
        [JsonProperty("userGuid")]
        public Guid UserGuid { get; set; }

        /// <summary>
        ///     Gets and sets for ipAddress
        /// </summary>
        [JsonProperty("ipAddress")]
        public string IpAddress { get; set; }

        /// <summary>
        ///     Gets and sets for event
        /// </summary>
        [JsonProperty("event")]
        public string Event { get; set; }

        /// <summary>
        ///     Gets and sets for details
        /// </summary>
        [JsonProperty("details")]
        public string Details { get; set; }

        /// <summary>
        ///     Gets and sets for date (unix time)
        /// </summary>
        [JsonProperty("date")]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime Date { get; set; }
    }
}
