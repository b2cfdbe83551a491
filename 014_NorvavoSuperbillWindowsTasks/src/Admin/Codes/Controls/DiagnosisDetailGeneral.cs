/*
 * Lays out code, official name and local name text boxes plus an Active check box on one panel
 * sized to the control, and exposes them as internal fields so DiagnosisDetailControl can bind
 * them and switch their read-only and enabled states. On Load it focuses the first box the user
 * can type in.
 */
using System;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes.Controls
{
    public class DiagnosisDetailGeneral : UserControl
    {
        #region Member Variables

        #region Controls]
        private System.Windows.Forms.Label _codeLabel;
        internal System.Windows.Forms.TextBox _codeBox;
        private System.Windows.Forms.Label _officialNameLabel;
        internal System.Windows.Forms.TextBox _officialNameBox;
        private System.Windows.Forms.Label _localNameLabel;
        internal System.Windows.Forms.CheckBox Active;
        private System.Windows.Forms.Panel panelMain;
        internal System.Windows.Forms.TextBox _localNameBox;
        #endregion Controls

        #endregion Member Variables

        #region Constructors
        public DiagnosisDetailGeneral()
        {
            InitializeComponent();
        }
        #endregion Constructors

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this._codeLabel = new System.Windows.Forms.Label();
            this._codeBox = new System.Windows.Forms.TextBox();
            this._officialNameLabel = new System.Windows.Forms.Label();
            this._officialNameBox = new System.Windows.Forms.TextBox();
            this._localNameLabel = new System.Windows.Forms.Label();
            this._localNameBox = new System.Windows.Forms.TextBox();
            this.Active = new System.Windows.Forms.CheckBox();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // _codeLabel
            // 
            this._codeLabel.Location = new System.Drawing.Point(5, 8);
            this._codeLabel.Name = "_codeLabel";
            this._codeLabel.Size = new System.Drawing.Size(70, 15);
            this._codeLabel.TabIndex = 0;
            this._codeLabel.Text = "Code:";
            this._codeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _codeBox
            // 
            this._codeBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._codeBox.Location = new System.Drawing.Point(82, 5);
            this._codeBox.Name = "_codeBox";
            this._codeBox.Size = new System.Drawing.Size(403, 20);
            this._codeBox.TabIndex = 1;
            // 
            // _officialNameLabel
            // 
            this._officialNameLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._officialNameLabel.Location = new System.Drawing.Point(5, 33);
            this._officialNameLabel.Name = "_officialNameLabel";
            this._officialNameLabel.Size = new System.Drawing.Size(77, 15);
            this._officialNameLabel.TabIndex = 2;
            this._officialNameLabel.Text = "Official Name:";
            this._officialNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _officialNameBox
            // 
            this._officialNameBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._officialNameBox.Location = new System.Drawing.Point(82, 30);
            this._officialNameBox.Name = "_officialNameBox";
            this._officialNameBox.Size = new System.Drawing.Size(403, 20);
            this._officialNameBox.TabIndex = 2;
            // 
            // _localNameLabel
            // 
            this._localNameLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._localNameLabel.Location = new System.Drawing.Point(5, 58);
            this._localNameLabel.Name = "_localNameLabel";
            this._localNameLabel.Size = new System.Drawing.Size(72, 15);
            this._localNameLabel.TabIndex = 4;
            this._localNameLabel.Text = "Local Name:";
            this._localNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _localNameBox
            // 
            this._localNameBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._localNameBox.Location = new System.Drawing.Point(82, 55);
            this._localNameBox.Name = "_localNameBox";
            this._localNameBox.Size = new System.Drawing.Size(403, 20);
            this._localNameBox.TabIndex = 3;
            // 
            // Active
            // 
            this.Active.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.Active.Location = new System.Drawing.Point(82, 80);
            this.Active.Name = "Active";
            this.Active.Size = new System.Drawing.Size(280, 15);
            this.Active.TabIndex = 4;
            this.Active.Text = "Diagnosis is currently used";
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this._codeLabel);
            this.panelMain.Controls.Add(this.Active);
            this.panelMain.Controls.Add(this._officialNameLabel);
            this.panelMain.Controls.Add(this._localNameLabel);
            this.panelMain.Controls.Add(this._localNameBox);
            this.panelMain.Controls.Add(this._officialNameBox);
            this.panelMain.Controls.Add(this._codeBox);
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(490, 100);
            this.panelMain.TabIndex = 7;
            // 
            // DiagnosisDetailGeneral
            // 
            this.Controls.Add(this.panelMain);
            this.Name = "DiagnosisDetailGeneral";
            this.Size = new System.Drawing.Size(490, 100);
            this.Load += new System.EventHandler(this.DiagnosisDetailGeneral_Load);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code

        #region Event Handlers
        private void DiagnosisDetailGeneral_Load(object sender, EventArgs e)
        {
            // Load runs before the first display, so this reads the read-only state the owner set
            // beforehand: when adding, the code box gets focus; when editing, the code box is
            // read-only and the official name box gets it instead.
            if (!_codeBox.ReadOnly)
            {
                _codeBox.Focus();
                _codeBox.SelectionLength = 0;
            }
            else
            {
                _officialNameBox.Focus();
                _officialNameBox.SelectionLength = 0;
            }
        }
        #endregion Event Handlers

        #region Event Handlers
        protected override void OnResize(EventArgs e)
        {
            ResizePanels();

            base.OnResize(e);
        }
        #endregion Event Handlers

        #region Methods
        private void ResizePanels()
        {
            this.SuspendLayout();
            // The panel is stretched to the control's full width and height on every resize, so
            // the text boxes anchored left and right widen with it.
            panelMain.Width = Width;
            panelMain.Height = Height;
            this.ResumeLayout(true);
        }
        #endregion Methods
    }
}
