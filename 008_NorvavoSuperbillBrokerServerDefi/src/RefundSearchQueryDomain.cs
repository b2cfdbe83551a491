namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// A domain for a Refund query.
    /// </summary>
    public enum RefundSearchQueryDomain
    {
        /// <summary>
        /// These values have no EnumDescription, so the screen labels are not defined here.
        /// </summary>
        All = 0,
        RefundID = 1,
        RefundDate = 2,
        RecipientName = 3,
        RecipientID = 4
    }
}
