namespace Norvavo.Windows.Tasks
{
    using System;

    /// <summary>
    /// The ITabSwitched interface.
    /// </summary>
    public interface ITabSwitched
    {
        /// <summary>
        /// This event is invoked to switch to another form.
        /// </summary>
        event EventHandler<EventArgs<string>> SelectedItemSwitched;
    }
}
