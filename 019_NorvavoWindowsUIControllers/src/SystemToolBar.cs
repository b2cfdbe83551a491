/*
 * Adds a numbered toolbar to a manager, docked on its own row below the menu bar, with hot-track
 * colours from AppearanceManager and chocolate text.
 */
using System;
using System.Drawing;
using Infragistics.Win.UltraWinToolbars;

namespace Norvavo.Windows.UI.Controllers {
	public class SystemToolBar : SystemButtonBar {
		/// <summary>
		/// Shared by every instance and never reset: the first toolbar is toolbar_1 on row 1, the
		/// second toolbar_2 on row 2, and numbering continues across every manager.
		/// </summary>
		private static int _toolbarCount = 0;

		public SystemToolBar() {}
	
		public override void CreateBar(UltraToolbarsManager manager) {
			String barName = String.Format("toolbar_{0}", ++_toolbarCount);
			_item = manager.Toolbars.AddToolbar(barName);
			Infragistics.Win.Appearance hotTrackAppearance = new Infragistics.Win.Appearance();
			hotTrackAppearance.BackColor = AppearanceManager.Colors["framework.menu.menubar.hottrack.backcolor"];
			hotTrackAppearance.BackColor2 = AppearanceManager.Colors["framework.menu.menubar.hottrack.backcolor2"];
			_item.Settings.HotTrackAppearance = hotTrackAppearance;
			_item.DockedColumn = 0;
			_item.DockedRow = _toolbarCount;
			_item.Text = barName;
            _item.Settings.Appearance = new Infragistics.Win.Appearance();
            _item.Settings.Appearance.ForeColor = Color.Chocolate;
		}
	}
}
