/*
 * Creates the main menu bar: a toolbar keyed and captioned "Menu" at row 0, column 0, filling its
 * row, left out of the toolbar list, with hot-track colours from AppearanceManager. The pressed
 * appearance is a new Appearance with none of its properties set.
 */
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;

namespace Norvavo.Windows.UI.Controllers {
	public class SystemMenuBar : SystemButtonBar {
		public SystemMenuBar() {}
		
		public override void CreateBar(UltraToolbarsManager manager) {
			_item = manager.Toolbars.AddToolbar("Menu");
			Infragistics.Win.Appearance hotTrackAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance pressedAppearance = new Infragistics.Win.Appearance();
			hotTrackAppearance.BackColor = AppearanceManager.Colors["framework.menu.menubar.hottrack.backcolor"];
			hotTrackAppearance.BackColor2 = AppearanceManager.Colors["framework.menu.menubar.hottrack.backcolor2"];
			
			_item.DockedColumn = 0;
			_item.DockedRow = 0;
			_item.IsMainMenuBar = true;
			_item.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
			_item.Settings.HotTrackAppearance = hotTrackAppearance;
			_item.Settings.PressedAppearance = pressedAppearance;

			_item.ShowInToolbarList = false;
			_item.Text = "Menu";
		}
	}
}
