namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// One advertisement as listed by IAdvertisementBroker.GetAllAdvertisements.
    /// </summary>
    public class AdvertisementDTO
    {
        public int AdvertisementID { get; set; }

        public string Name { get; set; }

        public string URL { get; set; }

        public string FeatureKey { get; set; }
    }
}
