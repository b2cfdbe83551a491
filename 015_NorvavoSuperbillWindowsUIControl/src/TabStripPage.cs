/*
 * Pairs a title, an optional count and a content control with a tab page, and keeps the page's
 * title and contents in step with them. Until Page is assigned, Update and the title and control
 * setters only store values; Select and Dispose need Page set. Replacing contents disposes
 * whatever controls the page held before.
 */
#region

using System;
using System.Collections;
using System.Windows.Forms;
using Crownwood.Magic.Controls;

#endregion

namespace Norvavo.Superbill.Windows.UI.Controls
{
    public class TabStripPage : IDisposable
    {
        #region Members

        private string _title;
        private Control _control;
        private Crownwood.Magic.Controls.TabPage _page;
        private string _count = "";

        #endregion

        #region Constructors, Destructors

        public TabStripPage(string title, Control control)
        {
            _title = title;
            _control = control;
        }

        #endregion

        #region Properties

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                UpdateTitle();
            }
        }

        /// <summary>
        /// A non-empty count is shown in parentheses: Title "Claims" with Count "4" gives "Claims
        /// (4)"; an empty string shows just the title.
        /// </summary>
        public string Count
        {
            get { return _count; }
            set
            {
                _count = value;
                UpdateTitle();
            }
        }

        /// <summary>
        /// Once a page is attached, swapping the control disposes whatever the page held and adds
        /// the new control.
        /// </summary>
        public Control Control
        {
            get { return _control; }
            set
            {
                _control = value;
                if (_page != null)
                {
                    ClearControls(_page.Controls);
                    _page.Controls.Add(_control);
                }
            }
        }

        #endregion

        #region Methods

        public void Select()
        {
            _page.Select();
        }

        #endregion

        #region Methods - Internals

        internal Crownwood.Magic.Controls.TabPage Page
        {
            get { return _page; }
            set { _page = value; }
        }

        public void UpdateTitle()
        {
            if (_page != null)
            {
                _page.Title = _title;

                if (_count.Length > 0)
                {
                    _page.Title += " (" + _count + ")";
                }
            }
        }

        /// <summary>
        /// Sets the bare title, so a count suffix is dropped until Title or Count is set again or
        /// UpdateTitle is called.
        /// </summary>
        public void Update()
        {
            if (_page != null)
            {
                _page.Title = _title;

                ClearControls(_page.Controls);

                _page.Controls.Add(_control);
            }
        }

        private void ClearControls(Control.ControlCollection controls)
        {
            // The copy keeps references to the controls so they can still be disposed after Clear
            // empties the collection.
            var array = new ArrayList(controls);
            controls.Clear();
            foreach (Control c in array)
            {
                c.Dispose();
            }
        }

        #endregion

        #region Methods - IDisposable Members

        public void Dispose()
        {
            ClearControls(_page.Controls);
            _page.Dispose();
        }

        #endregion
    }
}
