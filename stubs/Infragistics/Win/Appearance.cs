// Stands in for Infragistics.Win's appearance object and its shared enums (DefaultableBoolean, GradientStyle, DropDownStyle).
using System;
using System.Drawing;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }

    public enum GradientStyle { Default, None }

    public enum DropDownStyle { Default, DropDown, DropDownList }

    /// <summary>
    /// Bag of colours and an image; owners listen to Changed to repaint.
    /// </summary>
    public partial class Appearance
    {
        private Color _backColor = Color.Empty;
        private Color _backColor2 = Color.Empty;
        private Color _foreColor = Color.Empty;
        private GradientStyle _backGradientStyle = GradientStyle.Default;
        private object _image;

        internal event EventHandler Changed;

        public Color BackColor { get { return _backColor; } set { _backColor = value; OnChanged(); } }
        public Color BackColor2 { get { return _backColor2; } set { _backColor2 = value; OnChanged(); } }
        public Color ForeColor { get { return _foreColor; } set { _foreColor = value; OnChanged(); } }
        public GradientStyle BackGradientStyle { get { return _backGradientStyle; } set { _backGradientStyle = value; OnChanged(); } }

        /// <summary>
        /// An Image or an Icon.
        /// </summary>
        public object Image { get { return _image; } set { _image = value; OnChanged(); } }

        internal Image ImageAsBitmap
        {
            get
            {
                if (_image is Icon) return ((Icon)_image).ToBitmap();
                return _image as Image;
            }
        }

        private void OnChanged()
        {
            if (Changed != null) Changed(this, EventArgs.Empty);
        }
    }
}
