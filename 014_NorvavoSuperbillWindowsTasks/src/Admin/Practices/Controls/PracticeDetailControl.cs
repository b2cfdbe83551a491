/*
 * Hosts the practice add/edit form inside the base detail panel, binds its fields to the first row
 * of a practice DataView, and adds action buttons based on permissions and the practice's state.
 * The constructor fixes Editing first, and that decides whether a management button is added or
 * the save button is rerouted to raise Practice_Management. Setting GeneralDataView triggers field
 * binding, the management button caption and the wizard button. AllowFaxing, EditionTypeDataView,
 * SupportTypeDataView and CustomerSignupSettingsDataView are read during that binding, so they
 * take effect only if set before it. Fax number allocation and release go out through ToggleDNIS,
 * and the handler reports back through ToggleDNISEventArgs.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;

using Norvavo.Superbill.Windows.UI.Controls;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Practices.Controls
{
    public class PracticeDetailControl : BaseDetailControl
	{
        /// <summary>
        /// Values of the practice's Metrics column (shown as the Metrics check box).
        /// </summary>
        public enum Metrics
        {
            AllowPracticeMetrics = 1
        }

        #region Private fields
        /// <summary>
        /// Child form that fills the panel; every binding, visibility and enable rule in this class
        /// targets its controls.
        /// </summary>
        private PracticeDetailGeneral _generalControl;
        /// <summary>
        /// Created only when faxing is allowed, otherwise null. Its caption doubles as state: "Get"
        /// or "Release" decides what a click requests.
        /// </summary>
        private Button _toggleDNISButton;
        private DataView _editionTypeDV;
        private DataView _supportTypeDV;
        /// <summary>
        /// Practice row source; the code reads and writes row 0, so it expects the view to hold at
        /// least one row.
        /// </summary>
        private DataView _generalDV;
        /// <summary>
        /// Signup defaults, read from row 0 when a new practice is bound.
        /// </summary>
        private DataView _customerSignupSettingsDV;
        /// <summary>
        /// Taken from this control's BindingContext for _generalDV; it stays null until
        /// GeneralDataView receives a non-null view.
        /// </summary>
        private CurrencyManager _generalCM;
        private Button _launchWizardButton;
        /// <summary>
        /// Read only while BindGeneral runs, so changing it after GeneralDataView is set does not
        /// add or remove the fax field binding.
        /// </summary>
        private bool _allowFaxing;
        private readonly bool _relaunchWizardEnabled;
        /// <summary>
        /// Created only in edit mode with ProvisionPractice permission; SetPracticeManagementButton
        /// checks the same two conditions before touching it.
        /// </summary>
        private Button _practiceManagementButton;
        #endregion

        #region event handlers
        /// <summary>
        /// Raised from the wizard button's click, passing the button as sender.
        /// </summary>
        public event EventHandler LaunchWizard;
        #endregion

        #region Public methods
        /// <summary>
        /// Returns the view given to GeneralDataView, or null before that.
        /// </summary>
        public DataView View
        {
            get { return _generalDV; }
        }

        public bool AllowFaxing
        {
            get { return _allowFaxing; }
            set { _allowFaxing = value; }
        }

        public DataView EditionTypeDataView
        {
            get
            {
                return _editionTypeDV;
            }
            // Setting null clears the field but leaves the combo bound to the previous list.
            set
            {
                _editionTypeDV = value;
                if (_editionTypeDV != null)
                {
                    BindEditionType();
                }
            }
        }

        /// <summary>
        /// Write-only; a non-null view immediately fills the support plan list.
        /// </summary>
        public DataView SupportTypeDataView
        {
            set
            {
                _supportTypeDV = value;
                if (_supportTypeDV != null)
                {
                    BindSupportType();
                }
            }
        }

        /// <summary>
        /// Only stored here; it takes effect when GeneralDataView is set and
        /// ApplyCustomerSignupSettings runs.
        /// </summary>
        public DataView CustomerSignupSettingsDataView
        {
            get { return _customerSignupSettingsDV; }
            set
            {
                _customerSignupSettingsDV = value;
            }
        }

        public string PracticeFusionAutoLinkID
        {
            // Returns null without a signup view; ToString turns a DBNull cell into an empty
            // string.
            get 
            {
                if (_customerSignupSettingsDV == null)
                {
                    return null;
                }
                else
                {
                    // Indexes the underlying table rather than the view, so the view's sort or
                    // filter does not change which row is read.
                    return _customerSignupSettingsDV.Table.Rows[0]["PracticeFusionAutoLinkID"].ToString();
                }
            }
            set
            {
                // Writes the same first table row that the getter reads.
                _customerSignupSettingsDV.Table.Rows[0]["PracticeFusionAutoLinkID"] = value;
            }
        }


		/// <summary>
		/// Write-only entry point that starts binding; a null view is stored but nothing is bound.
		/// </summary>
		public DataView GeneralDataView
		{
			set
			{
				_generalDV = value;

				if( _generalDV != null )
				{
					// BindingContext returns one shared manager for _generalDV, so EndCurrentEdit
					// on it commits every field bound to that view.
					_generalCM = (CurrencyManager)this.BindingContext[_generalDV];
					BindGeneral();
					// This step and the next read the Active column of row 0 to choose the
					// management caption and whether to offer the wizard.
					SetPracticeManagementButton();
                    InitializeLaunchWizardButton();
				}
			}
		}
        #endregion

        #region Protected Methods
        /// <summary>
        /// DisplayMember and ValueMember are set before DataSource so the first fill already shows
        /// names and yields ids. With a single edition row there is nothing to choose, so the
        /// picker is hidden; with more rows it keeps the visibility the constructor gave it.
        /// </summary>
        protected void BindEditionType()
        {
            _generalControl.SubEditionTypes.DisplayMember = "EditionTypeName";
            _generalControl.SubEditionTypes.ValueMember = "EditionTypeID";
            _generalControl.SubEditionTypes.DataSource = _editionTypeDV;

            if (_editionTypeDV.Table.Rows.Count == 1)
            {
                _generalControl.ShowSubEdition = false;
            }
        }

        /// <summary>
        /// Same setup as BindEditionType for the support plan combo, without any visibility rule.
        /// </summary>
        protected void BindSupportType()
        {
            _generalControl.SupportPlans.DisplayMember = "SupportTypeName";
            _generalControl.SupportPlans.ValueMember = "SupportTypeID";
            _generalControl.SupportPlans.DataSource = _supportTypeDV;
        }

        /// <summary>
        /// Defaults the edition of a new practice. SignupEdition is copied into EditionTypeID of
        /// row 0 only when that id exists in the edition list. For example, SignupEdition 3 against
        /// edition rows 1 and 2 matches nothing, so the row keeps its value. It runs after the
        /// bindings, so the combo picks up the written id, and it needs EditionTypeDataView set
        /// whenever signup settings are present.
        /// </summary>
        protected void ApplyCustomerSignupSettings()
        {
            //Do not apply customer signup settings in edit mode...
            //No default settings should be applied in edit mode, use what is stored in DB.
            if (_customerSignupSettingsDV == null || this.Editing)
                return;

            //update the edition type
            if (_customerSignupSettingsDV[0]["SignupEdition"] != DBNull.Value)
            {
                // The cast expects an int column; the id is then formatted into a numeric filter
                // expression for Select.
                int editionTypeID = (int)_customerSignupSettingsDV[0]["SignupEdition"];
                DataRow[] rows = _editionTypeDV.Table.Select("EditionTypeID = " + editionTypeID);
                if (rows.Length > 0)
                {
                    _generalDV.Table.Rows[0]["EditionTypeID"] = editionTypeID;
                }
            }
        }

        #endregion

        #region PracticeDetailControl Methods
        /// <summary>
        /// The base panel gets a top padding of 5 and a right padding of -5, then the general form
        /// is docked to fill it.
        /// </summary>
        public PracticeDetailControl(bool editing, bool relaunchWizardEnabled)
		{
            _relaunchWizardEnabled = relaunchWizardEnabled;

			MainDockPadding.Top   = 5;
			MainDockPadding.Right = -5;

			_generalControl     = new PracticeDetailGeneral();
			_generalControl.Dock = DockStyle.Fill;
			AddControl(_generalControl);

			// A new practice never shows the sub-edition picker, and neither does an edit without
			// ManagePractice permission.
			if (!editing || !SystemSettingsController.HasPermission(SecurityPermission.ManagePractice))
			{
				_generalControl.ShowSubEdition = false;
			}

			// Be sure to set editing prior to calling this method, or else it will default to false -- which is not good
            Editing = editing;
	
			InitPracticeManagement();	// this must be called after the editing property is set, since we add a Deactivate/Reactivate button -- and we must never allow a deactivate button when adding a new practice
		}

		#region Private methods
		/// <summary>
		/// Only users with ProvisionPractice get either behaviour. In edit mode a separate
		/// management button is added; in add mode the save button is repurposed instead.
		/// </summary>
		private void InitPracticeManagement()
		{
			if (SystemSettingsController.HasPermission(SecurityPermission.ProvisionPractice))
			{
				if (this.Editing)
				{
					_practiceManagementButton		= new Button();
					_practiceManagementButton.Text	= "Provider Management";
					_practiceManagementButton.Click	+= new EventHandler(Event_Practice_Management);
					AddButton(_practiceManagementButton);
				}
				else
				{	// This is a new practice being added
					_saveButton.Text		 = "Continue...";
					// Removing a new delegate works because delegates compare by target and
					// method, so the save handler is unhooked and a click raises
					// Practice_Management instead of saving.
					_saveButton.Click		-= new EventHandler(Event_Save);
					_saveButton.Click		+= new EventHandler(Event_Practice_Management);
				}
			}
		}

        /// <summary>
        /// Needs both the relaunch flag and an active practice; an inactive practice gets no wizard
        /// button.
        /// </summary>
        private void InitializeLaunchWizardButton()
        {
            //Enable wizard relaunch button if wizard should be accessible and practice is active
            if (_relaunchWizardEnabled && (bool)_generalDV.Table.Rows[0]["Active"])
            {
                _launchWizardButton = new Button();
                _launchWizardButton.Text = "Launch Setup Wizard";
                _launchWizardButton.Click += new EventHandler(Event_LaunchWizard);
                AddButton(_launchWizardButton);
            }
        }

        /// <summary>
        /// Virtual so a derived control can replace how the wizard request is raised.
        /// </summary>
        protected virtual void Event_LaunchWizard(object sender, EventArgs args)
        {
            if (LaunchWizard != null)
            {
                LaunchWizard(sender, args);
            }
        }

        private void SetPracticeManagementButton()
        {
            if (SystemSettingsController.HasPermission(SecurityPermission.ProvisionPractice) && Editing)
            {
                // Active true gives "Deactivate Practice" and false gives "Reactivate Practice",
                // so the caption offers the opposite of the current state.
                bool startButtonAsDeactivate = (bool)_generalDV.Table.Rows[0]["Active"];

                if (startButtonAsDeactivate)
                    _practiceManagementButton.Text = "Deactivate Practice";
                else
				    _practiceManagementButton.Text = "Reactivate Practice";
            }
        }

		/// <summary>
		/// Shared by the management button and the add-mode save button; either way the event is
		/// raised with this control as sender.
		/// </summary>
		private void Event_Practice_Management(object sender, EventArgs args)
		{
			if (Practice_Management != null)
				Practice_Management(this, EventArgs.Empty);
		}
		#endregion

		#region Public Events
		public event EventHandler Practice_Management;
		#endregion

		#region DNIS
		/// <summary>
		/// The null check means repeat calls add no second button. The starting caption is
		/// corrected by BindGeneral from the DNIS value.
		/// </summary>
		private void EnsureDNISButtonPresent()
		{
			if (_toggleDNISButton == null && _allowFaxing)
			{
				_toggleDNISButton            = new Button();
				_toggleDNISButton.Text       = "Release kFax Number";

				_toggleDNISButton.Click      += new EventHandler(Event_ToggleDNIS);
				_toggleDNISButton.KeyDown += new KeyEventHandler(Event_ToggleDNISButton_KeyDown);
				AddButton(_toggleDNISButton);
			}
		}

		private void Event_ToggleDNISButton_KeyDown(object sender, KeyEventArgs e)
		{
            // Tab from this button sends focus back to the practice name field.
            if (e.KeyCode == Keys.Tab)
            {
                _generalControl.PracticeName.Focus();
            }
		}

        #endregion
        #endregion

        /// <summary>
        /// ReadOnly depends on UpdatePractice when editing and on ProvisionPractice when adding,
        /// and the save button follows it. The Active check box and its label appear only in edit
        /// mode. Metrics is hidden without ViewMetrics, and the base rules run last.
        /// </summary>
        protected override void EnforceSecurity()
		{
			if (Editing) //Update Security
				this.ReadOnly	= !SystemSettingsController.HasPermission(SecurityPermission.UpdatePractice);
			else //Add Security
				this.ReadOnly	= !SystemSettingsController.HasPermission(SecurityPermission.ProvisionPractice);

			this._saveButton.Enabled = !this.ReadOnly;

			this._generalControl.PracticeActive.Visible = Editing;
			this._generalControl.LabelPracticeActive.Visible = Editing;
            bool permResellerCheckBox1 = SystemSettingsController.HasPermission(SecurityPermission.UpdateResellerCheckBoxOne);
			bool permResellerCheckBox2 = SystemSettingsController.HasPermission(SecurityPermission.UpdateResellerCheckBoxTwo);
			// Both reseller permissions are needed; lacking either one disables the fax toggle.
			if (!permResellerCheckBox1 || !permResellerCheckBox2)
			{
				// The button exists only once BindGeneral has run with faxing allowed, so when it
				// is absent there is nothing to disable.
				if(_toggleDNISButton != null)
				{
					_toggleDNISButton.Enabled = false;
				}
			}
			bool permViewMetrics = SystemSettingsController.HasPermission(SecurityPermission.ViewMetrics);
			if (!permViewMetrics)
			{
				_generalControl.LabelMetrics.Visible = false;
				_generalControl.Metrics.Visible = false;
			}

			base.EnforceSecurity();
		}


		/// <summary>
		/// AddBinding returns each Binding so converters can be attached: Format turns the stored
		/// value into display text and Parse turns the edited text back, for phone, fax, EIN and
		/// zip fields. Every binding targets a column of _generalDV.
		/// </summary>
		private void BindGeneral()
		{
			AddBinding(_generalControl.PracticeName, "Text", _generalDV, "Name");
			AddBinding(_generalControl.PracticeActive, "Checked", _generalDV, "Active");
			// Shows the bound Active value but keeps it read-only; the status changes through the
			// management flow instead.
			_generalControl.PracticeActive.Enabled = false;
			AddBinding(_generalControl.Metrics, "Checked", _generalDV, "Metrics");
			AddBinding(_generalControl.PracticeEIN, "Text", _generalDV, "EIN").Parse += new ConvertEventHandler(ConversionUtil.ParseEmployeeID);
			Binding phoneBinding = AddBinding(_generalControl.PracticePhone, "Text", _generalDV, "Phone");
			phoneBinding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
			phoneBinding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
			AddBinding(_generalControl.PracticePhoneExt, "Text", _generalDV, "PhoneExt");
			Binding faxBinding = AddBinding(_generalControl.PracticeFax, "Text", _generalDV, "Fax");
			faxBinding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
			faxBinding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
			AddBinding(_generalControl.PracticeFaxExt, "Text", _generalDV, "FaxExt");
			AddBinding(_generalControl.Email, "Text", _generalDV, "EmailAddress");

			AddBinding(_generalControl.PracticeAddress, "AddressStreetLine1", _generalDV, "AddressLine1");
			AddBinding(_generalControl.PracticeAddress, "AddressStreetLine2", _generalDV, "AddressLine2");
			AddBinding(_generalControl.PracticeAddress, "AddressCity", _generalDV, "City");
			AddBinding(_generalControl.PracticeAddress, "AddressState", _generalDV, "State");
			AddBinding(_generalControl.PracticeAddress, "AddressCountry", _generalDV, "Country");
			Binding zipBinding = AddBinding(_generalControl.PracticeAddress, "AddressZipCode", _generalDV, "ZipCode");
			zipBinding.Format += new ConvertEventHandler(ConversionUtil.FormatZipCode);
			zipBinding.Parse += new ConvertEventHandler(ConversionUtil.ParseZipCode);

			AddBinding(_generalControl.BillingFullname, "Prefix", _generalDV, "BillingContactPrefix");
			AddBinding(_generalControl.BillingFullname, "FirstName", _generalDV, "BillingContactFirstName");
			AddBinding(_generalControl.BillingFullname, "MiddleName", _generalDV, "BillingContactMiddleName");
			AddBinding(_generalControl.BillingFullname, "LastName", _generalDV, "BillingContactLastName");
			AddBinding(_generalControl.BillingFullname, "Suffix", _generalDV, "BillingContactSuffix");

			Binding billingPhoneBinding = AddBinding(_generalControl.BillingPhone, "Text", _generalDV, "BillingPhone");
			billingPhoneBinding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
			billingPhoneBinding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
			AddBinding(_generalControl.BillingPhoneExt, "Text", _generalDV, "BillingPhoneExt");
			Binding billingFaxBinding = AddBinding(_generalControl.BillingFax, "Text", _generalDV, "BillingFax");
			billingFaxBinding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
			billingFaxBinding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
			AddBinding(_generalControl.BillingFaxExt, "Text", _generalDV, "BillingFaxExt");

			AddBinding(_generalControl.BillingAddress, "AddressStreetLine1", _generalDV, "BillingAddressLine1");
			AddBinding(_generalControl.BillingAddress, "AddressStreetLine2", _generalDV, "BillingAddressLine2");
			AddBinding(_generalControl.BillingAddress, "AddressCity", _generalDV, "BillingCity");
			AddBinding(_generalControl.BillingAddress, "AddressState", _generalDV, "BillingState");
			AddBinding(_generalControl.BillingAddress, "AddressCountry", _generalDV, "BillingCountry");
			Binding billingZipBinding = AddBinding(_generalControl.BillingAddress, "AddressZipCode", _generalDV, "BillingZipCode");
			billingZipBinding.Format += new ConvertEventHandler(ConversionUtil.FormatZipCode);
			billingZipBinding.Parse += new ConvertEventHandler(ConversionUtil.ParseZipCode);
			AddBinding(_generalControl.BillingEmail, "Text", _generalDV, "BillingEmailAddress");

			AddBinding(_generalControl.PracticeWebsite, "Text", _generalDV, "WebSite");

			// The fax number field is bound only when faxing is allowed, yet it is always disabled
			// because its value changes only through the toggle.
			if (_allowFaxing)
			{
				Binding dnisBinding = AddBinding(_generalControl.DNIS, "Text", _generalDV, "DNIS");
				dnisBinding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
				dnisBinding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
				EnsureDNISButtonPresent();
				// An empty bound DNIS means no number is held, so the button offers "Get"; any
				// text means it offers "Release".
				_toggleDNISButton.Text = _generalControl.DNIS.Text.Length == 0 ? "Get kFax Number" : "Release kFax Number";
			}
			_generalControl.DNIS.Enabled = false;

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
			Binding contactZipBinding = AddBinding(_generalControl.ContactAddress, "AddressZipCode", _generalDV, "AdministrativeContactZipCode");
			contactZipBinding.Format += new ConvertEventHandler(ConversionUtil.FormatZipCode);
			contactZipBinding.Parse += new ConvertEventHandler(ConversionUtil.ParseZipCode);

			Binding contactPhoneBinding = AddBinding(_generalControl.ContactPhone, "Text", _generalDV, "AdministrativeContactPhone");
			contactPhoneBinding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
			contactPhoneBinding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
			AddBinding(_generalControl.ContactPhoneExt, "Text", _generalDV, "AdministrativeContactPhoneExt");
			Binding contactFaxBinding = AddBinding(_generalControl.ContactFax, "Text", _generalDV, "AdministrativeContactFax");
			contactFaxBinding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
			contactFaxBinding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
			AddBinding(_generalControl.ContactFaxExt, "Text", _generalDV, "AdministrativeContactFaxExt");

			AddBinding(_generalControl.Notes, "Text", _generalDV, "Notes");

			AddBinding(_generalControl.NPI, "Text", _generalDV, "NPI");

			// SelectedValue matches these ids against the lists from EditionTypeDataView and
			// SupportTypeDataView.
			AddBinding(_generalControl.SubEditionTypes, "SelectedValue", _generalDV, "EditionTypeID");
			AddBinding(_generalControl.SupportPlans, "SelectedValue", _generalDV, "SupportTypeID");

            // Placed after all bindings so a default edition written into row 0 reaches the bound
            // combo.
            ApplyCustomerSignupSettings();
		}

		/// <summary>
		/// Commits pending control values into the current row; it requires GeneralDataView to have
		/// been set with a non-null view.
		/// </summary>
		public void SavePracticeDetail()
		{
			_generalCM.EndCurrentEdit();
		}

		/// <summary>
		/// Asks the address control to validate. On success, a returned zip that differs from
		/// ZipCode in row 0 replaces it; for example, a stored 12345 replaced by 12345-6789. The
		/// success flag is returned whether or not anything was written, and an empty view skips
		/// the write.
		/// </summary>
		public bool ValidateZip4()
		{
			GenericResponse<string> response = _generalControl.PracticeAddress.ValidateZip4();

			if (response.Success && _generalDV.Table.Rows.Count > 0 && !(_generalDV[0]["ZipCode"].ToString()).Equals(response.Response))
				_generalDV[0]["ZipCode"] = response.Response;

			return response.Success;
		}

		private void Event_ToggleDNIS(object sender, EventArgs args)
		{
			if (!Editing)
			{
				// If this is a new practice (not editing), the DNIS value gets saved in the
				// provisioning code.
				MessageBoxHelper.Show("Please save the practice before trying to get a kFax number.");
			}
			else
			{
				// Only a release asks for confirmation; answering No returns before the event is
				// raised.
				if (_toggleDNISButton.Text == "Release kFax Number")
				{	// confirm that they really want to release the DNIS, since there is no way to reobtain it once it is released 
					if (System.Windows.Forms.DialogResult.No == MessageBox.Show(this, 
						"Warning: This action disables the kFax service and permanently\r\n" +
						"releases the kFax number associated with this practice.  This\r\n" + 
						"means you may not be able to use the same kFax number again in\r\n" +
						"the future to send faxes to this practice.  Are you sure you want\r\n" + 
						"to release the kFax number?", string.Empty, 
						MessageBoxButtons.YesNo, 
						MessageBoxIcon.Warning))
						return;
				}

				// Allocate is true when the caption reads "Get", meaning no number is held, and
				// false for a release.
				ToggleDNISEventArgs toggleArgs = new ToggleDNISEventArgs(_toggleDNISButton.Text == "Get kFax Number");
		
				if( ToggleDNIS != null )			
					ToggleDNIS(this, toggleArgs);		// allow this event to be handled in derived sink

				// A failed toggle leaves the caption as it was and shows no result.
				// The handler sets Success only when the toggle worked; on failure it stays null.
				if (toggleArgs.Success != true)
					return;

				// The handler decides the new caption.
				_toggleDNISButton.Text = toggleArgs.ButtonText;
				// The new caption picks the message: "Get" means the number was released; any
				// other caption shows the number from the DNIS text box as it stands after the
				// handler returned.
				MessageBox.Show(this, 
					toggleArgs.ButtonText == "Get kFax Number" ? 
						"Your kFax number has been released.\r\n" +
						"You will no longer receive faxes for this practice." :
						string.Format("The kFax number assigned to this practice is {0}.\r\n" + 
							"You can now send faxes to this number from any standard fax\r\n" +
							"machine and your faxes will appear in the documents list within\r\n" + 
							"approximately 30 seconds of transmission.",
						_generalControl.DNIS.Text),

						string.Empty, MessageBoxButtons.OK);
			}
		}

		/// <summary>
		/// Raised only in edit mode and after any release confirmation; the handler does the actual
		/// allocate or release.
		/// </summary>
		public event System.EventHandler<ToggleDNISEventArgs> ToggleDNIS;
	}

	/// <summary>
	/// Carries the request to the handler through Allocate and its reply back through Success,
	/// ButtonText and Dnis.
	/// </summary>
	public class ToggleDNISEventArgs : EventArgs
	{
		/// <summary>
		/// Three-state flag that starts null; the control treats anything but true as a failure.
		/// </summary>
		private bool? _success = null;
		private bool? _allocate = null;
		/// <summary>
		/// Starts empty; after a successful toggle the control copies it into the button caption,
		/// so the handler must set it.
		/// </summary>
		private string _buttonText = string.Empty;
		private string _dnis = string.Empty;

		public ToggleDNISEventArgs(bool allocate)
		{
			_allocate = allocate;
		}

		public bool? Success
		{
			get { return _success; }
			set { _success = value; }
		}

		public string ButtonText
		{
			get { return _buttonText; }
			set { _buttonText = value; }
		}

		public string Dnis
		{
			get { return _dnis; }
			set { _dnis = value; }
		}

		public bool? Allocate
		{
			get { return _allocate; }
			set { _allocate = value; }
		}
	}
}
