/*
 * Checks how PasswordPolicy validates passwords and how it writes its numbered rule text. Also
 * checks two notice controls: PolicyControl's height as bullets are added, and UnderlinedTooltips
 * opening a popup when a piped word is clicked. A policy is set up through its MinLength, Include*
 * and history properties. ValidatePassword answers a result with Success and ValidationError, and
 * a refused password always carries the policy's DefaultValidationError.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Xunit;

public class PolicyTests
{
    [Fact]
    public void NewPasswordMeetingEveryRuleIsAccepted()
    {
        // MinLength keeps its default here, and the five-character "Abc1!" must still pass it
        // along with the three character-class rules.
        var policy = new PasswordPolicy { IncludeAlphaNumeric = true, IncludeMixedCase = true, IncludeNonAlphaNumeric = true };
        var result = policy.ValidatePassword("Abc1!");
        Assert.True(result.Success);
        Assert.Equal("", result.ValidationError);
    }

    /// <summary>
    /// Each row breaks exactly one enabled rule. "Ab1!" is one short of 5, "Abcd!" has no digit and
    /// "12345" has no letter. "abc1!" has no upper-case letter and "Abc12" has no symbol. "abcdefg"
    /// has 7 of the 8 characters needed, with no other rule on.
    /// </summary>
    [Theory]
    [InlineData("Ab1!", 5, true, true, true)]
    [InlineData("Abcd!", 5, true, false, false)]
    [InlineData("12345", 5, true, false, false)]
    [InlineData("abc1!", 5, false, true, false)]
    [InlineData("Abc12", 5, false, false, true)]
    [InlineData("abcdefg", 8, false, false, false)]
    public void PasswordBreakingARuleIsRefused(string password, int minLength, bool alphaNumeric, bool mixedCase, bool symbol)
    {
        var policy = new PasswordPolicy { MinLength = minLength, IncludeAlphaNumeric = alphaNumeric, IncludeMixedCase = mixedCase, IncludeNonAlphaNumeric = symbol };
        var result = policy.ValidatePassword(password);
        Assert.False(result.Success);
        Assert.Equal(policy.DefaultValidationError, result.ValidationError);
    }

    /// <summary>
    /// Three rules plus history are on, so the rule lines are numbered 1 to 4. IncludeAlphaNumeric
    /// is off and gets no number. The history count picks the wording: 1 gives "password", 3 gives
    /// "passwords".
    /// </summary>
    [Theory]
    [InlineData(1, "4. Must be different than the last 1 password\n")]
    [InlineData(3, "4. Must be different than the last 3 passwords\n")]
    public void PolicyTextNumbersOnlyTheRulesInForce(int history, string last)
    {
        var policy = new PasswordPolicy { MinLength = 8, IncludeMixedCase = true, IncludeNonAlphaNumeric = true, RequireDifferent = true, DifferentPasswordNumber = history };
        // Only lines that begin with a digit count as rule lines. Any other lines, and the empty
        // piece after the final newline, are filtered out.
        var lines = policy.Text.Split('\n').Where(l => l.Length > 0 && char.IsDigit(l[0])).ToArray();
        Assert.Equal(4, lines.Length);
        Assert.Equal("1. Minimum 8 characters in length", lines[0]);
        Assert.StartsWith("2. Upper and lower case", lines[1]);
        Assert.StartsWith("3. At least one non-alphanumeric", lines[2]);
        Assert.EndsWith(last, policy.Text);
    }

    [Fact]
    public void PolicyNoticeGrowsToFitItsBullets()
    {
        var notice = new PolicyControl { Width = 300 };
        using (Ui.Show(notice))
        {
            notice.SetText("Rules", new[] { "one" });
            int one = notice.Height;
            notice.SetText("Rules", new[] { "one", "two", "three", "four" });
            Assert.True(notice.Height > one);
            // The notice's height is always its first child's height plus a 20-pixel margin, so
            // four bullets make it taller than one.
            Assert.Equal(notice.Controls[0].Height + 20, notice.Height);
        }
    }

    [Fact]
    public void ClickOnAnUnderlinedWordShowsItsNoticeInThePopup()
    {
        var label = new UnderlinedTooltips();
        using (Ui.Show(label))
        {
            label.TooltipText = new[] { "Calls are |free|" };
            label.PipedText = "Read the |terms| first";
            // Measures "Read the te" in the label's font with no padding, with the pipes left out
            // as on screen. That x position lands inside "terms", so the click hits the piped
            // word.
            int x = TextRenderer.MeasureText("Read the te", label.Font, Size.Empty, TextFormatFlags.NoPadding).Width;
            Ui.Raise(label, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, x, 5, 0));
            // The popup is a separate open form, and Single fails if the click opened none or more
            // than one.
            var popup = Application.OpenForms.OfType<WizardPopup>().Single();
            // WizardPopup.IsShown is static, so the finally block always closes the popup to keep
            // it from carrying into other tests.
            try
            {
                Assert.True(WizardPopup.IsShown);
                Assert.EndsWith("Terms", popup.Text);
                Assert.IsType<PolicyControl>(popup.Controls.Cast<Control>().Single());
            }
            finally { WizardPopup.ClosePopup(); }
        }
    }
}
