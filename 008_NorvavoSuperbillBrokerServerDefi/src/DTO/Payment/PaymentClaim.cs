namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Payment
{
    /// <summary>
    ///     PaymentClaim DTO
    /// </summary>
    public class PaymentClaim
    {
        /// <summary>
        ///     Gets or Sets PaymentID
        /// </summary>
        public int? PaymentID { get; set; }

        /// <summary>
        ///     Gets or Sets PaymentClaimID
        /// </summary>
        public long? PaymentClaimID { get; set; }

        /// <summary>
        ///     Gets or Sets EncounterID
        /// </summary>
        public long? EncounterID { get; set; }

        /// <summary>
        ///     Gets or Sets PatientID
        /// </summary>
        public long? PatientID { get; set; }

        /// <summary>
        ///     Gets or Sets ClaimID
        /// </summary>
        public long? ClaimID { get; set; }

        /// <summary>
        ///     Gets or Sets EobXml
        /// </summary>
        public string EobXml { get; set; }

        /// <summary>
        ///     Gets or Sets Notes
        /// </summary>
        public string Notes { get; set; }
    }
}
