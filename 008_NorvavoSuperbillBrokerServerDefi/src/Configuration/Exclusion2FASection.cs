/*
 * Maps the "exclusion2FA" configuration section, which holds two optional keyed lists: one of
 * domains and one of email entries, each read through its own collection type.
 * CurrentConfiguration loads the section once and keeps it in a static field, so every later read
 * returns the same instance.
 */
using System.Configuration;

namespace Norvavo.Superbill.BrokerServer.Definition.Configuration
{
    public class Exclusion2FASection : ConfigurationSection
    {

        /// <summary>Exclusion2FA Domain config</summary>
        /// <returns>Exclusion2fa config</returns>
        [ConfigurationProperty("exclusion2FADomain", IsRequired = false, IsDefaultCollection = false)]
        public ExclusionDomainCollection DomainRecords
        {
            get => ((ExclusionDomainCollection)(base["exclusion2FADomain"]));
        }


        /// <summary>Exclusion2FA Email config</summary>
        /// <returns>Exclusion2fa config</returns>
        [ConfigurationProperty("exclusion2FAEmail", IsRequired = false, IsDefaultCollection = false)]
        public ExclusionEmailCollection EmailRecords
        {
            get => ((ExclusionEmailCollection)(base["exclusion2FAEmail"]));
        }


        private static Exclusion2FASection _currentConfiguration;

        /// <summary>Gets Exclusion2FA Config</summary>
        /// <returns>Exclusion2FA Config </returns>
        public static Exclusion2FASection CurrentConfiguration
        {
            get
            {
                if (_currentConfiguration == null)
                {
                    // An absent section leaves the cache null, so the lookup runs again on each
                    // call and the property keeps returning null.
                    if (ConfigurationManager.GetSection("exclusion2FA") != null)
                        _currentConfiguration = ConfigurationManager.GetSection("exclusion2FA") as Exclusion2FASection;
                }
                return _currentConfiguration;
            }
        }
    }

}
