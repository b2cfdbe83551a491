using System;

namespace Norvavo.Windows.Forms
{
    /// <summary>
    /// A nullable date picker that tells when its ObjectValue changes, so a TimePicker can follow it.
    /// </summary>
    public class DatePicker : NullableDateTimePicker
    {
        public event EventHandler ObjectValueChanged;

        /// <summary>
        /// The date may be left out: the box shows a tick box, and without the tick it holds no date.
        /// </summary>
        public bool NoneAllowed
        {
            get { return ShowCheckBox; }
            set { ShowCheckBox = value; }
        }

        /// <summary>
        /// Whether the calendar is to drop down when the box is entered; the picker keeps its own
        /// drop-down button either way, so the flag is only kept.
        /// </summary>
        public bool Drop { get; set; }

        /// <summary>
        /// The length limit the date text boxes of the forms are given; the picker keeps it.
        /// </summary>
        public int MaxLength { get; set; }

        /// <summary>
        /// The date as shown, or "None" while the box holds no date.
        /// </summary>
        public string DisplayText
        {
            get { return ObjectValue == null ? "None" : Text; }
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            base.OnValueChanged(eventargs);
            if (ObjectValueChanged != null)
                ObjectValueChanged(this, eventargs);
        }
    }
}
