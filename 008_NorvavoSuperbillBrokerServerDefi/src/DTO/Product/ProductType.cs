namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Product
{
    /// <summary>
    ///     Enum of all the providerProduct types we have
    /// </summary>
    public enum ProductType
    {
        /// <summary>
        /// UNKNOWN is 0 so an unset field reads as unknown; other values are explicit.
        /// </summary>
        UNKNOWN = 0,
        NORVAVO_EHR = 1,
        NORVAVO_OFFICE = 2,
        WELLALIX = 3,
        WELLALIX_FREE_SCHEDULER = 4,
        RCM = 5,
        PM = 6,
        PLATFORM = 7,
        NORVAVO_ANALYTICS = 8,
        KAREOCOLLECT = 9,
        NORVAVO_TELEHEALTH = 10
    }
}
