// Stands in for the broker server's AdvertisementBroker (serves IAdvertisementBroker from the in-memory Store).
using System;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    /// <summary>
    /// Advertisements (ADVERTISEMENT) and the users who asked not to see one again
    /// (ADVERTISEMENTOPTOUT).
    /// </summary>
    public class AdvertisementBroker : BrokerBase, IAdvertisementBroker
    {
        public QueryServiceResponse GetAllAdvertisements()
        {
            Session();
            return Query(Store.Copy("ADVERTISEMENT", null, "AdvertisementID"));
        }

        public QueryServiceResponse GetAdvertisementByID(int advertisementID) => throw Uncalled();
        public QueryServiceResponse GetAdvertisementByName(string advertisementName) => throw Uncalled();

        public CreateServiceResponse CreateAdvertisementOptOut(int advertisementID, int userID)
        {
            Session();
            DataSet data = Store.Blank("ADVERTISEMENTOPTOUT");
            data.Tables[0].Rows.Add(null, advertisementID, userID, DateTime.Now);
            Store.Save(data, "ADVERTISEMENTOPTOUT");
            return new CreateServiceResponse(data);
        }

        /// <summary>
        /// Visible while the advertisement is active and the user has not opted out.
        /// </summary>
        public GenericResponse IsAdvertisementVisibleToUser(int advertisementID, int customerID, int userID)
        {
            Session();
            bool active = true.Equals(Store.Value("ADVERTISEMENT", advertisementID, "Active"));
            bool optedOut = Store.Copy("ADVERTISEMENTOPTOUT", Store.And(Store.Eq("AdvertisementID", advertisementID), Store.Eq("UserID", userID))).Rows.Count > 0;
            return new GenericResponse(active && !optedOut);
        }
    }
}
