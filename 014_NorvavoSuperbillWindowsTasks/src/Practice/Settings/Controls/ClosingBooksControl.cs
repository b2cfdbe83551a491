/*
 * Hosts the closing-books settings panel in a template form with Save and Cancel buttons, and
 * raises Save and Cancel events so the caller decides what to persist. Permission checks decide
 * which inputs are editable and whether Save is enabled. Callers should set ClosingDateEnabled
 * before LastClosingDate, because the LastClosingDate setter reads the cached flag to choose what
 * to show and which new date to suggest.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    using Norvavo.Superbill.BrokerServer.Definition;
    using Norvavo.Superbill.Windows.Tasks.Controllers;
    using Norvavo.Superbill.Windows.UI.Controls;
    using Norvavo.Windows.UI.Controls.Tasks;
    using System;
    using System.Windows.Forms;

    public class ClosingBooksControl : TemplateFormControl
    {
        private DateTime _lastClosingDate = DateTime.MinValue;
        private ClosingBooksGeneral _control;
        private SaveButton _saveButton;
        private Button _cancelButton;
        private bool _enableClosingDate;

        public event EventHandler Cancel;
        public event EventHandler Save;

        public ClosingBooksControl()
        {
            this._control = new ClosingBooksGeneral();
            this._control.Dock = DockStyle.Fill;
            // Disallows an empty value on the new-date picker, so the cast in NewClosingDate
            // expects a DateTime to be there.
            this._control.NewClosingDate.NoneAllowed = false;
            base.AddControl(this._control);
            this._saveButton = new SaveButton();
            this._saveButton.Text = "Save";
            this._saveButton.Click += new EventHandler(this.Event_Save_Click);
            base.AddButton(this._saveButton);
            this._cancelButton = new Button();
            this._cancelButton.Text = "Cancel";
            this._cancelButton.Click += new EventHandler(this.Event_Cancel_Click);
            base.AddButton(this._cancelButton);
            // Runs after every button and child control exists, because EnforceSecurity touches
            // all of them.
            this.EnforceSecurity();
        }

        protected override void EnforceSecurity()
        {
            bool canCloseTheBooks = SystemSettingsController.HasPermission(SecurityPermission.EnableClosingTheBooks);
            bool canEditClosingDate = SystemSettingsController.HasPermission(SecurityPermission.EditClosingDate);
            this._control.CloseTheBook.Enabled = canCloseTheBooks;
            this._control.NewClosingDate.Enabled = canEditClosingDate;
            // ReadOnly follows only the edit-date permission, so a user who may toggle closing but
            // not edit the date still gets a read-only form.
            base.ReadOnly = !canEditClosingDate;
            this._saveButton.Enabled = !base.ReadOnly;
            // The base call runs last, after ReadOnly has been set.
            base.EnforceSecurity();
        }

        private void Event_Save_Click(object sender, EventArgs e)
        {
            // With no subscriber, clicking Save does nothing.
            if (this.Save != null)
            {
                this.Save(this, e);
            }
        }

        private void Event_Cancel_Click(object sender, EventArgs e)
        {
            if (this.Cancel != null)
            {
                this.Cancel(this, e);
            }
        }

        public bool ClosingDateEnabled
        {
            get
            {
                // Refreshes the cached flag from the checkbox, so a later LastClosingDate set uses
                // what the user currently sees.
                this._enableClosingDate = this._control.CloseTheBook.Checked;
                return this._enableClosingDate;
            }
            set
            {
                this._enableClosingDate = value;
                this._control.CloseTheBook.Checked = this._enableClosingDate;
                this._control.pnlCloseDates.Visible = value;
            }
        }

        public DateTime LastClosingDate
        {
            set
            {
                this._lastClosingDate = value;
                DateTime time;
                if (this._enableClosingDate)
                {
                    this._control.LastClosingDate.ObjectValue = this._lastClosingDate;
                    // Suggests the day after the last closing date as the new closing date.
                    time = this._lastClosingDate.AddDays(1.0);
                }
                else
                {
                    this._control.LastClosingDate.ObjectValue = null;
                    // Subtracting today's day-of-month lands on the last day of the previous
                    // month; for example, day 15 minus 15 days gives that month's final day. Date
                    // then drops the time, and the hour offset sets it to noon.
                    time = DateTime.Now.AddDays(-DateTime.Now.Day).Date.AddHours(12.0);
                }
                this._control.NewClosingDate.ObjectValue = time;
            }
        }

        public DateTime NewClosingDate
        {
            get
            {
                return (DateTime) this._control.NewClosingDate.ObjectValue;
            }
        }
    }
}
