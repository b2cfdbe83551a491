/*
 * Wraps a ButtonTool and passes its caption, group start, shortcut and icon through to the tool.
 * Most setters return early when the value is unchanged, and the group flag, shortcut and icon are
 * cached in fields that the getters return instead of reading the tool.
 */
using Infragistics.Win.UltraWinToolbars;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Windows.UI.Controllers {
	public class SystemMenuButton : SystemMenuItem {
		private bool _beginGroup = false;
		private System.Windows.Forms.Shortcut _shortcut = System.Windows.Forms.Shortcut.None;
		private System.Drawing.Icon _image = null;

		public ButtonTool Item {
			get { return _item as ButtonTool; }
		}

		public SystemMenuButton(ButtonTool button) {
			_item = button;
		}

		public string Text {
			get {return Item.SharedProps.Caption;}
			set {
				if (Item.SharedProps.Caption == value) {
					return;
				}
				Item.SharedProps.Caption = value;
			}
		}

		/// <summary>
		/// IsFirstInGroup is an instance property, so it affects only the placement this wrapper
		/// holds, marking it as the start of a new group.
		/// </summary>
		public bool BeginGroup {
			get {return _beginGroup;}
			set {
				if (_beginGroup == value) {
					return;
				}
				_beginGroup = value;
				Item.InstanceProps.IsFirstInGroup = value;
			}
		}

		public System.Windows.Forms.Shortcut Shortcut {
			get {return _shortcut;}
			set {
				if (_shortcut == value) {
					return;
				}
				_shortcut = value;
				Item.SharedProps.Shortcut = value;
			}
		}

		public System.Drawing.Icon Icon {
			get {return _image;}
			set {
				if (_image == value) {
					return;
				}
				_image = value;
				// A non-null icon is redrawn at 16 and 24 pixels for the small and large image
				// slots; null clears both slots.
				if (_image != null) {
					System.Drawing.Icon sSmall = SystemMenuButton.GetSizedIcon(_image, 16);
					System.Drawing.Icon sLarge = SystemMenuButton.GetSizedIcon(_image, 24);
					if(Item.SharedProps.AppearancesSmall.Appearance.Image == null) {
						Item.SharedProps.AppearancesSmall.Appearance.Image = SystemMenuButton.GetBitmapFromIcon(sSmall);
						Item.SharedProps.AppearancesLarge.Appearance.Image = SystemMenuButton.GetBitmapFromIcon(sLarge);
					}
				}
				else {
					Item.SharedProps.AppearancesSmall.Appearance.Image = _image;
					Item.SharedProps.AppearancesLarge.Appearance.Image = _image;
				}
			}
		}
		public static System.Drawing.Icon GetSizedIcon(System.Drawing.Icon icon, int size) {
			return new Icon(icon, size, size);
		}
		/// <summary>
		/// Draws the icon's handle image onto a new bitmap of the icon's own size, for example a 24
		/// by 24 bitmap for the large icon made above.
		/// </summary>
		public static System.Drawing.Image GetBitmapFromIcon(System.Drawing.Icon icon) {
			Bitmap bitmap = new Bitmap(icon.Width, icon.Height);
			using(Graphics g = Graphics.FromImage(bitmap)) {
				Image image = Bitmap.FromHicon(icon.Handle);
				g.DrawImage(image, 0, 0);
			}
			return bitmap;
		}
	}
}
