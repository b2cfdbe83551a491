using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
    /// <summary>
    /// Asks the user to pick one row of a list (the encounter form to print, ...): the message
    /// above a drop-down of the rows' DisplayMember column; OK answers the chosen row's
    /// ValueMember value. The first row is chosen at first.
    /// </summary>
    public class ParameterDialog : Form
    {
        private readonly Label _message = new Label();
        private readonly ComboBox _values = new ComboBox();

        public ParameterDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 120);

            _message.SetBounds(12, 12, 336, 36);
            _values.SetBounds(12, 52, 336, 21);
            _values.DropDownStyle = ComboBoxStyle.DropDownList;

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(192, 84, 75, 24);
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(273, 84, 75, 24);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { _message, _values, ok, cancel });
        }

        public string Message
        {
            get { return _message.Text; }
            set { _message.Text = value; }
        }

        public string DisplayMember
        {
            get { return _values.DisplayMember; }
            set { _values.DisplayMember = value; }
        }

        public string ValueMember
        {
            get { return _values.ValueMember; }
            set { _values.ValueMember = value; }
        }

        public void BindData(DataView data)
        {
            _values.DataSource = data;
        }

        public int SelectedValue
        {
            get { return Convert.ToInt32(_values.SelectedValue); }
        }
    }
}
