using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using Infragistics.Win.UltraWinToolbars;
using Norvavo.Windows.Tasks;

namespace Norvavo.Windows.UI.Controllers
{
    /// <summary>
    /// Owns one window's main menu and toolbar and keeps the _hotkeys map in step with the shortcut
    /// lists assigned to them.
    /// </summary>
    public class MenuController : IDisposable
    {
        public event TaskSwapHandler SwapTask;
        public event ShortcutLocationEventHandler AddingShortcutLocation;

        protected MenuManager _mainMenu;
        protected MenuManager _toolBar;
        protected MenuSystemController _menuSystem;
        protected XmlElement _configuration;
        /// <summary>
        /// Maps each key combination to one entry; when two entries use the same key, the one
        /// assigned last wins.
        /// </summary>
        protected Dictionary<System.Windows.Forms.Shortcut, ShortcutEntry> _hotkeys = new Dictionary<System.Windows.Forms.Shortcut, ShortcutEntry>();
        protected List<ShortcutEntry> _applicationShortcuts;
        protected List<ShortcutEntry> _sectionShortcuts;
        protected List<ShortcutEntry> _taskShortcuts;
        protected List<ShortcutEntry> _otherShortcuts;
        protected ILogHelper _exceptionHandler;

        public XmlElement Configuration
        {
            set
            {
                _configuration = value;
                // Setting the configuration rebuilds both managers immediately, so shortcuts
                // assigned earlier have to be assigned again to show up.
                InitializeMenus();
            }
            get { return _configuration; }
        }

        public System.Windows.Forms.Form Window
        {
            set { _menuSystem.Window = value; }
            get { return _menuSystem.Window; }
        }


        public Dictionary<System.Windows.Forms.Shortcut, ShortcutEntry> Hotkeys
        {
            get { return _hotkeys; }
        }

        public MenuController(ILogHelper exceptionHandler)
        {
            _exceptionHandler = exceptionHandler;

            //we only need to create a single MenuSystemController because we use the same one for both
            //the toolbar and the main menu since they both run within the same window.  So, we 
            //construct it here, and make the MenuManager receive it as a parameter.
            _menuSystem = new MenuSystemController();

            _menuSystem.ShortcutkeyEnteredForMenuButton += MenuSystem_ShortcutkeyEnteredForMenuButton;
            _menuSystem.ShortcutkeyEnteredForMenuCheckButton += MenuSystem_ShortcutkeyEnteredForMenuCheckButton;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _menuSystem.ShortcutkeyEnteredForMenuButton -= MenuSystem_ShortcutkeyEnteredForMenuButton;
                _menuSystem.ShortcutkeyEnteredForMenuCheckButton -= MenuSystem_ShortcutkeyEnteredForMenuCheckButton;

                RemoveMenuManager(_mainMenu);
                _mainMenu = null;
                RemoveMenuManager(_toolBar);
                _toolBar = null;
            }
        }

        private void RemoveMenuManager(MenuManager menuManager)
        {
            if (menuManager != null)
            {
                menuManager.AddingShortcutLocation -= Menu_AddingShortcutLocation;
                menuManager.Dispose();
            }
        }

        private void MenuSystem_ShortcutkeyEnteredForMenuCheckButton(object sender, ToolClickEventArgs e)
        {

        }

        private void MenuSystem_ShortcutkeyEnteredForMenuButton(object sender, ToolClickEventArgs e)
        {
            // Only entries with no ShortcutControlType are invoked here; typed entries are handled
            // by their own controls.
            if (Hotkeys.ContainsKey(e.Tool.ShortcutResolved))
            {
                ShortcutEntry hotkey = Hotkeys[e.Tool.ShortcutResolved];
                if (hotkey.ShortcutControlType == null)
                {
                    hotkey.Invoke();
                }
            }
        }

