namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Appointment
{
    /// <summary>
    ///     DTO class to hold update appointment request
    /// </summary>
    public class UpdateAppointment
    {
        /// <summary>
        ///     Gets/Sets CustomerId
        /// </summary>
        public int CustomerId { get; set; }

        /// <summary>
        ///     Gets/Sets Appointment
        /// </summary>
        public Appointment Appointment { get; set; }

        /// <summary>
        ///     Overridden string conversion
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // This has the same layout as AddAppointment's string apart from the prefix. The
            // nested Appointment text includes Notes and Subject, and a null Appointment prints as
            // empty.
            return "UpdateAppointment{CustomerId=" + CustomerId + ",Appointment=" + Appointment + "}";
        }
    }
}
