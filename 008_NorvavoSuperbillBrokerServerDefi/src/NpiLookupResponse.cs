/*
 * Result of an NPI lookup. It holds provider or organization name parts, credential, degree,
 * taxonomy codes, address, an error text and match flags, and ProviderFullName is its only
 * computed member.
 */
using Norvavo.Superbill.BrokerServer.Definition;
using System;
using System.Text;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    [Serializable]
    public class NpiLookupResponse
    {
        public string Error;
        public bool IsProvider;
        public string ProviderNamePrefix;
        public string ProviderFirstName;
        public string ProviderMiddleName;
        public string ProviderLastName;
        public string ProviderNameSuffix;
        public string ProviderCredential;
        public string Degree;
        public string[] ProviderTaxonomyCodes;
        public string OrganizationName;
        public string Address1;
        public string Address2;
        public string City;
        public string State;
        public string Zipcode;

        public string ProviderFullName
        {
            get
            {
                StringBuilder sbProviderName = new StringBuilder();

                // Parts are joined in prefix, first, middle, last, suffix order, and null or empty
                // parts are skipped. For example "Dr", "Ann", null, "Lee", "" gives "Dr Ann Lee".
                string[] names = new[] { ProviderNamePrefix, ProviderFirstName, ProviderMiddleName, ProviderLastName, ProviderNameSuffix };

                foreach (var name in names)
                {
                    if (!string.IsNullOrEmpty(name))
                    {
                        sbProviderName.Append(" ");
                        sbProviderName.Append(name);
                    }
                }

                // Each kept part is preceded by a space, so only the leading space needs trimming.
                // When every part is empty the result is an empty string.
                return sbProviderName.ToString().TrimStart();
            }
        }

        /// <summary>
        /// Responsible to check if NPI and CLIA ID match
        /// </summary>
        public bool NPIMatch = false;

        /// <summary>
        /// Determines the customer is mid level provider or not
        /// </summary>
        public bool IsMidlevelProvider = false;
    }
}
