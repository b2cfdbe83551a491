namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// Enumerates a query for searching Subscription Editions groups
    /// </summary>
    public enum SubscriptionEditionSearchQueryDomain
    {
        /// <summary>
        /// EditionTypeID searches by the numeric ID. EditionTypeCaption searches by the name.
        /// </summary>
        [EnumDescription("All fields")]
                All = 0,
        [EnumDescription("Edition ID")]
                EditionTypeID = 1,
        [EnumDescription("Edition Name")]
                EditionTypeCaption = 2
    }
}
