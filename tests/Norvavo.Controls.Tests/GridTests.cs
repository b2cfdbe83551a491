/*
 * Checks grid controls: the browser grid's XML column setup, row selection, pager buttons and
 * header sorting, the member list's pager, and the Xceed grid's tooltip disposal. Columns reads
 * column definitions from XML into a DataSet. Patients supplies two rows: ID 7 Ann and ID 9 Bob.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win.UltraWinGrid;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.UI.Controls.TabContent;
using Xunit;

public class GridTests
{
    static DataSet Columns(string xml)
    {
        var set = new DataSet();
        set.ReadXml(new StringReader(xml));
        return set;
    }

    static DataTable Patients()
    {
        var table = new DataTable();
        table.Columns.Add("ID", typeof(int));
        table.Columns.Add("Name");
        table.Rows.Add(7, "Ann");
        table.Rows.Add(9, "Bob");
        return table;
    }

    /// <summary>
    /// Only Name is configured as a column, with "Patient" as its header, yet the selected row's
    /// cells still expose ID. Index 1 is Bob, so 9 is reported.
    /// </summary>
    [Fact]
    public void BrowserGridReportsTheIdOfTheSelectedRow()
    {
        var browser = new NonSearchableBrowserControl();
        using (Ui.Show(browser))
        {
            browser.Grid.Columns = Columns("<columns><column field='Name' title='Patient'/></columns>");
            browser.Grid.DataSource = Patients();
            SelectedRowsCollection rows = null;
            browser.Grid.SelectedRowsChanged += (s, e) => rows = e.Data;
            browser.Grid.SelectedIndex = 1;
            Assert.Equal("Patient", browser.Grid.Controls.OfType<DataGridView>().Single().Columns[0].HeaderText);
            Assert.Equal(9, rows.Cast<UltraGridRow>().Single().Cells["ID"].Value);
        }
    }

    /// <summary>
    /// With 20 per page and 57 records there are three pages. Records 1 to 20 are page 1 with no
    /// previous, and 41 to 57 are page 3 with no next. No records at all still count as page 1,
    /// with both buttons off. A disabled button's PerformClick does nothing, so a count of zero
    /// shows next was off.
    /// </summary>
    [Theory]
    [InlineData(1, 20, 57, false, true, 1)]
    [InlineData(21, 40, 57, true, true, 2)]
    [InlineData(41, 57, 57, true, false, 3)]
    [InlineData(0, 0, 0, false, false, 1)]
    public void BrowserPagerOffersOnlyPagesThatExist(int start, int end, int total, bool previous, bool next, int page)
    {
        var browser = new NonSearchableBrowserControl();
        var grid = browser.Grid;
        using (Ui.Show(browser))
        {
            grid.ItemsPerPage = 20;
            grid.TotalCount = total;
            grid.EndIndex = end;
            grid.StartIndex = start;
            int nexts = 0;
            grid.NextClicked += delegate { nexts++; };
            var buttons = grid.Controls.OfType<Panel>().Single().Controls.OfType<Button>().ToList();
            Assert.Equal(previous, buttons.Single(b => b.Text == "<").Enabled);
            buttons.Single(b => b.Text == ">").PerformClick();
            Assert.Equal(next ? 1 : 0, nexts);
            Assert.Equal(page, grid.CurrentPage);
        }
    }

    /// <summary>
    /// A column index with row -1 is a header click. A second click on the same column flips ASC to
    /// DESC, another column starts again at ASC, and AfterSortChanged fires for each of the three
    /// clicks.
    /// </summary>
    [Fact]
    public void BrowserHeaderClicksSortByThatColumnTogglingTheOrder()
    {
        var browser = new NonSearchableBrowserControl();
        browser.Grid.Columns = Columns("<columns><column field='Name'/><column field='ID'/></columns>");
        int sorts = 0;
        browser.Grid.AfterSortChanged += delegate { sorts++; };
        var view = browser.Grid.Controls.OfType<DataGridView>().Single();
        Func<int, string> click = i =>
        {
            Ui.Raise(view, "OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(i, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
            return browser.SortedColumn + " " + browser.SortOrder;
        };
        Assert.Equal("Name ASC", click(0));
        Assert.Equal("Name DESC", click(0));
        Assert.Equal("ID ASC", click(1));
        Assert.Equal(3, sorts);
    }

    /// <summary>
    /// The member list's grid pages like the browser's: on page 1 of 57 at 20 per page, next is
    /// offered.
    /// </summary>
    [Fact]
    public void MemberListPagesThroughItsGrid()
    {
        var list = new PagedMemberList();
        using (Ui.Show(list))
        {
            var grid = list.MemberGrid;
            grid.ItemsPerPage = 20;
            grid.TotalCount = 57;
            grid.EndIndex = 20;
            grid.StartIndex = 1;
            int nexts = 0;
            grid.NextClicked += delegate { nexts++; };
            grid.Controls.OfType<Panel>().Single().Controls.OfType<Button>().Single(b => b.Text == ">").PerformClick();
            Assert.Equal(1, nexts);
        }
    }

    /// <summary>
    /// The tooltip is a private field of Xceed's GridControl, read by reflection; disposing the
    /// grid must dispose it too.
    /// </summary>
    [Fact]
    public void DisposingTheXceedGridDisposesItsTooltip()
    {
        var grid = new XceedGridControlEx();
        var tip = (ToolTip)typeof(Xceed.Grid.GridControl).GetField("m_gridToolTip", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(grid);
        bool disposed = false;
        tip.Disposed += delegate { disposed = true; };
        grid.Dispose();
        Assert.True(disposed);
    }
}
