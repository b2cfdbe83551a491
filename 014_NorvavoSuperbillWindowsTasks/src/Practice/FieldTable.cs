using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice
{
    /// <summary>
    /// Lays out caption and editor rows for the detail panels that are built in code: each pair
    /// of columns holds a caption and its editors, and a row whose controls are all hidden takes
    /// no space.
    /// </summary>
    internal class FieldTable : TableLayoutPanel
    {
        private readonly int _pairs;
        private int _next;

        public FieldTable() : this(1)
        {
        }

        public FieldTable(int pairs)
        {
            _pairs = pairs;
            ColumnCount = pairs * 2;
            for (int i = 0; i < pairs; i++)
            {
                ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F / pairs));
            }
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Dock = DockStyle.Top;
            Padding = new Padding(5);
        }

        /// <summary>
        /// Gets or sets the width of the caption columns; 0 lets them size to their captions.
        /// </summary>
        public float LabelWidth
        {
            get { return ColumnStyles[0].SizeType == SizeType.Absolute ? ColumnStyles[0].Width : 0; }
            set
            {
                for (int i = 0; i < _pairs; i++)
                {
                    ColumnStyles[i * 2] = value > 0 ? new ColumnStyle(SizeType.Absolute, value) : new ColumnStyle(SizeType.AutoSize);
                }
            }
        }

        /// <summary>
        /// Adds a caption and its editors in the next free pair of columns.
        /// </summary>
        public Label Add(string caption, params Control[] editors)
        {
            return Add(new Label { Text = caption }, editors);
        }

        public Label Add(Label label, params Control[] editors)
        {
            int column = (_next % _pairs) * 2;
            int row = _next / _pairs;
            _next++;

            label.AutoSize = true;
            label.Anchor = AnchorStyles.Left;
            label.Margin = new Padding(3, 6, 3, 3);
            Controls.Add(label, column, row);

            Control editor = editors.Length == 1 ? editors[0] : Line(editors);
            if (editor.Dock == DockStyle.None && !(editor is CheckBox) && !(editor is Button))
            {
                editor.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            }
            Controls.Add(editor, column + 1, row);
            return label;
        }

        /// <summary>
        /// Adds a control across every column of a new row.
        /// </summary>
        public void AddWide(Control control)
        {
            if (_next % _pairs != 0)
            {
                _next += _pairs - _next % _pairs;
            }
            int row = _next / _pairs;
            _next += _pairs;

            Controls.Add(control, 0, row);
            SetColumnSpan(control, ColumnCount);
            if (control.Dock == DockStyle.None)
            {
                control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            }
        }

        /// <summary>
        /// Puts several controls side by side, e.g. a phone number and its extension.
        /// </summary>
        public static FlowLayoutPanel Line(params Control[] controls)
        {
            var line = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = new Padding(0) };
            foreach (Control control in controls)
            {
                // Mono's flow layout gives an auto-sized control its preferred size even when it
                // may only grow; a LookupBox, which Mono measures without its right-anchored parts,
                // would shrink at every layout. It keeps the width it was given as its least.
                UserControl user = control as UserControl;
                if (user != null && user.AutoSize && user.AutoSizeMode == AutoSizeMode.GrowOnly)
                    user.MinimumSize = new Size(user.Width, 0);
                line.Controls.Add(control);
            }
            return line;
        }

        /// <summary>
        /// Puts field tables next to each other in equal columns.
        /// </summary>
        public static TableLayoutPanel Columns(params Control[] columns)
        {
            var panel = new TableLayoutPanel { ColumnCount = columns.Length, RowCount = 1, AutoSize = true, Dock = DockStyle.Top };
            foreach (Control column in columns)
            {
                panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F / columns.Length));
                column.Dock = DockStyle.Fill;
                panel.Controls.Add(column);
            }
            return panel;
        }

        /// <summary>
        /// Puts a caption and its editors on the given 25-pixel row of a panel laid out by
        /// position: the caption at the left edge, 2 pixels lower so the text lines up, and the
        /// editors from x = 84.
        /// </summary>
        public static void Place(Control panel, int row, Label caption, params Control[] editors)
        {
            int top = row * 25;
            caption.AutoSize = true;
            caption.Location = new Point(3, top + 2);
            panel.Controls.Add(caption);
            int left = 84;
            foreach (Control editor in editors)
            {
                editor.Location = new Point(left, top);
                panel.Controls.Add(editor);
                left += editor.Width + 3;
            }
        }

        /// <summary>
        /// A text box sized for a phone extension.
        /// </summary>
        public static TextBox Extension()
        {
            return new TextBox { Width = 50 };
        }

        /// <summary>
        /// A multi-line text box for notes.
        /// </summary>
        public static TextBox Notes()
        {
            return new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Height = 80, Size = new Size(300, 80) };
        }
    }
}
