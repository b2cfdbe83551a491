/*
 * Places a PagingGrid in the grid slot of BaseBrowserControl and exposes that grid, along with its
 * current sort column and order. The constructor sets the grid's empty starting state (no data
 * source, zero counts and indexes, pager shown) before handing it to the GridControl setter, which
 * lays it out. Dispose disposes the grid once, guarded by a flag, and always passes the call on to
 * the base class.
 */
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    public class NonSearchableBrowserControl : BaseBrowserControl
    {
        #region Members

        public PagingGrid Grid;
        private bool _disposed;
        #endregion

        public NonSearchableBrowserControl() : this(false)
        {
        }

        /// <summary>
        /// The grid fills its slot with 5 pixels of padding left and right and 6 at the bottom.
        /// Assigning GridControl last makes the layout run with these settings already in place.
        /// </summary>
        public NonSearchableBrowserControl(bool dataPagerMode)
        {
            Grid = new PagingGrid(dataPagerMode);
            Grid.DataSource = null;
            Grid.EndIndex = 0;
            Grid.PagerVisible = true;
            Grid.Dock = DockStyle.Fill;
            Grid.DockPadding.Left = 5;
            Grid.DockPadding.Right = 5;
            Grid.DockPadding.Bottom = 6;
            Grid.StartIndex = 0;
            Grid.TabIndex = 1;
            Grid.TotalCount = 0;
            GridControl = this.Grid;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag makes sure the grid is disposed only once when Dispose is called again.
                // base.Dispose still runs on every call.
                if (!this._disposed)
                {
                    if (disposing)
                    {
                        if (this.Grid != null)
                            this.Grid.Dispose();
                    }
                    
                }
                _disposed = true;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        public string SortedColumn
        {
            get { return Grid.SortedColumn; }
        }

        public string SortOrder
        {
            get { return Grid.SortOrder; }
        }
    }
}
