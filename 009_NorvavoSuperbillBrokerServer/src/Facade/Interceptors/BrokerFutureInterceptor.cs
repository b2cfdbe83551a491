/*
 * Records broker calls instead of sending them. BrokerFutureInterceptor turns each intercepted
 * interface call into a BatchRequest, queues it in the shared FutureBrokerBatch, and returns a
 * class proxy of the method's return type. FutureServiceResponseInterceptor sits behind that
 * proxy: the first getter or method call on it runs the whole batch, then forwards to the real
 * response.
 */
using System.Collections.Generic;
using Castle.DynamicProxy;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.BrokerServer.Facade.Interceptors
{
    public class BrokerFutureInterceptor : IInterceptor
    {
        private static ProxyGenerator _generator = new ProxyGenerator(); 

        private string _interfaceType;
        private FutureBrokerBatch _batch;

        public BrokerFutureInterceptor(string interfaceType, FutureBrokerBatch batch)
        {
            _interfaceType = interfaceType;
            _batch = batch;
        }

        #region IInterceptor Members

        public void Intercept(IInvocation invocation)
        {
            // The interface name loses its first character, so "IPatientBroker" becomes
            // "PatientBroker".
            BatchRequest batchRequest = new BatchRequest(_interfaceType.Substring(1), invocation.Method.Name, invocation.Arguments);
            _batch.AddRequest(batchRequest);
            // CreateClassProxy only intercepts virtual members, so the return type must be a class
            // whose members callers read are virtual.
            invocation.ReturnValue = _generator.CreateClassProxy(invocation.Method.ReturnType, new FutureServiceResponseInterceptor(batchRequest, _batch));
        }

        #endregion
    }

    class FutureServiceResponseInterceptor : IInterceptor
    {
        private BatchRequest _request;
        private FutureBrokerBatch _batch;

        public FutureServiceResponseInterceptor(BatchRequest request, FutureBrokerBatch batch)
        {
            _request = request;
            _batch = batch;
        }

        #region IInterceptor Members

        public void Intercept(IInvocation invocation)
        {
            // Property setters on the deferred result are dropped without running the batch or
            // storing anything.
            if (invocation.Method.IsSpecialName && invocation.Method.Name.StartsWith("set_"))
                return;

            if (!_request.Invoked)
                _batch.ExecuteBatch();

            // Forwards the original member call to the real response object by reflection, so
            // every later read goes to the same materialised result.
            invocation.ReturnValue = invocation.Method.Invoke(_request.Response, invocation.Arguments);
        }

        #endregion
    }
}
