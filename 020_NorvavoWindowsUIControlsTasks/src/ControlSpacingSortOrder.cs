using System.Windows.Forms;
namespace Norvavo.Windows.UI.Controls.Tasks
{
    /// <summary>
    /// used by the spacing controls to sort the linked controls collection
    /// </summary>
    public enum ControlSpacingSortOrder 
    {
        /// <summary>
        /// ControlName, ControlLocation or None order the linked controls collection.
        /// </summary>
        ControlName,
        ControlLocation,
        None
    }
}
