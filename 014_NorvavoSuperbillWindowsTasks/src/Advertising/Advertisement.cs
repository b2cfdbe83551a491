/*
 * Lists the kinds of advertisement; patient statements, valued 1, is the only one.
 */
namespace Norvavo.Superbill.Windows.Tasks.Advertising
{
    public enum Advertisement
    {
        PatientStatements = 1
    }
}
