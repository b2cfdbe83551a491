/*
 * Two delegates over SettingsChangedEventArgs: one takes a sender and the arguments, the other
 * takes only the arguments.
 */
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls
{
    public delegate void SettingsChangedEventHandler(object sender, SettingsChangedEventArgs e);

    public delegate void DelegateBasedOnValue(SettingsChangedEventArgs args);
}
