/*
 * Response status holding an error code, a message, a stack trace and a list of field-level
 * ResponseError entries. ToString flattens all of it into a single line of text.
 */
using System.Collections.Generic;
using System.Text;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO
{
    public class ResponseStatus
    {
        public string ErrorCode { get; set; }

        public List<ResponseError> Errors { get; set; }

        public string Message { get; set; }

        public string StackTrace { get; set; }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("ResponseStatus{");
            builder.AppendFormat("ErrorCode={0}", ErrorCode);
            builder.AppendFormat(",Message={0}", Message);
            builder.AppendFormat(",StackTrace={0}", StackTrace);
            builder.AppendFormat(",Errors=[", new object[] { });
            // A null Errors list is written as an empty list.
            foreach (ResponseError error in Errors ?? new List<ResponseError>())
            {
                // The doubled braces are escapes, so each entry prints as responseError={
                // ResponseError{...} } using the entry's own ToString. Consecutive entries are
                // written with no separator between them.
                builder.AppendFormat("responseError={{ {0} }}", error);
            }
            builder.AppendFormat("]", new object[] { });
            return builder.ToString();
        }
    }
}
