/*
 * Shows a legend strip: a fixed-width left column holding a "Legend:" caption, next to a
 * self-sizing panel that holds the items. Item data and display requests are passed straight
 * through to the inner legend panel. When that panel changes size, this control grows or shrinks
 * upward so that its bottom edge stays where it was.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    public class LegendControl : Control
    {
        /// <summary>
        /// Width of the left caption column. The caption sits 45 pixels left of the column's right
        /// edge, which puts it at x = 15 for the default of 60.
        /// </summary>
        private int _LegendLabelWidth = 60;

        public LegendControl()
        {
            InitializeComponent();

            this._leftPanel = new System.Windows.Forms.Panel();
            this._leftPanel.Dock = DockStyle.Left;
            this._leftPanel.Width = this._LegendLabelWidth;

            this._legendLabel = new System.Windows.Forms.Label();
            this._legendLabel.Text = "Legend:";
            this._legendLabel.Location = new Point(this._LegendLabelWidth - 45, 0);

            this._legendPanel = new LegendPanel();
            this._legendPanel.Dock = DockStyle.Top;
            this._legendPanel.AutoSize = true;
            this._legendPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            this._legendPanel.Resize += new EventHandler(legendPanel_Resize);

            this._leftPanel.Controls.Add(this._legendLabel);

            this._legendPanel.SuspendLayout();
            this.SuspendLayout();

            // The left panel is added last, so WinForms docks it first and the top-docked legend
            // panel fills the remaining width.
            this.Controls.Add(this._legendPanel);
            this.Controls.Add(this._leftPanel);

            this._legendPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        void legendPanel_Resize(object sender, EventArgs e)
        {
            // Top moves by the change in height so the bottom edge stays fixed. For example, with
            // the legend panel at 40 and this control at 30, the difference is 10, so Top rises by
            // 10 and Height becomes 40.
            int heightDifference = this._legendPanel.Height - this.Height;
            this.Top = this.Top - heightDifference;
            this.Height = this.Height + heightDifference;
        }

        private System.Windows.Forms.Panel _leftPanel;
        private System.Windows.Forms.Label _legendLabel;
        private LegendPanel _legendPanel;

        public SortedDictionary<TimeblockLegendItem, TimeblockLegendItem> LegendItems
        {
            get
            {
                return this._legendPanel.LegendItems;
            }
            set
            {
                this._legendPanel.LegendItems = value;
            }
        }
        public void DisplayItems()
        {
            this._legendPanel.DisplayItems();
        }

        #region Component Designer generated code
        private System.ComponentModel.IContainer components;
        protected override void Dispose( bool disposing )
        {
            if( disposing && this.components != null )
            {
                this.components.Dispose();
            }
            base.Dispose( disposing );
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
