/*
 * Wraps a sequence of UserSummary records in one object under the UserSummaries property.
 */
using Norvavo.Superbill.BrokerServer.Definition.DTO.Provider;
using System.Collections.Generic;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Provider
{
    public class UserSummariesDTO
    {
        public IEnumerable<UserSummary> UserSummaries { get; set; }
    }
}
