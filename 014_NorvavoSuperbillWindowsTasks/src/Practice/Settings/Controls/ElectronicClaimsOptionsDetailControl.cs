/*
 * Hosts ElectronicClaimsOptionsControl in a template form with Save and Cancel buttons, and
 * exposes the inner control's fields as properties. The constructor builds the layout and applies
 * permissions, so ReadOnly is set before BindData runs. BindData fills the status list and binds
 * the inner controls to the practice view. SaveElectronicClaimsOptionsDetail then commits pending
 * edits from those controls into both views. The Save and Cancel events only relay the button
 * clicks, and do no saving or discarding themselves.
 */
using System;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
	public class ElectronicClaimsOptionsDetailControl : TemplateFormControl
	{
		private System.Data.DataView _practiceDV;
		private System.Data.DataView _generalDV;
		private SaveButton _saveButton;
		private Button _cancelButton;
		private System.ComponentModel.Container components;

		private ElectronicClaimsOptionsControl _optionsControl;

		#region Public properties
		/// <summary>
        /// Double-wrapped because this is in the _optionsControl
		/// </summary>
        public ComboBox enrollmentStatusComboBox
        {
            get { return _optionsControl.enrollmentStatusComboBox; }
        }

        /// <summary>
        /// Double-wrapped because this is in the _optionsControl
        /// </summary>
        public CheckBox disableSubmissionsCheckBox
        {
            get { return _optionsControl.disableSubmissionsCheckBox; }
        }

        /// <summary>
        /// Double-wrapped because this is in the _optionsControl
        /// </summary>	        
        public CheckBox enableAutoClaimSubmissionsCheckBox
        {
            get { return _optionsControl.enableAutomaticClaimsSubmissionCheckbox;}
        }

		/// <summary>
		/// Double-wrapped because this is in the _optionsControl
		/// </summary>
		public TextBox notesTextBox
		{
			get{return _optionsControl.notesTextBox;}
		}

		#endregion

		#region Instance methods
		public ElectronicClaimsOptionsDetailControl(int practiceID)
		{
			this.InitializeComponent();
			
			_optionsControl = new ElectronicClaimsOptionsControl();
			_optionsControl.Dock = DockStyle.Fill;
			_optionsControl.AutoScroll = true;
			// Sharing the BindingContext means bindings on the inner controls use the same
			// CurrencyManagers that SaveElectronicClaimsOptionsDetail looks up through this
			// control.
			_optionsControl.BindingContext = BindingContext;
			base.AddControl(_optionsControl);
			
			_saveButton = new SaveButton();
			_saveButton.Text = "Save";
			_saveButton.Click += new System.EventHandler(Event_Save);
			_cancelButton = new System.Windows.Forms.Button();
			_cancelButton.Text = "Cancel";
			_cancelButton.Click += new System.EventHandler(Event_Cancel);

			base.AddButton(_saveButton);
			base.AddButton(_cancelButton);
			
			// Must run after _saveButton and _optionsControl exist, because EnforceSecurity
			// dereferences both.
			this.EnforceSecurity();
		}

		/// <summary>
		/// Overridden EnforceSecurity to disable save when read-only.
		/// </summary>
		override protected void EnforceSecurity()
		{
			// Read-only when the user lacks the submission-options permission. This turns off Save
			// and is passed on to the inner control.
			ReadOnly = !SystemSettingsController.HasPermission(Superbill.BrokerServer.Definition.SecurityPermission.ECLAIMS_SUBMISSION_OPTIONS);
			_saveButton.Enabled = !ReadOnly;

			// The flag is copied only here, so the inner control sees later changes only if
			// EnforceSecurity runs again.
			_optionsControl.ReadOnly = ReadOnly;

			base.EnforceSecurity();
		}

		public void BindData(System.Data.DataSet data)
		{
            // DataTableCollection returns null for a missing name, so a DataSet without PRACTICE
            // or ECLAIMSENROLLMENTSTATUSES fails here with a NullReferenceException.
            _practiceDV = data.Tables["PRACTICE"].DefaultView;
            var enrollmentStatusesDv = data.Tables["ECLAIMSENROLLMENTSTATUSES"];
            _generalDV = enrollmentStatusesDv.DefaultView;

            // The list shows Description and yields Code as SelectedValue. That Code is what the
            // binding writes to EClaimsEnrollmentStatusID.
            this.enrollmentStatusComboBox.DataSource = enrollmentStatusesDv;
            this.enrollmentStatusComboBox.DisplayMember = "Description";
            this.enrollmentStatusComboBox.ValueMember = "Code";
			base.AddBinding(enrollmentStatusComboBox, "SelectedValue", _practiceDV, "EClaimsEnrollmentStatusID");
            // Unlike the other bindings, this one passes ConversionUtil's reverse-bool handlers
            // for both the format and parse directions.
            base.AddBinding(disableSubmissionsCheckBox, "Checked", _practiceDV, "EClaimsSendEnabled", new ConvertEventHandler(ConversionUtil.FormatReverseBool), new ConvertEventHandler(ConversionUtil.ParseReverseBool));
            base.AddBinding(enableAutoClaimSubmissionsCheckBox, "Checked", _practiceDV, "EnableAutoClaimSubmission");
	        base.AddBinding(notesTextBox, "Text", _practiceDV, "EClaimsNotes");
		    // Applies the enable rule once binding has set the selected status.
		    _optionsControl.enableDisableControls();
        }
            

		#endregion

		#region Cleanup

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
        #endregion

        public void showAutomaticClaimsSubmissionCheckbox()
        {
            // The designer hides this checkbox, so only this call shows it.
            _optionsControl.enableAutomaticClaimsSubmissionCheckbox.Visible = true;
        }

        #region Methods to save data

	    public void SaveElectronicClaimsOptionsDetail()
		{
			// EndCurrentEdit pushes values still held in the bound controls into the current row
			// of each view. Without it, unfinished edits would not reach the data.
			CurrencyManager cmStaff = (CurrencyManager)BindingContext[_practiceDV];
			cmStaff.EndCurrentEdit();
			CurrencyManager cmGeneral = (CurrencyManager)BindingContext[_generalDV];
			cmGeneral.EndCurrentEdit();
        }


		#endregion

		#region Event handling

		public event EventHandler Save;

		private void Event_Save(object sender, EventArgs args)
		{
			// The null check skips raising the event when nobody has subscribed. The sender is
			// this control, not the button.
			if (Save != null)
			   Save(this, EventArgs.Empty);
		}

		public event EventHandler Cancel;

		private void Event_Cancel(object sender, EventArgs args)
		{
			if (Cancel != null)
				Cancel(this, EventArgs.Empty);
		}
		#endregion

		#region Designer-generated code
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
