/*
 * Tests MenuController, which builds a form's menu bar and tool bar from an XML setup and places
 * ShortcutEntry commands in them. Each test gets a fresh shown form with a File menu holding open,
 * close and wrap, and a tool bar holding open. Assigning ApplicationShortcuts places each entry at
 * its locations, registers its hotkey and hides setup items no entry uses. A second assignment
 * replaces the first. Commands made by Entry record each run as text@InvokedFrom, so a test can
 * see which place ran them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Xunit;

public class MenuTests : IDisposable
{
    readonly Form _form = new Form();
    readonly Log _log = new Log();
    readonly MenuController _menus;
    readonly List<string> _calls = new List<string>();
    /// <summary>
    /// The entry for the File menu itself, with no handler and no hotkey; most tests list it first,
    /// ahead of the entries placed inside it.
    /// </summary>
    readonly ShortcutEntry _file = new ShortcutEntry("&File", null, Shortcut.None, new ShortcutLocation("menubar", "file"));

    public MenuTests()
    {
        // The window and the setup are given before any shortcuts are assigned, and the form is
        // shown last.
        _menus = new MenuController(_log);
        _menus.Window = _form;
        _menus.Configuration = Xml.Of("<app><menubar><item name='file' type='menu'><item name='open'/><item name='close'/>"
            + "<item name='wrap' type='check'/></item></menubar><toolbar><item name='open'/></toolbar></app>");
        _form.Show();
    }

    public void Dispose() { _menus.Dispose(); _form.Dispose(); }

    ShortcutEntry Entry(string text, Shortcut key, params ShortcutLocation[] at)
    {
        // The sender is the entry that ran, and InvokedFrom names the bar it ran from, e.g.
        // "&Open@toolbar".
        return new ShortcutEntry(text, (s, e) => _calls.Add(((ShortcutEntry)s).Text + "@" + ((ShortcutEntry)s).InvokedFrom), key, at);
    }

    /// <summary>
    /// Menu items sit under menubar/file/&lt;item&gt;, and tool bar items sit directly under
    /// toolbar/&lt;item&gt;.
    /// </summary>
    static ShortcutLocation Menu(string item) { return new ShortcutLocation("menubar", "file", item); }
    static ShortcutLocation Tool(string item) { return new ShortcutLocation("toolbar", item); }

    ToolStrip Bar(bool main)
    {
        // Both bars are ToolStrips in the form's single dock area; main picks the MenuStrip,
        // otherwise the other strip.
        return _form.Controls.OfType<UltraToolbarsDockArea>().Single().Controls.OfType<ToolStrip>().Single(s => (s is MenuStrip) == main);
    }

    /// <summary>
    /// Indexes follow the setup's order under File: 0 open, 1 close, 2 wrap.
    /// </summary>
    ToolStripItem MenuItem(int index) { return ((ToolStripMenuItem)Bar(true).Items[0]).DropDownItems[index]; }

    [Fact]
    public void MenuAndToolbarBuiltFromSetupRunTheirCommand()
    {
        var open = Entry("&Open", Shortcut.CtrlO, Menu("open"), Tool("open"));
        _menus.ApplicationShortcuts = new List<ShortcutEntry> { _file, open };

        MenuItem(0).PerformClick();
        Bar(false).Items[0].PerformClick();

        Assert.Equal(new[] { "&Open@menubar", "&Open@toolbar" }, _calls);
        Assert.Same(open, _menus.Hotkeys[Shortcut.CtrlO]);
        Assert.Equal("&File", Bar(true).Items[0].Text);
        // The tool bar caption gets the hotkey appended, as "&Open (Ctrl+O)", while the menu
        // caption stays as given.
        Assert.Equal("&Open (Ctrl+O)", Bar(false).Items[0].Text);
    }

    [Fact]
    public void NewListUnassignsDroppedEntriesAndHidesUnusedItems()
    {
        _menus.ApplicationShortcuts = new List<ShortcutEntry> { _file, Entry("&Open", Shortcut.CtrlO, Menu("open"), Tool("open")) };
        // Close is in the setup but no entry uses it, so it is hidden.
        Assert.False(MenuItem(1).Available);

        // Open is dropped here, so its Ctrl+O hotkey is expected to go and both of its items to be
        // hidden.
        _menus.ApplicationShortcuts = new List<ShortcutEntry> { _file, Entry("&Close", Shortcut.CtrlW, Menu("close")) };

        Assert.False(_menus.Hotkeys.ContainsKey(Shortcut.CtrlO));
        Assert.True(_menus.Hotkeys.ContainsKey(Shortcut.CtrlW));
        Assert.False(MenuItem(0).Available);
        Assert.False(Bar(false).Items[0].Available);
        Assert.True(MenuItem(1).Available);
        Assert.False(MenuItem(2).Available);
    }

    [Theory]
    [InlineData("toolbar", true)]
    [InlineData("menubar toolbar", false)]
    public void CancelledLocationsAreNotPlaced(string cancelled, bool hotkey)
    {
        // Setting Cancel vetoes a single location. "toolbar" blocks only the tool bar, so the menu
        // item and hotkey remain. "menubar toolbar" contains both names, so nothing is placed and
        // no hotkey is registered.
        _menus.AddingShortcutLocation += (w, location, args) => args.Cancel = cancelled.Contains(location.Configuration);
        _menus.ApplicationShortcuts = new List<ShortcutEntry> { Entry("&Open", Shortcut.CtrlO, Menu("open"), Tool("open")) };

        Assert.Equal(hotkey, _menus.Hotkeys.ContainsKey(Shortcut.CtrlO));
        Assert.Equal(hotkey, MenuItem(0).Available);
        Assert.False(Bar(false).Items[0].Available);
    }

    [Fact]
    public void CommentsInTheSetupAreSkipped()
    {
        using (var form = new Form())
        using (var menus = new MenuController(_log))
        {
            menus.Window = form;
            // The XML comment nodes at both levels must not become items, so File should hold
            // exactly one item.
            menus.Configuration = Xml.Of("<app><menubar><!-- top --><item name='file' type='menu'><!-- inner --><item name='open'/></item></menubar><toolbar/></app>");
            menus.ApplicationShortcuts = new List<ShortcutEntry> { _file, Entry("&Open", Shortcut.CtrlO, Menu("open")) };
            var file = (ToolStripMenuItem)form.Controls.OfType<UltraToolbarsDockArea>().Single().Controls.OfType<MenuStrip>().Single().Items[0];
            Assert.Equal("&Open", file.DropDownItems.Cast<ToolStripItem>().Single().Text);
        }
    }

    /// <summary>
    /// A tool bar combo box, its list empty at first: a text typed and Enter runs its command with
    /// that text, and the text goes to the top of its list.
    /// </summary>
    [Fact]
    public void ComboboxTakesTypedTextAndKeepsItInItsList()
    {
        using (var form = new Form())
        using (var menus = new MenuController(_log))
        {
            menus.Window = form;
            menus.Configuration = Xml.Of("<app><menubar/><toolbar><item name='find' type='combobox'/></toolbar></app>");
            var typed = new List<string>();
            // For a combo box the event arguments are ParametrizedMenuEventArgs, which carry the
            // typed text.
            menus.ApplicationShortcuts = new List<ShortcutEntry> { new ShortcutEntry("Find...", (s, e) => typed.Add(((MenuNode.ParametrizedMenuEventArgs)e).Text), Shortcut.None, Tool("find")) };
            form.Show();
            ComboBox find = form.Controls.OfType<UltraToolbarsDockArea>().Single().Controls.OfType<ToolStrip>().Single(s => !(s is MenuStrip)).Items.OfType<ToolStripComboBox>().Single().ComboBox;

            find.Text = "Reyes";
            // OnTextUpdate and OnKeyDown are protected, so they are called through reflection to
            // act out typing followed by Enter.
            typeof(ComboBox).GetMethod("OnTextUpdate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(find, new object[] { EventArgs.Empty });
            typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(find, new object[] { new KeyEventArgs(Keys.Enter) });

            Assert.Equal(new[] { "Reyes" }, typed);
            Assert.Equal(new[] { "Reyes" }, find.Items.Cast<object>().Select(i => i.ToString()));
        }
    }

    [Fact]
    public void FailingCommandIsLoggedNotThrown()
    {
        // The handler throws, and the click should still return normally.
        var boom = new ShortcutEntry("&Open", delegate { throw new InvalidOperationException("boom"); }, Shortcut.CtrlO, Menu("open"));
        _menus.ApplicationShortcuts = new List<ShortcutEntry> { _file, boom };

        MenuItem(0).PerformClick();

        // The logged error may wrap the thrown exception, so the test reads its innermost cause.
        Assert.Equal("boom", _log.Errors.Single().GetBaseException().Message);
    }

    [Fact]
    public void CheckItemFollowsEntryWithoutRunningItButUserClickRunsIt()
    {
        var wrap = Entry("Wrap", Shortcut.None, Menu("wrap"));
        _menus.ApplicationShortcuts = new List<ShortcutEntry> { _file, wrap };

        // Setting Checked from code ticks the item without running the handler; only the click
        // below runs it.
        wrap.Checked = true;
        Assert.True(((ToolStripMenuItem)MenuItem(2)).Checked);
        Assert.Empty(_calls);

        MenuItem(2).PerformClick();
        Assert.Equal(new[] { "Wrap@menubar" }, _calls);
    }
}
