namespace Norvavo.Superbill.BrokerServer.Definition.DTO.EncounterProvider
{
    /// <summary>
    ///     Response error DTO.
    /// </summary>
    public class ResponseError
    {
        /// <summary>
        ///     Gets or Sets ErrorCode
        /// </summary>
        public string ErrorCode { get; set; }

        /// <summary>
        ///     Gets or Sets FieldName
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        ///     Gets or Sets Message
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        ///     The string representation of the response error.
        /// </summary>
        /// <returns>The response error in string form.</returns>
        public override string ToString()
        {
            // Doubled braces in the interpolated string emit literal braces. A null field prints
            // as nothing, so ErrorCode=null gives "ErrorCode=," rather than failing.
            return $"ResponseError{{ErrorCode={ErrorCode},FieldName={FieldName},Message={Message}}}";
        }
    }
}
