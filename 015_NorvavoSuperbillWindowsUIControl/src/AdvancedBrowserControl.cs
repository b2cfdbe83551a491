using System;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.UI.Controls
{
	/// <summary>
	/// Browser control with an advanced find control above the grid.
	/// </summary>
	public class AdvancedBrowserControl : SimpleBrowserControl
	{
        /// <summary>
        /// Constructor
        /// </summary>
		public AdvancedBrowserControl() : this(false)
		{
		}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataPagerMode">Data pager mode passed to the paging grid</param>
        public AdvancedBrowserControl(bool dataPagerMode) : base(dataPagerMode)
        {
            // The base constructor has already placed the find control in simple mode; this
            // switches it to advanced mode afterwards.
            FindControl.SimpleMode = false;
        }

        /// <summary>
        /// Handle load event for advanced browser control
        /// </summary>
        /// <param name="e">Load event data</param>
        protected override void OnLoad(System.EventArgs e)
        {
            // Docking is applied at load time so the find control fills the top panel's width.
            FindControl.Dock = DockStyle.Top;
            base.OnLoad(e);
        }
	}
}
