namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Appointment
{
    /// <summary>
    ///     DTO class to hold add appointment request
    /// </summary>
    public class AddAppointment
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
            // String concatenation calls Appointment.ToString. A null Appointment becomes an empty
            // string, so this prints "Appointment=}" instead of throwing.
            return "AddAppointment{CustomerId=" + CustomerId + ",Appointment=" + Appointment + "}";
        }
    }
}
