/*
 * Exercises form controls against a small codes table built by Codes: two rows in the Office
 * category and one in Drugs, with Primary set only on the first. Grid controls first take their
 * column and group layout from XML elements built by Element, then a data source. A DoEvents call
 * lets each grid's inner DataGridView build its rows. Protected handlers are then invoked through
 * Ui.Raise to imitate clicks and cell formatting, and the tests read what the wrapper control
 * reports.
 */
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Xunit;

public class TaskControlTests
{
    static XmlElement Element(string xml)
    {
        var doc = new XmlDocument();
        doc.LoadXml(xml);
        return doc.DocumentElement;
    }

    static DataTable Codes()
    {
        var table = new DataTable();
        table.Columns.Add("Code");
        table.Columns.Add("Category");
        table.Columns.Add("Primary", typeof(bool));
        table.Rows.Add("99213", "Office", true);
        table.Rows.Add("99214", "Office", false);
        table.Rows.Add("J1100", "Drugs", false);
        return table;
    }

    [Fact]
    public void MessagePanelShowsLinksAsLinkTextAndWarnsInAlertMode()
    {
        var panel = new MessagePanel { AlertMode = true };
        // The anchor markup is reduced to its inner text and becomes one LinkLabel link. "See " is
        // 4 characters, so the link starts at 4, and its LinkData is the href.
        panel.Message = "See <a href=\"http://help.example/x\">the guide</a> first.";
        var text = panel.Controls.OfType<LinkLabel>().Single();
        Assert.Equal("See the guide first.", text.Text);
        var link = Assert.Single(text.Links.Cast<LinkLabel.Link>());
        Assert.Equal(4, link.Start);
        Assert.Equal("http://help.example/x", link.LinkData);
        // AlertMode shows the warning picture, and turning it off hides the picture again.
        Assert.True(panel.Controls.OfType<PictureBox>().Single().Visible);
        panel.AlertMode = false;
        Assert.False(panel.Controls.OfType<PictureBox>().Single().Visible);
    }

    [Fact]
    public void ListDetailButtonsFollowTheCurrentRowAndReadOnly()
    {
        var list = new ListDetailControl("Plans");
        using (Ui.Show(list))
        {
            int updates = 0;
            list.ButtonsUpdated += delegate { updates++; };
            // An empty table has no current row, so only Add is enabled. Once there are rows, Edit
            // and Remove become enabled as well.
            list.DataSource = new DataTable();
            Assert.True(list.Add.Enabled);
            Assert.False(list.Edit.Enabled);
            list.DataSource = Codes();
            Assert.True(list.Edit.Enabled && list.Remove.Enabled);
            // ReadOnly turns off Add and Remove but leaves Edit enabled.
            list.ReadOnly = true;
            Assert.False(list.Add.Enabled || list.Remove.Enabled);
            Assert.True(list.Edit.Enabled);
            // ButtonsUpdated fires for each change above, but the exact count is not fixed, so
            // only a lower bound is checked.
            Assert.True(updates >= 3);
        }
    }

    [Fact]
    public void GroupingGridShowsEachGroupOnceAndTellsWhatWasRightClicked()
    {
        var grid = new GroupingGrid();
        using (Ui.Show(grid))
        {
            grid.Columns = Element("<columns><column field='Code'/></columns>");
            grid.Groups = Element("<groups><group field='Category'/></groups>");
            grid.DataSource = Codes();
            Application.DoEvents();
            var inner = grid.Controls.OfType<DataGridView>().Single();
            // A group's key shows only on its first row: "Office", then blank for the second
            // Office row, then "Drugs".
            Assert.Equal(new[] { "Office", "", "Drugs" }, inner.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].FormattedValue));

