/*
 * Shows a type combo box and a name text box in the left half of a two-column layout, and exposes
 * both as internal fields so an owning control can bind them. On load it focuses the type combo
 * box. On every resize it keeps the main panel inset inside the control and splits it into two
 * equal halves.
 */
using System.Windows.Forms;
namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    using System.Drawing;
    using System.Windows.Forms;
    using Norvavo.Superbill.Windows.UI.Controls;
    using System.ComponentModel;
    using System;

    public class SchedulingResourceDetailGeneral : UserControl
    {
        private Label label2;
        private Label label4;
        internal TextBox ResourceName;
        internal AutoCompleteComboBox ResourceType;
        private Panel leftPanel;
        private Panel MainPanel;
        private Panel rightPanel;
        private System.ComponentModel.Container components = null;

        public SchedulingResourceDetailGeneral()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.ResourceName = new System.Windows.Forms.TextBox();
            this.ResourceType = new AutoCompleteComboBox();
            this.leftPanel = new System.Windows.Forms.Panel();
            this.MainPanel = new System.Windows.Forms.Panel();
            this.rightPanel = new System.Windows.Forms.Panel();
            this.leftPanel.SuspendLayout();
            this.MainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 15);
            this.label2.TabIndex = 1;
            this.label2.Text = "Type:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(0, 29);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(96, 15);
            this.label4.TabIndex = 4;
            this.label4.Text = "Resource Name:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ResourceName
            // 
            this.ResourceName.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
            this.ResourceName.Location = new System.Drawing.Point(92, 26);
            this.ResourceName.Name = "ResourceName";
            this.ResourceName.Size = new System.Drawing.Size(232, 20);
            this.ResourceName.TabIndex = 1;
            // 
            // ResourceType
            // 
            this.ResourceType.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
            this.ResourceType.Location = new System.Drawing.Point(92, 0);
            this.ResourceType.Name = "ResourceType";
            this.ResourceType.Size = new System.Drawing.Size(232, 21);
            this.ResourceType.TabIndex = 0;
            // 
            // leftPanel
            // 
            this.leftPanel.Controls.Add(this.ResourceName);
            this.leftPanel.Controls.Add(this.ResourceType);
            this.leftPanel.Controls.Add(this.label2);
            this.leftPanel.Controls.Add(this.label4);
            this.leftPanel.Location = new System.Drawing.Point(0, 0);
            this.leftPanel.Name = "leftPanel";
            this.leftPanel.Size = new System.Drawing.Size(324, 51);
            this.leftPanel.TabIndex = 0;
            // 
            // MainPanel
            // 
            this.MainPanel.Controls.Add(this.rightPanel);
            this.MainPanel.Controls.Add(this.leftPanel);
            this.MainPanel.Location = new System.Drawing.Point(5, 5);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new System.Drawing.Size(648, 51);
            this.MainPanel.TabIndex = 5;
            // 
            // rightPanel
            // 
            this.rightPanel.Location = new System.Drawing.Point(324, 0);
            this.rightPanel.Name = "rightPanel";
            this.rightPanel.Size = new System.Drawing.Size(324, 51);
            this.rightPanel.TabIndex = 1;
            // 
            // SchedulingResourceDetailGeneral
            // 
            this.Controls.Add(this.MainPanel);
            this.Name = "SchedulingResourceDetailGeneral";
            this.Size = new System.Drawing.Size(658, 61);
            this.Load += new System.EventHandler(this.SchedulingResourceDetailGeneral_Load);
            this.leftPanel.ResumeLayout(false);
            this.leftPanel.PerformLayout();
            this.MainPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void SchedulingResourceDetailGeneral_Load(object sender, EventArgs e)
        {
            this.ResourceType.Focus();
        }

        protected override void OnResize(EventArgs e)
        {
            ResizePanels();
            base.OnResize(e);
        }

        private void ResizePanels()
        {
            this.SuspendLayout();
            // Subtracting 10 leaves a 5-pixel margin on each side, matching MainPanel's location
            // of (5, 5); a 658-wide control gives a 648-wide main panel and two 324-wide halves.
            MainPanel.Width = this.Width - 10;
            MainPanel.Height = this.Height - 10;

            leftPanel.Width = MainPanel.Width / 2;
            leftPanel.Height = MainPanel.Height;

            rightPanel.Left = MainPanel.Width / 2;
            rightPanel.Width = MainPanel.Width / 2;
            rightPanel.Height = MainPanel.Height;
            this.ResumeLayout(true);
        }
    }
}
