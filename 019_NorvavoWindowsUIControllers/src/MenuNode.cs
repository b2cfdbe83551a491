/*
 * Represents one element of a menu definition and the UI item built for it. Construction reads the
 * element's name, type and begin-group attributes, asks the MenuSystemController for a matching
 * item under the parent's item, registers the node with its MenuManager and then builds child
 * nodes depth first. Once a ShortcutEntry is assigned, the node copies the entry's text, hotkey,
 * icon or checked state onto the item and refreshes it on CheckedChanged; a click on the item
 * invokes the entry's handler. Dispose only detaches these event subscriptions.
 */
using System;
using System.Collections;
using System.Xml;

using Norvavo.Windows.Tasks;


namespace Norvavo.Windows.UI.Controllers {

	public class MenuNode : IDisposable {
      
		public string Name {
			get {
				return _name;
			}
			set {
				_name = value;
			}
		}

		public SystemMenuItem SystemMenuItem {
			get {
				return _item;
			}
		}

		public MenuNodeType Type {
			get {
				return _type;
			}
			set {
				_type = value;
			}
		}

		/// <summary>
		/// Setting the same instance is a no-op. The old entry's handlers are removed first; the
		/// new one is subscribed and pushed to the item only when an item exists, and null simply
		/// detaches.
		/// </summary>
		public ShortcutEntry ShortcutEntry {
			get {
				return _entry;
			}
			set {
				if ( _entry == value ) {
					return;
				}

				if ( _entry != null ) {
					_entry.CheckedChanged -= new EventHandler( Entry_CheckedChanged );
					_entry.TextChanged -= new EventHandler( Entry_TextChanged );
				}

				_entry = value;

				if ( _entry != null && _item != null ) {
					_entry.CheckedChanged += new EventHandler( Entry_CheckedChanged );
					_entry.TextChanged += new EventHandler( Entry_TextChanged );
					UpdateMenuItemSettings();
				}
			}
		}

		/// <summary>
		/// Writes straight through to the item, so it relies on Configure having created one.
		/// </summary>
		public bool Visible {
			get {
				return _visible;
			}

			set {
				_visible = value;
				_item.Visible = value;
			}
		}

		public XmlElement Configuration {
			get {
				return _configuration;
			}
		}

		/// <summary>
		/// Carries a combobox's current text to the entry's handler in place of EventArgs.Empty.
		/// </summary>
		public class ParametrizedMenuEventArgs : EventArgs {

			private string _text;

			public string Text {
				get { return _text; }
			}

			public ParametrizedMenuEventArgs( string text ) {
				_text = text;
			}
		}

		private string _name;
		private MenuNodeType _type;
		private XmlElement _configuration;
		private SystemMenuItem _item;
		private ILogHelper _exceptionHandler;
		private MenuNode _parentNode;
		private MenuSystemController _controller;
		private MenuManager _manager;
		/// <summary>
		/// Direct children only; deeper nodes are held by their own parents.
		/// </summary>
		private ArrayList _children = new ArrayList();
		private ShortcutEntry _entry;
		private bool _visible = true;

		/// <summary>
		/// Top-level form: with no parent, the item is created directly under the manager's bar.
		/// </summary>
		public MenuNode( XmlElement configuration, MenuSystemController controller, MenuManager manager, ILogHelper exceptionHandler ) :
		this( configuration, controller, manager, null, exceptionHandler ) {
		}

		public MenuNode( XmlElement configuration, MenuSystemController controller, MenuManager manager, MenuNode parentNode, ILogHelper exceptionHandler ) {
			_controller = controller;
			_parentNode = parentNode;
			_manager = manager;
			_exceptionHandler = exceptionHandler;
			Configure( configuration, exceptionHandler );
		}

		/// <summary>
		/// Each item kind takes a different subset of entry fields: buttons get text, hotkey and
		/// icon, popup menus only text, check buttons text, hotkey and checked state, comboboxes
		/// text and hotkey. Any other item kind is left unchanged.
		/// </summary>
		private void UpdateMenuItemSettings() {
			if ( _item is SystemMenuButton ) {
				SystemMenuButton button = _item as SystemMenuButton;

				button.Text = _entry.Text;
				button.Shortcut = _entry.Hotkey;
				button.Icon = _entry.Icon;
			}
			else if ( _item is SystemPopupMenu ) {
				SystemPopupMenu menu = _item as SystemPopupMenu;

				menu.Text = _entry.Text;
			}
			else if ( _item is SystemMenuCheckButton ) {
				SystemMenuCheckButton button = _item as SystemMenuCheckButton;
				button.Text = _entry.Text;
				button.Shortcut = _entry.Hotkey;
				button.Checked = _entry.Checked;
			}
			else if ( _item is SystemMenuCombobox ) {
				SystemMenuCombobox button = _item as SystemMenuCombobox;
				button.Text = _entry.Text;
				button.Shortcut = _entry.Hotkey;
			}
		}


