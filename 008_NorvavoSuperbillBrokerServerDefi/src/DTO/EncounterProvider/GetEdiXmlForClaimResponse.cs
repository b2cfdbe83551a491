namespace Norvavo.Superbill.BrokerServer.Definition.DTO.EncounterProvider
{
    /// <summary>
    ///     Response DTO for a request to get the generated edi xml for a specific claim belonging to a practice.
    /// </summary>
    public class GetEdiXmlForClaimResponse
    {
        /// <summary>
        ///     Gets or Sets Xml
        /// </summary>
        public string Xml { get; set; }

        /// <summary>
        ///     Gets or Sets ResponseStatus
        /// </summary>
        public ResponseStatus ResponseStatus { get; set; }
    }
}
