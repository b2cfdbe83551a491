/*
 * A tab content control holding a PagingGrid that fills an inner panel anchored on all sides, with
 * Add and Remove buttons anchored to the bottom-left so they follow the lower edge when the
 * control resizes. The grid and both buttons are exposed as read-only properties so the owning
 * code can fill the grid and attach click handlers.
 */
#region Imports

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;
using Xceed.Grid.Collections;

#endregion

namespace Norvavo.Superbill.Windows.UI.Controls.TabContent
{
    public class PagedMemberList : GenericFormControl, ITabContent
    {
        private Panel _panel;
        protected Button _add;
        protected Button _remove;
        private Container components = null;
        protected PagingGrid _memberGrid;

        public PagedMemberList()
        {
            InitializeComponent();
        }

        public PagingGrid MemberGrid
        {
            get { return _memberGrid; }
        }

        public Button Add
        {
            get { return _add; }
        }

        public Button Remove
        {
            get { return _remove; }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here; child controls are disposed by the
            // base Control disposal.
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

        #region Designer code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._panel = new System.Windows.Forms.Panel();
            this._add = new System.Windows.Forms.Button();
            this._remove = new System.Windows.Forms.Button();
            this._memberGrid = new PagingGrid();
            this.SuspendLayout();
            this._memberGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panel.Controls.Add(this._memberGrid);
            // 
            // _panel
            // 
            this._panel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._panel.Location = new System.Drawing.Point(0, 0);
            this._panel.Name = "_panel";
            this._panel.Size = new System.Drawing.Size(584, 381);
            this._panel.TabIndex = 0;
            // 
            // _add
            // 
            this._add.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._add.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._add.Location = new System.Drawing.Point(5, 379);
            this._add.Name = "_add";
            this._add.Size = new System.Drawing.Size(75, 20);
            this._add.TabIndex = 1;
            this._add.Text = "&Add...";
            // 
            // _remove
            // 
            this._remove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._remove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._remove.Location = new System.Drawing.Point(90, 379);
            this._remove.Name = "Remove";
            this._remove.Size = new System.Drawing.Size(75, 20);
            this._remove.TabIndex = 2;
            this._remove.Text = "&Remove";
            // 
            // PagedMemberList
            // 
            this.Controls.Add(this._remove);
            this.Controls.Add(this._add);
            this.Controls.Add(this._panel);
            this.Name = "PagedMemberList";
            this.Size = new System.Drawing.Size(576, 408);
            this.ResumeLayout(false);
        }

        #endregion

        #endregion
    }
}
