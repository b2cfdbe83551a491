/*
 * Wraps a single UserSummary; it is the one-item counterpart of UserSummariesDTO.
 */
namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Provider
{
    public class UserSummaryDTO
    {
        public UserSummary UserSummary { get; set; }
    }
}
