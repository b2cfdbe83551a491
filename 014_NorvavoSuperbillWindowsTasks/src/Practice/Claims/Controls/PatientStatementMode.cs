/*
 * Three ways to deliver a patient statement: electronically, to a file, or printed locally.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    public enum PatientStatementMode
    {
        SendElectronically,
        SaveToFile,
        PrintLocally
    }
}
