/*
 * Extends the Xceed grid so disposal also disposes a tooltip kept in a private base-class field,
 * which is reached through reflection.
 */
using System.Windows.Forms;
using System.Reflection;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// Represents Extended XceedGridControl, overriding dispose to resolve disposing tooltip issue. 
    /// </summary>
    public class XceedGridControlEx : Xceed.Grid.GridControl
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // If the field is missing or holds no ToolTip, the next line throws; the catch
                    // absorbs it.
                    ToolTip toolTip = this.GetType().BaseType.GetField
                        ("m_gridToolTip", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this) as ToolTip;

                    toolTip.Dispose();
                }
                catch { }
            }

            // Base disposal still runs after the tooltip step, even if that step failed.
            base.Dispose(disposing);
        }
    }
}
