/*
 * Edits one insurance authorization row in a template form with Save and Cancel buttons, binding
 * its fields to an AuthorizationDetailGeneral control. A caller sets InsurancePolicyData to fill
 * the policy list and Data to bind the row. The Data setter also captures the currency manager
 * whose Position picks the row that SaveAuthorizationDetail writes into, so Data must be set to a
 * non-null view before saving. The buttons only raise the Save and Cancel events, and
 * SaveAuthorizationDetail copies the chosen policy and validates entries as a separate call.
 * Permissions decide whether the form is read-only.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;
    using Norvavo.Superbill.Windows.Tasks.Controllers;
    using Norvavo.Superbill.Windows.UI.Controls;
    using Norvavo.Superbill.BrokerServer.Definition;
    using Norvavo.Windows.UI.Controls.Tasks;

    /// <summary>
    /// Summary description for AuthorizationDetailControl.
    /// </summary>
    public class AuthorizationDetailControl : TemplateFormControl
    {
        private const string _AuthorizationTable = "InsurancePolicyAuthorizations";

        private const string Message_SelectInsuranceBeforeSaving = "Sorry, you need to select an insurance policy prior to saving this authorization.";
        private const string Message_NumberOfVisitsCannotBeNegative = "Sorry, the number of visits cannot be negative.";
        private const string Message_AuthorizatioNumberIncorrect = "Sorry, you must provide a valid authorization number.";
        private const string Message_ValidVisitsOrDate = "Sorry, the number of visits should be greater than zero or you must select a valid date range.";
        private const string Message_ValidStartAndEndDate = "Sorry, you need to select an end date greater than the start date.";

        private bool _dirty=false;
        private SaveButton _save;
        private Button _cancel;
        private DataView _data;
        private DataView _insurancePolicyData;
        /// <summary>
        /// Currency manager for _data from this control's BindingContext; its Position selects the
        /// row edited and saved.
        /// </summary>
        private CurrencyManager _bindingManager;

        #region AuthorizationTabs

        private AuthorizationDetailGeneral _general;
        #endregion

        #region Events / Properties

        /// <summary>
        /// Event to fire when the save button is clicked.
        /// </summary>
        public event EventHandler Save;

        /// <summary>
        /// Event to fire when the cancel button is clicked.
        /// </summary>
        public event EventHandler Cancel;

        /// <summary>
        /// Sets the data to bind.
        /// </summary>
        public DataView Data
		{
			set
			{
				// A null view is stored without binding; a non-null one is bound each time it is
				// set.
				this._data = value;
				if ( this._data != null )
				{
					BindData(this._data);
				}
			}
		}

        /// <summary>
        /// Sets the policy information to bind
        /// </summary>
        public DataView InsurancePolicyData
        {
            set
            {
                this._insurancePolicyData = value;
                if ( this._insurancePolicyData != null )
                {
					// The check keeps a repeat call on the same table from adding the column
					// twice. The expression column lives on the underlying table, so every view of
					// it sees it. Example: plan "Gold", policy "123", no group gives "Gold - 123 -
					// ".
					if (!this._insurancePolicyData.Table.Columns.Contains("FORMATTEDINSURANCEPOLICY"))
						this._insurancePolicyData.Table.Columns.Add("FORMATTEDINSURANCEPOLICY", typeof(string), "ISNULL(PLANNAME,'') + ' - ' + ISNULL(POLICYNUMBER,'') + ' - ' + ISNULL(GROUPNUMBER,'')");

					// The list shows the formatted text but its SelectedValue is
					// InsurancePolicyID, which BindData ties to the row.
					this._general.InsurancePolicy.DataSource = this._insurancePolicyData;
                    this._general.InsurancePolicy.DisplayMember = "FORMATTEDINSURANCEPOLICY";
                    this._general.InsurancePolicy.ValueMember = "InsurancePolicyID";
                }
            }
        }

        /// <summary>
        /// Returns if any data in the form is dirty.
        /// </summary>
		protected bool Dirty
		{
			get
			{
				return this._dirty;
			}
			set
			{
                this._dirty = value;
            }
		}

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Constructor
        /// </summary>
        public AuthorizationDetailControl()
        {
			// EnforceSecurity comes last because it sets _save.Enabled, so the Save button must
			// already exist.
			this._general = new AuthorizationDetailGeneral();
			this.AddControl(this._general);

            this._save = new Norvavo.Superbill.Windows.UI.Controls.SaveButton();
            _save.Text = "Save";
            _save.Click += new EventHandler(Save_Click);

            this._cancel = new Button();
            this._cancel.Text = "Cancel";
            this._cancel.Click += new EventHandler(Cancel_Click);

            this.AddButton(_save);
            this.AddButton(_cancel);
            this.EnforceSecurity();

        }

        #endregion

        #region Methods

        /// <summary>
        /// Performs ui security around buttons and controls disabled/enabled states for this particular screen.
        /// </summary>
        protected override void EnforceSecurity()
        {
            // Existing records need the editor permission and new ones the creator permission;
            // without it the form is read-only and Save is disabled, before the base class applies
            // its own rules.
            if (this.Editing)
            {
                this.ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.AuthorizationsEditor);

            }
            else
            {
                this.ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.AuthorizationsCreator);
            }
            this._save.Enabled = !this.ReadOnly;

            base.EnforceSecurity();
        }

        /// <summary>
        /// Binds data to the screen.
        /// </summary>
        /// <param name="data"></param>
        private void BindData(DataView data)
        {
            DataTable table = data.Table;
            table.ColumnChanged += new DataColumnChangeEventHandler(General_DataColumnChanged);
            // The binding manager for this view tracks which row the bound controls show.
            this._bindingManager = (CurrencyManager)BindingContext[data];

            this.AddBinding(this._general.InsurancePolicy,"SelectedValue",data,"InsurancePolicyID");
			this.AddBinding(this._general.AuthorizationNumber, "Text", data, "AuthorizationNumber");
            this.AddBinding(this._general.NumberOfVisits, "Text", data, "AuthorizedNumberOfVisits");
            this.AddBinding(this._general.EffectiveStart, "ObjectValue", data, "StartDate");
            this.AddBinding(this._general.EffectiveEnd, "ObjectValue", data, "EndDate");
            this.AddBinding(this._general.ContactName, "FullName", data, "ContactFullname");
            // The phone binding converts the stored value for display and parses typed text back
            // through ConversionUtil.
            Binding phoneBinding = this.AddBinding(this._general.PhoneNumber, "Text", data, "ContactPhone");
            phoneBinding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            phoneBinding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
            this.AddBinding(this._general.PhoneNumberExt, "Text", data, "ContactPhoneExt");

            this.AddBinding(this._general.Notes, "Text", data, "Notes");

        }

        /// <summary>
        /// Save button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Save_Click(object sender, System.EventArgs e)
        {
            // Only raises the event when something is subscribed, passing null EventArgs.
            if (this.Save != null)
            {
                this.Save(this, null);
            }
        }

        /// <summary>
        /// Cancel button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel_Click(object sender, System.EventArgs e)
        {
            if (this.Cancel != null)
            {
                this.Cancel(this, null);
            }
        }

        #endregion
        private void General_DataColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
        }

        #region Authorization

        /// <summary>
        /// Writes the selected policy to the current row and validates the authorization.
        /// </summary>
		public bool SaveAuthorizationDetail()
        {
            // SelectedIndex is -1 when no policy is chosen, which fails at once. Otherwise the
            // policy ID and plan name are copied into the current row and EndEdit commits that
            // edit. A later validation failure therefore still leaves the policy written to the
            // row.
            if (this._general.InsurancePolicy.SelectedIndex >= 0)
            {
                this._data[this._bindingManager.Position]["InsurancePolicyID"] = ((System.Data.DataRowView)this._general.InsurancePolicy.SelectedItem)["InsurancePolicyID"];
                this._data[this._bindingManager.Position]["PlanName"] = ((System.Data.DataRowView)this._general.InsurancePolicy.SelectedItem)["PlanName"];
                this._data[this._bindingManager.Position].EndEdit();
            }
            else
            {
				MessageBoxHelper.ShowError(Message_SelectInsuranceBeforeSaving);
                return false;
            }

            // TryParse leaves numVisits at 0 for blank or non-numeric text, so "" counts as zero
            // visits and falls into the date rule below. Only a parsed negative such as "-3" is
            // rejected here.
            int numVisits;
            if ((int.TryParse(this._general.NumberOfVisits.Text, out numVisits)) && (numVisits < 0))
            {
                MessageBoxHelper.ShowError(Message_NumberOfVisitsCannotBeNegative);
                return false;
            }

            int authorizationNumber;
            // Rejects empty text, exactly "0", or a negative integer; text that does not parse as
            // an int, such as "AB12", is accepted.
            if ((String.IsNullOrEmpty(this._general.AuthorizationNumber.Text)) ||
                (this._general.AuthorizationNumber.Text == "0") ||
                ((int.TryParse(this._general.AuthorizationNumber.Text, out authorizationNumber)) && (authorizationNumber < 0)))
            {
                MessageBoxHelper.ShowError(Message_AuthorizatioNumberIncorrect);
                return false;
            }

            object dateStart = this._general.EffectiveStart.ObjectValue;
            object dateEnd = this._general.EffectiveEnd.ObjectValue;
            // With zero visits both dates are required; with a positive count either date may be
            // left empty.
            if (numVisits == 0)
            {
                if ((dateStart == null) || (dateEnd == null))
                {
                    MessageBoxHelper.ShowError(Message_ValidVisitsOrDate);
                    return false;
                }
            }

            // Dates are compared only when both are set, and equal start and end dates pass
            // because the test is strictly greater.
            if ((dateStart != null) && (dateEnd != null) && (this._general.EffectiveStart.GetDateTime() > this._general.EffectiveEnd.GetDateTime()))
            {
                MessageBoxHelper.ShowError(Message_ValidStartAndEndDate);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Updates the current Authorization Detail control with the updated information
        /// </summary>
        /// <param name="rowView">data row with the new information</param>
        public void UpdateAuthorization(DataRowView rowView)
        {
            object current = this._bindingManager.Current;
            // Refresh makes the bound controls re-read the list so they show the row values as
            // they are now.
            this._bindingManager.Refresh();
        }

        #endregion
    }
}
