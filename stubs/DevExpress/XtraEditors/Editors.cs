// Stand-in for the DevExpress.XtraEditors text, button and lookup editors: a TextBox, a TextBox with
// its editor buttons at the right edge, and a ComboBox, each keeping its settings in Properties.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class TextEdit : TextBox
    {
        private readonly RepositoryItem _properties;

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

        protected virtual void OnPropertiesChanged()
        {
            ReadOnly = Properties.ReadOnly;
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

    public class LookUpEdit : ComboBox
    {
        private readonly RepositoryItem _properties;

        public LookUpEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            _properties = EditorRegistrationInfo.Default.CreateRepositoryItem(EditorTypeName);
        }

        public virtual string EditorTypeName
        {
            get { return "LookUpEdit"; }
        }

        public RepositoryItemLookUpEdit Properties
        {
            get { return (RepositoryItemLookUpEdit)_properties; }
        }
    }
}
