// Stand-in for DevExpress.Utils.ToolTipController: a Windows Forms ToolTip that asks its owner for
// the text to show (GetActiveObjectInfo) and lets the owner resize the tip (CalcSize).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum ToolTipIconType
    {
        None,
        Information,
        Question,
        Warning,
        Error
    }

    public enum ToolTipLocation
    {
        Default,
        TopCenter,
        BottomCenter
    }

    public class ToolTipControlInfo
    {
        /// <summary>
        /// The tip for an object under the mouse; the grid here shows its text.
        /// </summary>
        public ToolTipControlInfo(object obj, string text, string title, ToolTipIconType iconType)
        {
            // Only the text is kept, and obj, title and iconType are dropped, while DevExpress
            // keeps the object, title and icon type.
            Text = text;
        }

        public string Text { get; private set; }
    }

    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control control, Point controlMousePosition)
        {
            SelectedControl = control;
            ControlMousePosition = controlMousePosition;
        }

        public Control SelectedControl { get; private set; }

        public Point ControlMousePosition { get; private set; }

        public ToolTipControlInfo Info { get; set; }
    }

    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    public class ToolTipControllerCalcSizeEventArgs : EventArgs
    {
        public ToolTipControllerCalcSizeEventArgs(Size size)
        {
            Size = size;
        }

        public Size Size { get; set; }
    }

    public delegate void ToolTipControllerCalcSizeEventHandler(object sender, ToolTipControllerCalcSizeEventArgs e);

    public class ToolTipController : Component
    {
        private readonly ToolTip _toolTip = new ToolTip();
        private readonly AppearanceObject _appearance = new AppearanceObject();
        private Control _lastControl;

        public ToolTipController()
        {
            _toolTip.Popup += ToolTip_Popup;
            _appearance.Changed += delegate
            {
                // Only BackColor reaches the tip, and ForeColor, BorderColor and Font changes are
                // ignored, while DevExpress draws the tip with the whole appearance.
                if (_appearance.Options.UseBackColor || !_appearance.BackColor.IsEmpty)
                    _toolTip.BackColor = _appearance.BackColor;
            };
        }

        public ToolTipController(IContainer container)
            : this()
        {
            if (container != null)
                container.Add(this);
        }

        public AppearanceObject Appearance
        {
            get { return _appearance; }
        }

        public int AutoPopDelay
        {
            get { return _toolTip.AutoPopDelay; }
            set { _toolTip.AutoPopDelay = value; }
        }

        /// <summary>
        /// The value is stored but never used to place the tip, while DevExpress shows the tip at
        /// this location.
        /// </summary>
        public ToolTipLocation ToolTipLocation { get; set; }

        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

        public event ToolTipControllerCalcSizeEventHandler CalcSize;

        public void SetToolTip(Control control, string text)
        {
            _lastControl = control;
            _toolTip.SetToolTip(control, text);
        }

        /// <summary>
        /// Shows the text at once beside the control last given a tip.
        /// </summary>
        public void ShowHint(string text)
        {
            if (_lastControl != null && _lastControl.IsHandleCreated)
                _toolTip.Show(text, _lastControl, 0, _lastControl.Height, _toolTip.AutoPopDelay);
        }

        /// <summary>
        /// The tip text the owner gives for a point on its control, or null when it gives none.
        /// </summary>
        internal ToolTipControlInfo GetInfo(Control control, Point point)
        {
            if (GetActiveObjectInfo == null)
                return null;
            ToolTipControllerGetActiveObjectInfoEventArgs e = new ToolTipControllerGetActiveObjectInfoEventArgs(control, point);
            GetActiveObjectInfo(this, e);
            return e.Info;
        }

        private void ToolTip_Popup(object sender, PopupEventArgs e)
        {
            if (CalcSize == null)
                return;
            ToolTipControllerCalcSizeEventArgs args = new ToolTipControllerCalcSizeEventArgs(e.ToolTipSize);
            CalcSize(this, args);
            e.ToolTipSize = args.Size;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
