using Norvavo.Superbill.BrokerServer.Definition;
using System;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// Lookup result for a lab identifier; CliaMatch defaults to false until the lookup sets it.
    /// </summary>
    [Serializable]
    public class CliaLookupResponse
    {
        public string Error;
        /// <summary>
        /// Responsible to check if NPI and CLIA ID match
        /// </summary>
        public bool CliaMatch = false;
    }
}
