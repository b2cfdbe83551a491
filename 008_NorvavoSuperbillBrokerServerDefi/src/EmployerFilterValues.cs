namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// Filter values handed to the employer selector.
    /// </summary>
    public static class EmployerFilterValues
    {
        /// <summary>
        /// Every employer; -1 as the other "all" filters (ActiveFilterType.All, DoctorFilterType.All).
        /// </summary>
        public const int ShowAll = -1;
    }
}
