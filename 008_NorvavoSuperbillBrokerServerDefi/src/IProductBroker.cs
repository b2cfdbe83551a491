using Norvavo.Superbill.BrokerServer.Definition.DTO.Product;
using System.Collections.Generic;
using System.Data;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface IProductBroker
    {
        /// <summary>
        /// Checks by product ID alone; the customer comes from the calling context.
        /// </summary>
        bool CheckCustomerHasProduct(int productId);
        QueryServiceResponse GetSubscriptionEditionSummary(SearchCriteria sc);
        QueryServiceResponse GetSubscriptionEditionDetail(int subscriptionEditionID);
        CreateServiceResponse CreateSubscriptionEditionDetail();
        UpdateServiceResponse UpdateSubscriptionEditionDetail(DataSet data);
        UpdateServiceResponse DeleteSubscriptionEdition(int subscriptionEditionID);
        GenericResponse<List<CustomerProduct>> GetProductsForCustomer();
        /// <summary>
        /// A null onlyActive or a null productType leaves that filter unset.
        /// </summary>
        List<ProviderProduct> GetProviderProducts(long customerId, int pmProviderId, bool? onlyActive, ProductType? productType = null);
        /// <summary>
        /// A null onlyActive leaves the active filter unset.
        /// </summary>
        List<PracticeProduct> GetPracticeProducts(long customerId, int pmPracticeId, bool? onlyActive);    
    }
}
