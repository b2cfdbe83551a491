using Newtonsoft.Json;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.PatientService
{
    /// <summary>
    ///     PmPronoun DTO.
    /// </summary>
    public class PmPronoun
    {
        /// <summary>
        ///     Gets or sets PatientID
        /// </summary>
        [JsonProperty("patientId")]
        public long? PatientId { get; set; }

        /// <summary>
        ///     Gets or sets PronounCode
        /// </summary>
        [JsonProperty("pronounCode")]
        public string PronounCode { get; set; }

        /// <summary>
        ///     Gets or sets Pronoun detail
        /// </summary>
        [JsonProperty("pronounDetail")]
        public string PronounDetail { get; set; }
    }
}
