/*
 * Describes the outcome of an appointment reason call. ResponseStatus gathers an error code, a
 * message, a stack trace and a list of per-field ResponseError entries. ResponseStatus.ToString
 * builds its text with a StringBuilder, where each doubled brace in a format string yields a
 * single literal brace.
 */
using System.Collections.Generic;
using System.Text;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Appointment
{
    public class ResponseStatus
    {
        public string ErrorCode { get; set; }
        public List<ResponseError> Errors { get; set; }
        public string Message { get; set; }
        public string StackTrace { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendFormat("ResponseStatus{{");
            sb.AppendFormat("ErrorCode={0}", ErrorCode);
            sb.AppendFormat(",Message={0}", Message);
            sb.AppendFormat(",StackTrace={0}", StackTrace);
            sb.AppendFormat(",Errors=[");

            // A null or empty list prints as "[]".
            foreach (var responseError in Errors ?? new List<ResponseError>())
            {
                // Example: one error with code E1 on field Name and no message gives
                // "responseError={ ResponseError{ErrorCode=E1,FieldName=Name,Message=} }" inside
                // the brackets.
                sb.AppendFormat("responseError={{ {0} }}", responseError);
            }

            sb.AppendFormat("]");
            return sb.ToString();
        }
    }

    public class ResponseError
    {
        public string ErrorCode { get; set; }
        public string FieldName { get; set; }
        public string Message { get; set; }

        public override string ToString()
        {
            return "ResponseError{" +
                   "ErrorCode=" + ErrorCode + "," +
                   "FieldName=" + FieldName + "," +
                   "Message=" + Message + "}";
        }
    }
}
