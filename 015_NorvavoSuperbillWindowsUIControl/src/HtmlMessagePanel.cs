using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// A panel which can display HTML based on a string in memory.
    /// </summary>
    public class HtmlMessagePanel : Panel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public HtmlMessagePanel()
        {
            InitializeComponent();
            // Re-raises key presses from the browser as this panel's own PreviewKeyDown, so
            // handlers attached to the panel see keys typed while the browser holds focus.
            _htmlCtrl.PreviewKeyDown += HtmlCtrl_PreviewKeyDown;
            _htmlCtrl.Navigating += HtmlCtrl_Navigating;
        }

        /// <summary>
        /// Set HTML content.
        /// </summary>
        public string MessageContent
        {
            get
            {
                return _htmlCtrl.DocumentText;
            }
            set
            {
                // The browser loads this text asynchronously, so reading the property straight
                // after setting it may still return the earlier document.
                _htmlCtrl.DocumentText = value;
            }
        }

        /// <summary>
        /// Event when HTML is navigated to.
        /// </summary>
        public event EventHandler<WebBrowserNavigatingEventArgs> OnNavigate;

        // <summary>
        // Web browser control key down.
        // </summary>
        private void HtmlCtrl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            this.OnPreviewKeyDown(e);
        }

        // <summary>
        // Navigation handler.
        // </summary>
        private void HtmlCtrl_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // Skipped when nothing has subscribed. The browser, not this panel, is passed as
            // sender, and a subscriber can set e.Cancel to stop the navigation.
            if (OnNavigate != null)
            {
                this.OnNavigate(sender, e);
            }
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        // <summary>
        // Designer support function.
        // </summary>
        private void InitializeComponent()
        {
            this._htmlPanel = new System.Windows.Forms.Panel();
            this._htmlCtrl = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // _htmlPanel
            // 
            this._htmlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._htmlPanel.TabIndex = 0;
            this._htmlPanel.TabStop = false;
            // 
            // _htmlCtrl
            // 
            this._htmlCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._htmlCtrl.IsWebBrowserContextMenuEnabled = false;
            this._htmlCtrl.Location = new System.Drawing.Point(5, 5);
            this._htmlCtrl.MinimumSize = new System.Drawing.Size(20, 20);
            this._htmlCtrl.Name = "_htmlCtrl";
            this._htmlCtrl.ScriptErrorsSuppressed = true;
            this._htmlCtrl.ScrollBarsEnabled = false;
            this._htmlCtrl.Size = new System.Drawing.Size(190, 90);
            this._htmlCtrl.TabIndex = 0;
            this._htmlCtrl.TabStop = false;
            this._htmlCtrl.WebBrowserShortcutsEnabled = false;
            // 
            // MessagePanel
            // 
            this._htmlPanel.Controls.Add(this._htmlCtrl);
            this.Controls.Add(this._htmlPanel);
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ResumeLayout(false);

        }
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel _htmlPanel;
        private System.Windows.Forms.WebBrowser _htmlCtrl;
    }
}
