// Stand-in for the DevExpress.XtraEditors text, button and lookup editors: a TextBox, a TextBox with
// its editor buttons at the right edge, and a ComboBox bound to the lookup's data source, each
// keeping its settings in Properties and its value in EditValue.
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data.Utils;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// TextEdit derives from the WinForms TextBox in this stub, unlike DevExpress, whose editors
    /// derive from its own BaseEdit control.
    /// </summary>
    public class TextEdit : TextBox
    {
        private readonly RepositoryItem _properties;
        private ErrorIcon _errorIcon;
        private object _editValue;

        public TextEdit()
        {
            _properties = EditorRegistrationInfo.Default.CreateRepositoryItem(EditorTypeName);
            _properties.PropertiesChanged += delegate { OnPropertiesChanged(); };
        }

        public virtual string EditorTypeName
        {
            get { return "TextEdit"; }
        }

        public RepositoryItemTextEdit Properties
        {
            get { return (RepositoryItemTextEdit)_properties; }
        }

        /// <summary>
        /// The editor's value; for a text editor, its text, or the DBNull it was given while its
        /// text stays empty.
        /// </summary>
        public virtual object EditValue
        {
            // Any value other than DBNull reads back as its text in this stub, so an assigned 5
            // comes back as the string "5" and null as an empty string, while the DevExpress
            // TextEdit returns the object it was given.
            get { return Text.Length == 0 && _editValue == DBNull.Value ? _editValue : Text; }
            set
            {
                _editValue = value;
                Text = value == null || value == DBNull.Value ? string.Empty : value.ToString();
            }
        }

        public object StyleController { get; set; }

        /// <summary>
        /// True makes Enter move the focus to the next control.
        /// </summary>
        public bool EnterMoveNextControl { get; set; }

        public ToolTipIconType ToolTipIconType { get; set; }

        /// <summary>
        /// While not empty, an error icon beside the editor shows this text as its tip.
        /// </summary>
        public string ErrorText
        {
            get { return _errorIcon == null ? string.Empty : _errorIcon.Text; }
            set
            {
                if (_errorIcon == null)
                    _errorIcon = new ErrorIcon(this);
                _errorIcon.Text = value;
            }
        }

        public event EventHandler EditValueChanged;

        protected override void Dispose(bool disposing)
        {
            if (disposing && _errorIcon != null)
                _errorIcon.Dispose();
            base.Dispose(disposing);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            OnEditValueChanged();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (EnterMoveNextControl && e.KeyCode == Keys.Return && !e.Handled && !Multiline)
            {
                e.Handled = true;
                if (Parent != null)
                    Parent.SelectNextControl(this, true, true, true, true);
            }
        }

        protected void OnEditValueChanged()
        {
            if (EditValueChanged != null)
                EditValueChanged(this, EventArgs.Empty);
        }

        protected virtual void OnPropertiesChanged()
        {
            ReadOnly = Properties.ReadOnly;
            if (Properties.MaxLength > 0)
                MaxLength = Properties.MaxLength;
        }
    }

    public class ButtonEdit : TextEdit
    {
        private const int ButtonWidth = 18;
        private readonly Panel _buttonPanel = new Panel();

        public ButtonEdit()
        {
            // The button strip is always the first child, so Controls[0] exists even with no buttons.
            _buttonPanel.Dock = DockStyle.Right;
            _buttonPanel.Cursor = Cursors.Default;
            _buttonPanel.Visible = false;
            Controls.Add(_buttonPanel);
        }

        public override string EditorTypeName
        {
            get { return "ButtonEdit"; }
        }

        public new RepositoryItemButtonEdit Properties
        {
            get { return (RepositoryItemButtonEdit)base.Properties; }
        }

        public event ButtonPressedEventHandler ButtonClick;

        protected virtual void OnButtonClick(ButtonPressedEventArgs e)
        {
            if (ButtonClick != null)
                ButtonClick(this, e);
        }

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            _buttonPanel.SuspendLayout();
            foreach (Control c in _buttonPanel.Controls)
                c.Dispose();
            _buttonPanel.Controls.Clear();
            foreach (EditorButton editorButton in Properties.Buttons)
            {
                if (!editorButton.Visible)
                    continue;
                EditorButton pressed = editorButton;
                Button button = new Button();
                button.Text = ButtonText(editorButton.Kind);
                button.Font = new Font(Font.FontFamily, 7f);
                button.FlatStyle = FlatStyle.Flat;
                button.FlatAppearance.BorderSize = 0;
                button.TabStop = false;
                button.Enabled = editorButton.Enabled;
                button.Width = ButtonWidth;
                button.Dock = DockStyle.Left;
                button.Click += delegate { OnButtonClick(new ButtonPressedEventArgs(pressed)); };
                _buttonPanel.Controls.Add(button);
            }
            _buttonPanel.Width = _buttonPanel.Controls.Count * ButtonWidth;
            _buttonPanel.Visible = _buttonPanel.Controls.Count > 0;
            _buttonPanel.ResumeLayout();
        }

        private static string ButtonText(ButtonPredefines kind)
        {
            switch (kind)
            {
                case ButtonPredefines.Close:
                    return "x";
                case ButtonPredefines.Combo:
                    return "v";
                default:
                    return "...";
            }
        }
    }

    /// <summary>
    /// A drop-down list of the rows of Properties.DataSource showing DisplayMember; EditValue is the
    /// ValueMember of the chosen row, or null when none is chosen.
    /// </summary>
    public class LookUpEdit : ComboBox
    {
        private readonly RepositoryItem _properties;
        private object _editValue;
        private bool _binding;
        private ToolTip _toolTip;
        private string _toolTipText;
        private bool _readOnly;

        public LookUpEdit()
        {
            // The lookup is a WinForms ComboBox with a fixed list in this stub, so its drop-down
            // shows only DisplayMember and ignores Properties.Columns, which the DevExpress popup
            // shows as grid columns.
            DropDownStyle = ComboBoxStyle.DropDownList;
            _properties = EditorRegistrationInfo.Default.CreateRepositoryItem(EditorTypeName);
            _properties.PropertiesChanged += delegate { OnPropertiesChanged(); };
        }

        public virtual string EditorTypeName
        {
            get { return "LookUpEdit"; }
        }

        public RepositoryItemLookUpEdit Properties
        {
            get { return (RepositoryItemLookUpEdit)_properties; }
        }

        public object EditValue
        {
            get { return _editValue; }
            set
            {
                if (Equals(_editValue, value))
                    return;
                _editValue = value;
                ShowEditValue();
                OnEditValueChanged();
            }
        }

        public object StyleController { get; set; }

        public bool EnterMoveNextControl { get; set; }

        /// <summary>
        /// The tip shown while the mouse rests on the editor.
        /// </summary>
        public string ToolTip
        {
            get { return _toolTipText; }
            set
            {
                _toolTipText = value;
                if (_toolTip == null)
                    _toolTip = new ToolTip();
                _toolTip.SetToolTip(this, value);
            }
        }

        /// <summary>
        /// The position of the chosen row in the data source, or -1.
        /// </summary>
        public int ItemIndex
        {
            get { return SelectedIndex; }
            set { SelectedIndex = value; }
        }

        public event EventHandler EditValueChanged;

        /// <summary>
        /// The data-source row whose value is the edit value (a DataRowView for a table), or null.
        /// </summary>
        public object GetSelectedDataRow()
        {
            return SelectedIndex >= 0 ? Items[SelectedIndex] : null;
        }

        protected virtual void OnEditValueChanged()
        {
            if (EditValueChanged != null)
                EditValueChanged(this, EventArgs.Empty);
        }

        protected virtual void OnPropertiesChanged()
        {
            _binding = true;
            try
            {
                RepositoryItemLookUpEdit p = Properties;
                if (!ReferenceEquals(DataSource, p.DataSource) || DisplayMember != (p.DisplayMember ?? string.Empty)
                    || ValueMember != (p.ValueMember ?? string.Empty))
                {
                    DataSource = null;
                    DisplayMember = p.DisplayMember ?? string.Empty;
                    ValueMember = p.ValueMember ?? string.Empty;
                    if (p.DataSource != null)
                        DataSource = p.DataSource;
                }
                if (p.ReadOnly != _readOnly)
                {
                    _readOnly = p.ReadOnly;
                    // ReadOnly disables the whole control in this stub, unlike DevExpress, where a
                    // read-only editor stays enabled and can still take the focus.
                    Enabled = !p.ReadOnly;
                }
                MaxDropDownItems = Math.Max(1, p.DropDownRows);
            }
            finally
            {
                _binding = false;
            }
            ShowEditValue();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (_binding)
                return;
            object value = SelectedIndex < 0 ? null : (string.IsNullOrEmpty(ValueMember) ? SelectedItem : SelectedValue);
            if (!Equals(_editValue, value))
            {
                _editValue = value;
                OnEditValueChanged();
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            Properties.RaiseKeyPress(this, e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (EnterMoveNextControl && e.KeyCode == Keys.Return && !e.Handled && !DroppedDown)
            {
                e.Handled = true;
                if (Parent != null)
                    Parent.SelectNextControl(this, true, true, true, true);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _toolTip != null)
                _toolTip.Dispose();
            base.Dispose(disposing);
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);
            Properties.RaiseClosed(this, new ClosedEventArgs(PopupCloseMode.Normal));
        }

        private void ShowEditValue()
        {
            bool binding = _binding;
            _binding = true;
            try
            {
                int index = -1;
                if (_editValue != null && _editValue != DBNull.Value)
                {
                    for (int i = 0; i < Items.Count && index < 0; i++)
                    {
                        if (Equals(ListHelper.GetValue(Items[i], ValueMember), _editValue))
                            index = i;
                    }
                }
                SelectedIndex = index;
            }
            finally
            {
                _binding = binding;
            }
        }
    }
}
