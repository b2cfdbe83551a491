/*
 * Tests the custom Windows Forms controls: a time picker linked to a date picker, a data pager
 * that clamps its page, nullable date and checkbox controls, controls that load close-glyph art,
 * and the exception dialog's thread handling. Parallel test runs are turned off for the whole
 * assembly because these tests create real forms and share Application.OpenForms.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Norvavo.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class WindowsFormsTests
{
    /// <summary>
    /// The time picker's single child ComboBox holds its list of times, and the tests drive it
    /// directly as a user would.
    /// </summary>
    static ComboBox TimeBox(TimePicker picker) { return picker.Controls.OfType<ComboBox>().Single(); }

    [Fact]
    public void TimePickerAndDatePickerFollowEachOther()
    {
        var date = new DatePicker { ObjectValue = new DateTime(2024, 3, 5) };
        var time = new TimePicker { DatePicker = date };

        // Choosing a time writes it into the linked date picker, keeping that picker's date.
        TimeBox(time).SelectedIndex = 38;   // 15-minute steps: 9:30 AM
        Assert.Equal(new DateTime(2024, 3, 5, 9, 30, 0), date.ObjectValue);

        // Changing the date afterwards keeps the chosen time of day.
        date.ObjectValue = new DateTime(2024, 4, 9);
        Assert.Equal(new DateTime(2024, 4, 9, 9, 30, 0), time.Date);
    }

    /// <summary>
    /// In 12-hour mode midnight shows as 12 AM, noon as 12 PM, and the hour has no leading zero. In
    /// 24-hour mode the hour is unpadded. A time off the 15-minute steps, such as 13:05, still
    /// shows exactly and reads back unchanged.
    /// </summary>
    [Theory]
    [InlineData(false, 0, 30, "12:30 AM")]
    [InlineData(false, 12, 0, "12:00 PM")]
    [InlineData(false, 13, 5, "1:05 PM")]
    [InlineData(true, 0, 30, "0:30")]
    [InlineData(true, 13, 5, "13:05")]
    public void TimePickerShowsTime(bool is24, int hour, int minute, string text)
    {
        var time = new TimePicker(is24) { Date = new DateTime(2024, 3, 5, hour, minute, 0) };
        Assert.Equal(text, TimeBox(time).Text);
        Assert.Equal(new DateTime(2024, 3, 5, hour, minute, 0), time.Date);
    }

    [Theory]
    [InlineData(5, 3, 3)]
    [InlineData(5, 9, 5)]
    [InlineData(5, -2, 1)]
    [InlineData(0, 3, 0)]
    public void DataPagerClampsPage(int total, int page, int shown)
    {
        // TotalPages is set first so that the page can be clamped against it.
        var pager = new DataPager { TotalPages = total };
        int changes = 0;
        pager.CurrentChanged += delegate { changes++; };

        // Pages are clamped to the range 1 to TotalPages, or to 0 when there are no pages: 9 of 5
        // gives 5, and -2 gives 1.
        pager.CurrentPage = page;

        Assert.Equal(shown, pager.CurrentPage);
        Assert.Equal(shown + " of " + total, pager.Controls[0].Controls.OfType<TextBox>().Single().Text);
        // CurrentChanged fires once only when the shown page ends up above 1, so a page of 1 or 0
        // raises nothing.
        Assert.Equal(shown > 1 ? 1 : 0, changes);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("not a date")]
    public void NullableDatePickerTakesNonDateAsNoValue(object value)
    {
        // Any value that is not a DateTime clears ObjectValue, and the underlying Value falls back
        // to the fixed minimum date the assertion names.
        var picker = new NullableDateTimePicker { ObjectValue = new DateTime(2024, 3, 5) };
        picker.ObjectValue = value;
        Assert.Null(picker.ObjectValue);
        Assert.Equal(new DateTime(1900, 1, 1), picker.Value);
    }

    [Theory]
    [InlineData(true, CheckState.Checked)]
    [InlineData(false, CheckState.Unchecked)]
    [InlineData(null, CheckState.Indeterminate)]
    public void NullableCheckboxMapsValueToState(object value, CheckState state)
    {
        // Starting from true proves that false and null really change the state. Null maps to
        // Indeterminate and reads back as null.
        var box = new NullableCheckbox { ObjectValue = true };
        box.ObjectValue = value;
        Assert.Equal(state, box.CheckState);
        Assert.Equal(value, box.ObjectValue);
    }

    [Fact]
    public void ControlsWithCloseGlyphLoadTheirArt()
    {
        // Constructing and disposing is the whole check: the test passes only if loading the
        // close-glyph art does not throw.
        new LookupBox().Dispose();
        new LinkEditDeletable().Dispose();
    }

    /// <summary>
    /// An error raised on a worker thread (a report's print job) is shown on the window's thread:
    /// under Mono two threads drawing at once corrupt the drawing library.
    /// </summary>
    [Fact]
    public void ErrorRaisedOnAWorkerThreadIsShownOnTheWindowsThread()
    {
        // A real, shown form is needed so that a window thread with a message loop exists for the
        // dialog to be marshalled to.
        using (var window = new Form { ShowInTaskbar = false })
        using (var answer = new Timer { Interval = 100 })
        {
            window.Show();
            bool onWindowThread = false;
            // The timer fires on the window thread and closes any visible exception dialog.
            // InvokeRequired being false on the dialog shows that the dialog lives on this thread.
            answer.Tick += delegate
            {
                foreach (ExceptionDialog dialog in Application.OpenForms.OfType<ExceptionDialog>().Where(d => d.Visible).ToList())
                {
                    onWindowThread = !dialog.InvokeRequired;
                    dialog.BeginInvoke((MethodInvoker)delegate { dialog.DialogResult = DialogResult.OK; });
                }
            };
            answer.Start();
            // The dialog is raised from a thread-pool task, as a print job would raise it.
            var shown = System.Threading.Tasks.Task.Run(() => ExceptionDialog.Show("Print", "No printers are installed.", new Exception()));
            DateTime end = DateTime.Now.AddSeconds(30);
            // The test thread pumps messages with DoEvents while it waits, because the marshalled
            // dialog and the timer both need the message loop. The 30-second limit keeps a stuck
            // dialog from hanging the run.
            while (!shown.Wait(20) && DateTime.Now < end)
                Application.DoEvents();
            Assert.True(shown.IsCompleted);
            Assert.True(onWindowThread);
        }
    }
}
