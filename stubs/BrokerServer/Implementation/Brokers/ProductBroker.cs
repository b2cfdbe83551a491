// Stands in for the broker server's ProductBroker (serves IProductBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition.DTO.Product;
using System.Collections.Generic;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class ProductBroker : BrokerBase, IProductBroker
    {
        
        /// <summary>
        /// A product (purchase) check: never passed by the stand-in.
        /// </summary>
        public bool CheckCustomerHasProduct(int productId)
        {
            Session();
            return false;
        }

        public QueryServiceResponse GetSubscriptionEditionSummary(SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetSubscriptionEditionDetail(int subscriptionEditionID) => throw NotYet();
        public CreateServiceResponse CreateSubscriptionEditionDetail() => throw NotYet();
        public UpdateServiceResponse UpdateSubscriptionEditionDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteSubscriptionEdition(int subscriptionEditionID) => throw NotYet();
        public GenericResponse<List<CustomerProduct>> GetProductsForCustomer() => throw NotYet();
        public List<ProviderProduct> GetProviderProducts(long customerId, int pmProviderId, bool? isActiveProduct, ProductType? productType) => throw NotYet();
        public List<PracticeProduct> GetPracticeProducts(long customerId, int pmPracticeId, bool? isActiveProduct) => throw NotYet();
    }
}
