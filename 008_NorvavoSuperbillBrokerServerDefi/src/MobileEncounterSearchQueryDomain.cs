namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// A domain for a MobileEncounter query.
    /// </summary>
    public enum MobileEncounterSearchQueryDomain
    {
        /// <summary>
        /// These values have no EnumDescription, so any screen labels for them must come from
        /// elsewhere.
        /// </summary>
        All = 0,
        EncounterID = 1,
        EncounterDate = 2,
        DoctorName = 3,
        PatientName = 4,
        SSN = 5,
        Provider = 6,
        ProviderName = 7,
        ServiceDateRange = 8,
        PatientSSN = 9
    }
}
