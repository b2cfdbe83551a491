/*
 * Gives ZoomableImageBox its UserControl base and the image field that its other partial half
 * uses.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel.Design;
using System.Resources;

namespace Norvavo.Windows.Forms
{
    public partial class ZoomableImageBox : UserControl
    {
        /// <summary>
        /// Set by the Image setter; while it is null, the mouse handlers skip zooming and cursor
        /// changes.
        /// </summary>
        private Image _original;
    }
}
