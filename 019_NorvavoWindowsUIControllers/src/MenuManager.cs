/*
 * Binds one XML menu or toolbar definition to a button bar. The constructor walks the root
 * element's child elements and creates a MenuNode for each, and every node, with its descendants,
 * registers itself back here through AddTrackedMenuNode. The resulting table from configuration
 * element to node is the shared state the shortcut methods search: each ShortcutLocation becomes
 * an XPath, is resolved against the configuration, and the matching node gets or loses its
 * ShortcutEntry. Dispose releases every tracked node and then the controller.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Xml;

using Norvavo.Windows.Tasks;


namespace Norvavo.Windows.UI.Controllers {

	public class MenuManager : IDisposable {

		/// <summary>
		/// Raised once per location before that location is counted; a handler that sets Cancel
		/// skips the location entirely. Both callers here pass null as the sender.
		/// </summary>
		public event ShortcutLocationEventHandler AddingShortcutLocation;

		#region IDisposable Members

		public void Dispose() {
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// Only the disposing path does work: tracked nodes are disposed before the table is
		/// cleared, and the controller given to the constructor is disposed too.
		/// </summary>
		protected virtual void Dispose( bool disposing ) {
			if ( disposing ) {
				foreach ( MenuNode node in _configurationMenus.Values ) {
					node.Dispose();
				}
				_configurationMenus.Clear();
				_controller.Dispose();
			}
		}

		#endregion	// IDisposable Members

		public SystemButtonBar Bar {
			get {
				return _bar;
			}
		}

		public string Name {
			get {
				return _configuration.Name;
			}
		}

		private XmlElement _configuration;
		private MenuSystemController _controller;
		private SystemButtonBar _bar;
		/// <summary>
		/// Keyed by the XmlElement instance, so a lookup only matches an element taken from this
		/// same document object; Hashtable.Add throws if one element is registered twice.
		/// </summary>
		private Hashtable _configurationMenus = new Hashtable();
		private ILogHelper _exceptionHandler;


		public MenuManager( XmlElement configuration, SystemButtonBar bar, MenuSystemController controller, ILogHelper exceptionHandler ) {
			_bar = bar;
			_configuration = configuration;
			_controller = controller;
			_exceptionHandler = exceptionHandler;
			Configure();
		}

		public void AddTrackedMenuNode( XmlElement configuration, MenuNode node ) {
			_configurationMenus.Add( configuration, node );
		}

		public void RemoveTrackedMenuNode( XmlElement configuration ) {
			MenuNode node = _configurationMenus[configuration] as MenuNode;
			if ( node != null ) {
				node.Dispose();
				_configurationMenus.Remove( configuration );
			}
		}

		/// <summary>
		/// Returns true when at least one location survived the AddingShortcutLocation check, even
		/// if none of them matched a tracked node. With isToolbar set, a button with a hotkey also
		/// gets the hotkey appended to its caption: Shortcut.CtrlS turns the caption Save into Save
		/// (Ctrl+S), and CtrlShiftS gives Ctrl+Shift+S.
		/// </summary>
		public bool AssignShortcutEntry( ShortcutEntry entry, bool isToolbar ) {
			int assignCount = 0;
			foreach ( ShortcutLocation location in entry.Locations ) {
				if ( AddingShortcutLocation != null ) {
					CancelEventArgs args = new CancelEventArgs();
					AddingShortcutLocation( null, location, args );
					if ( args.Cancel ) {
						continue;
					}
				}

				assignCount++;

				// The location is formatted into an XPath with these two patterns and evaluated
				// against this manager's root element; a miss leaves that location without a node.
				string path = location.GetFormattedPath( "//{0}", "/item[@name='{0}']" );
				XmlElement node = _configuration.SelectSingleNode( path ) as XmlElement;
				if ( node != null && _configurationMenus.Contains( node ) ) {
					MenuNode menu = _configurationMenus[node] as MenuNode;
					menu.ShortcutEntry = entry;
					// The exact type test means subclasses of SystemMenuButton get no caption
					// suffix.
					if ( isToolbar && entry.Hotkey != System.Windows.Forms.Shortcut.None &&
							menu.SystemMenuItem.GetType().Equals( typeof( SystemMenuButton ) ) ) {
						Infragistics.Win.UltraWinToolbars.ButtonTool  btnToolsd = ((SystemMenuButton)menu.SystemMenuItem).Item;
						Infragistics.Win.UltraWinToolbars.SharedProps btnSharedProps = btnToolsd.SharedProps;
						btnSharedProps.Caption += " (" + entry.Hotkey.ToString().Replace( "Ctrl", "Ctrl+" ).Replace( "Shift", "Shift+" ) + ")";
					}
				}
			}

			return ( assignCount > 0 );
		}

			/// <summary>
			/// Same lookup and counting as the toolbar overload, without touching captions.
			/// </summary>
			public bool AssignShortcutEntry( ShortcutEntry entry ) {
			int assignCount = 0;
			foreach ( ShortcutLocation location in entry.Locations ) {
				if ( AddingShortcutLocation != null ) {
					CancelEventArgs args = new CancelEventArgs();
					AddingShortcutLocation( null, location, args );
					if ( args.Cancel ) {
						continue;
					}
				}

				assignCount++;

				string path = location.GetFormattedPath( "//{0}", "/item[@name='{0}']" );
				XmlElement node = _configuration.SelectSingleNode( path ) as XmlElement;
				if ( node != null && _configurationMenus.Contains( node ) ) {
					MenuNode menu = _configurationMenus[node] as MenuNode;
					menu.ShortcutEntry = entry;
				}
			}

			return ( assignCount > 0 );
		}	

		/// <summary>
		/// Clears the entry from each tracked node its locations resolve to; no cancel event is
		/// raised here.
		/// </summary>
		public void UnassignShortcutEntry( ShortcutEntry entry ) {
			foreach ( ShortcutLocation location in entry.Locations ) {
				string path = location.GetFormattedPath( "//{0}", "/item[@name='{0}']" );
				XmlElement node = _configuration.SelectSingleNode( path ) as XmlElement;
				if ( node != null && _configurationMenus.Contains( node ) ) {
					MenuNode menu = _configurationMenus[node] as MenuNode;
					menu.ShortcutEntry = null;
				}
			}
		}
		
		public void SetMenuVisible (bool visible) {
			// Only a manager whose root element is named toolbar can be shown or hidden; for any
			// other name the call does nothing.
			if ( _configuration.Name == "toolbar" ) {
				_bar.Item.Visible = visible;
			}
		}
		
		/// <summary>
		/// Each tracked node, at any depth, ends up visible exactly when it has a ShortcutEntry.
		/// </summary>
		public void HideUnassignedMenus () {
			foreach ( MenuNode menu in _configurationMenus.Values ) {
				if ( menu.ShortcutEntry == null ) {
					menu.Visible = false;
				} else {
					menu.Visible = true;
				}
			}
		}

		/// <summary>
		/// Nodes are not stored here; each MenuNode constructor registers itself and its
		/// descendants with this manager.
		/// </summary>
		private void Configure() {
			foreach ( XmlNode child in _configuration.ChildNodes ) {
				XmlElement node = child as XmlElement;
				if ( node != null ) {
					new MenuNode( node, _controller, this, _exceptionHandler );
				}
			}
		}

	}

}
