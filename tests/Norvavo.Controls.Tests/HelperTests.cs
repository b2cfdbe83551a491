/*
 * Checks helper controls and static helpers: the timeblock legend, FindControl's topics and search
 * text, AddressHelper's country test, TableLayoutPanelHelper, CaptionedListControl's keys,
 * RadioExt's associated control and UIHelper.SpaceVertical.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.UI.Controls.Helpers;
using Norvavo.Windows.Forms;
using Xunit;

public class HelperTests
{
    /// <summary>
    /// The SortedDictionary is keyed by item, so TimeblockLegendItem's ordering sets the display
    /// order, which here is by name. Tooltip text loses its padding. The legend starts at Top 300
    /// with Height 20, and after growing its Bottom is still 320, so it extends upward. DoEvents
    /// processes queued messages before sizes are read.
    /// </summary>
    [Fact]
    public void LegendListsItemsByNameAndGrowsUpwardKeepingItsBottom()
    {
        var legend = new LegendControl { Top = 300, Height = 20, Width = 160 };
        using (Ui.Show(legend))
        {
            var items = new SortedDictionary<TimeblockLegendItem, TimeblockLegendItem>();
            foreach (var name in new[] { "Surgery", "Admin", "New patient", "Follow-up", "Lunch" })
            {
                var item = new TimeblockLegendItem(name, " " + name + " time ", Color.Red);
                items.Add(item, item);
            }
            legend.LegendItems = items;
            legend.DisplayItems();
            Application.DoEvents();
            var shown = legend.Controls.OfType<LegendPanel>().Single().Controls.Cast<LegendItem>().ToList();
            Assert.Equal(new[] { "Admin", "Follow-up", "Lunch", "New patient", "Surgery" }, shown.Select(i => i.Description));
            Assert.Equal("Admin time", shown[0].TooltipDescription);
            Assert.True(legend.Height > 20);
            Assert.Equal(320, legend.Bottom);
        }
    }

    /// <summary>
    /// Set picks the topic by its number: "2" selects Claims, while "9" matches none and falls back
    /// to the first topic, Patients. Enter raises FindNowClicked once, and the text is trimmed.
    /// </summary>
    [Theory]
    [InlineData("2", "Claims")]
    [InlineData("9", "Patients")]
    public void EnterStartsTheSearchForTheTrimmedTextInTheChosenTopic(string topic, string chosen)
    {
        var find = new FindControl();
        find.SetSearchTopics(new[] { new SearchTopic("Patients", 1), new SearchTopic("Claims", 2) });
        int finds = 0;
        find.FindNowClicked += delegate { finds++; };
        find.Set(topic, "  smith ");
        Ui.Raise(find.LookFor, "OnKeyPress", new KeyPressEventArgs('\r'));
        Assert.Equal(1, finds);
        Assert.Equal("smith", find.SearchText);
        Assert.Equal(chosen, find.SearchTopic.ToString());
    }

    /// <summary>
    /// The empty box shows the hint, yet SearchText stays empty. Clear also resets the topic to the
    /// first one.
    /// </summary>
    [Fact]
    public void FindHintIsNeverTakenAsSearchText()
    {
        var find = new FindControl();
        find.SetSearchTopics(new[] { new SearchTopic("Patients", 1), new SearchTopic("Claims", 2) });
        Assert.Equal("", find.SearchText);
        find.Set("2", "smith");
        find.Clear();
        Assert.Equal("", find.SearchText);
        Assert.Equal("Type a keyword to find", find.LookFor.Text);
        Assert.Equal("Patients", find.SearchTopic.ToString());
    }

    /// <summary>
    /// The check trims spaces and ignores case, and empty text and DBNull both give false. The
    /// DataRow and DataRowView overloads must agree.
    /// </summary>
    [Theory]
    [InlineData(" canada ", true)]
    [InlineData("CANADA", true)]
    [InlineData("USA", false)]
    [InlineData("", false)]
    [InlineData(null, false)]
    public void AddressIsCanadianIgnoringCaseAndSpaces(string country, bool canadian)
    {
        var table = new DataTable();
        table.Columns.Add("country");
        var row = table.Rows.Add(country == null ? DBNull.Value : country);
        Assert.Equal(canadian, AddressHelper.IsCountry(row, Country.Canada));
        Assert.Equal(canadian, AddressHelper.IsCountry(table.DefaultView[0], Country.Canada));
    }

    /// <summary>
    /// Two widths give two columns. The panel starts with one row, so the new row is index 1,
    /// RowCount becomes 2, and the second control lands in column 1.
    /// </summary>
    [Fact]
    public void TableHelperAddsControlsAsANewRowInColumnOrder()
    {
        var panel = new TableLayoutPanel { RowCount = 1 };
        TableLayoutPanelHelper.SetColumnWidths(panel, SizeType.Percent, 30, 70);
        var label = new Label();
        var box = new TextBox();
        Assert.Equal(1, TableLayoutPanelHelper.AddControlsToNewRow(panel, label, box));
        Assert.Equal(2, panel.ColumnCount);
        Assert.Equal(2, panel.RowCount);
        Assert.Equal(new TableLayoutPanelCellPosition(1, 1), panel.GetPositionFromControl(box));
    }

    /// <summary>
    /// Enter raises DoubleClickOrEnterKey only when a handler is attached, and the selection then
    /// stays -1. Without a handler, Enter selects the first item, as A does. Down leaves the
    /// selection at -1. The rows were added as Zed then Ann, yet Items[0] is Ann, so insertion
    /// order is not kept.
    /// </summary>
    [Theory]
    [InlineData(Keys.Return, true, 1, -1)]
    [InlineData(Keys.Return, false, 0, 0)]
    [InlineData(Keys.A, true, 0, 0)]
    [InlineData(Keys.Down, true, 0, -1)]
    public void CaptionedListEnterOpensTheItemAndOtherKeysSelectTheFirst(Keys key, bool listening, int opened, int selected)
    {
        var table = new DataTable();
        table.Columns.Add("Name");
        table.Rows.Add("Zed");
        table.Rows.Add("Ann");
        var list = new CaptionedListControl();
        foreach (DataRowView row in table.DefaultView)
            list.Items.Add(new CaptionedListControl.CaptionListItem("Name", row));
        int raised = 0;
        if (listening)
            list.DoubleClickOrEnterKey += delegate { raised++; };
        Ui.Raise(list.Controls.OfType<ListBox>().Single(), "OnKeyUp", new KeyEventArgs(key));
        Assert.Equal(opened, raised);
        Assert.Equal(selected, list.SelectedIndex);
        Assert.Equal("Ann", list.Items[0].ToString());
    }

    [Fact]
    public void ClickingTheAssociatedControlChecksTheRadio()
    {
        var radio = new RadioExt();
        var label = new Label();
        radio.AssociatedControl = label;
        Ui.Raise(label, "OnClick", EventArgs.Empty);
        Assert.True(radio.Checked);
    }

    /// <summary>
    /// Each control is placed 5 pixels below the previous one's bottom. Lefts are kept, so b stays
    /// at 40, and c takes a's height, shrinking from 50.
    /// </summary>
    [Fact]
    public void SpaceVerticalStacksControlsAtTheFirstOnesHeight()
    {
        var panel = new Panel { Size = new Size(300, 300) };
        var a = new TextBox { Top = 10, Height = 20 };
        var b = new ComboBox { Top = 200, Left = 40 };
        var c = new Label { Top = 0, Height = 50 };
        panel.Controls.AddRange(new Control[] { a, b, c });
        using (Ui.Show(panel))
        {
            UIHelper.SpaceVertical(new Control[] { a, b, c }, 5);
            Assert.Equal(new[] { a.Bottom + 5, b.Bottom + 5, 40 }, new[] { b.Top, c.Top, b.Left });
            Assert.Equal(a.Height, c.Height);
        }
    }
}
