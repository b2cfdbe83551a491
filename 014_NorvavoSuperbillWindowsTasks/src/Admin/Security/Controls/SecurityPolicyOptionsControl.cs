/*
 * Edits a single row of security-policy settings through data binding. The caller assigns
 * SecuritySettingDataSource, which gets the view's CurrencyManager and binds each input of the
 * embedded SecurityPolicyOptionsGeneral panel to a column of that view. Edits stay pending in the
 * bindings until SaveSecuritySettings commits them with EndCurrentEdit, or the Cancel button
 * discards them with CancelCurrentEdit. The Save button only raises the Save event, so the
 * subscriber decides when to call SaveSecuritySettings. A permission check at construction makes
 * the control read-only and disables saving when the user lacks the permission.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Security.Controls
{
	/// <summary>
	/// Summary description for SecurityPolicyOptionsControl.
	/// </summary>
	public class SecurityPolicyOptionsControl : TemplateFormControl
	{
		#region Private Members
		
		/// <summary>
		/// Panel holding the input controls; it is created in the constructor before
		/// EnforceSecurity and the Application setter touch its members.
		/// </summary>
		private SecurityPolicyOptionsGeneral _general;
		
		private Superbill.Windows.UI.Controls.SaveButton _saveButton; 
		private Button _cancelButton; 

        /// <summary>
        /// Stays -1 until BindSecuritySettingData reads the ID from the first row of the view.
        /// </summary>
        private int _securitySettingID = -1;
		private DataView _securitySettingDV;
		/// <summary>
		/// Taken from BindingContext for the assigned view; SaveSecuritySettings and Event_Cancel
		/// both use it, so the data source must be set before either runs.
		/// </summary>
		private CurrencyManager _securitySettingCM;
        private SystemSettingsController.ApplicationName _currentApplication;
		#endregion

		#region Properties

		public DataView SecuritySettingDataSource
		{
			set
			{
				_securitySettingDV = value;
				
				// Assigning null only stores null; no bindings are added or removed.
				if (_securitySettingDV != null)
				{
					_securitySettingCM = (CurrencyManager)BindingContext[_securitySettingDV];
					BindSecuritySettingData();
				}
			}
		}

	    public SystemSettingsController.ApplicationName Application
	    {
            get { return _currentApplication; }
            set
            {
                _currentApplication = value;
                // The ServiceManager case changes nothing, so the controls keep whatever
                // visibility they already have.
                switch (_currentApplication)
                {
                    case SystemSettingsController.ApplicationName.Norvavo:
                        // For the Norvavo application the service-manager lock timeout and its
                        // labels are hidden; ServiceManager keeps them visible.
                        _general.UILockMinutesServiceManager.Visible = false;
                        _general.ServiceManagerLockLabel.Visible = false;
                        _general.ServiceManagerMinutesLabel.Visible = false;
                        break;
                    case SystemSettingsController.ApplicationName.ServiceManager:
                        break;
                }
            }
	    }
		#endregion
		

		#region Construction	

		/// <summary>
		/// Constructor
		/// </summary>
		public SecurityPolicyOptionsControl() 
		{	
			_general = new SecurityPolicyOptionsGeneral();
			AddControl(_general);

			_saveButton = new Superbill.Windows.UI.Controls.SaveButton();
			_saveButton.Text = "Save";
			_saveButton.Click += Event_Save;
			AddButton(_saveButton);

			_cancelButton = new Button();
			_cancelButton.Text = "Cancel";
			_cancelButton.Click += Event_Cancel;
			AddButton(_cancelButton);

			// Runs last so that the save button and panel controls it changes already exist.
			EnforceSecurity();
		}

		#endregion

		#region General

		/// <summary>
		/// Enforce the security for this control
		/// </summary>
		protected override void EnforceSecurity()
		{
			SecurityPermission securityPermission = (SecurityPermission) 259;
						
			// The save button follows ReadOnly, so a user without the permission can view the
			// settings but not save them.
			ReadOnly = !SystemSettingsController.HasPermission(securityPermission);
			_saveButton.Enabled = !ReadOnly;
			
            //set enabled for numeric up/downs
            _general.PasswordRequireDifferentPasswordCount.EnabledChanged += NumericUpDown_EnabledChanged;
			_general.PasswordExpirationDays.EnabledChanged += NumericUpDown_EnabledChanged;

			base.EnforceSecurity ();
		}

		#endregion

		#region Bindings

		private void BindSecuritySettingData()
		{
			// Reads row 0, so the view must hold at least one row; an empty view fails here before
			// any binding is added.
			_securitySettingID = (int)_securitySettingDV[0]["SecuritySettingID"];
			AddBinding(_general.PasswordMinimumLength, "Text", _securitySettingDV, "PasswordMinimumLength");
			AddBinding(_general.PasswordRequireAlphaNumeric, "Checked", _securitySettingDV, "PasswordRequireAlphaNumeric");
			AddBinding(_general.PasswordRequireMixedCase, "Checked", _securitySettingDV, "PasswordRequireMixedCase");
			AddBinding(_general.PasswordRequireNonAlphaNumeric, "Checked", _securitySettingDV, "PasswordRequireNonAlphaNumeric");
			AddBinding(_general.PasswordRequireDifferentPassword, "Checked", _securitySettingDV, "PasswordRequireDifferentPassword");
			AddBinding(_general.PasswordRequireDifferentPasswordCount, "Text", _securitySettingDV, "PasswordRequireDifferentPasswordCount");
			AddBinding(_general.PasswordExpiration, "Checked", _securitySettingDV, "PasswordExpiration");
			AddBinding(_general.PasswordExpirationDays, "Text", _securitySettingDV, "PasswordExpirationDays");
			AddBinding(_general.LockoutAttempts, "Text", _securitySettingDV, "LockoutAttempts");
			AddBinding(_general.UILockMinutesNorvavo, "Text", _securitySettingDV, "UILockMinutesNorvavo");
			AddBinding(_general.UILockMinutesPractitioner, "Text", _securitySettingDV, "UILockMinutesPractitioner");
			AddBinding(_general.UILockMinutesServiceManager, "Text", _securitySettingDV, "UILockMinutesServiceManager");
			AddBinding(_general.LockoutEmail, "Text", _securitySettingDV, "LockoutEmail");

            // Only the phone binding gets Format and Parse handlers, which convert between the
            // stored value and the displayed text; AddBinding returns the Binding so they can be
            // attached.
            Binding lockoutPhoneBinding = AddBinding(_general.LockoutPhone, "Text", _securitySettingDV, "LockoutPhone");
            lockoutPhoneBinding.Format += ConversionUtil.FormatPhoneNumber;
            lockoutPhoneBinding.Parse += ConversionUtil.ParsePhoneNumber;
		}


        /// <summary>
        /// Save the contents of the security settings
        /// </summary>
        public void SaveSecuritySettings()
        {
            // Pushes control values still pending in the bindings into the current row; without
            // this an edit in progress never reaches the view.
            _securitySettingCM.EndCurrentEdit();
        }

		#endregion
		
		#region Events

		/// <summary>
		/// Event declaration for Save
		/// </summary>
		public event EventHandler Save;

		/// <summary>
		/// Event declaration for Cancel
		/// </summary>
		public event EventHandler Cancel;
	
		private void Event_Save(object sender, EventArgs args)
		{
			if (Save != null)
				Save(this, EventArgs.Empty);
		}

		
		private void Event_Cancel(object sender, EventArgs args)
		{
            // Restores the controls from the row before listeners learn of the cancel, so the
            // shown values match the data again.
            _securitySettingCM.CancelCurrentEdit();
			
			if (Cancel != null)
			    Cancel(this, EventArgs.Empty);
		}

        /// <summary>
        /// Keeps the two numeric fields disabled while ReadOnly: whenever their Enabled changes,
        /// the new value is ANDed with !ReadOnly, so an attempt to enable one in read-only mode is
        /// undone. Setting false again when it is already false raises no further change, so the
        /// handler does not loop.
        /// </summary>
        private void NumericUpDown_EnabledChanged(object sender, EventArgs e)
        {
            var numericUpDown = (NumericUpDown) sender;
            numericUpDown.Enabled = numericUpDown.Enabled && !ReadOnly;
        }


		#endregion

	}
}
