/*
 * A find bar that searches a report's HTML text case-insensitively and highlights one hit at a
 * time. It drops the base find control's search-in and show-all parts, widens the search box into
 * the freed space, and adds a Next button and a close image. Find resets the position and searches
 * from the start; Next and Enter continue from the last hit. Each search skips hits inside tags
 * and wraps the hit in a highlighted span in a copy of the HTML. It passes that copy, with found
 * and last-item flags, to FindComplete subscribers; the stored HTML is not changed. Setting HTML
 * or changing the search text restarts the search.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls
{
	public class ReportFindControl : FindControl
	{
        /// <summary>
        /// FindElementId returns this value, which matches the id written by FIND_HIGHLIGHT_PREFIX.
        /// </summary>
        private const string FIND_ID            = "highlighted";
        private const string FIND_HIGHLIGHT_PREFIX = "<span id=\"highlighted\" style=\"background-color: #FFFF00\">";
        private const string FIND_HIGHLIGHT_SUFFIX = "</span>";
        
        protected Norvavo.Windows.UI.Controls.Tasks.Separator _separator;
        protected System.Windows.Forms.Button _next;
        protected System.Windows.Forms.Label _bottomLine;
        protected System.Windows.Forms.PictureBox _closeButton;

        private string _html = "";
        /// <summary>
        /// Upper-cased text of the current search, compared against the upper-cased HTML.
        /// </summary>
        private string _currentSearchString = "";
        /// <summary>
        /// True once the current pass has found at least one hit. It is used to report the end of
        /// the pass exactly once.
        /// </summary>
        private bool _currentFound = false;
        /// <summary>
        /// Index of the last hit, or -1 after a pass runs out. The next search starts one past it.
        /// </summary>
        private int _currentSearchLocation = 0;

        #region events

        public event EventHandler NextClicked;
        public event ReportFindCompleteEventHandler FindComplete;
        public event EventHandler CloseButtonClicked;

        #endregion

        #region public properties

        public string HTML {
            get { return _html; }
            // New content restarts the search from the top.
            set { _html = value; ResetSearch(); }
        }

        public string FindElementId {
            get { return FIND_ID; }
        }

        public int FindButtonLeft {
            get { return _findNow.Left; }
        }

        public int NextButtonLeft{
            get{ return _next.Left; }
        }

        #endregion

        #region public methods

        public ReportFindControl() : base()
		{
            // add a border below the find control
            _bottomLine = new Label();
            _bottomLine.Height = 1;
            _bottomLine.Dock = System.Windows.Forms.DockStyle.Bottom;
            _bottomLine.BackColor = System.Drawing.Color.Black;
            Controls.Add(_bottomLine);
            // remove the Search in control and Show All checkbox
            // keep the label for Search in around so we can 
            // calculate closely the inner width required for controlSpacing
            // to contain those 3 controls
            controlSpacing.Controls.Remove(_searchInLabel);
            controlSpacing.Controls.Remove(_searchIn);
            controlSpacing.Controls.Remove(_showAll);
            // The search box then grows by the removed label and combo widths plus two control
            // gaps, less 52 pixels, to take their space.
            _findNow.Text = "Find";

            // adjust the size of the lookfor text
            _lookFor.Width +=
                _searchInLabel.Width +
                _searchIn.Width +
                this.controlSpacing.HorizontalBetweenControls * 2 - 52;

            InitializeCloseButton();
            
            // create the next button
            controlSpacing.SeparatorHeight = controlSpacing.ButtonHeight;

            // The separator sits right after Find and Next right after the separator. Both are
            // anchored right so they stay beside Find when the bar resizes.
            _separator = new Separator();
            _separator.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            _separator.Left = _findNow.Left + _findNow.Width;

            _next = new Button();
            _next.Anchor = AnchorStyles.Right | AnchorStyles.Top; 

            _next.FlatStyle = FlatStyle.Flat;
            _next.Left = _separator.Left + _separator.Width;
            _next.Text = "&Next";
            _next.Click += new EventHandler(_next_Click);

            controlSpacing.Controls.Add(_separator);
            controlSpacing.Controls.Add(_next);

            // force the lookfor textbox to anchor to the left
            AnchorStyles lookForAnchor = _lookFor.Anchor;
            _lookFor.Anchor = AnchorStyles.Left;

            controlSpacing.Refresh();

            // reset the anchor back
            _lookFor.Anchor = lookForAnchor;

		}

        /// <summary>
        /// Enables or disables Find and Next together.
        /// </summary>
        public void ToggleButtons(bool enabled)
        {
            _findNow.Enabled = enabled;
            _next.Enabled = enabled;
        }

        #endregion

        #region event handlers

        private void _next_Click(object sender, EventArgs e)
        {
            OnNextClicked();
        }

        // handle the enter key being pressed inside the lookfor control
        // treat this the same as clicking the next button
        protected override void FindControl_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Character 13 is Enter. Marking it handled stops the key from reaching the text box.
            if (e.KeyChar == (char)13)
            {
                e.Handled = true;
                OnNextClicked();
            }
        }

        /// <summary>
        /// Handles the 'next' clicked event
        /// Fires the NextClicked event
        /// Performs search
        /// </summary>
        protected virtual void OnNextClicked()
        {
            // NextClicked is raised with null event args before the search runs.
            if (NextClicked != null)
                NextClicked(this, null);

            PerformSearch();
        }

        /// <summary>
        /// Handles the Find Now button being clicked
        /// Resets the search results
        /// Performs the search
        /// </summary>
        protected override void OnFindNowClicked()
        {
            // The reset follows the base handling, so the search text is reread and the search
            // starts from the top.
            base.OnFindNowClicked();
            ResetSearch();
            PerformSearch();
        }

        /// <summary>
        /// Handles the Search Complete event
        /// Fires the FindComplete event
        /// </summary>
        protected virtual void OnFindComplete(string html, bool found, bool lastItemFound)
        { 
            if (FindComplete != null)
                FindComplete(this, new ReportFindCompleteEventArgs(html, found, lastItemFound));
        }

        #endregion

        #region private methods

        /// <summary>
        /// Resets the current search
        /// </summary>
        private void ResetSearch()
        {
            _currentSearchString = _lookFor.Text.ToUpper();
            _currentSearchLocation = 0;
            _currentFound = false;
        }

        /// <summary>
        /// Performs the search, updates currentSearchLocation of string to be searched
        /// </summary>
        private void PerformSearch()
        {
            string html = _html;
            bool lastItemFound = false;

            // only search if we've got content to search
            if (_html.Length <= 0)
                return;

            // New text typed between Next presses restarts from the top.
            if (_lookFor.Text.ToUpper() != _currentSearchString)
                ResetSearch();

            // Finds the next hit after the last one and keeps going while the hit lies inside a
            // tag. It stops at -1. With empty search text, IndexOf returns its start index, so
            // each press moves one character on.
            do
                _currentSearchLocation = _html.ToUpper().IndexOf(_currentSearchString, _currentSearchLocation + 1);
            while ((_currentSearchLocation > 0) && SearchResultWithinHtmlTags());

            // do we have any results?
            if (_currentSearchLocation >= 0)
            {
                // The suffix position adds the prefix length, because the prefix now sits before
                // the hit. A 3-letter hit at 10 gets the prefix at 10 and the suffix at 10 plus
                // the prefix length plus 3.
                html = _html.Insert(_currentSearchLocation, ReportFindControl.FIND_HIGHLIGHT_PREFIX);
                html = html.Insert(_currentSearchLocation + ReportFindControl.FIND_HIGHLIGHT_PREFIX.Length + _currentSearchString.Length, ReportFindControl.FIND_HIGHLIGHT_SUFFIX);
                //remember we've found some search results for the nextTime, we get to the end of the string
                _currentFound = true;
            }
            else if (_currentFound)
            {
                // The pass has run out after earlier hits, so this is reported once. Since the
                // location is now -1, the next search starts at index 0 and wraps around. A pass
                // with no hits at all reports neither flag.
                _currentFound = false;
                lastItemFound = true;
            }

            // When nothing was found, subscribers get the HTML unchanged.
            OnFindComplete(html, _currentFound, lastItemFound);
        }

        /// <summary>
        /// A hit counts as inside a tag when the nearest '&lt;' before it follows the nearest
        /// '&gt;' before it, or when the next '&gt;' comes before the next '&lt;'. In "&lt;a
        /// href=x&gt;x&lt;/a&gt;", the x at 8 is inside (last '&lt;' 0, no '&gt;'), and the x at 10
        /// is outside (last '&gt;' 9, next '&lt;' 11, next '&gt;' 14). A later '&lt;' with no
        /// '&gt;' after it also counts as inside.
        /// </summary>
        private bool SearchResultWithinHtmlTags()
        {
            int lastTagStartIdx = _html.LastIndexOf("<", _currentSearchLocation);
            int lastTagEndIdx = _html.LastIndexOf(">", _currentSearchLocation);

            int nextTagStartIdx = _html.IndexOf("<", _currentSearchLocation);
            int nextTagEndIdx = _html.IndexOf(">", _currentSearchLocation);

            if (lastTagStartIdx > lastTagEndIdx || nextTagEndIdx < nextTagStartIdx)
            {
                return true;
            }

            return false;
        }

        private bool SearchResultWithinSpecialCharacter()
        {
            // not implemented
            return false;
        }

        #endregion

        # region Close Button

        // ===========================================
        // Close Button

        private void InitializeCloseButton()
        {
            System.Type resource = typeof(ReportFindControl);
            // The icon is read from the manifest resource "CloseTask.ico", looked up in this
            // type's namespace.
            System.Drawing.Icon icon = new System.Drawing.Icon(resource, "CloseTask.ico");
            System.Drawing.Image closeImage = System.Drawing.Bitmap.FromHicon(icon.Handle);

            _closeButton = new System.Windows.Forms.PictureBox();
            _closeButton.Image = closeImage;
            _closeButton.Width = closeImage.Width;
            _closeButton.Height = closeImage.Height;
            _closeButton.MouseDown += new MouseEventHandler(CloseButton_MouseDown);
            _closeButton.MouseUp += new MouseEventHandler(CloseButton_MouseUp);
            _closeButton.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            // Placed 5 pixels from mainPanel's right edge and centred vertically. The right anchor
            // keeps that gap when the panel resizes.
            _closeButton.Location = new System.Drawing.Point(mainPanel.Width - _closeButton.Width - 5, (mainPanel.Height - closeImage.Height) / 2);
            _closeButton.Cursor = System.Windows.Forms.Cursors.Hand;

            mainPanel.Controls.Add(_closeButton);
        }

        protected void CloseButton_MouseDown(object sender, MouseEventArgs e)
        {
            // A press shifts the image one pixel down and right for a pushed look, and release
            // shifts it back.
            _closeButton.Top += (1);
            _closeButton.Left += (1);
        }

        protected void CloseButton_MouseUp(object sender, MouseEventArgs e)
        {
            _closeButton.Top -= (1);
            _closeButton.Left -= (1);
            // The close event fires on mouse up of any button; no button or position check is
            // made.
            OnCloseButtonClicked();
        }

        protected virtual void OnCloseButtonClicked()
        {
            if (CloseButtonClicked != null)
                CloseButtonClicked(this, null);
        }
        #endregion
    }

    #region Custom EventArgs

    /// <summary>
    /// Carries the HTML to display, with or without the highlight span, and the two flags from
    /// PerformSearch.
    /// </summary>
    public class ReportFindCompleteEventArgs : EventArgs
    {
        private string _html = "";
        private bool _found = false;
        private bool _lastItemFound = false;

        public string HTML { get { return _html; } }
        public bool Found { get { return _found; } }
        public bool LastItemFound { get { return _lastItemFound; } }

        public ReportFindCompleteEventArgs(string html, bool found, bool lastItemFound)
        {
            _html = html;
            _found = found;
            _lastItemFound = lastItemFound;
        }
    }

    #endregion
}
