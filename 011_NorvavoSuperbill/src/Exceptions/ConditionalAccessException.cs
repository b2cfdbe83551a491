using System;
using System.Runtime.Serialization;

namespace Norvavo.Superbill.Exceptions
{
    /// <summary>
    /// The signed-in user lacks the permission named by the message.
    /// </summary>
    [Serializable]
    public class ConditionalAccessException : Exception
    {
        public ConditionalAccessException(string message) : base(message)
        {
        }

        protected ConditionalAccessException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
