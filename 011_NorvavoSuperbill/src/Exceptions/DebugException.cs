using System;
using System.Runtime.Serialization;

namespace Norvavo.Superbill.Exceptions
{
    /// <summary>
    /// Carries the full text of an internal failure to the caller.
    /// </summary>
    [Serializable]
    public class DebugException : Exception
    {
        public DebugException(string message) : base(message)
        {
        }

        protected DebugException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
