namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Appointment
{
    /// <summary>
    ///     DTO class for hold add appointment response.
    /// </summary>
    public class AddAppointmentResponse
    {
        /// <summary>
        ///     Gets/Sets AppointmentId
        /// </summary>
        public int AppointmentId { get; set; }

        /// <summary>
        ///     Overridden string conversion
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // AppointmentId is a non-nullable int, so a response that never set it prints 0.
            return "AddAppointmentResponse{AppointmentId=" + AppointmentId + "}";
        }
    }
}
