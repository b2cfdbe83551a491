/*
 * Checks WinForms controls by driving their inner controls. It covers DropdownButton's events and
 * selection, tab stepping in TabStrip and PanelSwitchable (both usable as the Crownwood
 * TabControl), and WizardControl's layout and separator removal.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;
using Xunit;

public class ControlTests
{
    /// <summary>
    /// Setting SelectedIndex raises OnSelectedIndexChanged with the DropdownButton itself as
    /// sender, not the inner ComboBox. The committed event then fires once, and the picked item
    /// becomes the button text.
    /// </summary>
    [Fact]
    public void DropdownButtonRaisesThePickAndShowsItOnTheButton()
    {
        var dropdown = new DropdownButton();
        dropdown.Items.AddRange(new object[] { "One", "Two" });
        var raised = new List<object>();
        dropdown.OnSelectedIndexChanged += (s, e) => raised.Add(s);
        dropdown.OnSelectionChangeCommitted += (s, e) => raised.Add("committed");
        dropdown.SelectedIndex = 1;
        Ui.Raise(dropdown.Controls.OfType<ComboBox>().Single(), "OnSelectionChangeCommitted", EventArgs.Empty);
        Assert.Equal(new object[] { dropdown, "committed" }, raised);
        Assert.Equal("Two", dropdown.SelectedItem);
        Assert.Equal("Two", dropdown.ButtonText);
    }

    /// <summary>
    /// Opening the list moves any selection to the first item, so 1 becomes 0. With no items the
    /// selection stays -1.
    /// </summary>
    [Theory]
    [InlineData(2, 1, 0)]
    [InlineData(0, -1, -1)]
    public void DropdownButtonOpensOnTheFirstItem(int items, int selected, int expected)
    {
        var dropdown = new DropdownButton();
        for (int i = 0; i < items; i++)
            dropdown.Items.Add("Item " + i);
        dropdown.SelectedIndex = selected;
        Ui.Raise(dropdown.Controls.OfType<ComboBox>().Single(), "OnDropDown", EventArgs.Empty);
        Assert.Equal(expected, dropdown.SelectedIndex);
    }

    /// <summary>
    /// A tab whose Count is "3" is reported by title as "Claims (3)".
    /// </summary>
    [Fact]
    public void TabStripReportsTheTitleOfTheTabSwitchedTo()
    {
        var strip = new TabStrip();
        using (Ui.Show(strip))
        {
            strip.AddTab("General", new Panel());
            var claims = strip.AddTab("Claims", new Panel());
            claims.Count = "3";
            var titles = new List<string>();
            strip.SelectedItemSwitched += (s, e) => titles.Add(e.Data);
            strip.SelectedIndex = 1;
            Assert.Equal(new[] { "Claims (3)" }, titles);
        }
    }

    /// <summary>
    /// TabNext from the last of three pages wraps to 0, and TabPrevious from 0 wraps to 2.
    /// PanelSwitchable's TabNext from 1 goes to 2. Each step raises SelectionChanged exactly once;
    /// the counter is attached only after the start index is set. The selected tab holds the
    /// original panel as its only child.
    /// </summary>
    [Theory]
    [InlineData(true, 2, true, 0)]
    [InlineData(true, 0, false, 2)]
    [InlineData(false, 1, true, 2)]
    [InlineData(false, 0, false, 2)]
    public void TabsStepAndWrapAroundShowingThatPagesPanel(bool strip, int from, bool forward, int to)
    {
        var panels = new[] { new Panel(), new Panel(), new Panel() };
        Crownwood.Magic.Controls.TabControl tabs;
        Action step;
        if (strip)
        {
            var s = new TabStrip();
            foreach (var p in panels) s.AddTab("Tab", p);
            step = forward ? s.TabNext : s.TabPrevious;
            tabs = s;
        }
        else
        {
            var s = new PanelSwitchable();
            foreach (var p in panels) s.AddTab("Page", p);
            step = forward ? s.TabNext : s.TabPrevious;
            tabs = s;
        }
        using (Ui.Show(tabs))
        {
            tabs.SelectedIndex = from;
            int switches = 0;
            tabs.SelectionChanged += delegate { switches++; };
            step();
            Assert.Equal(1, switches);
            Assert.Same(panels[to], tabs.SelectedTab.Controls.Cast<Control>().Single());
        }
    }

    /// <summary>
    /// Positions are read from each control's Parent. The centre sits below the 50-pixel top and
    /// takes the main panel height less both bars. With a 400 main panel, the centre spans 50 to
    /// 360 and the bottom starts at 360. Hiding the top moves the centre to 0 and makes it 50
    /// taller.
    /// </summary>
    [Fact]
    public void WizardGivesTheCentreTheHeightLeftBetweenTopAndBottom()
    {
        var wizard = new WizardControl { Dock = DockStyle.Fill };
        using (Ui.Show(wizard))
        {
            var top = new Panel { Height = 50 };
            var centre = new Panel();
            var bottom = new Panel { Height = 40 };
            wizard.TopControl = top;
            wizard.BottomControl = bottom;
            wizard.CenterControl = centre;
            int height = wizard.MainPanel.Height;
            Assert.Equal(new[] { 50, height - 90, height - 40 }, new[] { centre.Parent.Top, centre.Parent.Height, bottom.Parent.Top });
            top.Visible = false;
            Assert.Equal(new[] { 0, height - 40 }, new[] { centre.Parent.Top, centre.Parent.Height });
        }
    }

    /// <summary>
    /// Each call removes and disposes the last remaining separator, passing over the button. Once
    /// both separators are gone, the call returns false.
    /// </summary>
    [Fact]
    public void WizardRemovesItsLastSeparatorOnly()
    {
        var wizard = new WizardControl();
        var first = new Separator();
        wizard.AddButton(first);
        wizard.AddButton(new Button());
        wizard.AddButton(new Separator());
        Assert.True(wizard.RemoveSeparator());
        Assert.True(wizard.RemoveSeparator());
        Assert.True(first.IsDisposed);
        Assert.False(wizard.RemoveSeparator());
    }
}
