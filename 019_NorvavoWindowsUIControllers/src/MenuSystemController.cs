/*
 * Builds and owns one Infragistics toolbar manager, docked at the top of a form, that holds a main
 * menu bar and extra toolbars, and hands out wrapper objects for the menus, buttons, check buttons
 * and combo boxes placed on them. The constructor loads the menu bar colours, builds the manager
 * and a top dock area from them, then hooks the manager's events. Assigning Window puts the dock
 * area on the form and docks the manager there. Each Create method adds a new Guid-keyed tool to a
 * bar or popup menu, wraps it, and for buttons, check buttons and combo boxes stores the wrapper
 * in the tool's Tag so one ToolClick handler can route clicks to the wrapper's Clicked event.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;

namespace Norvavo.Windows.UI.Controllers {
	public class MenuSystemController : IDisposable {
		UltraToolbarsManager _toolbarManager;
		UltraToolbarsDockArea _dockArea;

		/// <summary>
		/// Setting this re-docks the toolbars; null only undocks the manager and leaves the dock
		/// area inside the previous form's controls.
		/// </summary>
		Form _window;
		public Form Window {
			get { return _window; }
			set {
				_window = value;
				AttachToolbars();
			}
		}

		public bool LargeImagesOnToolbar {
			get { return _toolbarManager.UseLargeImagesOnToolbar; }
			set { _toolbarManager.UseLargeImagesOnToolbar = value; }
		}

        /// <summary>
        /// These defaults are replaced in the constructor before InitializeControls reads them, so
        /// the dock area and toolbar colours come from AppearanceManager.
        /// </summary>
        Color _ToolbarBackColor = Color.Yellow;
        Color _ToolbarBackColor2 = Color.FromArgb(193, 207, 226);
	
		Hashtable _toolbars = new Hashtable();
		
		public event ToolClickEventHandler ShortcutkeyEnteredForMenuButton;

		public event ToolClickEventHandler ShortcutkeyEnteredForMenuCheckButton;


		/// <summary>
		/// Order matters: the colours must be loaded before InitializeControls builds appearances
		/// from them, and BindEvents needs the manager that InitializeControls creates.
		/// </summary>
		public MenuSystemController() {
            _ToolbarBackColor = AppearanceManager.Colors["framework.menu.menubar.backcolor"];
            _ToolbarBackColor2 = AppearanceManager.Colors["framework.menu.menubar.backcolor2"];
			InitializeControls();
			BindEvents();
		}
		
		#region Initialization

		/// <summary>
		/// Locks the toolbars into a single top dock area: customizing, floating, hiding and
		/// docking on any other edge are turned off, and each toolbar fills its row.
		/// </summary>
		void InitializeControls() {
			_toolbarManager = new UltraToolbarsManager();
			Infragistics.Win.Appearance appear = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance toolAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance toolEditAppearance = new Infragistics.Win.Appearance();
		
            appear.BackColor = _ToolbarBackColor;
            appear.BackColor2 = _ToolbarBackColor2;
			toolAppearance.BackColor = _ToolbarBackColor;
            toolAppearance.BackColor2 = _ToolbarBackColor2;
			toolAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.None;
			toolEditAppearance.ForeColor = Color.Gray;
		
			_toolbarManager.DockAreaAppearance = appear;
			_toolbarManager.ShowFullMenusDelay = 500;
			_toolbarManager.Style = ToolbarStyle.Office2003;
	
			_toolbarManager.LockToolbars = true;
			_toolbarManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			_toolbarManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			_toolbarManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			_toolbarManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			_toolbarManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			_toolbarManager.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			_toolbarManager.ToolbarSettings.Appearance = toolAppearance;
			_toolbarManager.ToolbarSettings.EditAppearance = toolEditAppearance;
			_toolbarManager.ToolbarSettings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
			_toolbarManager.ToolbarSettings.GrabHandleStyle = GrabHandleStyle.Borderless;

			_toolbarManager.AlwaysShowFullMenus = true;
			_toolbarManager.UseLargeImagesOnToolbar = true;
			_toolbarManager.MenuAnimationStyle = MenuAnimationStyle.SlideInVertical;
		
			// The dock area is created here but is only added to a form when Window is set;
			// linking ToolbarsManager lets the manager lay its toolbars out inside it.
			_dockArea = new UltraToolbarsDockArea(Infragistics.Win.UltraWinToolbars.DockedPosition.Top);
			_dockArea.AccessibleRole = AccessibleRole.Grouping;
			_dockArea.BackColor = _ToolbarBackColor;
			_dockArea.ForeColor = System.Drawing.SystemColors.ControlText;
			_dockArea.Location =  new System.Drawing.Point(0, 0);
			_dockArea.Name = "dockArea";

			_dockArea.ToolbarsManager = _toolbarManager;
		}
		
		void BindEvents() {
			_toolbarManager.ToolClick += new ToolClickEventHandler(ToolbarManager_ToolClick);
			_toolbarManager.BeforeToolbarListDropdown
				+= new BeforeToolbarListDropdownEventHandler(ToolbarManager_BeforeToolbarListDropdown);
		}
		#endregion

		#region Disposal

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the manager and the dock area and nulls them, so a second call skips them;
		/// after this, CreateMainMenu, CreateToolbar and the Window setter fail because they
		/// dereference the manager.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			if (disposing) {
				if (_toolbarManager != null) {
					_toolbarManager.Dispose();
					_toolbarManager = null;
				}
				if (_dockArea != null) {
					_dockArea.Dispose();
					_dockArea = null;
				}
				_toolbars.Clear();
				_window = null;
			}
		}
		#endregion

		/// <summary>
		/// Adds the toolbar keyed "Menu", flagged as the main menu bar, and returns it as the base
		/// type so it can be passed as the bar to the Create methods below.
		/// </summary>
		public SystemButtonBar CreateMainMenu() {
			SystemMenuBar menuBar = new SystemMenuBar();
			menuBar.CreateBar(_toolbarManager);
			return menuBar;
		}
		
		#region Menu System Item Creation
		/// <summary>
		/// A null parent places the menu directly on bar, and bar is only used in that case; any
		/// other parent must be a SystemPopupMenu or an ApplicationException is thrown. No Tag is
		/// set, so ToolbarManager_ToolClick never raises Clicked for popup menus.
		/// </summary>
		public SystemPopupMenu CreateChildMenu(SystemButtonBar bar, SystemMenuItem parent) {
			SystemPopupMenu parentMenu = parent as SystemPopupMenu;
			
			if(parentMenu == null && parent != null) {
				throw new ApplicationException("Menu item attempted to attach to non-menu parent");
			}

			// A new Guid key keeps every tool key unique in the manager. The tool is registered in
			// the manager's Tools first, then added to the bar or menu, then read back by key from
			// that collection so the wrapper holds the object that collection stores, which is
			// what InstanceProps settings such as BeginGroup act on.
			PopupMenuTool menuTool = new PopupMenuTool(Guid.NewGuid().ToString());
			if(parentMenu == null) {
				bar.Item.ToolbarsManager.Tools.Add(menuTool);
				bar.Item.Tools.Add(menuTool);
				menuTool = bar.Item.Tools[menuTool.Key] as PopupMenuTool;
			}
			else {
				parentMenu.Item.ToolbarsManager.Tools.Add(menuTool);
				parentMenu.Item.Tools.Add(menuTool);
				menuTool = parentMenu.Item.Tools[menuTool.Key] as PopupMenuTool;
			}
			return new SystemPopupMenu(menuTool);
		}


		/// <summary>
		/// Same attachment rules as CreateChildMenu; AllowMultipleInstances set to false keeps the
		/// button to a single placement.
		/// </summary>
		public SystemMenuButton CreateMenuButton(SystemButtonBar bar, SystemMenuItem parent) {
			SystemPopupMenu parentMenu = parent as SystemPopupMenu;
			
			if(parentMenu == null && parent != null) {
				throw new ApplicationException("Menu item  attempted to attach to non-menu parent");
			}

			ButtonTool button = new ButtonTool(Guid.NewGuid().ToString());
			button.SharedProps.AllowMultipleInstances = false;

			if(parentMenu == null) {
				bar.Item.ToolbarsManager.Tools.Add(button);
				bar.Item.Tools.Add(button);
				button = bar.Item.Tools[button.Key] as ButtonTool;
			}
			else {
				parentMenu.Item.ToolbarsManager.Tools.Add(button);
				parentMenu.Item.Tools.Add(button);
				button = parentMenu.Item.Tools[button.Key] as ButtonTool;
			}
			SystemMenuButton menuButton = new SystemMenuButton(button);
			// The Tag lets ToolbarManager_ToolClick find this wrapper and call its PerformClick.
			button.Tag = menuButton;
			button.ToolClick += new ToolClickEventHandler(MenuButton_ToolClick);

			return menuButton;
		}


		void MenuButton_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e) {
			if (ShortcutkeyEnteredForMenuButton != null) {
				if (((ButtonTool)sender).SharedProps.Shortcut != System.Windows.Forms.Shortcut.None) {
					if (e.Tool.Tag == null) {
						ShortcutkeyEnteredForMenuButton(sender, e);
					}
				}
			}
		}


		/// <summary>
		/// Same attachment rules as CreateChildMenu; DisplayCheckmark shows the checked state as a
		/// tick when the tool is in a menu.
		/// </summary>
		public SystemMenuCheckButton CreateMenuCheckButton(SystemButtonBar bar, SystemMenuItem parent) {
			SystemPopupMenu parentMenu = parent as SystemPopupMenu;
			
			if(parentMenu == null && parent != null) {
				throw new ApplicationException("Menu item attempted to attach to non-menu parent");
			}

			StateButtonTool button = new StateButtonTool(Guid.NewGuid().ToString());
			button.MenuDisplayStyle = StateButtonMenuDisplayStyle.DisplayCheckmark;
			button.SharedProps.AllowMultipleInstances = false;

			if(parentMenu == null) {
				bar.Item.ToolbarsManager.Tools.Add(button);
				bar.Item.Tools.Add(button);
				button = bar.Item.Tools[button.Key] as StateButtonTool;
			}
			else {
				parentMenu.Item.ToolbarsManager.Tools.Add(button);
				parentMenu.Item.Tools.Add(button);
				button = parentMenu.Item.Tools[button.Key] as StateButtonTool;
			}
			SystemMenuCheckButton menuButton = new SystemMenuCheckButton(button);
			button.Tag = menuButton;

			return menuButton;
		}


		void MenuCheckButton_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e) {
			if (ShortcutkeyEnteredForMenuCheckButton != null) {
				ShortcutkeyEnteredForMenuCheckButton(sender, e);
			}
		}


		/// <summary>
		/// DropDown style with AutoComplete lets the user type and have the text completed from the
		/// list; setting both Width and MinWidth to 180 fixes the box at that width.
		/// </summary>
		public SystemMenuCombobox CreateMenuCombobox(SystemButtonBar bar, SystemMenuItem parent) {
			SystemPopupMenu parentMenu = parent as SystemPopupMenu;
			
			if(parentMenu == null && parent != null) {
				throw new ApplicationException("Menu item attempted to attach to non-menu parent");
			}

			ComboBoxTool combo = new ComboBoxTool(Guid.NewGuid().ToString());
			combo.AutoComplete = true;
			combo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;

			combo.SharedProps.MinWidth = 180;
			combo.SharedProps.Width = 180;
			combo.SharedProps.AllowMultipleInstances = false;

			if(parentMenu == null) {
				bar.Item.ToolbarsManager.Tools.Add(combo);
				bar.Item.Tools.Add(combo);
				combo = bar.Item.Tools[combo.Key] as ComboBoxTool;
			}
			else {
				parentMenu.Item.ToolbarsManager.Tools.Add(combo);
				parentMenu.Item.Tools.Add(combo);
				combo = parentMenu.Item.Tools[combo.Key] as ComboBoxTool;
			}
			SystemMenuCombobox menuButton = new SystemMenuCombobox(combo);
			combo.Tag = menuButton;

			return menuButton;
		}

		#endregion

		#region Toolbar System Item Creation
		/// <summary>
		/// Each call adds a new toolbar on the next row below the menu bar; SystemToolBar picks its
		/// name and row.
		/// </summary>
		public SystemButtonBar CreateToolbar() {
			SystemToolBar toolBar = new SystemToolBar();
			toolBar.CreateBar(_toolbarManager);
			return toolBar;
		}
		#endregion

		/// <summary>
		/// Control.Contains also matches the dock area when it is nested deeper, so reassigning the
		/// same form does not add the dock area a second time.
		/// </summary>
		void AttachToolbars() {
			if(_window == null) {
				_toolbarManager.DockWithinContainer = null;
				return;
			}

			if(!_window.Contains(_dockArea)) {
				_window.Controls.Add(_dockArea);
			}
			_toolbarManager.DockWithinContainer = _window;
		}


		/// <summary>
		/// Unified handling of all tool clicks.
		/// </summary>
		/// <param name="sender">The tool that was clicked.</param>
		/// <param name="e">The event arguments.</param>
		private void ToolbarManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e) {
			// Tools whose Tag holds no wrapper, such as popup menus, are skipped; IgnoreClick is
			// raised by SystemMenuCheckButton.Checked while it changes the state from code, so
			// that change is not passed on as a click.
			SystemMenuItem menu = e.Tool.Tag as SystemMenuItem;

			if(menu != null && !menu.IgnoreClick) {
				menu.PerformClick();
			}
		}

		private void ToolbarManager_BeforeToolbarListDropdown(object sender, System.ComponentModel.CancelEventArgs e) {
			// Cancelling every request keeps the list of toolbars from ever dropping down.
			e.Cancel = true;
		}
	}
}
