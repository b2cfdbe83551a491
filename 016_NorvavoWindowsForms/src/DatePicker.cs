using System;

namespace Norvavo.Windows.Forms
{
    /// <summary>
    /// A nullable date picker that tells when its ObjectValue changes, so a TimePicker can follow it.
    /// </summary>
    public class DatePicker : NullableDateTimePicker
    {
        public event EventHandler ObjectValueChanged;

        protected override void OnValueChanged(EventArgs eventargs)
        {
            base.OnValueChanged(eventargs);
            if (ObjectValueChanged != null)
                ObjectValueChanged(this, eventargs);
        }
    }
}
