/*
 * Event delegate that passes a sender and ShowOrHideOrphanDiagnosisCodesEventArgs.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public delegate void ShowOrHideOrphanDiagnosisCodesEventHandler(object sender, ShowOrHideOrphanDiagnosisCodesEventArgs e);
}
