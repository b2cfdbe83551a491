/*
 * Base for bars: CreateBar adds the bar to a toolbars manager and must set _item, which Item then
 * exposes.
 */
using Infragistics.Win.UltraWinToolbars;

namespace Norvavo.Windows.UI.Controllers {
	public abstract class SystemButtonBar {
		protected UltraToolbar _item;
		
		public UltraToolbar Item {
			get { return _item; }
		}

		public abstract void CreateBar(UltraToolbarsManager manager);
	}
}
