/*
 * Manages one top-most dialog window that callers use only through static methods. A caller puts
 * content in with SetControl, sets the caption with SetTitle, and opens it with ShowPopup, which
 * first moves the window back inside the screen it is on. Closing the window clears its content
 * and resets the shown flag. Because Close on a modeless form disposes it, OnlyInstance builds a
 * new window whenever the stored one has been disposed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// 
    /// Please do not instantiate this control directly
    /// </summary>
    public sealed class WizardPopup : Form
    {
        #region Constructor

        private WizardPopup()
        {
            InitializeComponent();
        }

        #endregion Constructor

        #region theInstance
        private static WizardPopup MyInstance = new WizardPopup();

        private static readonly string TitlePrefix = AppearanceManager.RebrandString("Norvavo - ");

        /// <summary>
        /// Every static member goes through this getter rather than MyInstance, so they never touch
        /// a disposed form.
        /// </summary>
        private static WizardPopup OnlyInstance
        {
            get
            {
                if (MyInstance == null || MyInstance.IsDisposed)
                {
                    MyInstance = new WizardPopup();
                }
                return MyInstance;
            }
        }


        #endregion

        #region Methods

        /// <summary>
        /// Shifts the window up and left only as far as needed to keep its bottom-right corner on
        /// screen; a window past the top or left edge is left there. Example: Y=700, Height=200,
        /// screen Y=0 and Height=768 give an overflow of 132, so Y becomes 568.
        /// </summary>
        private static void Reposition()
        {
            Point currentLocation = OnlyInstance.Location;
            var bounds = Screen.GetBounds(currentLocation);
            int yOverflow = currentLocation.Y + OnlyInstance.Height - bounds.Height - bounds.Y;

            if (yOverflow > 0)
            {
                currentLocation.Y -= yOverflow;
            }
            int xOverflow = currentLocation.X + OnlyInstance.Width - bounds.Width - bounds.X;

            if (xOverflow > 0)
            {
                currentLocation.X -= xOverflow;
            }
            OnlyInstance.Location = currentLocation;
        }

        public static void ShowPopup()
        {
            Reposition();
            OnlyInstance.Show();
            // _isShown is only reset by OnClosing, so a visible window that is shown again just
            // gets focus.
            if (_isShown && OnlyInstance.Visible)
            {
                OnlyInstance.Select();
            }
            else
            {
                //second time seems to always work properly
                OnlyInstance.Show();
                _isShown = true;
            }

        }

        public static void ShowPopup(Point Location)
        {
            OnlyInstance.Location = Location;
            ShowPopup();
        }

        /// <summary>
        /// Close the WizardPopup window
        /// </summary>
        public static void ClosePopup()
        {
            OnlyInstance.Close();
        }


        #endregion

        /// <summary>
        /// Any previous content is removed. The control is placed at the padding offset with no
        /// docking, so the auto-sizing form grows or shrinks around it.
        /// </summary>
        public static void SetControl(Control c)
        {
            OnlyInstance.Controls.Clear();
            c.Left = OnlyInstance.Padding.Left;
            c.Top = OnlyInstance.Padding.Top;
            c.Dock = DockStyle.None;
            OnlyInstance.Controls.Add(c);

        }

        #region Properties
        /// <summary>
        /// Gets if the WizardPopup is allready shown.
        /// This is more relevent to subclasses
        /// because the popup always exisits - its just
        /// hidden
        /// </summary>
        public static bool IsShown
        {
            get
            {
                return _isShown;
            }
        }
        #endregion
        private static bool _isShown = false;

        /// <summary>
        /// Runs for every close, including the user closing the window, so the flag and content are
        /// reset however the window closes.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            SuspendLayout();
            _isShown = false;
            Controls.Clear();
            base.OnClosing(e);
        }

        /// <summary>
        /// Capitalises the first letter of each space-separated word and keeps the rest as given.
        /// Empty pieces from repeated spaces still add a space, so "new  patient" becomes "New
        /// Patient". Only trailing spaces are trimmed.
        /// </summary>
        public static void SetTitle(string title)
        {

            var words = title.Split(' ');
            string t = "";
            foreach (var word in words)
            {
                if (word != String.Empty)
                {
                    t += Char.ToUpper(word[0]);
                    if (word.Length > 1)
                    {
                        t += word.Substring(1);
                    }
                }
                t += " ";
            }
            OnlyInstance.Text = TitlePrefix + t.TrimEnd();
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ClientSize = new Size(284, 262);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "WizardPopup";
            Padding = new Padding(10);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            MinimizeBox = false;
            MaximizeBox = false;
            ResumeLayout(false);
        }
    }
}
