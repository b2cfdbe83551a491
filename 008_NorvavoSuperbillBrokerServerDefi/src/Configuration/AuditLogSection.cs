/*
 * Reads the "auditLogTransactions" section of the application configuration and exposes its
 * "paymentTransactions" child collection. CurrentConfiguration loads the section on first use and
 * caches it in a static field, so later calls reuse the same instance.
 */
using System.Configuration;

namespace Norvavo.Superbill.BrokerServer.Definition.Configuration
{
    public class AuditLogSection : ConfigurationSection
    {

        /// <summary>Audit log transactions config</summary>
        /// <returns>Audit log transactions config</returns>
        [ConfigurationProperty("paymentTransactions", IsRequired = false, IsDefaultCollection = false)]
        public TransactionCollection PaymentTransactions
        {
            get
            {
                return ((TransactionCollection)(base["paymentTransactions"]));
            }
        }

        private static AuditLogSection _currentConfiguration;

        public static AuditLogSection CurrentConfiguration
        {
            get
            {
                // If the section is absent, the field stays null, so each later call repeats the
                // lookup and returns null. Callers must handle a null section.
                if (_currentConfiguration == null)
                {
                    if (ConfigurationManager.GetSection("auditLogTransactions") != null)
                        _currentConfiguration = ConfigurationManager.GetSection("auditLogTransactions") as AuditLogSection;
                }

                return _currentConfiguration;
            }
        }
    }

}
