namespace Norvavo.Platform.Services.BusinessRule.Engine.HealthCodes
{
    /// <summary>
    /// HealthCodeTypeID of an institutional encounter's health information rows (the broker's
    /// HealthCodeType table: 1 condition, 2 occurrence, 3 value, 4 other diagnosis codes).
    /// </summary>
    public enum HealthCodeType
    {
        Occurrences = 2,
        Values = 3
    }
}
