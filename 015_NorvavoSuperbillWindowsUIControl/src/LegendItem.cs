#region Using Directives. 

using Norvavo;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// This class (usercontrol) is similar to a legend;  shows the description
    /// and the color of a particular object/interface.
    /// </summary>
    public partial class LegendItem : UserControl
    {
        #region Constants.

        private const int _SwatchWidth = 10;
        private const int _ControlHeight = 14;

        #endregion

        #region Private Members.

        private Label _swatch;
        private Label _description;
        private ToolTip _tooltip;

        #endregion

        #region Public Properties.
        
        /// <summary>
        /// The color of the swatch.
        /// </summary>
        public Color SwatchColor
        {
            get { return _swatch.BackColor; }
            set { _swatch.BackColor = value; }
        }

        /// <summary>
        /// Description for this legend item.
        /// </summary>
        public string Description
        {
            get { return _description.Text; }
            set
            {
                _description.Text = value;
                // Layout is recomputed only when the text changes, so the description width
                // follows the control width as it was at that moment.
                ResizeControl();
            }
        }

        /// <summary>
        /// You can set tooltips for the swatch and/or the label.
        /// </summary>
        public string TooltipDescription
        {
            // Both labels always receive the same tooltip, so reading the swatch's is enough.
            get { return _tooltip.GetToolTip(_swatch); }
            set
            {
                _tooltip.SetToolTip(_swatch, value);
                _tooltip.SetToolTip(_description, value);
            }
        }

        #endregion

        #region Constructors.
        
        public LegendItem()
        {
            InitializeComponent();

            // Create swatch.
            _swatch = new Label();
            _swatch.BorderStyle = BorderStyle.FixedSingle;
            // The swatch sits 2px down so that its 10px height is centred in the 14px control: (14
            // - 10) / 2 = 2.
            _swatch.Location = new Point(0, 2);
            _swatch.Size = new Size(_SwatchWidth, _SwatchWidth);

            // Create description.
            _description = new Label();
            _description.Font = new Font("Microsoft Sans Serif", 7.25f);
            _description.TextAlign = ContentAlignment.MiddleLeft;
            _description.Location = new Point(_SwatchWidth, -1);
            // This starts only as wide as the swatch. ResizeControl gives it the rest of the
            // control's width once Description is set.
            _description.Size = new Size(_SwatchWidth, _ControlHeight);

            // Create tooltips.
            _tooltip = new ToolTip();

            // Add child controls.
            this.Controls.Add(_swatch);
            this.Controls.Add(_description);

            // Resize control.
            this.Height = _ControlHeight;
        } // LegendItem()

        #endregion

        #region GUI (resizing) logic.

        /// <summary>
        /// Places the description directly after the swatch. For example, a 100px-wide control
        /// gives a 90px description starting at x = 10.
        /// </summary>
        private void ResizeControl()
        {
            this.SuspendLayout();

            // Make swatch a square (width of the swatch).
            _swatch.Size = new Size(_SwatchWidth, _SwatchWidth);

            // This moves our description over to the right of the swatch.
            _description.Left = _swatch.Width;

            // Make description the remaining width.
            _description.Width = this.Width - _description.Left;

            // Make the control's height equal to our description's height.
            this.Height = _description.Height;

            this.ResumeLayout();
        } // ResizeControl()

        #endregion

        #region Dispose.

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The tooltip is not in the components container, so it has to be disposed here.
                _tooltip.Dispose();

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        } // Dispose( disposing )

        #endregion
    }
}
