// Stands in for the broker server's ProductBroker (serves IProductBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition.DTO.Product;
using System.Collections.Generic;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    /// <summary>
    /// Products and subscription editions. Product and edition-feature checks are never passed:
    /// no customer, practice or provider has bought a product, and the editions' feature lists
    /// (EditionTypeSoftwareFeature) are read, never written.
    /// </summary>
    public class ProductBroker : BrokerBase, IProductBroker
    {
        private const string Edition = "EditionType", Features = "EditionTypeSoftwareFeature", Customers = "EditionTypeCustomer";

        private const string EditionsRefused = "Subscription editions and what they include are the vendor's product records; this server does not change them.";

        /// <summary>
        /// The columns each SubscriptionEditionSearchQueryDomain searches.
        /// </summary>
        private static readonly Dictionary<string, string[]> Domains = new Dictionary<string, string[]>
        {
            { "EditionTypeID", new[] { "EditionTypeID" } },
            { "EditionTypeCaption", new[] { "EditionTypeCaption", "EditionTypeName" } },
        };

        /// <summary>
        /// An edition's tables; each feature row also names its feature (SoftwareFeatureID,
        /// FeatureName, Description of SoftwareFeature).
        /// </summary>
        private static DataSet WithFeatureNames(DataSet data)
        {
            DataTable features = data.Tables[Features];
            foreach (string column in new[] { "SoftwareFeatureID", "FeatureName", "Description" })
                features.Columns.Add(column, column == "SoftwareFeatureID" ? typeof(int) : typeof(string));
            foreach (DataRow row in features.Rows)
            {
                DataTable feature = Store.Copy("SoftwareFeature", Store.Eq("FeatureValue", row["FeatureValue"]));
                if (feature.Rows.Count > 0)
                    foreach (string column in new[] { "SoftwareFeatureID", "FeatureName", "Description" })
                        row[column] = feature.Rows[0][column];
            }
            features.AcceptChanges();
            return data;
        }

        /// <summary>
        /// A product (purchase) check: never passed by the stand-in.
        /// </summary>
        public bool CheckCustomerHasProduct(int productId)
        {
            Session();
            return false;
        }

        public QueryServiceResponse GetSubscriptionEditionSummary(SearchCriteria sc)
        {
            Session();
            return Store.Search(Edition, sc, null, "EditionTypeName", Domains);
        }

        public QueryServiceResponse GetSubscriptionEditionDetail(int subscriptionEditionID)
        {
            Session();
            DataSet data = Store.Get(Edition, subscriptionEditionID, Features, Customers);
            return data.Tables[Edition].Rows.Count == 0 ? QueryRefused("The subscription edition no longer exists.") : Query(WithFeatureNames(data));
        }

        public CreateServiceResponse CreateSubscriptionEditionDetail()
        {
            Session();
            return new CreateServiceResponse(WithFeatureNames(Store.Blank(Edition, Features, Customers)));
        }

        public UpdateServiceResponse UpdateSubscriptionEditionDetail(DataSet data)
        {
            Session();
            return new UpdateServiceResponse(null, EditionsRefused);
        }

        public UpdateServiceResponse DeleteSubscriptionEdition(int subscriptionEditionID)
        {
            Session();
            return new UpdateServiceResponse(null, EditionsRefused);
        }

        /// <summary>
        /// The products the customer has bought: none.
        /// </summary>
        public GenericResponse<List<CustomerProduct>> GetProductsForCustomer()
        {
            Session();
            return new List<CustomerProduct>();
        }

        public List<ProviderProduct> GetProviderProducts(long customerId, int pmProviderId, bool? isActiveProduct, ProductType? productType)
        {
            Session();
            return new List<ProviderProduct>();
        }

        public List<PracticeProduct> GetPracticeProducts(long customerId, int pmPracticeId, bool? isActiveProduct)
        {
            Session();
            return new List<PracticeProduct>();
        }
    }
}
