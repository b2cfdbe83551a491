using System;
using System.Collections.Generic;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// One broker call of a batch: the broker (interface name without the leading I), the method and
    /// its arguments, and the response once the batch has run.
    /// </summary>
    [Serializable]
    public class BatchRequest
    {
        public BatchRequest(string interfaceType, string methodName, IList<object> arguments)
        {
            InterfaceType = interfaceType;
            MethodName = methodName;
            Arguments = arguments;
        }

        public string InterfaceType { get; private set; }
        public string MethodName { get; private set; }
        public IList<object> Arguments { get; private set; }
        public bool Invoked { get; set; }
        public ServiceResponse Response { get; set; }
    }
}
