using System;
using System.Runtime.Serialization;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Security
{
    /// <summary>
    /// A failed broker call, carrying the response's violation text as its message.
    /// </summary>
    [Serializable]
    public class BrokerException : Exception
    {
        private BrokerException(string message) : base(message)
        {
        }

        protected BrokerException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public static BrokerException Create(ServiceResponse response)
        {
            return new BrokerException(response.ViolationMessage);
        }
    }
}
