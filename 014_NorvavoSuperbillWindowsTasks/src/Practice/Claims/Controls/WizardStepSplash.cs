/*
 * Wizard splash page: a UserControl with a docked panel, padded by 5 pixels, that hosts a
 * GenericHtmlControl. The HTML control is placed at (-5, -5) inside the panel and resized with it
 * so that it stays larger than the panel, which puts part of its edge area outside the panel's
 * visible area.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    public class WizardStepSplash : System.Windows.Forms.UserControl
    {
        public GenericHtmlControl _htmlControl;
        private System.Windows.Forms.Panel mainPanel;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public WizardStepSplash()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            _htmlControl = new GenericHtmlControl();
            _htmlControl.Location = new Point(-5, -5);
            this.mainPanel.Controls.Add(_htmlControl);
            
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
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
            this.mainPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(5, 5);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(445, 255);
            this.mainPanel.TabIndex = 0;
            this.mainPanel.Resize += new System.EventHandler(this.mainPanel_Resize);
            // 
            // WizardStepSplash
            // 
            this.Controls.Add(this.mainPanel);
            this.DockPadding.All = 5;
            this.Name = "WizardStepSplash";
            this.Size = new System.Drawing.Size(455, 265);
            this.ResumeLayout(false);

        }
        #endregion

        private void mainPanel_Resize(object sender, EventArgs e)
        {
            // Worked case: a 445x255 panel gives a 475x275 control. Starting at -5, it reaches 470
            // by 270, so 25 pixels on the right and 15 at the bottom, plus 5 on the left and top,
            // fall outside the panel.
            _htmlControl.Size = new Size(mainPanel.Size.Width + 30, mainPanel.Size.Height + 20);
        }
    }
}
