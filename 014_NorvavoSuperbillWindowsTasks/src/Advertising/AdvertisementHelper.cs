/*
 * Decides whether to show an advertisement popup to a user, then shows it. A lazily created single
 * instance loads every advertisement from the broker once, into a table keyed by ID. It also keeps
 * a per-session record of the IDs already shown. Each show request must find the ID in the first
 * table, not find it in the second, and pass a broker visibility check. Dismissing with the
 * forever flag records an opt-out.
 */
using System.Collections.Generic;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Advertising
{
    public class AdvertisementHelper
    {
        private static AdvertisementHelper _instance;
        private readonly Dictionary<int, AdvertisementDTO> _advertisements;
        private readonly Dictionary<int, bool> _advertisementsSeenThisSession;

        public static AdvertisementHelper Instance
        {
            // The first access builds the instance, which runs the broker load; later accesses
            // reuse it for the rest of the process.
            get { return _instance ?? (_instance = new AdvertisementHelper()); }
        }

        private AdvertisementHelper()
        {
            _advertisementsSeenThisSession = new Dictionary<int, bool>();
            _advertisements = GetAllAdvertisements();
        }

        public bool ShowAdvertisementPopup(Advertisement advertisement, int customerID, int userID)
        {
            var advertisementID = (int)advertisement;

            // Unknown IDs and IDs already shown this session return false without calling the
            // broker.
            if (!_advertisements.ContainsKey(advertisementID) || _advertisementsSeenThisSession.ContainsKey(advertisementID))
            { 
                return false;
            }

            var advertisementBroker = BrokerFactory.GetAdvertisementBroker();
            var visible = advertisementBroker.IsAdvertisementVisibleToUser(advertisementID, customerID, userID).Response;

            // A hidden ad is not marked seen, so a later call asks the broker again.
            if (visible)
            {
                var dto = _advertisements[advertisementID];
                var popup = new AdvertisementPopup(dto.URL)
                {
                    OnDismiss = (disableForever) =>
                    {
                        if (disableForever)
                        {
                            advertisementBroker.CreateAdvertisementOptOut(advertisementID, userID);
                        }
                    }
                };
                popup.ShowPopup();
                // The ad is marked after showing, so it is skipped for the rest of the session
                // however the popup was dismissed.
                RegisterAdvertisementSeen(advertisementID);
            }

            return visible;
        }

        private void RegisterAdvertisementSeen(int advertisementID)
        {
            if (!_advertisementsSeenThisSession.ContainsKey(advertisementID))
            {
                _advertisementsSeenThisSession.Add(advertisementID, true);
            }
        }

        private Dictionary<int, AdvertisementDTO> GetAllAdvertisements()
        {
            var broker = BrokerFactory.GetAdvertisementBroker();
            var response = broker.GetAllAdvertisements();
            var dictionary = new Dictionary<int, AdvertisementDTO>();
            
            foreach (System.Data.DataRow row in response.Data.Tables[0].Rows)
            {
                var dto = new AdvertisementDTO
                {
                    AdvertisementID = System.Convert.ToInt32(row["AdvertisementID"]),
                    Name = row["Name"].ToString(),
                    URL = row["URL"].ToString(),
                    FeatureKey = row["FeatureKey"].ToString()
                };
                // Add throws on a duplicate AdvertisementID row, which fails the whole load.
                dictionary.Add(dto.AdvertisementID, dto);
            }

            return dictionary;
        }
    }
}
