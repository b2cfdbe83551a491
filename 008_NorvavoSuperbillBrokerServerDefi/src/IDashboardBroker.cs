/*
 * Returns typed dashboard DTOs for business manager and medical office views, keyed by practice
 * and user, plus key indicator queries that take only a practice ID.
 */
#region Using

using Norvavo.Superbill.BrokerServer.Definition.DTO.Dashboard;

#endregion

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface IDashboardBroker
    {
        DashboardBusinessManagerDto GetDashboardBusinessManager(int practiceId, int userID);

        DashboardMedicalOfficeDto GetDashboardMedicalOffice(int practiceId, int userID);

        QueryServiceResponse GetBusinessManagerKeyIndicators(int practiceId);

        QueryServiceResponse GetMedicalOfficeKeyIndicators(int practiceId);
    }
}