		/// <summary>
		/// A type of menu, combobox or check selects that item kind; any other value, including a
		/// missing attribute, which reads as an empty string, yields a plain button. BeginGroup is
		/// set only for the exact value true. The item must exist before children are built,
		/// because each child passes this node's SystemMenuItem as its parent.
		/// </summary>
		private void Configure( XmlElement configuration, ILogHelper exceptionHandler ) {
			_configuration = configuration;
			string name = configuration.GetAttribute( "name" );
			string type = configuration.GetAttribute( "type" );
			string beginGroup = configuration.GetAttribute( "begin-group" );

			switch ( type ) {
				case "menu":
					_type = MenuNodeType.Menu;
					_item = _controller.CreateChildMenu( _manager.Bar, _parentNode == null ? null : _parentNode.SystemMenuItem );
					if ( _item is SystemPopupMenu ) {
						(_item as SystemPopupMenu).Text = name;

						if ( beginGroup == "true" ) {
							((SystemPopupMenu)_item).BeginGroup = true;
						}
					}
					break;
				case "combobox":
					_type = MenuNodeType.Combobox;
					_item = _controller.CreateMenuCombobox( _manager.Bar, _parentNode == null ? null : _parentNode.SystemMenuItem );
					if ( _item is SystemMenuCombobox ) {
						((SystemMenuCombobox)_item).Text = name;
						if ( beginGroup == "true" ) {
							((SystemMenuCombobox)_item).BeginGroup = true;
						}
					}
					break;
				case "check":
					_type = MenuNodeType.CheckItem;
					_item = _controller.CreateMenuCheckButton( _manager.Bar, _parentNode == null ? null : _parentNode.SystemMenuItem );
					if ( _item is SystemMenuCheckButton ) {
						((SystemMenuCheckButton)_item).Text = name;
						if ( beginGroup == "true" ) {
							((SystemMenuCheckButton)_item).BeginGroup = true;
						}
					}
					break;
				default:
					_type = MenuNodeType.Item;
					_item = _controller.CreateMenuButton( _manager.Bar, _parentNode == null ? null : _parentNode.SystemMenuItem );
					if ( _item is SystemMenuButton ) {
						((SystemMenuButton)_item).Text = name;
						if ( beginGroup == "true" ) {
							((SystemMenuButton)_item).BeginGroup = true;
						}
					}
					break;
			}

			_name = name;

			_item.Clicked += new EventHandler( Item_Clicked );

			// Registering here is what lets MenuManager find this node by its configuration
			// element when shortcuts are assigned or the node is removed.
			_manager.AddTrackedMenuNode( configuration, this );

			// Only element child nodes are built; comments and text nodes are skipped.
			foreach ( XmlNode child in configuration.ChildNodes ) {
				XmlElement childElement = child as XmlElement;
				if ( childElement != null ) {
					AddChild( childElement, exceptionHandler );
				}
			}
		}

		/// <summary>
		/// Children share this node's controller and manager and get this node as their parent.
		/// </summary>
		private MenuNode AddChild( XmlElement configuration, ILogHelper exceptionHandler ) {
			MenuNode node = new MenuNode( configuration, _controller, _manager, this, exceptionHandler );
			_children.Add( node );
			return node;
		}

		/// <summary>
		/// Removes only the first child with that name; the loop stops at once because the
		/// ArrayList cannot be enumerated further after a removal.
		/// </summary>
		private void RemoveChild( string name ) {
			foreach ( MenuNode node in _children ) {
				if ( name == node.Name ) {
					RemoveChild( node );
					break;
				}
			}
		}

		/// <summary>
		/// The manager also disposes the node and drops it from its table.
		/// </summary>
		private void RemoveChild( MenuNode node ) {
			if ( _children.Contains( node ) ) {
				_children.Remove( node );
				_manager.RemoveTrackedMenuNode( node.Configuration );
			}
		}

		/// <summary>
		/// Does nothing without an entry. For a combobox with no value the handler is skipped;
		/// otherwise its text is passed in ParametrizedMenuEventArgs and added to the item's
		/// recent-text list. InvokedFrom records the manager's root element name before the handler
		/// runs, and any exception, which DynamicInvoke wraps in a TargetInvocationException when
		/// the handler throws, goes to the exception dialog and log.
		/// </summary>
		private void Item_Clicked( object sender, System.EventArgs e ) {
			if ( _entry != null ) {
				try {
					EventArgs args = EventArgs.Empty;

					if ( this.SystemMenuItem is SystemMenuCombobox ) {
						if ( ((SystemMenuCombobox)this.SystemMenuItem).Item.Value == null ) {
							return;
						}
						string text = ((SystemMenuCombobox)this.SystemMenuItem).Item.Value.ToString();
						args = new ParametrizedMenuEventArgs( text );
						((SystemMenuCombobox)this.SystemMenuItem).AddMRUText( text );

					}
					_entry.InvokedFrom = _manager.Name;
					_entry.Handler.DynamicInvoke( new object[] { _entry, args } );
				}
				catch ( Exception exc ) {
					_exceptionHandler.ShowExceptionDialogAndLogError( exc );
				}
			}
		}

		/// <summary>
		/// Re-applies every setting for the item kind, not just the checked state.
		/// </summary>
		private void Entry_CheckedChanged( object sender, System.EventArgs e ) {
			UpdateMenuItemSettings();
		}

		private void Entry_TextChanged( object sender, System.EventArgs e ) {
		}

		/// <summary>
		/// Unsubscribes from item and entry so their delegates no longer reference this node; the
		/// item itself is not disposed.
		/// </summary>
		public void Dispose() {
			if ( _item != null ) {
				_item.Clicked -= new EventHandler( Item_Clicked );
			}
			if ( _entry != null ) {
				_entry.CheckedChanged -= new EventHandler( Entry_CheckedChanged );
				_entry.TextChanged -= new EventHandler( Entry_TextChanged );
			}
		}
	}

}
