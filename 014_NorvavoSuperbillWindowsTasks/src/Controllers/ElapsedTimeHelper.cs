/*
 * Declares delegates for broker service calls: three take no arguments and return an update, query
 * or create response, and one accepts an update response to act on.
 */
namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public delegate Norvavo.Superbill.BrokerServer.Definition.UpdateServiceResponse UpdateServiceResponseDelegate();

    public delegate void UpdateActionDelegate(Norvavo.Superbill.BrokerServer.Definition.UpdateServiceResponse response);

    public delegate Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse QueryServiceResponseDelegate();

    /// <summary>
    /// Definition for a delegate to create a service response.
    /// </summary>
    public delegate Norvavo.Superbill.BrokerServer.Definition.CreateServiceResponse CreateServiceResponseDelegate();
}
