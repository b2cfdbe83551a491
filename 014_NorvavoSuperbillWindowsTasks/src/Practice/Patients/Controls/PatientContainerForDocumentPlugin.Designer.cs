namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls {
    public class PatientContainerForDocumentPlugin : System.Windows.Forms.UserControl {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel _containerOfdocumentsPanelPanel;
        private System.Windows.Forms.Panel _checkBoxShowAllPanel;
        private System.Windows.Forms.CheckBox _checkBoxShowAll;
                
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this._containerOfdocumentsPanelPanel = new System.Windows.Forms.Panel();
            this._checkBoxShowAllPanel = new System.Windows.Forms.Panel();
            this._checkBoxShowAll = new System.Windows.Forms.CheckBox();
            _checkBoxShowAllPanel.SuspendLayout();
            this.SuspendLayout();            
            // 
            // _containerOfdocumentsPanelPanel
            // 
            this._containerOfdocumentsPanelPanel.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this._containerOfdocumentsPanelPanel.Location = new System.Drawing.Point(0, -1);
            this._containerOfdocumentsPanelPanel.Name = "_containerOfdocumentsPanelPanel";
            this._containerOfdocumentsPanelPanel.Size = new System.Drawing.Size(752, 640);
            this._containerOfdocumentsPanelPanel.TabIndex = 0;
            // 
            // _checkBoxShowAllPanel
            //
            _checkBoxShowAllPanel.Controls.Add(this._checkBoxShowAll);        
            _checkBoxShowAllPanel.Dock = System.Windows.Forms.DockStyle.Top;
            _checkBoxShowAllPanel.Location = new System.Drawing.Point(0, 0);
            _checkBoxShowAllPanel.Name = "_checkBoxShowAllPanel";
            _checkBoxShowAllPanel.Size = new System.Drawing.Size(752, 23);
            _checkBoxShowAllPanel.TabIndex = 2;
            //
            // _checkBoxShowAll
            // 
            this._checkBoxShowAll.AutoSize = true;
            this._checkBoxShowAll.Location = new System.Drawing.Point(5, 3);
            this._checkBoxShowAll.Name = "_checkBoxShowAll";
            this._checkBoxShowAll.Size = new System.Drawing.Size(346, 17);
            this._checkBoxShowAll.TabIndex = 0;
            this._checkBoxShowAll.Text = "Show documents attached to all records associated with this patient";
            this._checkBoxShowAll.UseVisualStyleBackColor = true;
            this._checkBoxShowAll.Checked = true;
            // 
            // PatientContainerForDocumentPlugin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(_checkBoxShowAllPanel);
            this.Controls.Add(this._containerOfdocumentsPanelPanel);
            this.Name = "PatientContainerForDocumentPlugin";
            this.Size = new System.Drawing.Size(752, 640);
            _checkBoxShowAllPanel.ResumeLayout(false);
            _checkBoxShowAllPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
        public PatientContainerForDocumentPlugin() {
            InitializeComponent();
        }
        public System.Windows.Forms.Panel DocumentControlPluginPanel
        {
            get { return this._containerOfdocumentsPanelPanel; }
        }
        public System.Windows.Forms.CheckBox CheckBoxShowAll
        {
            get { return this._checkBoxShowAll; }
        }
    }
}
