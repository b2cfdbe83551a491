/*
 * Wraps a StateButtonTool as a checkable menu item with caption, group start, shortcut and checked
 * state; each setter returns early when the value is unchanged.
 */
using Infragistics.Win.UltraWinToolbars;

namespace Norvavo.Windows.UI.Controllers {
	public class SystemMenuCheckButton : SystemMenuItem {
		public StateButtonTool Item {
			get { return _item as StateButtonTool; }
		}

		public SystemMenuCheckButton(StateButtonTool button) {
			_item = button;
		}

		public string Text {
			get { return Item.SharedProps.Caption; }
			set {
				if (Item.SharedProps.Caption == value) {
					return;
				}
				Item.SharedProps.Caption = value;
			}
		}

		/// <summary>
		/// Cached copy of the group flag; the getter returns this field and does not read the tool.
		/// </summary>
		private bool _beginGroup = false;

		public bool BeginGroup {
			get { return _beginGroup; }
			set {
				if (_beginGroup == value) {
					return;
				}
				_beginGroup = value;
				Item.InstanceProps.IsFirstInGroup = value;
			}
		}

		private System.Windows.Forms.Shortcut _shortcut = System.Windows.Forms.Shortcut.None;

		public System.Windows.Forms.Shortcut Shortcut {
			get { return _shortcut; }
			set {
				if (_shortcut == value) {
					return;
				}
				_shortcut = value;
				Item.SharedProps.Shortcut = value;
			}
		}

		public bool Checked {
			get { return Item.Checked; }
			set {
				// The early return also skips the IgnoreClick toggling below when nothing would
				// change.
				if (Item.Checked == value) {
					return;
				}

				// Without this the ToolClick event handler will fire when this property is set.
				IgnoreClick = true;
				Item.Checked = value;
				IgnoreClick = false;
			}
		}
	}
}