        protected virtual void InitializeMenus()
        {
            if (_configuration != null)
            {
                //we always rebuild both menu managers because this gets trapped
                //if we've shifted the sections
                if (_mainMenu != null)
                {
                    // The old managers are unhooked but not disposed when they are replaced:
                    // disposing one disposes the menu system that the new ones are built on.
                    _mainMenu.AddingShortcutLocation -= Menu_AddingShortcutLocation;
                }
                if (_toolBar != null)
                {
                    _toolBar.AddingShortcutLocation -= Menu_AddingShortcutLocation;
                }

                _mainMenu = new MenuManager(_configuration.SelectSingleNode("//menubar") as XmlElement, _menuSystem.CreateMainMenu(), _menuSystem, _exceptionHandler);
                _toolBar = new MenuManager(_configuration.SelectSingleNode("//toolbar") as XmlElement, _menuSystem.CreateToolbar(), _menuSystem, _exceptionHandler);

                _mainMenu.AddingShortcutLocation += Menu_AddingShortcutLocation;
                _toolBar.AddingShortcutLocation += Menu_AddingShortcutLocation;

                MarkShortcutsDirty(_applicationShortcuts);
                MarkShortcutsDirty(_sectionShortcuts);
                MarkShortcutsDirty(_taskShortcuts);
                MarkShortcutsDirty(_otherShortcuts);
            }
        }

        private static void MarkShortcutsDirty(List<ShortcutEntry> shortcuts)
        {
            if (shortcuts == null)
            {
                return;
            }
            foreach (ShortcutEntry shortcut in shortcuts)
            {
                shortcut.Dirty = true;
            }
        }

        //hundreds of these fire for every iteration because the main menu and toolbar both connect to the same handler.
        //I'm not sure if there's any feasable way to prevent this.
        private void Menu_AddingShortcutLocation(WindowController window, ShortcutLocation location, CancelEventArgs args)
        {
            if (this.AddingShortcutLocation != null)
            {
                // Forwarded with a null window whichever window raised it, so handlers can't rely
                // on the window argument.
                this.AddingShortcutLocation(null, location, args);
            }
        }

        /// <summary>
        /// Compares against the previous list so unchanged entries keep their menu bindings;
        /// returns the new list for the caller to store.
        /// </summary>
        private List<ShortcutEntry> ProcessShortcutListChanges(List<ShortcutEntry> existingCollection, List<ShortcutEntry> newCollection)
        {
            //in the most specific case, we've got an existing list and have a new one.  we're going to iterate over the
            //entire list removing the intersection items, which are unchanged, and adding any new items.  Then, we iterate
            //over the remianing shortcuts to unassign them since they're not in the new collection.  We keep a dirty flag 
            //on hotkeys so we can use this behavior to detect whether or not a shortcut has been changed since it was 
            //assigned.  This covers the case described below.
            if (existingCollection != null && existingCollection.Count > 0)
            {
                List<ShortcutEntry> differences = new List<ShortcutEntry>(existingCollection);
                List<ShortcutEntry> shortcutsToAssign = new List<ShortcutEntry>();

                foreach (ShortcutEntry shortcut in newCollection)
                {
                    // Contains uses the entry's equality; an entry marked Dirty is reassigned even
                    // when it is equal to one already in the old list.
                    if (differences.Contains(shortcut) && !shortcut.Dirty)
                    {
                        //we don't want to touch this one because its already in the task list.
                        //nothing to do -- we'd only want to worry if the parameters had changed
                        //since we may want the shortcut to refer to another object instance.
                        differences.Remove(shortcut);
                        continue;
                    }

                    shortcutsToAssign.Add(shortcut);
                }

                if (differences.Count > 0)
                {
                    //an error has been traced to the case below:

                    //  * old list is non-empty
                    //  * differences is non-empty because hotkeys wasn't visible to Task.Controllers.CS. (this has been fixed)
                    //  * shortcuts to assign contains the same shortcut as is in differences, because differences didn't contain the same reference when it was done (I think this is not an issue anymore after I changed the way hotkeys were done)
                    //
                    //  when we unassign, we remove it from the dictionary
                    //  when we then run the assignments, we re-add it to the dictionary
                    //  the dictionary ends up out of sync with all the entries in it and the shortcuts in the collection
                    UnassignOldShortcuts(differences);
                }

                if (shortcutsToAssign.Count > 0)
                {
                    AssignNewShortcuts(shortcutsToAssign);
                }
            }
            else //this is only the case when the existing collection is empty
            {
                // A null or empty old list means every new entry is assigned; a null new list
                // throws here.
                AssignNewShortcuts(newCollection);
            }

            // Keeps the caller's list instance, so later changes to it bypass this comparison.
            return newCollection;
        }

