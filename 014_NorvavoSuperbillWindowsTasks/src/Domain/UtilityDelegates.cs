/*
 * Delegate types for callbacks that carry one or two strings, two strings and an int, or a sender
 * with selector or appointment-selection arguments. All of them return void.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    public delegate void StringEventHandler(string str);
    public delegate void IntEventHandler(int i);
    public delegate void DoubleStringEventHandler(string param, string val);
    public delegate void DoubleStringIntEventHandler(string param, string val, int numVal);
    public delegate void LookupSelectorEventHandler(object sender, SelectorEventArgs args);
    public delegate void AppointmentSelectionEventHandler(object sender, AppointmentSelectionEventArgs args);
}