            object clicked = null;
            grid.RightMouseDown += (s, e) => clicked = s;
            // A right-click on column 0 of row 2 reports a GroupManagerRow whose group key is
            // Drugs. One on column 1 of row 1 reports a data row in the Office group, and it also
            // moves the binding position to 1.
            Ui.Raise(inner, "OnCellMouseDown", new DataGridViewCellMouseEventArgs(0, 2, 1, 1, new MouseEventArgs(MouseButtons.Right, 1, 1, 1, 0)));
            Assert.Equal("Drugs", ((GroupManagerRow)clicked).ParentGroup.Key);
            Ui.Raise(inner, "OnCellMouseDown", new DataGridViewCellMouseEventArgs(1, 1, 1, 1, new MouseEventArgs(MouseButtons.Right, 1, 1, 1, 0)));
            Assert.Equal("Office", ((Xceed.Grid.DataRow)clicked).ParentGroup.Key);
            Assert.Equal(1, grid.BindingManager.Position);
        }
    }

    [Fact]
    public void MultilineGridHeaderClickAsksForSortAndBoldFieldBoldsRows()
    {
        var grid = new MultilineGrid { BoldField = "Primary" };
        using (Ui.Show(grid))
        {
            grid.Columns = Element("<columns><column field='Code'/><column field='Category'/></columns>");
            grid.DataSource = Codes();
            Application.DoEvents();
            var inner = grid.Controls.OfType<DataGridView>().Single();
            // Row 0's Primary is true, so BoldField gives its cell a bold font. Row 1's style is
            // left untouched, and its font stays null.
            var primary = new DataGridViewCellFormattingEventArgs(0, 0, "99213", typeof(string), new DataGridViewCellStyle());
            var other = new DataGridViewCellFormattingEventArgs(0, 1, "99214", typeof(string), new DataGridViewCellStyle());
            Ui.Raise(inner, "OnCellFormatting", primary);
            Ui.Raise(inner, "OnCellFormatting", other);
            Assert.True(primary.CellStyle.Font.Bold);
            Assert.Null(other.CellStyle.Font);
            int sorts = 0;
            grid.AfterSortChanged += delegate { sorts++; };
            // Column 1 with row -1 is the Category header. The first click sorts ascending, the
            // second flips to descending, and each click raises AfterSortChanged once.
            var click = new DataGridViewCellMouseEventArgs(1, -1, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
            Ui.Raise(inner, "OnColumnHeaderMouseClick", click);
            Assert.Equal("Category ASC", grid.SortedColumn + " " + grid.SortOrder);
            Ui.Raise(inner, "OnColumnHeaderMouseClick", click);
            Assert.Equal("Category DESC", grid.SortedColumn + " " + grid.SortOrder);
            Assert.Equal(2, sorts);
        }
    }

    [Fact]
    public void FullNameIsSplitIntoItsParts()
    {
        // The prefix and suffix are taken from the ends and the remaining words fill first, middle
        // and last name. A "Last, First" entry is re-read, and FullName is rebuilt first-name
        // first.
        var name = new FullNameControl { FullName = "Dr. John A Smith Jr" };
        Assert.Equal(new[] { "Dr.", "John", "A", "Smith", "Jr" }, new[] { name.Prefix, name.FirstName, name.MiddleName, name.LastName, name.Suffix });
        name.FullName = "Smith, Ann";
        Assert.Equal("Ann Smith", name.FullName);
    }

    [Fact]
    public void AddressZipNeedsNineDigitsAndTheUnitedStatesIsAKnownCountry()
    {
        // ValidateZip4 answers the nine digits without the hyphen as its Response and fails on a
        // five-digit ZIP. AddressText writes the city line as "City, ST zip".
        var address = new AutoAddressControl { AddressZipCode = "12345-6789", AddressCity = "Austin", AddressState = "TX" };
        Assert.Equal("123456789", address.ValidateZip4().Response);
        Assert.Contains("Austin, TX 12345-6789", address.AddressText);
        address.AddressZipCode = "12345";
        Assert.False(address.ValidateZip4().Success);
        // The full country name is accepted in lower case as the USA.
        Assert.True(AddressHelper.IsCountry("united states of america", Country.USA));
    }
}