        private void UnassignOldShortcuts(List<ShortcutEntry> oldShortcuts)
        {
            foreach (ShortcutEntry shortcut in oldShortcuts)
            {
                ShortcutEntry mapped;
                if (_hotkeys.TryGetValue(shortcut.Hotkey, out mapped) && ReferenceEquals(mapped, shortcut))
                {
                    _hotkeys.Remove(shortcut.Hotkey);
                }

                //notify both managers which might be affected.
                _mainMenu.UnassignShortcutEntry(shortcut);
                _toolBar.UnassignShortcutEntry(shortcut);
            }
        }

        private void AssignNewShortcuts(List<ShortcutEntry> newShortcuts)
        {
            //when you update menu shortcuts to do an assignment the main/tool menu managers know and adjust.

            foreach (ShortcutEntry shortcut in newShortcuts)
            {
                // Entries with locations enter the map only when at least one manager accepts
                // them.
                if (shortcut.Locations.Length > 0)
                {
                    bool assigned1 = this._mainMenu.AssignShortcutEntry(shortcut);
                    bool assigned2 = this._toolBar.AssignShortcutEntry(shortcut, true);

                    if (assigned1 || assigned2)
                    {
                        _hotkeys[shortcut.Hotkey] = shortcut;
                    }
                }
                else //this shortcut doesn't correspond to a menu entry, just map it
                {
                    _hotkeys[shortcut.Hotkey] = shortcut;
                }

                //clean the flag, because the items have been adjusted as needed
                shortcut.Dirty = false;
            }

            //make sure to hide anything not assigned to avoid ugly menus
            this._mainMenu.HideUnassignedMenus();
            this._toolBar.HideUnassignedMenus();
        }

        public void SetMenuAndToolbarVisible(bool visible)
        {
            // Only the toolbar manager is told; the main menu is left as it is.
            _toolBar.SetMenuVisible(visible);
        }

        public bool LargeImages
        {
            get { return _menuSystem.LargeImagesOnToolbar; }
            set { _menuSystem.LargeImagesOnToolbar = value; }
        }

        public List<ShortcutEntry> SectionShortcuts
        {
            set { _sectionShortcuts = ProcessShortcutListChanges(this._sectionShortcuts, value); }
            get { return _sectionShortcuts; }
        }

        public List<ShortcutEntry> ApplicationShortcuts
        {
            set { _applicationShortcuts = ProcessShortcutListChanges(this._applicationShortcuts, value); }
            get { return _applicationShortcuts; }
        }

        public List<ShortcutEntry> TaskShortcuts
        {
            set { _taskShortcuts = ProcessShortcutListChanges(this._taskShortcuts, value); }
            get { return _taskShortcuts; }
        }

        //this is currently for sidebar links
        public List<ShortcutEntry> OtherShortcuts
        {
            set { _otherShortcuts = ProcessShortcutListChanges(this._otherShortcuts, value); }
            get { return _otherShortcuts; }
        }

        private void WindowListMenuItem_Click(object sender, EventArgs e)
        {
        }

        //here from MenuManager.  Pass-through event.
        private void OnSwapTask(TaskDescription task)
        {
            if (this.SwapTask != null)
            {
                this.SwapTask(task, task.Parameters);
            }
        }
    }
}
