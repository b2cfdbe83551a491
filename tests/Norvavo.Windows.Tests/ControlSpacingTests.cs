/*
 * Each test fills a ControlSpacing panel with children, shows it on a form, and checks the
 * children's positions and sizes and the panel's size against fixed gaps. Horizontally the gap is
 * 10 at the edges and between controls. Vertically the edge gap is 8 in a row and 10 between
 * stacked controls in a column. Sort order, centring and IncludeEdgeSpace change which control
 * goes where.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;
using Xunit;

public class ControlSpacingTests
{
    // Children count as visible only once the panel is on a shown form.
    static Form Show(ControlSpacing panel, params Control[] children)
    {
        // The children are added before the panel goes on the form. Disposing the returned form in
        // the caller's using block also disposes the panel and its children.
        panel.Controls.AddRange(children);
        var form = new Form();
        form.Controls.Add(panel);
        form.Show();
        panel.Refresh();
        return form;
    }

    /// <summary>
    /// Buttons come out 75x23 and the separator 2x23, whatever heights they were given. The
    /// controls are ordered by their starting Left: cancel is at 10, the bar at 10+75+10=95, and ok
    /// at 95+2+10=107. The panel is 192x39.
    /// </summary>
    [Fact]
    public void RowOfButtonsAndSeparatorIsSpacedAndSized()
    {
        var panel = new ControlSpacing();
        var ok = new Button { Text = "OK", Left = 300, Height = 40 };
        var bar = new Separator { Left = 200, Height = 5 };
        var cancel = new Button { Text = "Cancel", Left = 100 };
        using (Show(panel, ok, bar, cancel))
        {
            Assert.Equal(new[] { 10, 95, 107 }, new[] { cancel.Left, bar.Left, ok.Left });
            Assert.Equal(new[] { new Size(75, 23), new Size(2, 23), new Size(75, 23) }, new[] { cancel.Size, bar.Size, ok.Size });
            Assert.All(new Control[] { ok, bar, cancel }, c => Assert.Equal(8, c.Top));
            Assert.Equal(new Size(10 + 75 + 10 + 2 + 10 + 75 + 10, 8 + 23 + 8), panel.Size);
        }
    }

    /// <summary>
    /// A 30-character caption makes its button wider than the standard 75. The next control is
    /// placed from that real width, at 10 + width + 10.
    /// </summary>
    [Fact]
    public void LongCaptionWidensItsButton()
    {
        var panel = new ControlSpacing();
        var wide = new Button { Text = new string('W', 30), Left = 0 };
        var next = new Button { Text = "OK", Left = 10 };
        using (Show(panel, wide, next))
        {
            Assert.True(wide.Width > 75);
            Assert.Equal(10 + wide.Width + 10, next.Left);
        }
    }

    /// <summary>
    /// The labels are added as b(200), c(0), a(100). Location order sorts by starting Left (c, a,
    /// b), name order gives a, b, c, and None keeps the order they were added in (b, c, a). In
    /// every case the 30-wide labels land at 10, 50 and 90.
    /// </summary>
    [Theory]
    [InlineData(ControlSpacingSortOrder.ControlLocation, "cab")]
    [InlineData(ControlSpacingSortOrder.ControlName, "abc")]
    [InlineData(ControlSpacingSortOrder.None, "bca")]
    public void SortOrderDecidesTheSequence(ControlSpacingSortOrder order, string sequence)
    {
        var panel = new ControlSpacing { ControlSortOrder = order };
        Control[] labels = { Label("b", 200), Label("c", 0), Label("a", 100) };
        using (Show(panel, labels))
        {
            Assert.Equal(sequence, string.Concat(labels.OrderBy(l => l.Left).Select(l => l.Name)));
            Assert.Equal(new[] { 10, 50, 90 }, labels.Select(l => l.Left).OrderBy(x => x));
        }
    }

    /// <summary>
    /// Both labels have the same Left and an empty name, so both sort keys tie and the order they
    /// were added in must decide. That gives 10 and 50.
    /// </summary>
    [Theory]
    [InlineData(ControlSpacingSortOrder.ControlLocation)]
    [InlineData(ControlSpacingSortOrder.ControlName)]
    public void UnnamedChildrenAtOnePlaceKeepTheirOrder(ControlSpacingSortOrder order)
    {
        var panel = new ControlSpacing { ControlSortOrder = order };
        var first = new Label { Width = 30, Height = 20 };
        var second = new Label { Width = 30, Height = 20 };
        using (Show(panel, first, second))
            Assert.Equal(new[] { 10, 50 }, new[] { first.Left, second.Left });
    }

    static Label Label(string name, int left) { return new Label { Name = name, Left = left, Width = 30, Height = 20 }; }

    [Theory]
    [InlineData(true, 30)]
    [InlineData(false, 10)]
    public void ColumnStacksControlsAndCentresThemOnTheWidest(bool centre, int narrowLeft)
    {
        // A vertical panel sorts by Top, so narrow (Top 0) comes first at 8, and wide follows at
        // 8+30+10=48. When centred, narrow sits at 10+(100-60)/2=30; otherwise both align at 10.
        // The width comes from the widest control: 10+100+10=120.
        var panel = new ControlSpacing(Orientation.Vertical) { CenterHorizontally = centre };
        var wide = new Label { Name = "w", Top = 50, Width = 100, Height = 20 };
        var narrow = new Label { Name = "n", Top = 0, Width = 60, Height = 30 };
        using (Show(panel, wide, narrow))
        {
            Assert.Equal(new[] { 8, 48 }, new[] { narrow.Top, wide.Top });
            Assert.Equal(new[] { narrowLeft, 10 }, new[] { narrow.Left, wide.Left });
            Assert.Equal(new Size(10 + 100 + 10, 8 + 30 + 10 + 20 + 8), panel.Size);
        }
    }

    [Theory]
    [InlineData(true, 13)]
    [InlineData(false, 8)]
    public void ComboBoxCountsAsTwentyOneHighWhenCentringARow(bool centre, int labelTop)
    {
        // The combo box is treated as 21 high, so the 10-high label is centred at 8+(21-10)/2=13.
        // Integer division drops the half. The row height is 8+21+8=37.
        var panel = new ControlSpacing { CenterVertically = centre };
        var label = new Label { Left = 0, Width = 40, Height = 10 };
        var combo = new ComboBox { Left = 50, Width = 80 };
        using (Show(panel, label, combo))
        {
            Assert.Equal(labelTop, label.Top);
            Assert.Equal(8 + 21 + 8, panel.Height);
        }
    }

    [Fact]
    public void WithoutEdgeSpaceControlsStartAtTheEdge()
    {
        // With no edge space, a starts at 0 and b at 0+30+10=40; only the inner gap remains. The
        // panel is 30+10+30=70 wide and exactly one label (20) high.
        var panel = new ControlSpacing { IncludeEdgeSpace = false };
        var a = Label("a", 0);
        var b = Label("b", 5);
        using (Show(panel, a, b))
        {
            Assert.Equal(new[] { 0, 40, 0 }, new[] { a.Left, b.Left, a.Top });
            Assert.Equal(new Size(70, 20), panel.Size);
        }
    }
}
