namespace Norvavo.Windows.Tasks
{
    using System.Windows.Forms;

    /// <summary>
    /// The IShortcutControl interface.
    /// </summary>
    public interface IShortcutControl
    {
        /// <summary>
        /// Gets the attached shortcut key.
        /// </summary>
        Shortcut AttachedShortcut { get; }
    }
}
