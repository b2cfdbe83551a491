/*
 * Event delegate that passes a sender and ValidateDatesOfServiceEventArgs.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public delegate void ValidateDatesOfServiceEventHandler(object sender, ValidateDatesOfServiceEventArgs e);
}
