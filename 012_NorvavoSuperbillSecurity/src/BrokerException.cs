using System;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Security
{
    /// <summary>
    /// A failed broker call, carrying the response's violation text as its message.
    /// </summary>
    public class BrokerException : Exception
    {
        private BrokerException(string message) : base(message)
        {
        }

        public static BrokerException Create(ServiceResponse response)
        {
            return new BrokerException(response.ViolationMessage);
        }
    }
}
