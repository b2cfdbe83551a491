using System;
using System.Runtime.Serialization;

namespace Norvavo.Superbill.Exceptions
{
    /// <summary>
    /// The call context holds no usable security session (missing, invalid or corrupted token).
    /// </summary>
    [Serializable]
    public class ContextNotSetException : Exception
    {
        public ContextNotSetException(string message) : base(message)
        {
        }

        public ContextNotSetException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ContextNotSetException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
