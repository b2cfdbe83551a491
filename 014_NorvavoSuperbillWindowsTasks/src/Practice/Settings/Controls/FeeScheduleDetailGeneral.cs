/*
 * Lays out the fee schedule editing surface. Name and description boxes sit on top, followed by a
 * one-pixel black panel used as a divider, then a simple-mode find control, then a grid anchored
 * on all sides so it grows with the control. Its fields are internal so the owning detail control
 * can bind data and events to them.
 */
using System;
using System.ComponentModel;
using System.Configuration.Assemblies;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    public class FeeScheduleDetailGeneral : UserControl
    {
        private Label _nameLabel;
        internal TextBox _nameBox;
        internal GroupingGridWithID Grid;
        internal FindControl FindControl;
        private Label _descriptionLabel;
        internal TextBox _descriptionBox;

        private Panel _hr;

        /// <summary>
        /// Constructor
        /// </summary>
        public FeeScheduleDetailGeneral()
        {
            // Created and added before InitializeComponent, at y=56, which places it between the
            // divider at y=47 and the grid at y=96.
            FindControl = new FindControl();
            FindControl.Location = new System.Drawing.Point(0, 56);
            FindControl.SearchText = "";
            FindControl.SimpleMode = true;
            FindControl.Size = new System.Drawing.Size(656, 40);

            Controls.Add(FindControl);
            this.FindControl.Name = "FindControl";
            this.FindControl.TabIndex = 2;

            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this._nameLabel = new Label();
            this._nameBox = new TextBox();
            this._hr = new Panel();
            this.Grid = new Norvavo.Superbill.Windows.UI.Controls.GroupingGridWithID();
            this._descriptionLabel = new Label();
            this._descriptionBox = new TextBox();
            this.SuspendLayout();

            // 
            // _nameLabel
            // 
            this._nameLabel.Location = new System.Drawing.Point(8, 15);
            this._nameLabel.Name = "_nameLabel";
            this._nameLabel.Size = new System.Drawing.Size(40, 23);
            this._nameLabel.TabIndex = 0;
            this._nameLabel.Text = "Name: ";
            this._nameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _nameBox
            // 
            this._nameBox.Location = new System.Drawing.Point(48, 16);
            this._nameBox.Name = "_nameBox";
            this._nameBox.Size = new System.Drawing.Size(144, 20);
            this._nameBox.TabIndex = 0;
            this._nameBox.Text = "";
            // 
            // _hr
            // 
            this._hr.BackColor = Color.Black;
            this._hr.Location = new System.Drawing.Point(6, 47);
            this._hr.Name = "_hr";
            this._hr.Size = new System.Drawing.Size(548, 1);
            this._hr.TabIndex = 1;
            // 
            // Grid
            //             
            this.Grid.Anchor = System.Windows.Forms.AnchorStyles.Top |
                AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.Grid.DataSource = null;
            this.Grid.GrildLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.Grid.Location = new System.Drawing.Point(5, 96);
            this.Grid.Name = "Grid";
            this.Grid.ReadOnly = true;
            this.Grid.ReadOnlyBackColor = System.Drawing.SystemColors.Control;
            this.Grid.Size = new System.Drawing.Size(547, 400);
            this.Grid.TabIndex = 3;
            // 
            // _descriptionLabel
            // 
            this._descriptionLabel.Location = new System.Drawing.Point(198, 15);
            this._descriptionLabel.Name = "_descriptionLabel";
            this._descriptionLabel.Size = new System.Drawing.Size(64, 23);
            this._descriptionLabel.TabIndex = 14;
            this._descriptionLabel.Text = "Description: ";
            this._descriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _descriptionBox
            // 
            this._descriptionBox.Location = new System.Drawing.Point(264, 16);
            this._descriptionBox.Name = "_descriptionBox";
            this._descriptionBox.Size = new System.Drawing.Size(280, 20);
            this._descriptionBox.TabIndex = 1;
            this._descriptionBox.Text = "";
            // 
            // FeeScheduleDetailGeneral
            // 
            this.Controls.Add(this._descriptionLabel);
            this.Controls.Add(this._descriptionBox);
            this.Controls.Add(this.Grid);
            this.Controls.Add(this._nameLabel);
            this.Controls.Add(this._nameBox);
            this.Controls.Add(this._hr);
            this.Name = "FeeScheduleDetailGeneral";
            this.Size = new System.Drawing.Size(560, 504);
            this.Load += new System.EventHandler(this.FeeScheduleDetailGeneral_Load);
            this.ResumeLayout(false);
        }

        private void FeeScheduleDetailGeneral_Load(object sender, EventArgs e)
        {
            // On load, focus goes to the name box with no text selected.
            _nameBox.Focus();
            _nameBox.SelectionLength = 0;
        }

    }
}
