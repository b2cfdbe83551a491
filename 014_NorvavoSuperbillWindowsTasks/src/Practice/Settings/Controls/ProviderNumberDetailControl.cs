/*
 * Provides the editing panel for one provider-number row: it hosts a ProviderNumberDetailGeneral
 * child and binds that child's fields to a DataView through the base class's AddBinding. A caller
 * sets ProviderNumbersDataSource, which gets the row CurrencyManager and binds, and
 * DoctorDataSource. SaveProviderNumber later writes the combo-box display texts and a resolved
 * payer name back into the current row. Changing the insurance-scope combo box tells the child
 * which insurance controls to show. Clicks on the insurance plan and company buttons and links are
 * not acted on here but re-raised as this control's own events for the host to handle.
 */
#region using

using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.BusinessRule;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.UI.Controls.Binding;

#endregion

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
	public class ProviderNumberDetailControl : BaseDetailControl
	{
		#region LookupLists enum

		/// <summary>
		/// Each member's attribute pairs a combo box on _general with the display and value columns
		/// of its lookup list.
		/// </summary>
		public enum LookupLists
		{
			[ComboBoxComplexBinding(
				Control = "_general.ProviderNumberType",
				NameField = 
				"TypeName",
				ValueField =
				"TypeID")]
			ProviderNumberType,
			
			[ComboBoxComplexBinding(
				Control = "_general.AttachToField",
				NameField = "AttachConditionsTypeName",
				ValueField = "TypeID")]
			AttachConditions,
			
			[ComboBoxComplexBinding(
				Control = "_general.BillingNumberInsuranceScope",
				NameField = "Name",
				ValueField = "BillingNumberInsuranceScopeID")]
			BillingNumberInsuranceScope,
			
			[ComboBoxComplexBinding(
				Control = "_general.LocationField",
				NameField = "Name",
				ValueField = "ServiceLocationID")]
			ServiceLocations

		}
		#endregion

		#region Events
		/// <summary>
		/// None of these events carry data beyond the sender, and each is raised only when it has a
		/// subscriber.
		/// </summary>
		public event EventHandler ShowInsurancePlanDetail;
		public event EventHandler SelectInsurancePlan;
		public event EventHandler ClearInsurancePlan;
		public event EventHandler ShowInsuranceCompanyDetail;
		public event EventHandler SelectInsuranceCompany;
		public event EventHandler ClearInsuranceCompany;
		#endregion

		#region Private Fields

		private ProviderNumberDetailGeneral _general;
		private DataView _providerNumbersDV;
		/// <summary>
		/// Tracks which row of _providerNumbersDV is current; SaveProviderNumber writes to the row
		/// at its Position.
		/// </summary>
		private CurrencyManager _providerNumbersCM;
		private DataView _doctorDV;

		#endregion

		#region Public Properties
		public DataView ProviderNumbersDataSource
		{
			set
			{
				_providerNumbersDV = value;
				// A null view skips binding and leaves the previous CurrencyManager in place.
				if (_providerNumbersDV != null)
				{
					// The manager comes from this control's BindingContext, so its Position is the
					// row the bound child controls are showing.
					_providerNumbersCM = (CurrencyManager)this.BindingContext[_providerNumbersDV];
					BindProviderNumberData();
				}
			}
		}

		public DataView DoctorDataSource
		{
			set
			{
				_doctorDV = value;
				BindDoctorData();
			}
		}


		#endregion
			
		#region Construction/Initialization

		public ProviderNumberDetailControl()
		{
			// 
			// _general
			// 
			this._general = new ProviderNumberDetailGeneral();
			this._general.Dock = DockStyle.Fill;
			// 
			// ProviderNumberDetailControl
			// 
			this.AddControl(this._general);

			// Each handler attached here is detached again in Dispose.
			this._general.BillingNumberInsuranceScope.SelectedValueChanged += this.BillingNumberInsuranceScope_SelectedValueChanged;
			this._general.InsurancePlan.Click += this.Detail_InsurancePlan_Click;
			this._general.InsurancePlanName.DeleteEvent += this.Delete_InsurancePlanName_Clear;
			this._general.InsurancePlanName.Clicked += this.LinkText_InsurancePlanName_Clicked;

			this._general.InsuranceCompany.Click += this.Detail_InsuranceCompany_Click;
			this._general.InsuranceCompanyName.DeleteEvent += this.Delete_InsuranceCompanyName_Clear;
			this._general.InsuranceCompanyName.Clicked += this.LinkText_InsuranceCompanyName_Clicked;
		}

		protected override void Dispose(bool disposing)
		{
			this._general.BillingNumberInsuranceScope.SelectedValueChanged -= this.BillingNumberInsuranceScope_SelectedValueChanged;
			this._general.InsurancePlan.Click -= this.Detail_InsurancePlan_Click;
			this._general.InsurancePlanName.DeleteEvent -= this.Delete_InsurancePlanName_Clear;
			this._general.InsurancePlanName.Clicked -= this.LinkText_InsurancePlanName_Clicked;

			this._general.InsuranceCompany.Click -= this.Detail_InsuranceCompany_Click;
			this._general.InsuranceCompanyName.DeleteEvent -= this.Delete_InsuranceCompanyName_Clear;
			this._general.InsuranceCompanyName.Clicked -= this.LinkText_InsuranceCompanyName_Clicked;

			base.Dispose(disposing);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Hiding is switched on only at load; setting it reruns the scope layout, so from then
			// on the unused insurance pair is hidden.
			this._general.EnableHiding = true;
		}

		protected override void EnforceSecurity()
		{
			bool hasPermissionInsurancePlan =
				SystemSettingsController.HasPermission(SecurityPermission.SettingsProviderNumbersBillableInsurancePlan);
			bool hasPermissionInsuranceCompany =
				SystemSettingsController.HasPermission(SecurityPermission.SettingsProviderNumbersBillableInsuranceCompany);

			// Existing rows need edit permission and new rows need add permission; without it the
			// whole control is read-only.
			if (Editing)
			{
				ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.SettingsProviderNumbersEditAccess);
			}
			else
			{
				ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.SettingsProviderNumbersAddAccess);
			}
			// Update state of the save button
			_saveButton.Enabled = !ReadOnly;

			// Each insurance button also needs its own permission, e.g. a user with edit access
			// but no plan permission can edit the row but not pick a plan.
			this._general.InsurancePlan.Enabled = hasPermissionInsurancePlan && !ReadOnly;
			this._general.InsuranceCompany.Enabled = hasPermissionInsuranceCompany && !ReadOnly;

			base.EnforceSecurity();
		}
		#endregion

		#region CommandUpdateUI
		private void BindDoctorData()
		{
			AddBinding(this._general.DoctorName, "Text", this._doctorDV, "DisplayDoctorName");
		}

		private void BindProviderNumberData()
		{
			AddBinding(this._general.ProviderNumberType, "SelectedValue", _providerNumbersDV, "ProviderNumberTypeID");
			AddBinding(this._general.AttachToField, "SelectedValue", _providerNumbersDV, "AttachConditionsTypeID");
			AddBinding(this._general.InsurancePlanName, "Text", _providerNumbersDV, "InsuranceCompanyPlanName");
			AddBinding(this._general.LocationField, "SelectedValue", _providerNumbersDV, "LocationID");
			AddBinding(this._general.ProviderNumber, "Text", _providerNumbersDV, "ProviderNumber");
			AddBinding(this._general.InsuranceCompanyName, "Text", _providerNumbersDV, "InsuranceCompanyName");
			AddBinding(this._general.BillingNumberInsuranceScope, "SelectedValue", _providerNumbersDV, "BillingNumberInsuranceScopeID");

			// The text box takes its limit from the DataTable column, so typed input can't exceed
			// what the ProviderNumber column accepts.
			this._general.ProviderNumber.MaxLength = this._providerNumbersDV.Table.Columns["ProviderNumber"].MaxLength;
		}

		public void SaveProviderNumber()
		{
			// Requires ProviderNumbersDataSource to have been set with a non-null view, since both
			// the view and the manager are used here.
			DataRowView drv = _providerNumbersDV[this._providerNumbersCM.Position];
			// The name columns are not bound, so they are filled from the combo boxes' display
			// text to keep them in step with the bound IDs.
			drv["ProviderNumberTypeName"] = this._general.ProviderNumberType.Text;
			drv["AttachConditionsTypeName"] = this._general.AttachToField.Text;
			drv["LocationName"] = this._general.LocationField.Text;

			string name = string.Empty;
			string resolveName = string.Empty;
			// The cast needs the column to hold an int; a DBNull value here throws.
			int billingNumberInsuranceScopeID = (int)drv["BillingNumberInsuranceScopeID"];
			// For example scope 2 (InsuranceCompany) stores "Insurance Company" and the company
			// link's text as ResolvedPayerName; a value outside the three cases leaves both as
			// empty strings.
			switch (billingNumberInsuranceScopeID)
			{
				case (int)ProviderNumberDetailGeneral.InsuranceScope.AllPayers:
					name = "All Insurance Companies and Plans";
					resolveName = "All Insurance Companies and Plans";
					break;
				case (int)ProviderNumberDetailGeneral.InsuranceScope.InsuranceCompany:
					name = "Insurance Company";
					resolveName = this._general.InsuranceCompanyName.Text;
					break;
				case (int)ProviderNumberDetailGeneral.InsuranceScope.InsurancePlan:
					name = "Insurance Plan";
					resolveName = this._general.InsurancePlanName.Text;
					break;
			}
			drv["BillingNumberInsuranceScopeName"] = name;
			drv["ResolvedPayerName"] = resolveName;

		}

		#endregion

		#region Events

		void BillingNumberInsuranceScope_SelectedValueChanged(object sender, EventArgs e)
		{
			object val = this._general.BillingNumberInsuranceScope.SelectedValue;
			// While a data source is being bound, SelectedValue can be null or the list item
			// itself rather than the ID, so those values do not change the layout.
			if (val == null || val is DataRowView)
			{
				// binding details will be taken care of by certain methods. 
				// By-passing this combo-box populate.
				return;
			}
			try
			{
				// A value that is not a boxed int, or a scope the child rejects, throws; the catch
				// passes it to ExceptionHandler instead of letting it escape the event.
				int insuranceScopeId = (int)val;
				this._general.ViewInsuranceScope = (ProviderNumberDetailGeneral.InsuranceScope)insuranceScopeId;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Clicking the plan name link asks the host to show the plan's details, while the plan
		/// button asks it to select a plan.
		/// </summary>
		private void LinkText_InsurancePlanName_Clicked(object sender, EventArgs e)
		{
			if (ShowInsurancePlanDetail != null)
			{
				ShowInsurancePlanDetail(this, EventArgs.Empty);
			}
		}

		private void LinkText_InsuranceCompanyName_Clicked(object sender, EventArgs e)
		{
			if (this.ShowInsuranceCompanyDetail != null)
			{
				ShowInsuranceCompanyDetail(this, EventArgs.Empty);
			}
		}

		void Detail_InsurancePlan_Click(object sender, EventArgs e)
		{
			if (this.SelectInsurancePlan != null)
			{
				SelectInsurancePlan(this, EventArgs.Empty);
			}
		}

		void Detail_InsuranceCompany_Click(object sender, EventArgs e)
		{
			if (this.SelectInsuranceCompany != null)
			{
				SelectInsuranceCompany(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The link's delete action only raises ClearInsurancePlan; the row itself is left for the
		/// host to change.
		/// </summary>
		void Delete_InsurancePlanName_Clear(object sender, EventArgs e)
		{
			if (this.ClearInsurancePlan != null)
			{
				ClearInsurancePlan(this, EventArgs.Empty);
			}
		}

		void Delete_InsuranceCompanyName_Clear(object sender, EventArgs e)
		{
			if (this.ClearInsuranceCompany != null)
			{
				ClearInsuranceCompany(this, EventArgs.Empty);
			}
		}
		#endregion
	} 
}
