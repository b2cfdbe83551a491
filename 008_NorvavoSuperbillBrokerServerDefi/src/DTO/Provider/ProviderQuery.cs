/*
 * Holds optional provider lookup criteria: customer, practice and site user ids, each nullable so
 * any of them can be left unset.
 */
namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Provider
{    
    public class ProviderQuery
    {
        public int? customerId { get; set; }

        public long? practiceId { get; set; }

        public long? enterpriseSiteUserId { get; set; }
    }
}
