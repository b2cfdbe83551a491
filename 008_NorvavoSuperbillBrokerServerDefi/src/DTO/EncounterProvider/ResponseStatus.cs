namespace Norvavo.Superbill.BrokerServer.Definition.DTO.EncounterProvider
{
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    ///     Response status for an api response.
    /// </summary>
    public class ResponseStatus
    {
        /// <summary>
        ///     Gets or Sets ErrorCode
        /// </summary>
        public string ErrorCode { get; set; }

        /// <summary>
        ///     Gets or Sets ResponseError
        /// </summary>
        public List<ResponseError> Errors { get; set; }

        /// <summary>
        ///     Gets or Sets Message
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        ///     Gets or Sets StackTrace
        /// </summary>
        public string StackTrace { get; set; }

        /// <summary>
        ///     The string representation of the response status.
        /// </summary>
        /// <returns>The response status in string form.</returns>
        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            // AppendFormat treats "{{" as an escaped brace, so this writes a single "{". It is
            // never matched by a closing brace, because the last append writes only "]".
            stringBuilder.AppendFormat("ResponseStatus{{");
            stringBuilder.AppendFormat("ErrorCode={0}", ErrorCode);
            stringBuilder.AppendFormat(",Message={0}", Message);
            stringBuilder.AppendFormat(",StackTrace={0}", StackTrace);
            stringBuilder.AppendFormat(",Errors=[");
            // A null Errors list still prints an empty "Errors=[]" rather than throwing. Each
            // entry is formatted through ResponseError.ToString, so the two formats nest.
            if (Errors != null)
            {
                foreach (var responseError in Errors)
                {
                    // The entries have no separator between them. Two errors print back to back as
                    // "responseError={ ... }responseError={ ... }".
                    stringBuilder.AppendFormat("responseError={{ {0} }}", responseError);
                }
            }

            stringBuilder.AppendFormat("]");
            return stringBuilder.ToString();
        }
    }
}
