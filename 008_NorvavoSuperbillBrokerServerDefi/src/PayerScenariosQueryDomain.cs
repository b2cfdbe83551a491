namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// A domain for a PayerScenarios query.
    /// </summary>
    public enum PayerScenariosQueryDomain
    {
        /// <summary>
        /// All = 0 covers both the name and the description.
        /// </summary>
        [EnumDescription("All fields")]
                All = 0,
        [EnumDescription("Name")]
                Name = 1,
        [EnumDescription("Description")]
                Description = 2
    }
}
