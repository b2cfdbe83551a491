namespace Norvavo.Superbill.Windows.Tasks.Controllers.AccessControl
{
    /// <summary>
    /// Company types (the customer's CompanyTypeID) that decide which screens a customer reaches.
    /// </summary>
    public enum CompanyType
    {
        EHR = 5
    }
}
