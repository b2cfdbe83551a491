using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Windows.Forms
{
    /// <summary>
    /// The dialog behind the "Full Name..." and "Address..." buttons: one labelled box per part,
    /// OK and Cancel. A part may be a list (ComboBox) instead of a text box.
    /// </summary>
    internal class PartsDialog : Form
    {
        private readonly List<Control> _boxes = new List<Control>();
        private int _top = 10;

        public PartsDialog(string title)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(340, 10);
        }

        /// <summary>Adds a text box for the part; a maxLength below 1 sets no limit.</summary>
        public void AddText(string label, string value, int maxLength)
        {
            TextBox box = new TextBox();
            box.Text = value;
            if (maxLength > 0)
                box.MaxLength = maxLength;
            AddPart(label, box);
        }

        /// <summary>Adds a list for the part, filled from the data source when there is one.</summary>
        public void AddList(string label, string value, object dataSource, string displayMember, string valueMember, int maxLength)
        {
            ComboBox box = new ComboBox();
            if (maxLength > 0)
                box.MaxLength = maxLength;
            AddPart(label, box);
            if (dataSource != null)
            {
                box.DisplayMember = displayMember;
                box.ValueMember = valueMember;
                box.DataSource = dataSource;
            }
            box.Text = value;
        }

        /// <summary>The text of the part at the index, in the order the parts were added.</summary>
        public string PartText(int index)
        {
            return _boxes[index].Text.Trim();
        }

        public DialogResult ShowParts(IWin32Window owner)
        {
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(ClientSize.Width - 170, _top + 5);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.Location = new Point(ClientSize.Width - 85, _top + 5);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new Size(ClientSize.Width, ok.Bottom + 10);
            return ShowDialog(owner);
        }

        private void AddPart(string label, Control box)
        {
            Label caption = new Label();
            caption.Text = label;
            caption.Location = new Point(10, _top + 3);
            caption.Size = new Size(90, 20);
            box.Location = new Point(105, _top);
            box.Width = ClientSize.Width - 115;
            Controls.Add(caption);
            Controls.Add(box);
            _boxes.Add(box);
            _top += 28;
        }
    }
}
