using System.Windows.Forms;

namespace Norvavo.Windows.UI.Controls.Tasks
{
    /// <summary>
    /// Thin etched line set between buttons; ControlSpacing gives it SeparatorWidth and SeparatorHeight.
    /// </summary>
    public class Separator : Label
    {
        public Separator()
        {
            BorderStyle = BorderStyle.Fixed3D;
            Width = 2;
            Height = 23;
        }
    }
}
