using System;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls
{
    /// <summary>
    /// The new value of a report parameter control, with the value that means "not set" and the
    /// text to show for the value.
    /// </summary>
    public class SettingsChangedEventArgs : EventArgs
    {
        public SettingsChangedEventArgs(object value, string ignoreValue, string friendlyValue)
        {
            Value = value;
            IgnoreValue = ignoreValue;
            FriendlyValue = friendlyValue;
        }

        public object Value { get; private set; }
        public string IgnoreValue { get; private set; }
        public string FriendlyValue { get; private set; }
    }
}
