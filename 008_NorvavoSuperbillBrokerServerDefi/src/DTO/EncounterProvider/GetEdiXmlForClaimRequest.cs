namespace Norvavo.Superbill.BrokerServer.Definition.DTO.EncounterProvider
{
    /// <summary>
    ///     Request DTO to get the generated edi xml for a specific claim belonging to a practice.
    /// </summary>
    public class GetEdiXmlForClaimRequest
    {
        /// <summary>
        ///     Gets or Sets CustomerId
        /// </summary>
        public int CustomerId { get; set; }

        /// <summary>
        ///     Gets or Sets ClaimId
        /// </summary>
        public int ClaimId { get; set; }

        /// <summary>
        ///     Gets or Sets EncounterId
        /// </summary>
        public int EncounterId { get; set; }
    }
}
