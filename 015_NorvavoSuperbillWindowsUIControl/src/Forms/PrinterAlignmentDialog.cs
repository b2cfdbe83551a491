using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.UI.Controls.Forms
{
    /// <summary>
    /// Lets the user shift each printed form on the page: one row per form with its left and top
    /// offsets, edited in place; the values are read back after OK.
    /// </summary>
    public class PrinterAlignmentDialog : Form
    {
        /// <summary>A form's offsets as the dialog holds them.</summary>
        public class Alignment
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public double Left { get; set; }
            public double Top { get; set; }
        }

        private readonly List<Alignment> _alignments = new List<Alignment>();
        private readonly DataGridView _grid = new DataGridView();

        public PrinterAlignmentDialog()
        {
            Text = "Printer Alignment";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 260);

            _grid.SetBounds(12, 12, 396, 200);
            _grid.AutoGenerateColumns = false;
            _grid.AllowUserToAddRows = _grid.AllowUserToDeleteRows = false;
            _grid.RowHeadersVisible = false;
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Name", HeaderText = "Form", ReadOnly = true, Width = 220 });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Left", HeaderText = "Left (in.)", Width = 80 });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Top", HeaderText = "Top (in.)", Width = 80 });

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(252, 224, 75, 24);
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(333, 224, 75, 24);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { _grid, ok, cancel });
        }

        /// <summary>Adds a form's row with its current offsets.</summary>
        public void AddAlignment(int id, string name, double left, double top)
        {
            _alignments.Add(new Alignment { Id = id, Name = name, Left = left, Top = top });
            _grid.DataSource = null;
            _grid.DataSource = _alignments;
        }

        /// <summary>The offsets of the form with the id; null for an id never added.</summary>
        public Alignment this[int id]
        {
            get
            {
                _grid.EndEdit();
                return _alignments.Find(a => a.Id == id);
            }
        }
    }
}
