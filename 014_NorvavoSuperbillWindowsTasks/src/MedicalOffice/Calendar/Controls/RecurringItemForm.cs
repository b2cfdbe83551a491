using System.Drawing;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
    /// <summary>
    /// Asks whether opening, changing or deleting (the style) a recurring item concerns only the
    /// chosen occurrence or the whole series. The occurrence is chosen at first; OK takes the
    /// choice, Cancel leaves the item as it is.
    /// </summary>
    public class RecurringItemForm : Form
    {
        private readonly RadioButton _occurrence = new RadioButton();
        private readonly RadioButton _series = new RadioButton();

        /// <param name="subject">The item's text, shown in the question.</param>
        /// <param name="itemType">What the item is ("appointment", "timeblock").</param>
        public RecurringItemForm(RecurringItemStyle style, string subject, string itemType)
        {
            string verb = style == RecurringItemStyle.Delete ? "Delete" : style == RecurringItemStyle.Open ? "Open" : "Change";
            Text = verb + " Recurring Item";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 150);

            Label question = new Label();
            question.SetBounds(12, 12, 336, 36);
            question.Text = string.Format("\"{0}\" is a recurring {1}. Do you want to {2} only this occurrence or the series?", subject, itemType, verb.ToLower());
            _occurrence.SetBounds(24, 54, 300, 20);
            _occurrence.Text = verb + " this occurrence";
            _occurrence.Checked = true;
            _series.SetBounds(24, 78, 300, 20);
            _series.Text = verb + " the series";

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(192, 114, 75, 24);
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(273, 114, 75, 24);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { question, _occurrence, _series, ok, cancel });
        }

        public RecurringSelectionType SelectionType
        {
            get { return _series.Checked ? RecurringSelectionType.Series : RecurringSelectionType.Occurrence; }
        }
    }
}
