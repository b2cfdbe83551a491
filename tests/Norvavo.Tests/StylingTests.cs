/*
 * Tests the styling helpers. StyleButtons recolors every Button nested anywhere under a control
 * and leaves other controls alone. The styling controller's TranslateValues replaces
 * "[style:colors.Name]" tokens with the named color written as "#RRGGBB" hex.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Windows.Styling;
using Xunit;

public class StylingTests
{
    [Fact]
    public void StyleButtonsStylesNestedButtonsOnly()
    {
        // The button sits two panels deep, so the descent into child controls is exercised.
        var button = new Button();
        var label = new Label();
        var panel = new Panel();
        var inner = new Panel();
        inner.Controls.Add(button);
        panel.Controls.Add(inner);
        panel.Controls.Add(label);
        Color labelBack = label.BackColor;

        panel.StyleButtons();

        Assert.Equal(Color.White, button.BackColor);
        Assert.Equal(Color.FromArgb(0, 72, 82), button.ForeColor);
        Assert.Equal(Color.FromArgb(233, 239, 238), button.FlatAppearance.MouseOverBackColor);
        Assert.Equal(Color.FromArgb(179, 198, 196), button.FlatAppearance.BorderColor);
        Assert.Equal(labelBack, label.BackColor);
    }

    /// <summary>
    /// Color names match regardless of case, and tokens outside the colors section are left
    /// untouched.
    /// </summary>
    [Theory]
    [InlineData("a [style:colors.ButtonText] b", "a #004852 b")]
    [InlineData("[style:colors.headerprimarybackcolor];[style:colors.PracticeHomeClickableLink]", "#004852;#067889")]
    [InlineData("[style:settings.x] [style:colors.ButtonText]", "[style:settings.x] #004852")]
    public void TranslateValuesReplacesColorTokens(string input, string output)
    {
        Assert.Equal(output, Controller.Instance.TranslateValues(input));
    }

    /// <summary>
    /// The two failures differ in type: one name gives ArgumentOutOfRangeException and an unknown
    /// name gives ArgumentException. Assert.Throws requires the exact type.
    /// </summary>
    [Theory]
    [InlineData("[style:colors.DashboardToolbar]", typeof(ArgumentOutOfRangeException))]
    [InlineData("[style:colors.NoSuchColor]", typeof(ArgumentException))]
    public void UnlistedColorIsRejected(string input, Type error)
    {
        Assert.Throws(error, () => Controller.Instance.TranslateValues(input));
    }
}
