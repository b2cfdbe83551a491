// Stand-in for DevExpress.Utils appearance settings: colours, font and text options a control or a
// grid/layout element takes; a control applies them when its appearance says to use them.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils
{
    public enum HorzAlignment
    {
        Default,
        Near,
        Center,
        Far
    }

    public enum VertAlignment
    {
        Default,
        Top,
        Center,
        Bottom
    }

    public enum WordWrap
    {
        Default,
        Wrap,
        NoWrap
    }

    public class AppearanceObject
    {
        private readonly AppearanceOptions _options;
        private readonly TextOptions _textOptions;
        private Color _backColor;
        private Color _backColor2;
        private Color _borderColor;
        private Color _foreColor;
        private Font _font;
        private LinearGradientMode _gradientMode;

        public AppearanceObject()
        {
            _options = new AppearanceOptions(this);
            _textOptions = new TextOptions(this);
        }

        public AppearanceOptions Options
        {
            get { return _options; }
        }

        public TextOptions TextOptions
        {
            get { return _textOptions; }
        }

        public Color BackColor
        {
            get { return _backColor; }
            // Setting a colour, font or gradient leaves the Use flags in Options as they were,
            // while DevExpress turns the matching flag on when the property is assigned.
            set { _backColor = value; OnChanged(); }
        }

        public Color BackColor2
        {
            get { return _backColor2; }
            set { _backColor2 = value; OnChanged(); }
        }

        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; OnChanged(); }
        }

        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; OnChanged(); }
        }

        public Font Font
        {
            get { return _font; }
            set { _font = value; OnChanged(); }
        }

        public LinearGradientMode GradientMode
        {
            get { return _gradientMode; }
            set { _gradientMode = value; OnChanged(); }
        }

        public Image Image { get; set; }

        public HorzAlignment ImageHAlign { get; set; }

        public event EventHandler Changed;

        internal void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }

    public class AppearanceOptions
    {
        private readonly AppearanceObject _owner;
        private bool _useTextOptions;
        private bool _useBackColor;
        private bool _useBorderColor;
        private bool _useForeColor;
        private bool _useFont;

        internal AppearanceOptions(AppearanceObject owner)
        {
            _owner = owner;
        }

        public bool UseTextOptions
        {
            get { return _useTextOptions; }
            set { _useTextOptions = value; _owner.OnChanged(); }
        }

        public bool UseBackColor
        {
            get { return _useBackColor; }
            set { _useBackColor = value; _owner.OnChanged(); }
        }

        public bool UseBorderColor
        {
            get { return _useBorderColor; }
            set { _useBorderColor = value; _owner.OnChanged(); }
        }

        public bool UseForeColor
        {
            get { return _useForeColor; }
            set { _useForeColor = value; _owner.OnChanged(); }
        }

        public bool UseFont
        {
            get { return _useFont; }
            set { _useFont = value; _owner.OnChanged(); }
        }
    }

    public class TextOptions
    {
        private readonly AppearanceObject _owner;
        private HorzAlignment _hAlignment;
        private VertAlignment _vAlignment;
        private WordWrap _wordWrap;

        internal TextOptions(AppearanceObject owner)
        {
            _owner = owner;
        }

        public HorzAlignment HAlignment
        {
            get { return _hAlignment; }
            set { _hAlignment = value; _owner.OnChanged(); }
        }

        public VertAlignment VAlignment
        {
            get { return _vAlignment; }
            set { _vAlignment = value; _owner.OnChanged(); }
        }

        public WordWrap WordWrap
        {
            get { return _wordWrap; }
            set { _wordWrap = value; _owner.OnChanged(); }
        }
    }
}
