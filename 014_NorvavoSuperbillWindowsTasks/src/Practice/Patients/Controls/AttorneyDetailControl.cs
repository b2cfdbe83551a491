using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

using Norvavo.Windows.UI.Controls.Tasks;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    public class AttorneyDetailControl : TemplateFormControl
    {
        /// <summary>
        /// Save button
        /// </summary>
        private SaveButton _save;

        /// <summary>
        /// Cancel button
        /// </summary>
        private Button _cancel;

        /// <summary>
        /// Data to be bound
        /// </summary>
        private DataView _data;

        /// <summary>
        /// Countries
        /// </summary>
        private DataView _countriesData;

        /// <summary>
        /// Handle to a currency manager for binding purposes
        /// </summary>
        private CurrencyManager _bindingManager;

        private MessagePanel _messagePanel;

        /// <summary>
        /// Attorney detail general panel containing names, address, phone, fax etc
        /// </summary>
        private AttorneyDetailGeneral _general;

        /// <summary>
        /// Def a new per-class EventHandler for the save button
        /// </summary>
        public event EventHandler Save;

        /// <summary>
        /// Def a new per-class EventHandler for the cancel button
        /// </summary>
        public event EventHandler Cancel;

        /// <summary>
        /// Def a new per-class EventHandler on changing the selected type
        /// </summary>
        public event EventHandler TypeChanged;

        /// <summary>
        /// Property to set error message.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return _messagePanel.Message;
            }
            set
            {
                _messagePanel.Message = value;
            }
        }

        /// <summary>
        /// Property to check whether to display the error message or not.
        /// </summary>
        public bool DisplayMessage
        {
            get
            {
                return _messagePanel.Visible;
            }
            set
            {
                _messagePanel.Visible = value;
            }
        }

        /// <summary>
        /// Countries written to control are saved and managed by control
        /// </summary>
        public DataView Countries
        {
            // Assign Countries after the detail panel exists; the constructor builds it, so any
            // time after construction works.
            set
            {
                _countriesData = value;
                BindCountries();
            }
        }

        /// <summary>
        /// Data written to control are saved and managed by control
        /// </summary>
        public DataView Data
        {
            set
            {
                _data = value;
                // A null view is stored but never bound, so the fields keep any earlier bindings.
                if (_data != null)
                {
                    BindData(_data);
                }
            }
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public AttorneyDetailControl()
        {
            _save = new SaveButton();
            _save.Text = "Save";
            _save.Click += new EventHandler(Save_Click);

            _cancel = new Button();
            _cancel.Text = "Cancel";
            _cancel.Click += new EventHandler(Cancel_Click);

            AddButton(_save);
            AddButton(_cancel);

            _general = new AttorneyDetailGeneral();
            _general.Location = new Point(100, 100);
            _general.Dock = DockStyle.Fill;
            AddControl(_general);

            _messagePanel = new MessagePanel();
            _messagePanel.Visible = false;
            _messagePanel.Dock = DockStyle.Top;
            // Added after the general panel so the top-docked message sits above the fill-docked
            // panel.
            AddControl(_messagePanel);
        }

        protected override void EnforceSecurity()
        {
            // Privilege Support -- If Editing use write perms, else use add perms.
            if (Editing == true)
                ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.AttorneyWrite);
            else
                ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.AttorneyAdd);

            // Save follows the computed ReadOnly, so it has to be set before the base class
            // applies the rest of the rules.
            _save.Enabled = !ReadOnly;

            base.EnforceSecurity();
        }

        /// <summary>
        /// Bind Countries to Controls
        /// </summary>
        private void BindCountries()
        {
            if (_countriesData != null)
            {
                _general.Address.CountryDataSource = this._countriesData;
                _general.Address.CountryDisplayMember = "LongName";
                // Country is stored as the long name itself, not as a code.
                _general.Address.CountryValueMember = "LongName";
            }
        }

        /// <summary>
        /// Bind Data to Controls
        /// </summary>
        /// <param name="data">Data</param>
        private void BindData(DataView data)
        {
            DataTable table = data.Table;
            // The currency manager comes from this control's BindingContext, which must be the
            // caller's context, or the current row will not match.
            _bindingManager = (CurrencyManager)BindingContext[data];

            AddBinding(_general.FullName, "Prefix", data, "Prefix");
            AddBinding(_general.FullName, "FirstName", data, "FirstName");
            AddBinding(_general.FullName, "MiddleName", data, "MiddleName");
            AddBinding(_general.FullName, "LastName", data, "LastName");
            AddBinding(_general.FullName, "Suffix", data, "Suffix");

            AddBinding(_general.Company, "Text", data, "CompanyName");
            
            AddBinding(_general.Address, "AddressStreetLine1", data, "AddressLine1");
            AddBinding(_general.Address, "AddressStreetLine2", data, "AddressLine2");
            AddBinding(_general.Address, "AddressCity", data, "City");
            AddBinding(_general.Address, "AddressState", data, "State");
            Binding zipCodeBinding = AddBinding(_general.Address, "AddressZipCode", data, "ZipCode");
            // Format and Parse change the zip code between its stored and shown form in both
            // directions.
            zipCodeBinding.Format += new ConvertEventHandler(ConversionUtil.FormatZipCode);
            zipCodeBinding.Parse += new ConvertEventHandler(ConversionUtil.ParseZipCode);

            AddBinding(_general.Address, "AddressCountry", data, "Country");
            // Phone and fax share the same phone-number conversions; the extensions are bound as
            // plain text.
            Binding phoneBinding = AddBinding(_general.Phone, "Text", data, "WorkPhone");
            phoneBinding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            phoneBinding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
            AddBinding(_general.PhoneExt, "Text", data, "WorkPhoneExt");

            Binding faxBinding = AddBinding(_general.Fax, "Text", data, "FaxPhone");
            faxBinding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            faxBinding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
            AddBinding(_general.FaxExt, "Text", data, "FaxPhoneExt");

            AddBinding(_general.Notes, "Text", data, "Notes");

            // Apply security 
            EnforceSecurity();
        }

        public void ClearBindings()
        {
            // Only the name bindings are removed; address, phone, fax and notes stay bound to the
            // view.
            _general.FullName.DataBindings.Clear();
        }

        private void Save_Click(object sender, EventArgs e)
        {
            if (Save != null)
            {
                // Handlers receive null as their EventArgs.
                Save(this, null);
            }
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            if (Cancel != null)
            {
                Cancel(this, null);
            }
        }

        private void TypeCombobox_SelectedValueChanged(object sender, EventArgs e)
        {
            if (TypeChanged != null)
            {
                TypeChanged(this, null);
            }
        }
    }
}
