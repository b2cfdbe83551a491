/*
 * Edits one service location row. It hosts a ServiceLocationDetailGeneral panel, binds that
 * panel's fields to columns of a location DataView, and fills its lookup combo boxes from separate
 * views for place of service, facility ID type, time zone and bill type. Each data source property
 * binds as soon as it is set. The Save and Cancel buttons raise matching events; committing or
 * rolling back the pending edit goes through the CurrencyManager taken from the location view.
 * ValidateZip4 can write a validated zip code back into the table.
 */
using System.Windows.Forms;
namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    using System;
    using Norvavo.Superbill.BrokerServer.Definition;
    using Norvavo.Superbill.BrokerServer.Facade;
    using Norvavo.Superbill.Windows.UI.Controls;
    using Norvavo.Superbill.Windows.Tasks.Controllers;
    using Norvavo.Windows.UI.Controls.Tasks;
    using System.Data;
    using System.Windows.Forms;

    public class ServiceLocationDetailControl : TemplateFormControl
    {
        private ServiceLocationDetailGeneral _general;
        private SaveButton _saveButton;
        private Button _cancelButton;
        private DataView _locationDV;
        /// <summary>
        /// Obtained from BindingContext when a non-null location view is set;
        /// SaveServiceLocationDetail and Event_Cancel use it, so a location view must be supplied
        /// before either of them runs.
        /// </summary>
        private CurrencyManager _locationCM;
        private DataView _posDV;
        private DataView _FacilityIDTypeDV;
        private DataView _timezoneDV;
        private DataView _billTypeDV;

        public event EventHandler Save;
        public event EventHandler Cancel;

        /// <summary>
        /// Setting null stores the null but keeps the earlier CurrencyManager and adds no bindings;
        /// a non-null view is bound immediately through BindLocationData.
        /// </summary>
        public DataView LocationDataSource
        {
            set
            {
                _locationDV = value;
                if (_locationDV != null)
                {
                    _locationCM = (CurrencyManager)BindingContext[_locationDV];
                    BindLocationData();
                }
            }
        }
        /// <summary>
        /// Each lookup setter stores the view and rebinds its combo box at once, even when the
        /// value is null.
        /// </summary>
        public DataView PlaceOfServiceDataSource
        {
            set
            {
                _posDV = value;
                BindPOSData();
            }
        }
        public DataView FacilityIDTypeDataSource
        {
            set
            {
                _FacilityIDTypeDV = value;
                BindFacilityIDTypeData();
            }
        }
        public DataView TimeZonesDataSource
        {
            set
            {
                _timezoneDV = value;
                BindTimeZoneData();
            }
        }
        public DataView BillTypeDataSource
        {
            set
            {
                _billTypeDV = value;
                BindBillType();
            }
        }

        /// <summary>
        /// Shows or hides all 13 institutional and pay-to controls together. The getter reads only
        /// the separator description, so it reports the last value set unless something else
        /// changes those controls one by one.
        /// </summary>
        public bool InstitutionalSettingsVisible
        {
            get { return _general.InstitutionalSeparatorDescription.Visible; }
            set
            {
                _general.InstitutionalSeparatorDescription.Visible = _general.InstitutionalDescriptionLabel.Visible = _general.BillTypeLabel.Visible =
                _general.BillTypeEdit.Visible = _general.PayToNameLabel.Visible = _general.PayToNameEdit.Visible = _general.PayToPhoneLabel.Visible =
                _general.PayToPhone.Visible = _general.PayToPhoneExt.Visible = _general.PayToFaxLabel.Visible = _general.PayToFax.Visible =
                _general.PayToFaxExt.Visible = _general.PayTo.Visible = value;
            }
        }

        public ServiceLocationDetailControl()
        {
            MainDockPadding.Top = 5;
            MainDockPadding.Left = -3;

            _general = new ServiceLocationDetailGeneral();
            _general.Dock = DockStyle.Fill;
            AddControl(_general);
            
            _saveButton = new SaveButton();
            _saveButton.Text = "Save";
            _saveButton.Click += new EventHandler(Event_Save);
            AddButton(_saveButton);
            
            _cancelButton = new Button();
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += new EventHandler(Event_Cancel);
            AddButton(_cancelButton);
        }

        /// <summary>
        /// Editing selects the admin permission, otherwise the list permission; lacking that
        /// permission makes the form read-only and disables Save, and both are set before the base
        /// class applies its own enforcement.
        /// </summary>
        protected override void EnforceSecurity()
        {
            if (Editing)
                ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.PracticeLocationAdmin);
            else
                ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.PracticeLocationList);

            _saveButton.Enabled = !ReadOnly;
            base.EnforceSecurity();
        }

        private void BindData()
        {
            if (_locationDV != null && _posDV != null && _FacilityIDTypeDV != null)
            {
                BindPOSData();
                BindFacilityIDTypeData();
                BindLocationData();
            }
        }

        private void BindLocationData()
        {
            AddBinding(_general.NameEdit, "Text", _locationDV, "Name");
            AddBinding(_general.BilNameBox, "Text", _locationDV, "BillingName");
            AddBinding(_general.FacilityIdEdit, "Text", _locationDV, "HCFABox32FacilityID");
            AddBinding(_general.CLIANumber, "Text", _locationDV, "CLIANumber");

            // Format converts the stored column value for display, and Parse converts typed text
            // back before it is stored; the same pair is used on every phone and fax field below.
            Binding phoneBinding = AddBinding(_general.Phone, "Text", _locationDV, "Phone");
            phoneBinding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            phoneBinding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);

            AddBinding(_general.PhoneExt, "Text", _locationDV, "PhoneExt");

            Binding faxPhoneBinding = AddBinding(_general.FaxPhone, "Text", _locationDV, "FaxPhone");
            faxPhoneBinding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            faxPhoneBinding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);

            AddBinding(_general.FaxPhoneExt, "Text", _locationDV, "FaxPhoneExt");
                        
            // The address control exposes one property per address part, so each part is bound to
            // its own column; only the zip code gets format and parse handlers.
            AddBinding(_general.AddressControl, "AddressStreetLine1", _locationDV, "AddressLine1");
            AddBinding(_general.AddressControl, "AddressStreetLine2", _locationDV, "AddressLine2");
            AddBinding(_general.AddressControl, "AddressCity", _locationDV, "City");
            AddBinding(_general.AddressControl, "AddressState", _locationDV, "State");
            AddBinding(_general.AddressControl, "AddressCountry", _locationDV, "Country");
            Binding zipBinding = AddBinding(_general.AddressControl, "AddressZipCode", _locationDV, "ZipCode");
            zipBinding.Format += new ConvertEventHandler(ConversionUtil.FormatZipCode);
            zipBinding.Parse += new ConvertEventHandler(ConversionUtil.ParseZipCode);

            AddBinding(_general.PayTo, "AddressStreetLine1", _locationDV, "PayToAddressLine1");
            AddBinding(_general.PayTo, "AddressStreetLine2", _locationDV, "PayToAddressLine2");
            AddBinding(_general.PayTo, "AddressCity", _locationDV, "PayToCity");
            AddBinding(_general.PayTo, "AddressState", _locationDV, "PayToState");
            AddBinding(_general.PayTo, "AddressCountry", _locationDV, "PayToCountry");
            Binding payToZipBinding = AddBinding(_general.PayTo, "AddressZipCode", _locationDV, "PayToZipCode");
            payToZipBinding.Format += new ConvertEventHandler(ConversionUtil.FormatZipCode);
            payToZipBinding.Parse +=new ConvertEventHandler(ConversionUtil.ParseZipCode);

            // SelectedValue bindings match the column against the combo box's ValueMember, so
            // PlaceOfServiceCode must hold values from the place-of-service view's Code column.
            // Likewise, FacilityIDType is matched against TypeID and TimeZoneID against
            // TimeZoneID.
            AddBinding(_general.PlaceOfServiceEdit, "SelectedValue", _locationDV, "PlaceOfServiceCode");

            AddBinding(_general.NPItxtBox, "Text", _locationDV, "NPI");
            AddBinding(_general.FacilityIDTypeCombo, "SelectedValue", _locationDV, "FacilityIDType");
            AddBinding(_general.timeZoneEdit, "SelectedValue", _locationDV, "TimeZoneID");
            // EIN has a Parse handler but no Format handler, so the stored value is shown as it is
            // and only typed input is converted.
            Binding einBinding = AddBinding(_general.einEdit, "Text", _locationDV, "EIN");
            einBinding.Parse += new ConvertEventHandler(ConversionUtil.ParseEmployeeID);

            AddBinding(_general.PayToNameEdit, "Text", _locationDV, "PayToName");

            Binding payToPhoneBinding = AddBinding(_general.PayToPhone, "Text", _locationDV, "PayToPhone");
            payToPhoneBinding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            payToPhoneBinding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);

            AddBinding(_general.PayToPhoneExt, "Text", _locationDV, "PayToPhoneExt");

            Binding payToFaxBinding = AddBinding(_general.PayToFax, "Text", _locationDV, "PayToFax");
            payToFaxBinding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            payToFaxBinding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);

            AddBinding(_general.PayToFaxExt, "Text", _locationDV, "PayToFaxExt");

            // These two bindings are added straight to the controls' DataBindings rather than
            // through AddBinding; BillTypeEdit's SelectedValue is matched against BillTypeID from
            // the bill type view.
            _general.OverrideEINEdit.DataBindings.Add("Checked", _locationDV, "EinOverride");

            _general.BillTypeEdit.DataBindings.Add("SelectedValue", _locationDV, "BillTypeID");
        }

        private void BindPOSData()
        {
            _general.PlaceOfServiceEdit.DataSource = _posDV;
            _general.PlaceOfServiceEdit.DisplayMember = "FullName";
            _general.PlaceOfServiceEdit.ValueMember = "Code";
        }

        private void BindFacilityIDTypeData()
        {
            _general.FacilityIDTypeCombo.DataSource = _FacilityIDTypeDV;
            _general.FacilityIDTypeCombo.DisplayMember = "TypeName";
            _general.FacilityIDTypeCombo.ValueMember = "TypeID";
        }

        private void BindTimeZoneData()
        {
            _general.timeZoneEdit.DataSource = _timezoneDV;
            _general.timeZoneEdit.DisplayMember = "Description";
            _general.timeZoneEdit.ValueMember = "TimeZoneID";
        }

        private void BindBillType()
        {
            _general.BillTypeEdit.DataSource = _billTypeDV;
            _general.BillTypeEdit.DisplayMember = "FullName";
            _general.BillTypeEdit.ValueMember = "BillTypeID";
        }
        
        /// <summary>
        /// EndCurrentEdit pushes pending values from the bound controls into the current row;
        /// Event_Save only raises Save and does not do this itself.
        /// </summary>
        public void SaveServiceLocationDetail()
        {
            _locationCM.EndCurrentEdit();
        }

        /// <summary>
        /// address must not be null, because Equals is called on it. The exact, case-sensitive
        /// value PROFESSIONAL validates the main address into the ZipCode column; any other value
        /// validates the pay-to address into PayToZipCode.
        /// </summary>
        public bool ValidateZip4(string address)
        {
            GenericResponse<string> resp = null;
            string zipCode = String.Empty;

            if (address.Equals("PROFESSIONAL"))
            {
                resp = _general.AddressControl.ValidateZip4();
                zipCode = "ZipCode";
            }
            else
            {
                resp = _general.PayTo.ValidateZip4();
                zipCode = "PayToZipCode";
            }

            // The response goes to row 0 of the underlying table, not the view's current row. It
            // is written only when the table has rows, validation succeeded, and the response is
            // non-empty and differs from the stored text. For example, a stored 12345 with a
            // response of 123456789 overwrites the cell, while an equal or empty response leaves
            // it alone.
            if (_locationDV.Table.Rows.Count > 0 && resp.Success && !_locationDV.Table.Rows[0][zipCode].ToString().Equals(resp.Response) && !string.IsNullOrEmpty(resp.Response))
            {
                _locationDV.Table.Rows[0][zipCode] = resp.Response;
            }

            // Only the validation result is returned, whether or not the cell was changed.
            return resp.Success;
        }
        private void Event_Save(object sender, EventArgs args)
        {
            if (Save != null)
            {
                Save(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// CancelCurrentEdit discards pending control edits on the current row before subscribers
        /// hear of the cancel.
        /// </summary>
        private void Event_Cancel(object sender, EventArgs args)
        {
            _locationCM.CancelCurrentEdit();
            if (Cancel != null)
            {
                Cancel(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// ErrorMessage and DisplayMessage pass straight through to the message panel's text and
        /// visibility.
        /// </summary>
        public string ErrorMessage
        {
            get { return _general.MessagePanel.Message; }
            set { _general.MessagePanel.Message = value; }
        }
        public bool DisplayMessage
        {
            get { return _general.MessagePanel.Visible; }
            set { _general.MessagePanel.Visible = value; }
        }
    }
}
