namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Appointment
{
    /// <summary>
    ///     DTO class to hold appointment response
    /// </summary>
    public class AppointmentResponse
    {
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
            // A null Appointment concatenates as an empty string, giving
            // "AppointmentResponse{Appointment=}" rather than an exception.
            return "AppointmentResponse{Appointment=" + Appointment + "}";
        }
    }
}
