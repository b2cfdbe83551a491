/*
 * Answers yes-or-no checks that gate upsell offers: partner and company type from
 * CustomerSettingsController, and which providers own a product type. Product records come from
 * the product broker, are grouped by lowercased provider GUID into a Hashtable, and are cached for
 * ten minutes, as is the provider count, in one lazily created static SimpleCache that also
 * remembers whether the upsell dialog was shown. EvalConditions joins several checks with a
 * logical AND.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Definition.DTO.Product;
using Norvavo.Superbill.Windows.Tasks.Caching;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Upsell
{
    public static class UpsellConditions
    {
        //cache related fields
        private static SimpleCache<String, object> localCache = null;
        private static readonly Object objLock = new Object();

        public static bool IsQuestPartner()
        {
            return CustomerSettingsController.IsQuestCustomer;
        }

        public static bool IsPracticeFusionPartner()
        {
            return CustomerSettingsController.PartnerID == 3;
        }

        public static bool IsWebPTPartner()
        {
            return CustomerSettingsController.PartnerID == 4;
        }

        public static bool IsDigiChartPartner()
        {
            return CustomerSettingsController.PartnerID == 20;
        }

        public static bool IsBilcoCustomer()
        {
            // Value 2 is CompanyType.BillingServicesProvider.
            return CustomerSettingsController.CompanyTypeID == 2;
        }

        /// <summary>
        /// The billing-company check under the name the patient and appointment screens use.
        /// </summary>
        public static bool IsGarvebexCustomer()
        {
            return IsBilcoCustomer();
        }

        /// <summary>
        /// True as soon as any provider's product list holds product type 3; false when nothing was
        /// loaded.
        /// </summary>
        public static bool AnyProviderWithWellaLix()
        {
            var customerProducts = getCustomerProducts();

            if (customerProducts != null && customerProducts.Count > 0)
            {
                var list = customerProducts.Values.GetEnumerator();

                while (list.MoveNext())
                {
                    var products = list.Current as List<CustomerProduct>;

                    if (products != null)
                    {
                        if (products.Exists(p => p.productType == 3))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Fails when the practice has more providers than the product table has provider entries,
        /// then requires type 3 in every entry's list. Example: 4 providers and 3 entries gives
        /// false.
        /// </summary>
        public static bool AllProviderWithWellaLix(int practiceId)
        {
            var customerProducts = getCustomerProducts();
            var providerCount = getNumberOfProviders(practiceId);

            if (customerProducts == null)
            {
                return false;
            }

            if (providerCount > customerProducts.Count)
            {
                return false;
            }

            var list = customerProducts.Values.GetEnumerator();

            while (list.MoveNext())
            {
                var products = list.Current as List<CustomerProduct>;

                // Entries that are not product lists are skipped rather than failing the check.
                if (products != null)
                {
                    if (!products.Exists(p => p.productType == 3))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public static bool AnyProviderWithWellaLix(DataRowCollection providers)
        {
            // A null collection gives false; an empty one also gives false because no row matches.
            if (providers == null)
            {
                return false;
            }
            for (int i = 0; i < providers.Count; i++)
            {
                // Each row's ResourceGuid value as text is the key; DoesProviderHaveProduct
                // lowercases it to match the table.
                if (DoesProviderHaveProduct(providers[i]["ResourceGuid"].ToString(), 3))
                {
                    return true;
                }
            }

            return false;
        }

        public static bool AllProviderWithWellaLix(DataRowCollection providers)
        {
            // A null collection gives false, but an empty one gives true since no row can fail.
            if (providers == null)
            {
                return false;
            }

            for (int i = 0; i < providers.Count; i++)
            {
                // Each row's ResourceId value as text is the key; a provider missing from the
                // table fails the check.
                if (!DoesProviderHaveProduct(providers[i]["ResourceId"].ToString(), 3))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Looks the provider up by lowercased GUID, since the table keys were lowercased at load,
        /// so ABC and abc match; empty or null GUIDs and unknown providers give false.
        /// </summary>
        public static bool DoesProviderHaveProduct(string providerGuid, int productTypeId)
        {
            if (String.IsNullOrEmpty(providerGuid))
            {
                return false;
            }

            var hash = getCustomerProducts();

            if (hash != null && hash.Count > 0 && hash.ContainsKey(providerGuid.ToLower()))
            {
                var list = hash[providerGuid.ToLower()] as List<CustomerProduct>;

                if (list != null)
                {
                    return list.Exists(p => p.productType == productTypeId);
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Test-and-set on the hide_add entry: the first call adds it and returns false, later
        /// calls find it and return true, so calling this marks the dialog as shown.
        /// </summary>
        public static bool HasUpsellDialogBeenShown()
        {
            object obj = null;

            if (!getCache().TryGetValue("hide_add", out obj))
            {
                getCache().Add("hide_add", true);

                return false;
            }

            return true;
        }



        /// <summary>
        /// Logical AND over all entries. An empty array gives true, and a null array throws. The
        /// conditions come as an array or one by one.
        /// </summary>
        public static bool EvalConditions(params bool[] conditions)
        {
            var c = conditions.GetEnumerator();

            while (c.MoveNext())
            {
                // The loop stops at the first false, so (true, false, true) returns after the
                // second entry.
                var condition = (bool) c.Current;

                if (!condition)
                {
                    return false;
                }
            }
            return true;
        }



        /* helper methods */
        private static SimpleCache<String, object> getCache()
        {
            // Double-checked creation: the outer test skips the lock once the cache exists, and
            // the inner test stops a second thread that also saw null from replacing the cache.
            if (localCache == null)
            {
                lock (objLock)
                {
                    if (localCache == null)
                    {
                        localCache = new SimpleCache<string, object>();
                    }
                }
            }

            return localCache;
        }

        /// <summary>
        /// On a cache miss, builds a Hashtable from lowercased provider GUID to that provider's
        /// CustomerProduct list. Example: records for ABC type 1 and abc type 3 give one key abc
        /// with two products.
        /// </summary>
        private static Hashtable getCustomerProducts()
        {
            object obj = null;

            var foundInCache = getCache().TryGetValue("customer_product", out obj);

            if (!foundInCache)
            {
                var hash = new Hashtable();
                var broker = BrokerFactory.GetProductBroker();

                if (broker != null)
                {
                    var response = broker.GetProductsForCustomer();

                    if (response != null)
                    {
                        var records = response.Response;

                        records.ForEach(item =>
                            {
                                if (!hash.ContainsKey(item.providerGuid.ToLower()))
                                {
                                    hash.Add(item.providerGuid.ToLower(), new List<CustomerProduct>());
                                }

                                var list = hash[item.providerGuid.ToLower()] as List<CustomerProduct>;

                                if (list != null)
                                {
                                    list.Add(item);
                                }
                            });
                    }
                }

                // Cached even when the broker or response was null, so an empty table is served
                // for ten minutes before the broker is asked again.
                getCache().Add("customer_product", hash, DateTime.Now.AddMinutes(10));

                return hash;
            }

            return obj as Hashtable;
        }

        /// <summary>
        /// Takes the provider count from the doctor summary's ResponseRecords and caches it for ten
        /// minutes; a null response caches nothing and returns 0, so the next call asks again.
        /// </summary>
        private static int getNumberOfProviders(int practiceId)
        {
            int val = 0;
            object obj = null;
            var foundInCache = getCache().TryGetValue("provider_count", out obj);

            if (!foundInCache)
            {
                var broker = BrokerFactory.GetDoctorBroker();
                var response = broker.GetDoctorSummary(practiceId, new SearchCriteria());

                if (response != null)
                {
                    getCache().Add("provider_count", response.ResponseRecords, DateTime.Now.AddMinutes(10));

                    return response.ResponseRecords;
                }
            }

            if (obj != null)
            {
                val = (int)obj;
            }

            return val;
        }
    }
}
