/*
 * Hosts splash-screen step controls in a SplashScreenForm and checks the form's title and the
 * step's buttons and labels. Splash shows the form and then pumps messages once, so the step's
 * load handlers run before the asserts look at it. The using blocks dispose each form afterwards.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.UI.Controls.Forms;
using Norvavo.Windows.Tasks;
using Xunit;

public class SplashTests
{
    class Log : ILogHelper
    {
        public void ShowExceptionDialogAndLogError(Exception e) { }
    }

    static SplashScreenForm Splash(Control step)
    {
        var form = new SplashScreenForm { ApplicationName = "Norvavo PM", ShowInTaskbar = false };
        form.DisplayControl = step;
        form.Show();
        Application.DoEvents();
        return form;
    }

    /// <summary>
    /// With no practice name, the title falls back to the form's ApplicationName. Otherwise the
    /// practice name leads the title, followed by who locked the screen.
    /// </summary>
    [Theory]
    [InlineData(null, "Norvavo PM - locked by ann")]
    [InlineData("Main St Clinic", "Main St Clinic - locked by ann")]
    public void LockScreenNamesWhoLockedItAndUnlocksOnItsButton(string practice, string title)
    {
        var lockScreen = new UILockSplashControl { PracticeName = practice, UserName = "ann" };
        int unlocks = 0;
        lockScreen.Unlock += delegate { unlocks++; };
        using (var form = Splash(lockScreen))
        {
            Assert.Equal(title, form.Text);
            lockScreen.Controls.OfType<Button>().Single().PerformClick();
            Assert.Equal(1, unlocks);
        }
    }

    [Fact]
    public void AboutBoxNamesTheApplicationAndItsVersions()
    {
        // The about box is given three types whose assemblies it reports versions for, plus a log
        // helper that does nothing.
        var about = new AboutSplashControl(typeof(FindControl), typeof(ILogHelper), typeof(Form), new Log());
        using (var form = Splash(about))
        {
            Assert.Equal("About Norvavo PM", form.Text);
            var texts = about.Controls.OfType<Label>().Select(l => l.Text).ToList();
            Assert.Contains("Norvavo PM", texts);
            Assert.Contains(texts, t => t.StartsWith("Version: ") && t.Contains("Windows Forms: "));
            // One button is both AcceptButton and CancelButton, so Enter and Esc close the box the
            // same way.
            Assert.Same(form.AcceptButton, form.CancelButton);
        }
    }
}
