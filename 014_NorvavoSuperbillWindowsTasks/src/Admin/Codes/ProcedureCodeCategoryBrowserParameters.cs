namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes
{
    /// <summary>
    /// Parameters of a request for the procedure category browser or selector; they carry no
    /// values (both tasks open the same way whatever they are given).
    /// </summary>
    public class ProcedureCodeCategoryBrowserParameters : Norvavo.Windows.Tasks.ParametersObject
    {
    }
}
