using System;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// Represents the buttons that a page browser can support.
    /// </summary>
    [Flags]
    public enum BrowserButtons
    {
        /// <summary>
        /// Specifies the New button.
        /// </summary>
        New = 1,

        /// <summary>
        /// Specifies the edit button.
        /// </summary>
        Edit = 2,

        /// <summary>
        /// Specifies the delete button.
        /// </summary>
        Delete = 4,

        /// <summary>
        /// Specifies the OK button.
        /// </summary>
        OK = 8,

        /// <summary>
        /// Specifies the Cancel button.
        /// </summary>
        Cancel = 0x10,

        /// <summary>
        /// Specifies the separator after the buttons.
        /// </summary>
        Separator = 0x20
    }

    /// <summary>
    /// Represents the buttons that a form browser can support.
    /// </summary>
    [Flags]
    public enum WizardButtons
    {
        /// <summary>
        /// Specifies the Finish button.
        /// </summary>
        Finish = 0x8,

        /// <summary>
        /// Specifies the Cancel button.
        /// </summary>
        Cancel = 0x10,

        /// <summary>
        /// Specifies the separator after the buttons.
        /// </summary>
        Separator = 0x20
    }
}
