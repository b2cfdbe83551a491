/*
 * Declares a single lookup of a customer practice from a DNIS string.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface ISharedFaxDMSBridgeBroker
    {
        QueryServiceResponse GetCustomerPracticeForDNIS(string DNIS);
   }
}
