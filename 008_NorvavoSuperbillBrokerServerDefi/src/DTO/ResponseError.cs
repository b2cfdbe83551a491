/*
 * Field-level error detail for a response, with a one-line ToString.
 */
namespace Norvavo.Superbill.BrokerServer.Definition.DTO
{
    public class ResponseError
    {
        public string ErrorCode { get; set; }

        public string FieldName { get; set; }

        public string Message { get; set; }

        public override string ToString()
        {
            // Null parts print as nothing, so code "E1", no field and message "Bad" give
            // ResponseError{ErrorCode=E1,FieldName=,Message=Bad}.
            return "ResponseError{" +
                   "ErrorCode=" + ErrorCode +
                   ",FieldName=" + FieldName +
                   ",Message=" + Message +
                   "}";
        }
    }
}
