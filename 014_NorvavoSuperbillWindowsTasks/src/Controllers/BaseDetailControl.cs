using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// Base of the detail controls: Save and Cancel buttons that raise Save and Cancel, a message
    /// line above the form, questions and notices to the user, and the binding of lookup lists
    /// that a control's enum names with a ComboBoxComplexBinding attribute.
    /// </summary>
    public class BaseDetailControl : TemplateFormControl
    {
        /// <summary>
        /// The kind of notice or question: what buttons and icon it shows.
        /// </summary>
        public enum ConfirmOptions
        {
            Ok,
            Information,
            Warning,
            YesNo
        }

        protected SaveButton _saveButton = new SaveButton();
        protected Button _cancelButton = new Button();
        private readonly Label _message = new Label();

        public event EventHandler Save;
        public event EventHandler Cancel;

        public BaseDetailControl()
        {
            _message.Dock = DockStyle.Top;
            _message.AutoSize = true;
            _message.ForeColor = System.Drawing.Color.Firebrick;
            _message.Visible = false;
            Controls.Add(_message);
            _message.BringToFront();

            _saveButton.Text = "Save";
            _saveButton.Click += new EventHandler(Event_Save);
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += delegate { OnCancel(); };
            InitializeStandardButtons();
        }

        /// <summary>
        /// The message shown above the form; an empty one hides the line.
        /// </summary>
        public string DisplayMessage
        {
            get { return _message.Text; }
            set
            {
                _message.Text = value ?? string.Empty;
                _message.Visible = _message.Text.Length > 0;
            }
        }

        public Padding MessagePadding
        {
            get { return _message.Padding; }
            set { _message.Padding = value; }
        }

        /// <summary>
        /// Tells the user something; only an OK button.
        /// </summary>
        public void Notify(string message, ConfirmOptions options)
        {
            MessageBox.Show(this, message, Caption, MessageBoxButtons.OK, Icon(options));
        }

        /// <summary>
        /// Asks a yes/no question; true for yes.
        /// </summary>
        public bool Confirm(string message)
        {
            return Confirm(message, ConfirmOptions.YesNo);
        }

        public bool Confirm(string message, ConfirmOptions options)
        {
            return MessageBox.Show(this, message, Caption, MessageBoxButtons.YesNo, Icon(options)) == DialogResult.Yes;
        }

        /// <summary>
        /// Fills the list control that the enum member's ComboBoxComplexBinding attribute names
        /// (a path of fields such as "_general.Type") with the data, showing its NameField and
        /// holding its ValueField.
        /// </summary>
        public void PerformComplexBinding(Enum list, object data)
        {
            FieldInfo member = list.GetType().GetField(list.ToString());
            if (member == null) return;
            foreach (object attribute in member.GetCustomAttributes(false))
            {
                Type type = attribute.GetType();
                if (type.Name != "ComboBoxComplexBindingAttribute") continue;

                ListControl target = FindControl(Convert.ToString(type.GetProperty("Control").GetValue(attribute, null))) as ListControl;
                if (target == null)
                {
                    throw new ArgumentException("No list control for " + list);
                }
                target.DisplayMember = Convert.ToString(type.GetProperty("NameField").GetValue(attribute, null));
                target.ValueMember = Convert.ToString(type.GetProperty("ValueField").GetValue(attribute, null));
                target.DataSource = data;
                return;
            }
        }

        /// <summary>
        /// Adds the Save and Cancel buttons; a control without them overrides this.
        /// </summary>
        protected virtual void InitializeStandardButtons()
        {
            AddButton(_saveButton);
            AddButton(_cancelButton);
        }

        protected void Event_Save(object sender, EventArgs e)
        {
            if (Save != null)
            {
                Save(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises Cancel; a control that holds edits cancels them first.
        /// </summary>
        protected virtual void OnCancel()
        {
            if (Cancel != null)
            {
                Cancel(this, EventArgs.Empty);
            }
        }

        private object FindControl(string path)
        {
            object current = this;
            foreach (string name in path.Split('.'))
            {
                if (current == null) return null;
                current = MemberValue(current, name);
            }
            return current;
        }

        private static object MemberValue(object owner, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, flags);
                if (field != null) return field.GetValue(owner);
                PropertyInfo property = type.GetProperty(name, flags);
                if (property != null) return property.GetValue(owner, null);
            }
            return null;
        }

        private string Caption
        {
            get
            {
                Form form = FindForm();
                return form != null ? form.Text : Application.ProductName;
            }
        }

        private static MessageBoxIcon Icon(ConfirmOptions options)
        {
            switch (options)
            {
                case ConfirmOptions.Information:
                    return MessageBoxIcon.Information;
                case ConfirmOptions.Warning:
                    return MessageBoxIcon.Warning;
                case ConfirmOptions.YesNo:
                    return MessageBoxIcon.Question;
                default:
                    return MessageBoxIcon.Exclamation;
            }
        }
    }
}
