/*
 * Wraps a PopupMenuTool with caption and group-start properties; unlike the button wrappers, both
 * setters write through to the tool even when the value is unchanged.
 */
using Infragistics.Win.UltraWinToolbars;
using System.Windows.Forms;

namespace Norvavo.Windows.UI.Controllers {
	public class SystemPopupMenu : SystemMenuItem {
		public PopupMenuTool Item {
			get { return _item as PopupMenuTool; }
		}

		public SystemPopupMenu(PopupMenuTool popupMenu) {
			_item = popupMenu;
		}

		public string Text {
			get {return Item.SharedProps.Caption;}
			set {Item.SharedProps.Caption = value;}
		}

		private bool _beginGroup = false;
		public bool BeginGroup {
			get {return _beginGroup;}
			set {
				_beginGroup = value;
				Item.InstanceProps.IsFirstInGroup = value;
			}
		}

	}
}
