/*
 * Drives the lookup combo's validation through a subclass whose ValidateText handler counts its
 * calls, reports a chosen response and upper-cases the text. Because of that handler, each test
 * can tell whether validation reached the event and whether the rewritten text was kept. A test
 * types into the combo's first child control, then starts validation directly or by raising key
 * events on that editor. It then reads back State, Text and the Cleared event. Some tests show the
 * control on screen first, so that painting and button clicks really run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls.DevExWrapper;
using Xunit;
using Responses = Norvavo.Superbill.Windows.UI.Controls.DevExWrapper.LoolupComboControl.ValidateResponses;
using States = Norvavo.Superbill.Windows.UI.Controls.DevExWrapper.LoolupComboControl.States;

public class LookupComboTests
{
    /// <summary>
    /// Calls counts how many times validation raised ValidateText. Answer is the response the
    /// handler reports, and the handler always upper-cases the text it is given.
    /// </summary>
    class Upper : LoolupComboControl
    {
        public int Calls;
        public Responses Answer = Responses.Valid;
        public Upper() { ValidateText += (s, a) => { Calls++; a.Response = Answer; a.Text = a.Text.ToUpper(); }; }
        /// <summary>
        /// Exposes the protected OnInvokeValidationEvent, so validation can run without a key press
        /// or a focus change.
        /// </summary>
        public void Check() { OnInvokeValidationEvent(); }
    }

    [Fact]
    public void TypedTextIsValidatedIntoItsCanonicalForm()
    {
        var combo = new Upper();
        combo.Controls[0].Text = "abc";
        combo.Check();
        Assert.Equal(States.Valid, combo.State);
        Assert.Equal("ABC", combo.Text);
    }

    /// <summary>
    /// All three rows expect the typed text to survive unchanged, so the upper-casing is expected
    /// to be kept only for a Valid response. The empty row expects Invalid and zero calls even
    /// though Answer is Valid, because empty text is expected to be refused without raising
    /// ValidateText.
    /// </summary>
    [Theory]
    [InlineData("abc", Responses.Invalid, States.Invalid, 1)]
    [InlineData("abc", Responses.Multiple, States.Multiple, 1)]
    [InlineData("", Responses.Valid, States.Invalid, 0)]
    public void RejectedAmbiguousOrEmptyTextIsMarkedAndKept(string typed, Responses answer, States state, int calls)
    {
        var combo = new Upper { Answer = answer };
        combo.Controls[0].Text = typed;
        combo.Check();
        Assert.Equal(state, combo.State);
        Assert.Equal(typed, combo.Text);
        Assert.Equal(calls, combo.Calls);
    }

    [Fact]
    public void AShortRejectedEntryIsUnderlinedWithoutError()
    {
        var combo = new Upper { Answer = Responses.Invalid };
        var errors = new List<Exception>();
        // Errors raised while painting on the UI thread go to Application.ThreadException rather
        // than to this method, so they are collected here and asserted empty.
        ThreadExceptionEventHandler record = (s, a) => errors.Add(a.Exception);
        Application.ThreadException += record;
        using (Ui.Show(combo))
        {
            combo.Controls[0].Text = "i";
            combo.Check();
            // Refresh makes the editor paint at once, so the invalid marking under the
            // one-character text is drawn inside this test.
            combo.Controls[0].Refresh();
            // Detached before the asserts, so that a failing assert does not leave this static
            // handler attached for later tests.
            Application.ThreadException -= record;
            Assert.Equal(States.Invalid, combo.State);
            Assert.Empty(errors);
        }
    }

    [Fact]
    public void ReturnValidatesAndALetterOnAValidValueStartsANewEntry()
    {
        var combo = new Upper();
        var editor = combo.Controls[0];
        int cleared = 0;
        combo.Cleared += delegate { cleared++; };
        editor.Text = "abc";
        // Ui.Raise calls the editor's protected OnKeyDown as a real key press would. Return runs
        // validation, and the handler's upper-cased "ABC" is kept.
        Ui.Raise(editor, "OnKeyDown", new KeyEventArgs(Keys.Return));
        Assert.Equal("ABC", combo.Text);
        // A letter typed while the value is Valid empties it, raises Cleared once and puts the
        // combo back into Editing.
        Ui.Raise(editor, "OnKeyDown", new KeyEventArgs(Keys.X));
        Assert.Equal(1, cleared);
        Assert.Equal("", combo.Text);
        Assert.Equal(States.Editing, combo.State);
    }

    [Theory]
    [InlineData(true, 1, "")]
    [InlineData(false, 0, "abc")]
    public void ClearButtonEmptiesTheValueOnlyWhenEnabled(bool enabled, int cleared, string text)
    {
        var combo = new Upper();
        using (Ui.Show(combo))
        {
            combo.Text = "abc";
            combo.Enabled = enabled;
            int raised = 0;
            combo.Cleared += delegate { raised++; };
            // The clear button sits two levels below the editor, and Single fails unless exactly
            // one Button is there. When the combo is disabled, the click neither clears the text
            // nor raises Cleared, and the state stays Valid.
            combo.Controls[0].Controls[0].Controls.OfType<Button>().Single().PerformClick();
            Assert.Equal(cleared, raised);
            Assert.Equal(text, combo.Text);
            Assert.Equal(enabled ? States.Editing : States.Valid, combo.State);
        }
    }

    [Fact]
    public void LookUpEditExKeepsItsSettingsInTheRegisteredRepositoryItem()
    {
        var edit = new LookUpEditEx();
        // The editor's Properties must be the custom repository item, and its EditorTypeName must
        // match the name that item registers.
        Assert.IsType<RepositoryItemLookUpEditEx>(edit.Properties);
        Assert.Equal(RepositoryItemLookUpEditEx.CustomEditName, edit.Properties.EditorTypeName);
    }
}
