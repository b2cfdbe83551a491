/*
 * Loads an HTML advertisement into an embedded WebBrowser on a borderless form, and shows the form
 * only after the page has rendered. ShowPopup starts navigation, and the DocumentCompleted handler
 * then sizes the form to the page plus the action bar, centers it and activates it. After loading,
 * top-level http and https links open outside the pop-up and are cancelled inside it. Clicking
 * Dismiss or pressing Esc reports the "Never show again" checkbox to OnDismiss, then closes the
 * form.
 */
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    public class AdvertisementPopup : Form
    {

        private Panel _layout;
        private WebBrowser _webBrowser;
        private Panel _actionPanel;
        private CheckBox _dismissForeverCheckbox;
        private Button _dismissButton;
        private readonly string _advertisementURL;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Receives true when "Never show again" is checked. If no handler is set, dismissing still
        /// closes the form.
        /// </summary>
        public System.Action<bool> OnDismiss { get; set; }

        public AdvertisementPopup(string advertisementURL)
        {
            this.InitializeComponent();
            this.InitializeControls(advertisementURL);
            // Nothing navigates until ShowPopup, so the Navigating handler never reads this field
            // before it is assigned.
            this._advertisementURL = advertisementURL;
        }

        public void ShowPopup()
        {
            // The form stays hidden here and appears only when DocumentCompleted fires, so a page
            // that never completes is never shown.
            this._webBrowser.Navigate(_advertisementURL);
        }

        // Route external links to the browser
        private void Event_WebBrowser_NavigatingExternal(object sender, WebBrowserNavigatingEventArgs e)
        {
            var url = e.Url;
            System.Uri advertisementUri;
            // If the stored URL is not absolute, TryCreate fails and no navigation counts as the
            // advertisement itself.
            bool isAdvertisement = System.Uri.TryCreate(this._advertisementURL, System.UriKind.Absolute, out advertisementUri)
                && url == advertisementUri;
            // The advertisement URL, named sub-frames and anything requested while the page is still
            // loading (such as redirects and frames) stay inside the pop-up.
            if (!isAdvertisement
                && string.IsNullOrEmpty(e.TargetFrameName)
                && this._webBrowser.ReadyState == WebBrowserReadyState.Complete)
            {
                // Other schemes, such as mailto, are neither launched nor followed, because the
                // cancel below still applies to them.
                if (e.Url.IsAbsoluteUri
                    && (e.Url.Scheme == System.Uri.UriSchemeHttp || e.Url.Scheme == System.Uri.UriSchemeHttps))
                {
                    System.Diagnostics.Process.Start(e.Url.AbsoluteUri);
                }
                // Every navigation that reaches this branch is cancelled, so once loaded the
                // pop-up keeps showing the advertisement page.
                e.Cancel = true;
            }
        }

        // Set popup dimensions to matching HTML content rendered in WebBrowser
        private void Event_WebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Without a document body there is no content size to measure, so the form is left
            // unsized and hidden.
            if(this._webBrowser.Document == null || this._webBrowser.Document.Body == null) { return; }

            // ScrollRectangle gives the full content size, which is why the browser can be sized
            // to show the whole page without scroll bars.
            var width = this._webBrowser.Document.Body.ScrollRectangle.Width;
            var height = this._webBrowser.Document.Body.ScrollRectangle.Height;

            // For example, a 400×300 body plus the 50-pixel action panel gives a 400×350 form.
            Height = height + this._actionPanel.Height;
            Width = width;

            this._webBrowser.Width = width;
            this._webBrowser.Height = height;

            this._actionPanel.Width = width;

            CenterToScreen();
            Show();
            this.BringToFront();
            Activate();
        }

        private void InitializeControls(string advertisementURL)
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            // Create the main layout
            this._layout = new FlowLayoutPanel()
            {
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false,
                Dock = DockStyle.Fill,
                Padding = new Padding(0),
                BackColor = System.Drawing.Color.WhiteSmoke
            };

            // Create HTML browsing frame
            this._webBrowser = new WebBrowser();

            // With scroll bars off, the content-sized browser shows the page edge to edge.
            this._webBrowser.ScrollBarsEnabled = false;


            // Add events
            this._webBrowser.DocumentCompleted += this.Event_WebBrowser_DocumentCompleted;
            this._webBrowser.Navigating += this.Event_WebBrowser_NavigatingExternal;

            // Create the action panel
            this._actionPanel = new FlowLayoutPanel()
            {
                FlowDirection = FlowDirection.RightToLeft,
                Height = 50,
                Padding = new Padding(5)
            };

            // Dismiss forever checkbox
            this._dismissForeverCheckbox = new CheckBox()
            {
                Text = "Never show again",
                Width = 150
            };

            // Dismiss button
            this._dismissButton = new Button() { Text = "Dismiss" };

            // Add dismiss button click event
            this._dismissButton.Click += this.OnDismissButtonClicked;

            // Add controls to action panel
            this._actionPanel.Controls.Add(this._dismissButton);
            // With RightToLeft flow, the button added first sits rightmost and the checkbox sits
            // to its left.
            this._actionPanel.Controls.Add(this._dismissForeverCheckbox);

            // Add controls to layout
            this._layout.Controls.Add(this._webBrowser);
            // A TopDown flow without wrapping stacks the browser above the action panel, so their
            // heights add up to the form height set on load.
            this._layout.Controls.Add(this._actionPanel);

            // Add the layout to this instance
            this.Controls.Add(this._layout);

            // Default Esc to Dismiss
            this.CancelButton = this._dismissButton;
        }

        private void OnDismissButtonClicked(object sender, System.EventArgs e)
        {
            if (this.OnDismiss != null)
            {
                // The callback runs before Close, while the checkbox state can still be read.
                this.OnDismiss(this._dismissForeverCheckbox.Checked);
            }

            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs before InitializeControls and creates the container that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Text = "AdvertisementPopup";
        }
    }
}
