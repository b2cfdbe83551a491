using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// Lays out a detail form's editors one under the other, each with its label on the left.
    /// </summary>
    internal class LabeledRows
    {
        private const int Margin = 10;
        private const int RowGap = 6;

        private readonly Control _owner;
        private readonly int _labelWidth;
        private readonly int _editorWidth;
        private int _y = Margin;

        public LabeledRows(Control owner) : this(owner, 130, 250)
        {
        }

        public LabeledRows(Control owner, int labelWidth, int editorWidth)
        {
            _owner = owner;
            _labelWidth = labelWidth;
            _editorWidth = editorWidth;
        }

        /// <summary>
        /// Adds the editor with its label on a new row and returns it.
        /// </summary>
        public T Add<T>(string label, T editor) where T : Control
        {
            Label caption = Caption(label);
            LastCaption = caption;
            editor.Location = new Point(Margin + _labelWidth, _y);
            if (!(editor is CheckBox) && !(editor is RadioButton))
            {
                editor.Width = _editorWidth;
            }
            else if (editor.Text.Length == 0)
            {
                editor.Width = 20;
            }
            editor.TabIndex = _owner.Controls.Count;
            _owner.Controls.Add(editor);
            _y += System.Math.Max(editor.Height, caption.Height) + RowGap;
            return editor;
        }

        /// <summary>
        /// Adds the control across the whole row (no label) and returns it.
        /// </summary>
        public T AddWide<T>(T control) where T : Control
        {
            control.Location = new Point(Margin, _y);
            control.Width = _labelWidth + _editorWidth;
            control.TabIndex = _owner.Controls.Count;
            _owner.Controls.Add(control);
            _y += control.Height + RowGap;
            return control;
        }

        /// <summary>
        /// A label across a row of its own; returns it.
        /// </summary>
        public Label AddNote(string text)
        {
            Label label = Caption(text);
            label.Width = _labelWidth + _editorWidth;
            _y += label.Height + RowGap;
            return label;
        }

        private Label Caption(string text)
        {
            Label label = new Label();
            label.Text = text;
            label.AutoSize = false;
            label.Location = new Point(Margin, _y + 3);
            label.Size = new Size(_labelWidth - 4, 17);
            _owner.Controls.Add(label);
            return label;
        }

        /// <summary>
        /// The label of the row added last by Add.
        /// </summary>
        public Label LastCaption { get; private set; }

        /// <summary>
        /// The height the rows take so far, for sizing the owner.
        /// </summary>
        public int Height
        {
            get { return _y + Margin; }
        }

        public int Width
        {
            get { return Margin * 2 + _labelWidth + _editorWidth; }
        }
    }
}
