/*
 * Shows an eligibility report as HTML in a web browser that fills the main panel, with Close and
 * Print buttons in the template's button panel. Callers set Content to load a report. Close only
 * raises CloseEligibilityViewer for the host to handle, and Print opens the browser's own print
 * dialog. InitializeComponent creates the browser, so it must run before the constructor hooks the
 * browser's events.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    public class EligibilityReportViewControl : TemplateFormControl
    {
        internal Button _close;
        internal Button _print;
        private System.Windows.Forms.WebBrowser eligibilityViewer;
        private System.ComponentModel.IContainer components;

        public EligibilityReportViewControl()
        {
            // This call is required by the designer.
            InitializeComponent();

            _close = new Button();
            _close.Text = "Close";
            _close.Click += new EventHandler(Close_Click);
            _print = new Button();
            _print.Text = "Print...";
            _print.Click += new EventHandler(Print_Click);

            // The order of the AddButton calls sets the order in the panel: Close, then a
            // separator, then Print.
            AddButton(_close);
            AddButton(new Separator());
            AddButton(_print);

            eligibilityViewer.Navigating+=new WebBrowserNavigatingEventHandler(eligibilityViewer_Navigating);

        }
        private void eligibilityViewer_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {

        }
        /// <summary>
        /// This is raised only from the Close button, which is passed as the sender.
        /// </summary>
        public event EventHandler CloseEligibilityViewer;
        private void Close_Click(object sender, EventArgs e)
        {
            // With no subscribers, clicking Close does nothing.
            if (CloseEligibilityViewer != null)
            {
                CloseEligibilityViewer(_close, EventArgs.Empty);
            }
        }
        private void Print_Click(object sender, EventArgs e)
        {
            // This prints whatever page the browser currently has loaded.
            this.eligibilityViewer.ShowPrintDialog();
        }
        public string Content
        {
            set
            {
                value.Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace("\\\"", "\"");
                // Setting DocumentText replaces the whole page, and the browser loads the new text
                // as a fresh document.
                eligibilityViewer.DocumentText = value;
            }
        }
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, not from a finalizer.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.eligibilityViewer = new System.Windows.Forms.WebBrowser();
            this._mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _buttonPanel
            // 
            this._buttonPanel.Location = new System.Drawing.Point(0, 624);
            this._buttonPanel.Size = new System.Drawing.Size(752, 16);
            // 
            // _mainPanel
            // 
            this._mainPanel.Controls.Add(this.eligibilityViewer);
            this._mainPanel.Size = new System.Drawing.Size(752, 624);
            this._mainPanel.Controls.SetChildIndex(this.eligibilityViewer, 0);
            // 
            // eligibilityViewer
            // 
            this.eligibilityViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.eligibilityViewer.Location = new System.Drawing.Point(0, 0);
            this.eligibilityViewer.MinimumSize = new System.Drawing.Size(20, 20);
            this.eligibilityViewer.Name = "eligibilityViewer";
            this.eligibilityViewer.Size = new System.Drawing.Size(752, 623);
            this.eligibilityViewer.TabIndex = 1;
            // 
            // EligibilityReportViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "EligibilityReportViewControl";
            this._mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
