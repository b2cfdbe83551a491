using System;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls
{
    /// <summary>
    /// Report parameter chosen from a fixed list: a label and a drop-down of items, each a value
    /// sent to the report and the text shown for it.
    /// </summary>
    public class ReportComboBoxSetting : BaseReportSettingsParameterCtrl
    {
        private readonly Label _label;
        private readonly ComboBox _comboBox;

        public ReportComboBoxSetting()
        {
            _label = new Label { AutoSize = true, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
            _comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150, DisplayMember = "Text", ValueMember = "Value" };
            _comboBox.SelectedIndexChanged += (sender, e) => OnSettingsChanged(GetValue(), GetSelectedFriendlyValue());
            Controls.Add(_label);
            Controls.Add(_comboBox);
            Controls.Add(_description);
        }

        /// <summary>
        /// Adds a choice; the first one added is selected until the default names another.
        /// </summary>
        internal void AddItem(string value, string text)
        {
            _comboBox.Items.Add(new Item(value, text));
            if (_comboBox.SelectedIndex < 0)
                _comboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// The text shown for the chosen value.
        /// </summary>
        public string GetSelectedFriendlyValue()
        {
            Item item = _comboBox.SelectedItem as Item;
            return item == null ? string.Empty : item.Text;
        }

        protected override object GetValue()
        {
            Item item = _comboBox.SelectedItem as Item;
            return item == null ? IgnoreValue : item.Value;
        }

        protected override void UpdateControlText()
        {
            _label.Text = ControlText;
        }

        protected override void UpdateDefaultValue()
        {
            for (int i = 0; i < _comboBox.Items.Count; i++)
            {
                if (((Item)_comboBox.Items[i]).Value == DefaultValue)
                    _comboBox.SelectedIndex = i;
            }
        }

        private class Item
        {
            public Item(string value, string text)
            {
                Value = value;
                Text = string.IsNullOrEmpty(text) ? value : text;
            }

            public string Value { get; private set; }
            public string Text { get; private set; }

            public override string ToString()
            {
                return Text;
            }
        }
    }
}
