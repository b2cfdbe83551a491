// Stands in for the broker server's BatchBroker (serves IBatchBroker from the in-memory Store).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class BatchBroker : BrokerBase, IBatchBroker
    {
        
        /// <summary>
        /// Runs each deferred call on the broker class that serves the request's interface
        /// ("PatientBroker" for IPatientBroker), in order, and answers their responses in that order.
        /// </summary>
        public BatchRequestServiceResponse ProcessBatch(IList<BatchRequest> requests)
        {
            var response = new BatchRequestServiceResponse();
            foreach (BatchRequest request in requests)
            {
                Type contract = typeof(IBatchBroker).Assembly.GetType(typeof(IBatchBroker).Namespace + ".I" + request.InterfaceType, true);
                Type broker = GetType().Assembly.GetTypes().First(t => !t.IsAbstract && contract.IsAssignableFrom(t));
                object[] arguments = request.Arguments.ToArray();
                MethodInfo method = contract.GetMethods().First(m => m.Name == request.MethodName && m.GetParameters().Length == arguments.Length
                    && m.GetParameters().Zip(arguments, (p, a) => a == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(a)).All(ok => ok));
                try
                {
                    response.Responses.Add((ServiceResponse)method.Invoke(Activator.CreateInstance(broker), arguments));
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            return response;
        }

    }
}
