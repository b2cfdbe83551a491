/*
 * Lays out four stacked panel slots (tabs, top, grid and bottom), each filled with one child
 * control through a write-only property. Each setter replaces the slot's contents, hooks the new
 * child's VisibleChanged event and calls ArrangePanels, so showing or hiding a child later re-runs
 * the layout. ArrangePanels stacks the visible tab and top children from the top, pins the bottom
 * child to the foot of MainPanel and gives the grid whatever height is left. Hidden or empty slots
 * collapse to zero height. Dispose unhooks and disposes every slot's children before the base
 * class disposes the control.
 */
using System;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// Summary description for BaseBrowserControl.
    /// </summary>
    public class BaseBrowserControl : Norvavo.Windows.UI.Controls.Tasks.TemplateFormControl
    {
        /// <summary>
        /// Each slot panel holds its child at index 0, and ArrangePanels reads only that index to
        /// decide visibility and height.
        /// </summary>
        private Panel _tabs = new Panel();
        private Panel _top = new Panel();
        private Panel _grid = new Panel();
        private Panel _bottom = new Panel();

        /// <summary>
        /// The handlers are attached to Controls[0], the child just added, so later visibility
        /// changes call ArrangePanels. The layout is then rebuilt at once so the new child gets its
        /// height.
        /// </summary>
        public Control TabsControl
        {
            set
            {
                ClearControls(_tabs.Controls);
                _tabs.Controls.Add(value);
                this._tabs.Controls[0].VisibleChanged += new EventHandler(this.Control_VisibleChanged);
                this._tabs.Controls[0].SizeChanged += new EventHandler(this.Control_SizeChanged);
                this.ArrangePanels();
            }
        }

        public Control TopControl
        {
            set
            {
                ClearControls(_top.Controls);
                _top.Controls.Add(value);
                this._top.Controls[0].VisibleChanged += new EventHandler(this.Control_VisibleChanged);
                this._top.Controls[0].SizeChanged += new EventHandler(this.Control_SizeChanged);
                this.ArrangePanels();
            }
        }

        public Control GridControl
        {
            set
            {
                ClearControls(_grid.Controls);
                _grid.Controls.Add(value);
                this._grid.Controls[0].VisibleChanged += new EventHandler(this.Control_VisibleChanged);
                this._grid.Controls[0].SizeChanged += new EventHandler(this.Control_SizeChanged);
                this.ArrangePanels();
            }
        }

        public Control BottomControl
        {
            set
            {
                ClearControls(_bottom.Controls);
                _bottom.Controls.Add(value);
                this._bottom.Controls[0].VisibleChanged += new EventHandler(this.Control_VisibleChanged);
                this._bottom.Controls[0].SizeChanged += new EventHandler(this.Control_SizeChanged);
                this.ArrangePanels();
            }
        }

        #region Constructors

        /// <summary>
        /// Starting layout before any child is set: tabs, top and bottom have zero height, and the
        /// grid fills the whole control. The grid is anchored on all four sides, so it stretches
        /// with the control until ArrangePanels runs. The bottom panel is anchored to the bottom
        /// edge and keeps its place when the control is resized.
        /// </summary>
        public BaseBrowserControl()
        {
            this._tabs.Height = 0;
            this._tabs.Top = 0;
            this._tabs.Left = 0;
            this._tabs.Width = this.Width;
            this._tabs.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._top.Height = 0;
            this._top.Top = 0;
            this._top.Left = 0;
            this._top.Width = this.Width;
            this._top.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._bottom.Height = 0;
            this._bottom.Top = this.Height - this._bottom.Height;
            this._bottom.Left = 0;
            this._bottom.Width = this.Width;
            this._bottom.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._grid.Height = this.Height;
            this._grid.Top = 0;
            this._grid.Left = 0;
            this._grid.Width = this.Width;
            this._grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            AddControl(this._tabs);
            AddControl(this._top);
            AddControl(this._grid);
            AddControl(this._bottom);
        }

        #endregion

        private void Control_VisibleChanged(object sender, EventArgs e)
        {
            this.ArrangePanels();
        }

        private void Control_SizeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns the child's bottom edge within its slot, so the child's Top offset counts as
        /// padding above it. A child at Top 4 with Height 20 needs a slot 24 high.
        /// </summary>
        private int GetRequiredHeight(Control control)
        {
            return control.Top + control.Height;
        }

        /// <summary>
        /// Example with MainPanel height 400, a tabs child needing 20, a top child needing 32 and a
        /// bottom child needing 25: tabs get height 20 at 0; top gets Top 20, height 32, and
        /// currentTopPos becomes 52. topTotal is 77, bottom Top is 375, and the grid gets Top 52
        /// and height 323, ending exactly where the bottom slot starts.
        /// </summary>
        private void ArrangePanels()
        {
            bool tabShow = this._tabs.Controls.Count > 0 && this._tabs.Controls[0].Visible;
            bool topShow = this._top.Controls.Count > 0 && this._top.Controls[0].Visible;
            bool gridShow =  this._grid.Controls.Count > 0 && this._grid.Controls[0].Visible;
            bool bottomShow = this._bottom.Controls.Count > 0 && this._bottom.Controls[0].Visible;
            // All positions are measured against MainPanel's height rather than the control's own
            // height.
            int workingHeight = this.MainPanel.Height;
            // topTotal adds up the heights of every visible non-grid slot, the bottom one
            // included, and that sum is taken from the grid's height. currentTopPos is where the
            // next slot stacked from the top begins.
            int topTotal = 0;
            int currentTopPos = 0;

            // Layout is suspended on all four panels while their sizes change, then resumed
            // together at the end so each panel lays out its child once.
            this._tabs.SuspendLayout();
            this._top.SuspendLayout();
            this._bottom.SuspendLayout();
            this._grid.SuspendLayout();

            if (tabShow)
            {
                topTotal += this.GetRequiredHeight(this._tabs.Controls[0]);
                this._tabs.Height = this.GetRequiredHeight(this._tabs.Controls[0]);
                currentTopPos = currentTopPos + this._tabs.Height;
            }
            else
            {
                this._tabs.Height = 0;
            }
            if (topShow)
            {
                topTotal = topTotal + this.GetRequiredHeight(this._top.Controls[0]);
                this._top.Height = this.GetRequiredHeight(this._top.Controls[0]);
                this._top.Top = currentTopPos;
                currentTopPos = currentTopPos + this._top.Height;
            }
            else
            {
                this._top.Height = 0;
                this._top.Top = 0;
            }
            // The bottom slot sits against MainPanel's lower edge. When it is hidden, it moves to
            // that edge with zero height, so it takes no space.
            if (bottomShow)
            {
                topTotal = topTotal + this.GetRequiredHeight(this._bottom.Controls[0]);
                this._bottom.Height = this.GetRequiredHeight(this._bottom.Controls[0]);
                this._bottom.Top = workingHeight - this._bottom.Height;
            }
            else
            {
                this._bottom.Top = workingHeight;
                this._bottom.Height = 0;
            }
            // When the grid child is missing or hidden, the grid panel keeps its previous height
            // and position.
            if (gridShow)
            {
                this._grid.Height = workingHeight - topTotal;
                this._grid.Top = currentTopPos;
            }
            this._tabs.ResumeLayout(true);
            this._top.ResumeLayout(true);
            this._bottom.ResumeLayout(true);
            this._grid.ResumeLayout(true);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BaseBrowserControl
            // 
            this.Name = "BaseBrowserControl";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (this._tabs != null)
                    {
                        foreach (Control c in this._tabs.Controls)
                        {
                            // A new delegate with the same target and method is equal to the one
                            // added, so -= removes the handler the setter attached.
                            c.VisibleChanged -= new EventHandler(this.Control_VisibleChanged);
                            c.SizeChanged -= new EventHandler(this.Control_SizeChanged);
                            c.Dispose();
                        }
                        this._tabs.Controls.Clear();
                    }
                    if (this._top != null)
                    {
                        foreach (Control c in this._top.Controls)
                        {
                            c.VisibleChanged -= new EventHandler(this.Control_VisibleChanged);
                            c.SizeChanged -= new EventHandler(this.Control_SizeChanged);
                            c.Dispose();
                        }
                        this._top.Controls.Clear();
                    }
                    if (this._grid != null)
                    {
                        foreach (Control c in this._grid.Controls)
                        {
                            c.VisibleChanged -= new EventHandler(this.Control_VisibleChanged);
                            c.SizeChanged -= new EventHandler(this.Control_SizeChanged);
                            c.Dispose();
                        }
                        this._grid.Controls.Clear();
                    }
                    if (this._bottom != null)
                    {
                        foreach (Control c in this._bottom.Controls)
                        {
                            c.VisibleChanged -= new EventHandler(this.Control_VisibleChanged);
                            c.SizeChanged -= new EventHandler(this.Control_SizeChanged);
                            c.Dispose();
                        }
                        this._bottom.Controls.Clear();
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}
