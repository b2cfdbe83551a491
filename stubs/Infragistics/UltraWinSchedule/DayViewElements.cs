// Stands in for the UI elements of Infragistics' day view that draw filters look at: a time slot and an appointment.
using System.Drawing;

namespace Infragistics.Win
{
    public interface ISelectableItem
    {
        bool IsSelected { get; }
    }
}

namespace Infragistics.Win.UltraWinSchedule.DayView
{
    /// <summary>
    /// One time slot of one day column; the column element holds the day (a DateTime) and the owner.
    /// </summary>
    public class TimeSlotUIElement : UIElement
    {
        public TimeSlotUIElement(UIElement parent, Rectangle rect, TimeSlot slot, ISelectableItem selectableItem)
            : base(parent, rect, slot)
        {
            SelectableItem = selectableItem;
        }

        public ISelectableItem SelectableItem { get; private set; }
    }

    /// <summary>
    /// An appointment; its TextUIElement child holds the text to draw.
    /// </summary>
    public class AppointmentUIElement : UIElement
    {
        public AppointmentUIElement(UIElement parent, Rectangle rect, Appointment appointment)
            : base(parent, rect, appointment)
        {
        }
    }
}
