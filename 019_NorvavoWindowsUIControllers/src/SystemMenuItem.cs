/*
 * Base for the menu wrappers: holds the wrapped tool, a Visible flag pushed to it when set, an
 * IgnoreClick flag read by the controller's click handler, and the Clicked event that PerformClick
 * raises.
 */
using System;
using Infragistics.Win.UltraWinToolbars;

namespace Norvavo.Windows.UI.Controllers {
	public class SystemMenuItem {
		protected ToolBase _item;
		protected bool _visible = true;
		protected bool _ignoreClick = false;

		public bool Visible {
			get {return _visible;}
			set {
				_visible = value;
				if(_item != null) {
					_item.SharedProps.Visible = _visible;
				}
			}
		}

		public bool IgnoreClick {
			get { return _ignoreClick; }
			set { _ignoreClick  = value; }
		}

		public SystemMenuItem() {}

		public event EventHandler Clicked;
		public void PerformClick() {
			if(Clicked != null) {
				Clicked(this, EventArgs.Empty);
			}
		}
	}
}
