/*
 * Keeps a name as five trimmed parts (prefix, first, middle, last, suffix) and shows them joined
 * by spaces in the text box. The parts change in three ways: through their own setters, through
 * the dialog opened by the button, or by Split when FullName is set or the box loses focus. Every
 * path ends in ShowName, so the box shows the stored parts rather than the raw typed text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Windows.Forms
{
    /// <summary>
    /// A person's name: a "Full Name..." button that opens a dialog with the five parts, beside a
    /// box holding the whole name. A name typed into the box is split into its parts when the box
    /// is left ("Dr. John A Smith Jr", or "Smith, John A"), and LeaveFullNameTextBox is raised.
    /// </summary>
    public class FullNameControl : UserControl
    {
        /// <summary>
        /// IsOneOf drops trailing dots and upper-cases the word before matching, so "Dr." and "dr"
        /// both match DR. The word itself is stored as typed.
        /// </summary>
        private static readonly string[] Prefixes = { "MR", "MRS", "MS", "MISS", "DR", "PROF" };
        private static readonly string[] Suffixes = { "JR", "SR", "II", "III", "IV", "MD", "DO", "DDS", "PHD" };

        private readonly Button _button = new Button();
        private readonly TextBox _text = new TextBox();
        /// <summary>
        /// No part is ever null: the setters go through Clean, and Split first resets all five
        /// parts to empty.
        /// </summary>
        private string _prefix = string.Empty;
        private string _first = string.Empty;
        private string _middle = string.Empty;
        private string _last = string.Empty;
        private string _suffix = string.Empty;
        private bool _readOnly;

        public event EventHandler LeaveFullNameTextBox;

        public FullNameControl()
        {
            _button.Text = "Full Name...";
            _button.Dock = DockStyle.Left;
            _button.Width = 76;
            _button.Click += Button_Click;
            _text.Dock = DockStyle.Fill;
            _text.Leave += Text_Leave;
            // WinForms docks the last-added control first. Adding the Fill box before the
            // Left-docked button lets the button take its 76 pixels and the box take the rest.
            Controls.Add(_text);
            Controls.Add(_button);
            Height = 23;
        }

        public string Prefix { get { return _prefix; } set { _prefix = Clean(value); ShowName(); } }
        public string FirstName { get { return _first; } set { _first = Clean(value); ShowName(); } }
        public string MiddleName { get { return _middle; } set { _middle = Clean(value); ShowName(); } }
        public string LastName { get { return _last; } set { _last = Clean(value); ShowName(); } }
        public string Suffix { get { return _suffix; } set { _suffix = Clean(value); ShowName(); } }

        /// <summary>
        /// These limits are passed to the dialog for its fields; the part setters and Split do not
        /// apply them.
        /// </summary>
        public int PrefixMaxLength { get; set; }
        public int FirstNameMaxLength { get; set; }
        public int MiddleNameMaxLength { get; set; }
        public int LastNameMaxLength { get; set; }
        public int SuffixMaxLength { get; set; }

        /// <summary>
        /// The parts joined in order; setting it splits the text into the parts.
        /// </summary>
        public string FullName
        {
            get { return Join(_prefix, _first, _middle, _last, _suffix); }
            set { Split(value); ShowName(); }
        }

        public string FullNameButtonText
        {
            get { return _button.Text; }
            set { _button.Text = value; }
        }

        public int FullNameButtonWidth
        {
            get { return _button.Width; }
            set { _button.Width = value; }
        }

        public FlatStyle ButtonFlatStyle
        {
            get { return _button.FlatStyle; }
            set { _button.FlatStyle = value; }
        }

        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                _readOnly = value;
                _text.ReadOnly = value;
                _button.Enabled = !value;
            }
        }

        private void Button_Click(object sender, EventArgs e)
        {
            using (PartsDialog dialog = new PartsDialog("Full Name"))
            {
                // The order of these calls sets the indices read back below: 0 title, 1 first, 2
                // middle, 3 last, 4 suffix.
                dialog.AddText("Title:", _prefix, PrefixMaxLength);
                dialog.AddText("First:", _first, FirstNameMaxLength);
                dialog.AddText("Middle:", _middle, MiddleNameMaxLength);
                dialog.AddText("Last:", _last, LastNameMaxLength);
                dialog.AddText("Suffix:", _suffix, SuffixMaxLength);
                // On Cancel, or any result other than OK, the parts stay as they were.
                if (dialog.ShowParts(this) != DialogResult.OK)
                    return;
                _prefix = dialog.PartText(0);
                _first = dialog.PartText(1);
                _middle = dialog.PartText(2);
                _last = dialog.PartText(3);
                _suffix = dialog.PartText(4);
                ShowName();
            }
        }

        private void Text_Leave(object sender, EventArgs e)
        {
            // The box is compared with the joined parts so that untouched text is not split again.
            // Otherwise a part holding a space, such as last name "Van Dyke" set through the
            // dialog, would be broken into middle "Van" and last "Dyke" each time the box is left.
            if (_text.Text.Trim() != FullName)
            {
                Split(_text.Text);
                ShowName();
            }
            // The event is raised on every leave, whether or not the name changed.
            if (LeaveFullNameTextBox != null)
                LeaveFullNameTextBox(this, EventArgs.Empty);
        }

        private void ShowName()
        {
            _text.Text = FullName;
        }

        private void Split(string name)
        {
            // Trace of "Smith, John A": the text before the first comma becomes last name "Smith",
            // and "John A" gives first John and middle A. Trace of "Dr. John A Smith Jr": prefix
            // "Dr.", suffix "Jr", last Smith, first John, middle A.
            _prefix = _first = _middle = _last = _suffix = string.Empty;
            name = Clean(name);
            string lastPart = null;
            int comma = name.IndexOf(',');
            if (comma >= 0)
            {
                lastPart = name.Substring(0, comma).Trim();
                name = name.Substring(comma + 1);
            }
            List<string> words = new List<string>(name.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            // A prefix or suffix is taken only when another word remains, so a lone "Dr" or "Jr"
            // becomes the first name.
            if (words.Count > 1 && IsOneOf(words[0], Prefixes))
            {
                _prefix = words[0];
                words.RemoveAt(0);
            }
            if (words.Count > 1 && IsOneOf(words[words.Count - 1], Suffixes))
            {
                _suffix = words[words.Count - 1];
                words.RemoveAt(words.Count - 1);
            }
            // Without a comma, a single remaining word is a first name, not a last name: "Smith"
            // gives first Smith and an empty last name.
            if (lastPart == null && words.Count > 1)
            {
                lastPart = words[words.Count - 1];
                words.RemoveAt(words.Count - 1);
            }
            _last = lastPart ?? string.Empty;
            if (words.Count > 0)
            {
                _first = words[0];
                // All words between the first and last go to the middle name: "Ann Marie Lee Cole"
                // gives first Ann, middle "Marie Lee", last Cole.
                _middle = string.Join(" ", words.GetRange(1, words.Count - 1).ToArray());
            }
        }

        private static bool IsOneOf(string word, string[] list)
        {
            return Array.IndexOf(list, word.TrimEnd('.').ToUpperInvariant()) >= 0;
        }

        private static string Clean(string value)
        {
            return (value ?? string.Empty).Trim();
        }

        private static string Join(params string[] parts)
        {
            List<string> present = new List<string>();
            foreach (string part in parts)
            {
                // Empty parts are skipped, so a missing middle name leaves one space between the
                // other parts, not two.
                if (part.Length > 0)
                    present.Add(part);
            }
            return string.Join(" ", present.ToArray());
        }
    }
}
