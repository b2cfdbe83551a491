/*
 * Shows and edits a practice's general, billing-contact and administrative-contact details by
 * binding a PracticeDetailGeneral control to columns of a DataView. Assigning GeneralDataView
 * fetches the view's CurrencyManager and creates every binding, so AllowFaxing must already hold
 * its final value then, because it decides whether the DNIS field is bound. Edits reach the view
 * when SavePracticeDetail ends the current edit, and ValidateZip4 can overwrite the first row's
 * ZIP code with the validated value. Permissions decide read-only mode and the save button, and a
 * billing-contact behavior flag is read from the task configuration on the first task load.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    public class PracticeDetailControl : BaseDetailControl
    {
        /// <summary>
        /// Built once in the constructor; every binding in BindGeneral targets one of its child
        /// controls.
        /// </summary>
        private Norvavo.Superbill.Windows.Tasks.Admin.Practices.Controls.PracticeDetailGeneral _generalControl;
        private System.Data.DataView _generalDV;
        /// <summary>
        /// Assigned only by the GeneralDataView setter with a non-null view, and used by
        /// SavePracticeDetail.
        /// </summary>
        private CurrencyManager _generalCM;
        private bool _allowFaxing = false;
        /// <summary>
        /// Guards OnLoadTask so the configuration is read only on the first load.
        /// </summary>
        private bool _loadedBehavior = false;
        private bool _behaviorBillingContactReadOnly = false;
        /// <summary>
        /// Read only on the first OnLoadTask call, for the billingContactReadOnly behavior.
        /// </summary>
        internal System.Xml.XmlElement _configuration;

        public System.Data.DataView GeneralDataView
        {
            // A null value is stored but skips binding, leaving any earlier CurrencyManager in
            // place. Each non-null assignment runs BindGeneral against the new view.
            set
            {
                _generalDV = value;

                if (_generalDV != null)
                {
                    _generalCM = (CurrencyManager) this.BindingContext[_generalDV];
                    BindGeneral();
                }
            }
        }

        /// <summary>
        /// Read only inside BindGeneral, so changing it after GeneralDataView is assigned neither
        /// adds nor removes the DNIS binding.
        /// </summary>
        public bool AllowFaxing
        {
            get
            {
                return _allowFaxing;
            }
            set
            {
                _allowFaxing = value;
            }
        }

        #region Construction
        public PracticeDetailControl()
            : base()
        {
            // Sets a 10-pixel top padding and a negative right padding on the base control's main
            // area before the general control is docked into it.
            MainDockPadding.Top = 10;
            MainDockPadding.Right = -5;

            _generalControl = new Norvavo.Superbill.Windows.Tasks.Admin.Practices.Controls.PracticeDetailGeneral();
            _generalControl.Dock = DockStyle.Fill;
            // Keeps the shared practice control's administrator controls hidden in this view.
            _generalControl.ShowAdministratorControls = false;
            AddControl(_generalControl);
        }
        #endregion

        protected override void EnforceSecurity()
        {
            // Editing needs the edit permission and viewing needs the view permission; lacking the
            // matching one makes the control read-only. A user with view but not edit permission
            // sees the data while browsing but stays read-only after starting an edit.
            ReadOnly = Editing ? !SystemSettingsController.HasPermission(SecurityPermission.PracticeConfigurationEdit)
                : !SystemSettingsController.HasPermission(SecurityPermission.PracticeConfigurationView);
            
            // The save button follows ReadOnly, so it is disabled whenever the matching permission
            // is missing; this is set before base.EnforceSecurity runs.
            _saveButton.Enabled = !ReadOnly;

            base.EnforceSecurity();
        }

        public override void OnLoadTask()
        {
            if (!_loadedBehavior)
            {
                String strOption;

                strOption = Norvavo.Windows.UI.Controls.Tasks.ConfigurationHelper.getBehaviorText(_configuration, "billingContactReadOnly");
                // Only the exact lowercase string "true" enables the flag; "True", any other text
                // or a null result leaves it false.
                _behaviorBillingContactReadOnly = "true".Equals(strOption);

                // The flag is only ever pushed as true; a false setting leaves the general
                // control's own value unchanged.
                if (_behaviorBillingContactReadOnly)
                {
                    _generalControl.behaviorBillingContactReadOnly = true;
                }
                // Set even when the option is absent, so later loads skip the configuration
                // entirely.
                _loadedBehavior = true;
            }

            base.OnLoadTask();
        }

        /// <summary>
        /// Each AddBinding ties one control property to one view column. Format converts the stored
        /// value for display, and Parse converts typed text back before it is written to the
        /// column. Phone, fax and ZIP fields get both handlers, while EIN only gets Parse, so it is
        /// shown as stored but converted on entry.
        /// </summary>
        private void BindGeneral()
        {
            // General
            AddBinding(_generalControl.PracticeName, "Text", _generalDV, "Name");
            Binding bindEIN = AddBinding(_generalControl.PracticeEIN, "Text", _generalDV, "EIN");
            bindEIN.Parse += new ConvertEventHandler(ConversionUtil.ParseEmployeeID);
            Binding bindPhone = AddBinding(_generalControl.PracticePhone, "Text", _generalDV, "Phone");
            bindPhone.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            bindPhone.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
            AddBinding(_generalControl.PracticePhoneExt, "Text", _generalDV, "PhoneExt");
            Binding bindFax = AddBinding(_generalControl.PracticeFax, "Text", _generalDV, "Fax");
            bindFax.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            bindFax.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
            AddBinding(_generalControl.PracticeFaxExt, "Text", _generalDV, "FaxExt");
            AddBinding(_generalControl.Email, "Text", _generalDV, "EmailAddress");

            // The address control exposes each part as its own bindable property, so six bindings
            // cover one address; the name controls work the same way with five.
            AddBinding(_generalControl.PracticeAddress, "AddressStreetLine1", _generalDV, "AddressLine1");
            AddBinding(_generalControl.PracticeAddress, "AddressStreetLine2", _generalDV, "AddressLine2");
            AddBinding(_generalControl.PracticeAddress, "AddressCity", _generalDV, "City");
            AddBinding(_generalControl.PracticeAddress, "AddressState", _generalDV, "State");
            AddBinding(_generalControl.PracticeAddress, "AddressCountry", _generalDV, "Country");
            Binding bindPracticeZipCode = AddBinding(_generalControl.PracticeAddress, "AddressZipCode", _generalDV, "ZipCode");
            bindPracticeZipCode.Format += new ConvertEventHandler(ConversionUtil.FormatZipCode);
            bindPracticeZipCode.Parse += new ConvertEventHandler(ConversionUtil.ParseZipCode);
            
            // Billing Contact
            AddBinding(_generalControl.BillingFullname, "Prefix", _generalDV, "BillingContactPrefix");
            AddBinding(_generalControl.BillingFullname, "FirstName", _generalDV, "BillingContactFirstName");
            AddBinding(_generalControl.BillingFullname, "MiddleName", _generalDV, "BillingContactMiddleName");
            AddBinding(_generalControl.BillingFullname, "LastName", _generalDV, "BillingContactLastName");
            AddBinding(_generalControl.BillingFullname, "Suffix", _generalDV, "BillingContactSuffix");
            Binding bindBillingPhone = AddBinding(_generalControl.BillingPhone, "Text", _generalDV, "BillingPhone");
            bindBillingPhone.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            bindBillingPhone.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
            AddBinding(_generalControl.BillingPhoneExt, "Text", _generalDV, "BillingPhoneExt");
            Binding bindBillingFax = AddBinding(_generalControl.BillingFax, "Text", _generalDV, "BillingFax");
            bindBillingFax.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            bindBillingFax.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
            AddBinding(_generalControl.BillingFaxExt, "Text", _generalDV, "BillingFaxExt");

            AddBinding(_generalControl.BillingAddress, "AddressStreetLine1", _generalDV, "BillingAddressLine1");
            AddBinding(_generalControl.BillingAddress, "AddressStreetLine2", _generalDV, "BillingAddressLine2");
            AddBinding(_generalControl.BillingAddress, "AddressCity", _generalDV, "BillingCity");
            AddBinding(_generalControl.BillingAddress, "AddressState", _generalDV, "BillingState");
            AddBinding(_generalControl.BillingAddress, "AddressCountry", _generalDV, "BillingCountry");
            Binding bindBillingZipCode = AddBinding(_generalControl.BillingAddress, "AddressZipCode", _generalDV, "BillingZipCode");
            bindBillingZipCode.Format += new ConvertEventHandler(ConversionUtil.FormatZipCode);
            bindBillingZipCode.Parse += new ConvertEventHandler(ConversionUtil.ParseZipCode);
            AddBinding(_generalControl.BillingEmail, "Text", _generalDV, "BillingEmailAddress");

            AddBinding(_generalControl.PracticeWebsite, "Text", _generalDV, "WebSite");

            // Practice Administrative Contact
            AddBinding(_generalControl.ContactFullname, "Prefix", _generalDV, "AdministrativeContactPrefix");
            AddBinding(_generalControl.ContactFullname, "FirstName", _generalDV, "AdministrativeContactFirstName");
            AddBinding(_generalControl.ContactFullname, "MiddleName", _generalDV, "AdministrativeContactMiddleName");
            AddBinding(_generalControl.ContactFullname, "LastName", _generalDV, "AdministrativeContactLastName");
            AddBinding(_generalControl.ContactFullname, "Suffix", _generalDV, "AdministrativeContactSuffix");
            AddBinding(_generalControl.ContactEmail, "Text", _generalDV, "AdministrativeContactEmailAddress");
            
            AddBinding(_generalControl.ContactAddress, "AddressStreetLine1", _generalDV, "AdministrativeContactAddressLine1");
            AddBinding(_generalControl.ContactAddress, "AddressStreetLine2", _generalDV, "AdministrativeContactAddressLine2");
            AddBinding(_generalControl.ContactAddress, "AddressCity", _generalDV, "AdministrativeContactCity");
            AddBinding(_generalControl.ContactAddress, "AddressState", _generalDV, "AdministrativeContactState");
            AddBinding(_generalControl.ContactAddress, "AddressCountry", _generalDV, "AdministrativeContactCountry");
            Binding bindContactZipCode = AddBinding(_generalControl.ContactAddress, "AddressZipCode", _generalDV, "AdministrativeContactZipCode");
            bindContactZipCode.Format += new ConvertEventHandler(ConversionUtil.FormatZipCode);
            bindContactZipCode.Parse += new ConvertEventHandler(ConversionUtil.ParseZipCode);

            Binding bindContactPhone = AddBinding(_generalControl.ContactPhone, "Text", _generalDV, "AdministrativeContactPhone");
            bindContactPhone.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            bindContactPhone.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
            AddBinding(_generalControl.ContactPhoneExt, "Text", _generalDV, "AdministrativeContactPhoneExt");
            Binding bindContactFax = AddBinding(_generalControl.ContactFax, "Text", _generalDV, "AdministrativeContactFax");
            bindContactFax.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            bindContactFax.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
            AddBinding(_generalControl.ContactFaxExt, "Text", _generalDV, "AdministrativeContactFaxExt");
            AddBinding(_generalControl.Notes, "Text", _generalDV, "Notes");

            // Practice NPI
            AddBinding(_generalControl.NPI, "Text", _generalDV, "NPI");

            // Practice Direct Inward Dialer
            if (_allowFaxing)
            {
                // DNIS is bound only when faxing is allowed; otherwise the field shows no stored
                // value.
                Binding bindDNIS = AddBinding(_generalControl.DNIS, "Text", _generalDV, "DNIS");
                bindDNIS.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
                bindDNIS.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
            }
            // Disabled in both cases, so the DNIS value can be shown but not edited here.
            _generalControl.DNIS.Enabled = false;
        }

        public void SavePracticeDetail()
        {
            // Commits pending control values into the current row of the view. GeneralDataView
            // must have been assigned a non-null view first, because that is the only place
            // _generalCM is set.
            _generalCM.EndCurrentEdit();
        }

        public bool ValidateZip4()
        {
            // Validation works on the address control's own fields, not on the view's columns.
            GenericResponse<String> response = _generalControl.PracticeAddress.ValidateZip4();

            // A failed validation leaves the row untouched. On success the first row of the view
            // gets the validated value only when it differs: a stored 12345 against a response of
            // 12345-6789 is overwritten, while an equal value is left alone.
            if (response.Success && _generalDV.Table.Rows.Count > 0 )
            {
                if (!_generalDV[0]["ZipCode"].ToString().Equals(response.Response))
                {
                    _generalDV[0]["ZipCode"] = response.Response;
                }
            }

            // Returns the validation result whether or not the row was changed.
            return response.Success;
        }
    }
}
