/*
 * Hosts the group number editor and binds the combo and text boxes of a GroupNumberDetailGeneral
 * to a single group numbers view. When the insurance scope combo changes, the selected ID is cast
 * to the inner control's InsuranceScope enum and passed to ViewInsuranceScope. Clicks on the plan
 * and company buttons, and the delete action on their name boxes, are forwarded as public Select
 * and Clear events, leaving the lookups to subscribers. Permissions decide whether the record is
 * read-only and which buttons work. When the owner saves, SaveGroupNumberDetail commits the first
 * row's edits.
 */
using System;
using System.Configuration.Assemblies;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.UI.Controls.Binding;
using Norvavo.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    public class GroupNumberDetailControl : BaseDetailControl
    {
        #region Lists
        /// <summary>
        /// Each member names, by path on _general, a combo box and the source columns for its
        /// display text and its value. For example, ServiceLocations targets LocationField, showing
        /// Name and storing ServiceLocationID.
        /// </summary>
        public enum LookupLists
        {
            [ComboBoxComplexBinding(Control = "_general.GroupNumberType",
                NameField = "TypeName", ValueField = "TypeID")]
                GroupNumberType,

            [ComboBoxComplexBinding(Control = "_general.AttachToField",
                NameField = "AttachConditionsTypeName", ValueField = "TypeID")]
                AttachConditions,

            [ComboBoxComplexBinding(Control = "_general.BillingNumberInsuranceScope",
                NameField = "Name", ValueField = "BillingNumberInsuranceScopeID")]
                BillingNumberInsuranceScope,
            
            [ComboBoxComplexBinding(Control = "_general.LocationField",
                NameField = "Name", ValueField = "ServiceLocationID")]
                ServiceLocations
        }
        #endregion

        private GroupNumberDetailGeneral _general;
        private System.Data.DataView _groupNumbersDV;

        public DataView GroupNumbersDataSource
        {
            set
            {
                _groupNumbersDV = value;

                // A null value is stored but binds nothing, and any bindings made earlier stay in
                // place.
                if (_groupNumbersDV != null)
                {
                    BindGroupNumberData();
                }
            }
        }

        /// <summary>
        /// Constructor!
        /// </summary>
        public GroupNumberDetailControl()
        {
            _general = new GroupNumberDetailGeneral();
            _general.Dock = DockStyle.Fill;
            AddControl(_general);

            // hook up insurance company/plan events
            _general.BillingNumberInsuranceScope.SelectedValueChanged += new EventHandler(BillingNumberInsuranceScope_SelectedValueChanged);

            // The plan button and the delete action on the plan name box map to
            // SelectInsurancePlan and ClearInsurancePlan; the company controls below map the same
            // way.
            _general.InsurancePlan.Click += new EventHandler(Detail_InsurancePlan_Click);
            _general.InsurancePlanName.DeleteEvent += new EventHandler(Delete_InsurancePlanName_Clear);

            _general.InsuranceCompany.Click += new EventHandler(Detail_InsuranceCompany_Click);
            _general.InsuranceCompanyName.DeleteEvent += new EventHandler(Delete_InsuranceCompanyName_Clear);
        }

        #region Disposal
        protected override void Dispose(bool disposing)
        {

            // Fresh delegates can remove the handlers added in the constructor because delegates
            // compare equal by target and method. The unhooking runs for both values of disposing,
            // before the base dispose.
            _general.BillingNumberInsuranceScope.SelectedValueChanged -= new EventHandler(BillingNumberInsuranceScope_SelectedValueChanged);
            _general.InsurancePlan.Click -= new EventHandler(Detail_InsurancePlan_Click);
            _general.InsurancePlanName.DeleteEvent -= new EventHandler(Delete_InsurancePlanName_Clear);

            _general.InsuranceCompany.Click -= new EventHandler(Detail_InsuranceCompany_Click);
            _general.InsuranceCompanyName.DeleteEvent -= new EventHandler(Delete_InsuranceCompanyName_Clear);

            base.Dispose(disposing);
        }
        #endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // EnableHiding is switched on only after the base load has run.
            _general.EnableHiding = true;
        }


        #region handler for changing p/L levels
        private void BillingNumberInsuranceScope_SelectedValueChanged(object sender, EventArgs e)
        {
            // update ui based on billing/Attaching level

            object value = _general.BillingNumberInsuranceScope.SelectedValue;
            // A DataRowView arrives when the combo returns its whole bound row instead of the
            // value column, and null arrives when nothing is selected; both leave the scope view
            // unchanged.
            if (value == null || value is DataRowView) 
            {
                // no up-date possible
                return;
            }

            try
            {
                // The value must be a boxed int. For example, a boxed 2 becomes the InsuranceScope
                // member whose value is 2. A boxed long or any other type fails the unbox, and the
                // exception goes to ExceptionHandler instead of escaping the event.
                int intValue = (int)value;
                _general.ViewInsuranceScope = (GroupNumberDetailGeneral.InsuranceScope) intValue;
            }
            catch (Exception ex) 
            {
                ExceptionHandler.HandleException(ex);
            }
        }
        #endregion handler for changing p/L levels


        #region Security

        protected override void EnforceSecurity()
        {
            // The two view permissions gate the plan and company buttons on top of the read-only
            // check below.
            bool allowInsurancePlan = SystemSettingsController.HasPermission(SecurityPermission.ver3_ViewInsuranceCompanyPlan);
            bool allowInsuranceCompany = SystemSettingsController.HasPermission(SecurityPermission.ver3_ViewInsuranceCompany);
            if (Editing)
            {
                ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.ver3_SaveGroupNumber);
            }
            else
            {
                ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.ver3_CreateGroupNumber);
            }

            // Example: a user editing with Save permission but without the plan view permission
            // gets Save enabled and the plan button disabled.
            _saveButton.Enabled = (ReadOnly == false);
            _general.InsurancePlan.Enabled = (allowInsurancePlan && !ReadOnly);
            _general.InsuranceCompany.Enabled = (allowInsuranceCompany && !ReadOnly);

            base.EnforceSecurity();
        }
        #endregion

        private void BindGroupNumberData()
        {
            // Combo boxes bind SelectedValue to ID columns, and text boxes bind Text to name or
            // number columns of the same view.
            AddBinding(_general.GroupNumberType, "SelectedValue", _groupNumbersDV, "GroupNumberTypeID");
            AddBinding(_general.AttachToField, "SelectedValue", _groupNumbersDV, "AttachConditionsTypeID");
            AddBinding(_general.InsurancePlanName, "Text", _groupNumbersDV, "InsuranceCompanyPlanName");
            AddBinding(_general.LocationField, "SelectedValue", _groupNumbersDV, "LocationID");
            AddBinding(_general.GroupNumber, "Text", _groupNumbersDV, "GroupNumber");
            AddBinding(_general.InsuranceCompanyName, "Text", _groupNumbersDV, "InsuranceCompanyName");
            AddBinding(_general.BillingNumberInsuranceScope, "SelectedValue", _groupNumbersDV, "BillingNumberInsuranceScopeID");

            // Copies the column's declared length limit to the text box, so typing can't exceed
            // what the GroupNumber column allows.
            _general.GroupNumber.MaxLength = _groupNumbersDV.Table.Columns["GroupNumber"].MaxLength;
        }

        /// <summary>
        /// Called by the parent when the save button is pressed.  This causes the detail
        /// to apply any changes of its current edits.
        /// </summary>
        public void SaveGroupNumberDetail()
        {
            // Only the first row of the view is committed, so the view must be set and hold at
            // least one row, or the index 0 lookup throws.
            _groupNumbersDV[0].EndEdit();
        }

        #region Events
        /// <summary>
        /// Event handler for SelectInsurancePlan.
        /// </summary>
        public event EventHandler SelectInsurancePlan;

        /// <summary>
        /// Event handler for ClearInsurancePlan.
        /// </summary>
        public event EventHandler ClearInsurancePlan;

        /// <summary>
        /// Event handler for SelectInsuranceCompany.
        /// </summary>
        public event EventHandler SelectInsuranceCompany;

        /// <summary>
        /// Event handler for ClearInsuranceCompany.
        /// </summary>
        public event EventHandler ClearInsuranceCompany;

        #endregion

        #region private
        /// <summary>
        /// Re-raises the click as SelectInsurancePlan with this control as sender and empty args.
        /// With no subscriber nothing happens, and the three handlers below follow the same
        /// pattern.
        /// </summary>
        private void Detail_InsurancePlan_Click(object sender, EventArgs e)
        {
            if (SelectInsurancePlan != null)
            {
                SelectInsurancePlan(this, EventArgs.Empty);
            }
        }

        private void Delete_InsurancePlanName_Clear(object sender, EventArgs e)
        {
            if (ClearInsurancePlan != null)
            {
                ClearInsurancePlan(this, EventArgs.Empty);
            }
        }

        private void Detail_InsuranceCompany_Click(object sender, EventArgs e)
        {
            if (SelectInsuranceCompany != null)
            {
                SelectInsuranceCompany(this, EventArgs.Empty);
            }
        }

        private void Delete_InsuranceCompanyName_Clear(object sender, EventArgs e)
        {
            if (ClearInsuranceCompany != null)
            {
                ClearInsuranceCompany(this, EventArgs.Empty);
            }
        }

        #endregion

    }
}
