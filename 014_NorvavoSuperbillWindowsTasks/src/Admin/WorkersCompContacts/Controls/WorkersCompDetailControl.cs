/*
 * Shows the editing form for one workers' compensation office and binds its fields to a DataView
 * row. Setting WorkersCompDataSource wires each field of the embedded WorkersCompDetailGeneral
 * view to a column of that view. The Save and Cancel buttons only raise this control's Save and
 * Cancel events. The host then calls SaveWorkersCompDetail to commit the pending edit. That call
 * needs the data source to have been set first, because only binding creates the CurrencyManager
 * it uses.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Admin.WorkersCompContacts.Controls
{
    public class WorkersCompDetailControl : TemplateFormControl
    {
        private const string TASK_NAME = "WorkersComp Detail";

        private System.Windows.Forms.Panel _workersCompPanel = new Panel();
        private DataView _workersCompDV;
        private DataView _countriesData;
        /// <summary>
        /// Position manager for _workersCompDV, taken from this control's BindingContext during
        /// binding; EndCurrentEdit on it pushes typed values into the row.
        /// </summary>
        private System.Windows.Forms.CurrencyManager _workersCompBM;
        private WorkersCompDetailGeneral _workersCompView;
        private SaveButton _save;
        private Button _cancel;
        private MessagePanel _messagePanel;

        public event EventHandler Save;
        public event EventHandler Cancel;

        /// <summary>
        /// Assigning a view rebinds every field at once, so set it after the control is
        /// constructed.
        /// </summary>
        public DataView WorkersCompDataSource
        {
            get { return this._workersCompDV; }
            set 
            { 
                _workersCompDV = value;
                BindWorkersComp();
            }
        }

        public DataView Countries
        {
            set
            {
                _countriesData = value;
                BindCountries();
            }
        }

        /// <summary>
        /// Buttons are added before the view is built, and the view is created here rather than in
        /// the designer method.
        /// </summary>
        public WorkersCompDetailControl()
        {
            this._save = new SaveButton();
            this._save.Text = "Save";
            this._save.Click += new System.EventHandler(this.WorkersCompDetailControl_Save);

            this._cancel = new Button();
            this._cancel.Text = "Cancel";
            this._cancel.Click += new System.EventHandler(this.WorkersCompDetailControl_Cancel);

            this.AddButton(_save);
            this.AddButton(_cancel);

            this.InitWorkersComp();
        }

        /// <summary>
        /// The Fill view is added before the Top message panel. WinForms lays out the later-added
        /// Top panel first, so the view only takes the space below it.
        /// </summary>
        private void InitWorkersComp()
        {
            this._workersCompView = new WorkersCompDetailGeneral();
            _workersCompView.Dock = DockStyle.Fill;
            _mainPanel.Controls.Add(_workersCompView);

            _messagePanel = new MessagePanel();
            _messagePanel.Dock = DockStyle.Top;
            _messagePanel.DockPadding.Left = 5;
            _messagePanel.DockPadding.Right = 5;
            _messagePanel.Visible = false;
            _mainPanel.Controls.Add(_messagePanel);
        }

        /// <summary>
        /// Whitespace-only or empty text hides the panel instead of showing a blank message. The
        /// text must not be null, since Trim is called on it.
        /// </summary>
        public void DisplayMessage(string text)
        {
            if (text.Trim().Length > 0)
            {
                _messagePanel.Visible = true;
                _messagePanel.Message = text.Trim();
            }
            else
            {
                _messagePanel.Visible = false;
            }
        }

        /// <summary>
        /// Editing an existing office checks the edit permission, and creating a new one checks the
        /// new permission; either way, lacking it makes the form read-only.
        /// </summary>
        protected override void EnforceSecurity()
        {
            if (Editing)
            {
                ReadOnly = !Superbill.Windows.Tasks.Controllers.SystemSettingsController.HasPermission(SecurityPermission.OfficeEditEdit);
            }
            else
            {
                ReadOnly = !Superbill.Windows.Tasks.Controllers.SystemSettingsController.HasPermission(SecurityPermission.OfficeEditNew);
            }

            // Save stays clickable only when the form can be written to.
            _save.Enabled = !ReadOnly;

            base.EnforceSecurity();
        }

        private void BindWorkersComp()
        {
            try
            {
                // Must run before the bindings so SaveWorkersCompDetail has a manager to commit
                // through.
                this._workersCompBM = (CurrencyManager)BindingContext[_workersCompDV];

                // The office name is bound only when the underlying table has at least one row.
                if (_workersCompDV.Table.Rows.Count > 0)
                {
                    AddBinding(_workersCompView.OfficeName, "Text", _workersCompDV, "OfficeName");
                }

                AddBinding(_workersCompView.Address, "AddressStreetLine1", _workersCompDV, "AddressLine1");
                AddBinding(_workersCompView.Address, "AddressStreetLine2", _workersCompDV, "AddressLine2");
                AddBinding(_workersCompView.Address, "AddressCity", _workersCompDV, "City");
                AddBinding(_workersCompView.Address, "AddressState", _workersCompDV, "State");

                // Format converts the stored zip code for display when the row is pushed to the
                // control, and Parse converts the typed text back before it is written to the
                // column.
                Binding zipBind = AddBinding(_workersCompView.Address, "AddressZipCode", _workersCompDV, "ZipCode");
                zipBind.Format += new ConvertEventHandler(Norvavo.Superbill.Windows.Tasks.Controllers.ConversionUtil.FormatZipCode);
                zipBind.Parse += new ConvertEventHandler(Norvavo.Superbill.Windows.Tasks.Controllers.ConversionUtil.ParseZipCode);

                AddBinding(_workersCompView.Address, "AddressCountry", _workersCompDV, "Country");

                // Phone and fax share the same phone-number format/parse pair; their extensions
                // are bound as plain text.
                Binding bindWorkPhone = AddBinding(_workersCompView.Phone, "Text", _workersCompDV, "WorkPhone");
                bindWorkPhone.Format += new ConvertEventHandler(Norvavo.Superbill.Windows.Tasks.Controllers.ConversionUtil.FormatPhoneNumber);
                bindWorkPhone.Parse += new ConvertEventHandler(Norvavo.Superbill.Windows.Tasks.Controllers.ConversionUtil.ParsePhoneNumber);
                AddBinding(_workersCompView.PhoneExt, "Text", _workersCompDV, "WorkPhoneExt");

                Binding bindFax = AddBinding(_workersCompView.Fax, "Text", _workersCompDV, "FaxPhone");
                bindFax.Format += new ConvertEventHandler(Norvavo.Superbill.Windows.Tasks.Controllers.ConversionUtil.FormatPhoneNumber);
                bindFax.Parse += new ConvertEventHandler(Norvavo.Superbill.Windows.Tasks.Controllers.ConversionUtil.ParsePhoneNumber);
                AddBinding(_workersCompView.FaxExt, "Text", _workersCompDV, "FaxPhoneExt");
            }
            catch
            {
                //this error will occur upon initialization with no datasource, ignore it
            }
        }

        private void BindCountries()
        {
        }

        /// <summary>
        /// Commits what the user typed into the current row; it throws if no data source has been
        /// bound yet.
        /// </summary>
        public void SaveWorkersCompDetail()
        {
            _workersCompBM.EndCurrentEdit();
        }

        /// <summary>
        /// Sender is this control and the event args are null, so handlers must not rely on them.
        /// </summary>
        private void WorkersCompDetailControl_Save(object sender, EventArgs e)
        {
            if (Save != null)
            {
                Save(this, null);
            }
        }

        private void WorkersCompDetailControl_Cancel(object sender, EventArgs e)
        {
            if (Cancel != null)
            {
                Cancel(this, null);
            }
        }

        private ArrayList ValidateDateEntry()
        {
            return new ArrayList();
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // _buttonPanel
            // 
            this._buttonPanel.Location = new System.Drawing.Point(0, 624);
            this._buttonPanel.Name = "_buttonPanel";
            this._buttonPanel.Size = new System.Drawing.Size(752, 16);
            // 
            // _mainPanel
            // 
            this._mainPanel.Name = "_mainPanel";
            this._mainPanel.Size = new System.Drawing.Size(752, 624);
            this._mainPanel.Paint += new System.Windows.Forms.PaintEventHandler(this._mainPanel_Paint);
            // 
            // WorkersCompDetailControl
            // 
            this.Name = "WorkersCompDetailControl";
            this.ResumeLayout(false);
        }
        #endregion

        private void _mainPanel_Paint(object sender, PaintEventArgs e)
        {

        }
    }
}
