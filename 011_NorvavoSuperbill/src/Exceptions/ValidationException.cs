using System;
using System.Runtime.Serialization;

namespace Norvavo.Superbill.Exceptions
{
    /// <summary>
    /// A validation failure; the client shows it but does not submit it as an error report.
    /// </summary>
    [Serializable]
    public class ValidationException : Exception
    {
        protected ValidationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
