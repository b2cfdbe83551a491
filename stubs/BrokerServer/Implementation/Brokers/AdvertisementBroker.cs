// Stands in for the broker server's AdvertisementBroker (serves IAdvertisementBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class AdvertisementBroker : BrokerBase, IAdvertisementBroker
    {
        public QueryServiceResponse GetAllAdvertisements() => throw NotYet();
        public QueryServiceResponse GetAdvertisementByID(int advertisementID) => throw Uncalled();
        public QueryServiceResponse GetAdvertisementByName(string advertisementName) => throw Uncalled();
        public CreateServiceResponse CreateAdvertisementOptOut(int advertisementID, int userID) => throw NotYet();
        public GenericResponse IsAdvertisementVisibleToUser(int advertisementID, int customerID, int userID) => throw NotYet();
    }
}
