// Stands in for the broker server's ServiceLocationBroker (serves IServiceLocationBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition.DTO.Common;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class ServiceLocationBroker : BrokerBase, IServiceLocationBroker
    {
        private const string Location = "SERVICELOCATIONS";

        /// <summary>
        /// The columns each ServiceLocationSearchQueryDomain searches.
        /// </summary>
        private static readonly Dictionary<string, string[]> Domains = new Dictionary<string, string[]>
        {
            { "LocationName", new[] { "Name" } },
            { "LocationAddress", new[] { "AddressLine1", "AddressLine2", "City", "State", "ZipCode" } },
            { "LocationPhone", new[] { "Phone" } },
            { "LocationFax", new[] { "FaxPhone" } },
            { "LocationPlaceOfService", new[] { "PlaceOfServiceCode", "PlaceOfService" } },
        };

        /// <summary>
        /// The practice's service locations (SERVICELOCATIONS) with their place of service's name.
        /// </summary>
        internal static DataTable LocationRows(int practiceID)
        {
            DataTable locations = Store.Copy(Location, Store.Eq("PracticeID", practiceID), "Name");
            return Store.Loose(Records.Fill(locations, "PlaceOfService", typeof(string),
                r => Store.Table("PLACESOFSERVICE").Select(Store.Eq("Code", r["PlaceOfServiceCode"])).Select(p => p["Name"]).FirstOrDefault()));
        }

        public QueryServiceResponse GetServiceLocationSummary(int practiceID, SearchCriteria sc)
        {
            Session();
            return Store.Search(LocationRows(practiceID), sc, null, "Name", Domains);
        }

        /// <summary>
        /// A new service location, active.
        /// </summary>
        public CreateServiceResponse CreateServiceLocationDetail()
        {
            Session();
            DataSet data = Store.Blank(Location);
            data.Tables[0].Columns["Active"].DefaultValue = true;
            return new CreateServiceResponse(data);
        }

        public QueryServiceResponse GetServiceLocationDetail(int locationID)
        {
            Session();
            DataSet data = Store.Get(Location, locationID);
            return data.Tables[0].Rows.Count == 0 ? QueryRefused("The service location no longer exists.") : Query(data);
        }

        public QueryServiceResponse GetPracticeServiceLocations(int practiceID)
        {
            Session();
            return Query(LocationRows(practiceID));
        }

        public UpdateServiceResponse UpdateServiceLocationDetail(DataSet data)
        {
            Session();
            return new UpdateServiceResponse(Store.Save(data, Location));
        }

        /// <summary>
        /// Deletes a location that no encounter, appointment or time block names; patients that
        /// default to it keep none.
        /// </summary>
        public UpdateServiceResponse DeleteServiceLocation(int serviceLocationID)
        {
            Session();
            lock (Store.Sync)
            {
                if (Store.Table("ENCOUNTER").Select(Store.Eq("FacilityID", serviceLocationID)).Length > 0)
                    return new UpdateServiceResponse(null, "The service location cannot be deleted because encounters name it.");
                Store.Update("PATIENT", Store.Eq("DefaultServiceLocationID", serviceLocationID), new { DefaultServiceLocationID = (object)null });
                string refused = Store.Delete(Location, serviceLocationID);
                return refused == null ? new UpdateServiceResponse() : new UpdateServiceResponse(null, refused);
            }
        }

        public QueryServiceResponse GetServiceLocationSummaryAbridged(int PracticeID)
        {
            Session();
            return Query(LocationRows(PracticeID));
        }
    }
}
