/*
 * A WinForms paging bar that keeps a current page and a page total. The first, previous, next and
 * last buttons and the Enter key in the text box all change the page through SetCurrent.
 * SetCurrent clamps the page into range, redraws the "n of m" text, enables or disables the
 * buttons, and raises CurrentChanged only when the page really moves. Handlers of CurrentChanged
 * load the data for the new page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Norvavo.Windows.Forms
{
    /// <summary>
    /// The DataPager control provides a convenient way to page through records in a ListViews, 
    /// flowLayoutPanels, etc…  In effect, the pager does the same thing as the Google search 
    /// pager.  It moves among n pages.  The consuming form/panel must source the data 
    /// for the page (the CurrentChanged event).  
    /// </summary>
    public class DataPager : UserControl
    {
        /// <summary>
        /// Kept by SetCurrent: 0 when the total is 0, otherwise between 1 and the total.
        /// </summary>
        private int _current;
        private Button _first;
        private Button _prev;
        private Button _last;
        private Button _next;
        private TextBox _text;
        private Panel _main;
        private AnimatedImage _progressImage;
        /// <summary>
        /// Never negative, because SetTotal stores 0 for any value below 1.
        /// </summary>
        private int _total;
        private bool _compactMode;
        /// <summary>
        /// One handler shared by all four navigation buttons' EnabledChanged events.
        /// </summary>
        private EventHandler _enabledChangedDelegate;

        private event EventHandler _currentChanged;

        public event EventHandler CurrentChanged
        {
            add { _currentChanged += value; }
            remove { _currentChanged -= value; }
        }

        public int CurrentPage
        {
            get { return _current; }
            set { SetCurrent(value); }
        }

        public int TotalPages
        {
            get { return _total; }
            set { SetTotal(value); }
        }

        public bool CompactMode
        {
            get
            {
                return _compactMode;
            }
            set
            {
                _compactMode = value;
                UpdateDisplayMode();
            }
        }

        /// <summary>
        /// The button changes are made while the control itself is still enabled, so each button's
        /// EnabledChanged fires. Enabling sets Enabled first, then UpdateText resets all four
        /// buttons from the page position. Disabling turns off all four buttons before Enabled
        /// becomes false.
        /// </summary>
        public bool EnabledWithEnabledChanged
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                if (value)
                {
                    this.Enabled = true;
                }

                _first.Enabled = value;
                _last.Enabled = value;

                if (this.Enabled != value 
                    && (value == false))
                {
                    _prev.Enabled = value;
                    _next.Enabled = value;
                }
                else
                {
                    UpdateText();
                }

                if (value == false)
                {
                    this.Enabled = false;
                }
            }
        }

        public EventHandler EnabledChangedEventHandler
        {
            get
            {
                return _enabledChangedDelegate;
            }
            set
            {
				// The old handler is detached from all four buttons before the new one is
				// attached, so a handler is never attached twice. Assigning null only detaches.
				if (_enabledChangedDelegate != null)
				{
					_first.EnabledChanged -= _enabledChangedDelegate;
					_prev.EnabledChanged -= _enabledChangedDelegate;
					_next.EnabledChanged -= _enabledChangedDelegate;
					_last.EnabledChanged -= _enabledChangedDelegate;
				}

				_enabledChangedDelegate = value;
                _first.EnabledChanged += _enabledChangedDelegate;
                _prev.EnabledChanged += _enabledChangedDelegate;
                _next.EnabledChanged += _enabledChangedDelegate;
                _last.EnabledChanged += _enabledChangedDelegate;
            }
        }

        private const int _CompactModeButtonWidth = 20;
        private const int _CompactModeTextWidth = 60;

        private System.ComponentModel.Container components;

        /// <summary>
        /// The spinner overlays the text box, and UpdateText restores the "n of m" text and the
        /// button states.
        /// </summary>
        public void ShowProgressIndicator()
        {
            _progressImage.Visible = true;
            _progressImage.StartAnimation();
            UpdateText();
        }

        /// <summary>
        /// The given text replaces the "n of m" text until HideProgressIndicator or a page change
        /// redraws it.
        /// </summary>
        public void ShowProgressIndicator(string text)
        {
            _progressImage.Visible = true;
            _progressImage.StartAnimation();
            UpdateText(text);
        }

        public void HideProgressIndicator()
        {
            _progressImage.StopAnimation();
            _progressImage.Visible = false;
            UpdateText();
        }

        public DataPager()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Add any constructor code after InitializeComponent call
            _progressImage.Visible = false;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The animation is stopped before the image is disposed.
            if (disposing)
            {
                _progressImage.StopAnimation();
                _progressImage.Dispose();

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataPager));
            this._first = new System.Windows.Forms.Button();
            this._prev = new System.Windows.Forms.Button();
            this._last = new System.Windows.Forms.Button();
            this._next = new System.Windows.Forms.Button();
            this._text = new System.Windows.Forms.TextBox();
            this._main = new System.Windows.Forms.Panel();
            this._progressImage = new Norvavo.Windows.Forms.AnimatedImage();
            this._main.SuspendLayout();
            this.SuspendLayout();
            // 
            // _first
            // 
            this._first.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._first.Location = new System.Drawing.Point(8, 5);
            this._first.Name = "_first";
            this._first.Size = new System.Drawing.Size(32, DataPager._CompactModeButtonWidth);
            this._first.TabIndex = 0;
            this._first.Text = "<<";
            this._first.Click += new System.EventHandler(this._first_Click);
            // 
            // _prev
            // 
            this._prev.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._prev.Location = new System.Drawing.Point(48, 5);
            this._prev.Name = "_prev";
            this._prev.Size = new System.Drawing.Size(32, DataPager._CompactModeButtonWidth);
            this._prev.TabIndex = 1;
            this._prev.Text = "<";
            this._prev.Click += new System.EventHandler(this._prev_Click);
            // 
            // _last
            // 
            this._last.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._last.Location = new System.Drawing.Point(240, 5);
            this._last.Name = "_last";
            this._last.Size = new System.Drawing.Size(32, DataPager._CompactModeButtonWidth);
            this._last.TabIndex = 4;
            this._last.Text = ">>";
            this._last.Click += new System.EventHandler(this._last_Click);
            // 
            // _next
            // 
            this._next.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._next.Location = new System.Drawing.Point(200, 5);
            this._next.Name = "_next";
            this._next.Size = new System.Drawing.Size(32, DataPager._CompactModeButtonWidth);
            this._next.TabIndex = 3;
            this._next.Text = ">";
            this._next.Click += new System.EventHandler(this._next_Click);
            // 
            // _text
            // 
            this._text.Location = new System.Drawing.Point(88, 5);
            this._text.Name = "_text";
            this._text.Size = new System.Drawing.Size(100, DataPager._CompactModeButtonWidth);
            this._text.TabIndex = 2;
            this._text.Text = "1 of 2";
            this._text.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._text.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._text_KeyPress);
            this._text.TextChanged += new System.EventHandler(this._text_TextChanged);
            // 
            // _main
            // 
            this._main.Controls.Add(this._progressImage);
            this._main.Controls.Add(this._text);
            this._main.Controls.Add(this._last);
            this._main.Controls.Add(this._next);
            this._main.Controls.Add(this._prev);
            this._main.Controls.Add(this._first);
            this._main.Location = new System.Drawing.Point(0, 0);
            this._main.Name = "_main";
            this._main.Size = new System.Drawing.Size(280, 30);
            this._main.TabIndex = 0;
            // 
            // _progressImage
            // 
            this._progressImage.BackColor = System.Drawing.SystemColors.Window;
            this._progressImage.FileName = "";
            this._progressImage.Image = ((System.Drawing.Image)(resources.GetObject("_progressImage.Image")));
            this._progressImage.Location = new System.Drawing.Point(90, 7);
            this._progressImage.Name = "_progressImage";
            this._progressImage.Size = new System.Drawing.Size(16, 16);
            this._progressImage.TabIndex = 5;
            this._progressImage.TabStop = false;
            this._progressImage.TransparentColor = System.Drawing.SystemColors.Window;
            // 
            // DataPager
            // 
            this.Controls.Add(this._main);
            this.Name = "DataPager";
            this.Size = new System.Drawing.Size(280, 40);
            this._main.ResumeLayout(false);
            this._main.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Hides first and last, then packs prev, text and next from x=0. Prev spans 0 to 20, text
        /// spans 19 to 79 and next starts at 78, so the main panel and the control become 98 wide.
        /// Turning the mode off changes nothing here.
        /// </summary>
        private void UpdateDisplayMode()
        {
            if (_compactMode)
            {
                _first.Visible = false;
                _last.Visible = false;

                _prev.Location = new Point(0, 0);
                _prev.Width = _CompactModeButtonWidth;

                _text.Location = new Point(19, 0);
                _text.Width = _CompactModeTextWidth;
                _text.BorderStyle = BorderStyle.FixedSingle;

                _next.Location = new Point(78, 0);
                _next.Width = _CompactModeButtonWidth;

                _main.Width = _next.Left + _next.Width;
                _main.Height = _prev.Height;
                this.Width = _main.Width;
                this.Height = _main.Height;
            }
        }

        private void UpdateText()
        {
            // For example, page 3 of 10 gives "3 of 10".
            UpdateText( String.Format( "{0} of {1}", _current, _total ) );
        }

        private void UpdateText(string text)
        {
            _text.Text = text;
            // With a total of 0 and a current of 0, next and last are disabled, and so are prev
            // and first because 0 is not above 1.
            _next.Enabled = _last.Enabled =  _total != _current && _total > 0;
            _prev.Enabled = _first.Enabled = _current > 1;
        }

        /// <summary>
        /// Clamps the requested page. With a total of 5, 7 becomes 5, while 0 or -2 becomes 1. With
        /// a total of 0 the page is always 0. The text is redrawn on every call, but the event
        /// fires only when the value differs.
        /// </summary>
        private void SetCurrent( int current )
        {
            int oldCurrent = _current;

            if( _total > 0 )
            {
                if( current > 0 && current <= _total )
                {
                    _current = current;
                }
                else if( current > _total )
                {
                    _current = _total;
                }
                else
                {
                    _current = 1;
                }
            }
            else
            {
                _current = 0;
            }
            UpdateText();
            if( oldCurrent != _current )
            {
                OnCurrentChanged();
            }
        }

        private void SetTotal( int total )
        {
            if( total > 0 )
            {
                _total = total;
            }
            else
            {
                _total = 0;
            }
            // Re-clamps the current page against the new total. For example, page 8 with a new
            // total of 5 moves to 5 and raises CurrentChanged.
            SetCurrent( CurrentPage );
        }

        /// <summary>
        /// Takes the first digit run from the typed text, so "12 of 20" gives 12. If there is no
        /// match or the number is too large, the old page is kept. SetCurrent then clamps the
        /// result.
        /// </summary>
        private void ParseCurrent()
        {
            int current = _current;
            try
            {
                Match match = Regex.Match( _text.Text, @"[:space:]*(?<current>[0-9]+)(?:[:space:]*of[:space:]*[0-9]+)?[:space:]*", RegexOptions.IgnoreCase );
                if( match.Success )
                {
                    current = int.Parse( match.Groups[ "current" ].Value );
                }
            }
            catch( FormatException )
            {
            }
            catch( OverflowException )
            {
            }
            SetCurrent( current );
        }

        private void ParseTotal()
        {
            int total = _total;
            try
            {
                // Only text carrying an "of N" part changes the total; otherwise the total is left
                // as it is.
                Match match = Regex.Match( _text.Text, @"[:space:]*(?<current>[0-9]+)(?:[:space:]*of[:space:]*(?<total>[0-9]+))?[:space:]*", RegexOptions.IgnoreCase );
                if( match.Success &&
                    match.Groups[ "total" ].Success )
                {
                    total = int.Parse( match.Groups[ "total" ].Value );
                    SetTotal( total );
                }
            }
            catch( FormatException )
            {
            }
        }

        private void OnCurrentChanged()
        {
            // Copying the delegate is skipped, so the null check and the call read the field
            // twice.
            if( _currentChanged != null )
            {
                _currentChanged( this, EventArgs.Empty );
            }
        }

        private void _first_Click( object sender, EventArgs e )
        {
            CurrentPage = 1;
        }

        private void _prev_Click( object sender, EventArgs e )
        {
            // On page 1 this asks for page 0, which SetCurrent clamps back to 1, so no event
            // fires. Next on the last page is clamped the same way.
            CurrentPage -= 1;
        }
        private void _next_Click( object sender, EventArgs e )
        {
            CurrentPage += 1;
        }

        private void _last_Click( object sender, EventArgs e )
        {
            CurrentPage = TotalPages;
        }

        private void _text_TextChanged( object sender, EventArgs e )
        {
        }

        protected override void OnResize( EventArgs e )
        {
            // Centers the main panel: a 300-wide control with a 280-wide panel gives a left edge
            // of 10.
            _main.Left = (this.Size.Width - _main.Width) / 2;
            base.OnResize( e );
        }

        private void _text_KeyPress( object sender, KeyPressEventArgs e )
        {
            // The page is parsed before the total, so it is first clamped to the old total. With a
            // total of 5, typing "8 of 10" gives page 5 and total 10.
            if( e.KeyChar == '\r' )
            {
                ParseCurrent();
                ParseTotal();
            }
        }
    }
}
