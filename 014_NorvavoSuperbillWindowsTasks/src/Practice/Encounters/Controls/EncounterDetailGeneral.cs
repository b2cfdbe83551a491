/*
 * Hosts the general encounter-detail editors in a WinForms user control laid out with a DevExpress
 * layout control. The constructor runs the designer's InitializeComponent first and then adjusts
 * the layout. It hooks the charges control's orphan-diagnosis event only when that practice
 * feature is on. It opens the layout customization menu only to users with read-write
 * authorization. It also places a customize button in the payment group, which stays hidden unless
 * a customer feature flag is enabled. Dispose detaches the layout, charges and load event handlers
 * and then disposes each child editor explicitly.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls.DevExWrapper;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public partial class EncounterDetailGeneral : UserControl
    {
        public int CurrentPatientCaseID = -1;
        public string CurrentPrimaryCaseName = "";
        private bool isPrimaryFirstTime = true;
        private bool isSecondaryFirstTime = true;

        #region Constructors and Destructors

        public EncounterDetailGeneral()
        {
            InitializeComponent();

            // The subscription is conditional, but the matching removal in Dispose runs whether or
            // not the feature was enabled.
            if (PracticeController.PmOrphanDXCodesFeatureEnabled)
            {
                this.encounterChargesControl.ShowOrHideOrphanDiagCodes += this.EncounterDetailGeneral_ShowOrHideOrphanDiagCodes;
            }

            this.LayoutControl.RegisterUserCustomizatonForm(typeof(EncounterLayoutCustomizationForm));
            // The value is read once, at construction, so a permission change takes effect only
            // when a new control is created.
            this.LayoutControl.AllowCustomizationMenu = SystemSettingsController.HasPermission(SecurityPermission.AuthorizationReadAndWrite);

            // The button and its layout item are always added before the flag check below, so with
            // the flag off they stay in place but are hidden.
            this.LayoutControl.Controls.Add(customizeButton);

            this.PaymentGroup.Items.AddRange(new DevExpress.XtraLayout.LayoutControlItem[] { this.customizationLayoutControlItem});

            // Setting Visibility to Never and excluding the item from the customization form keeps
            // users from dragging the button back in through layout customization.
            if (!CustomerSettingsController.IsFeatureEnabled("dark-feature.ndc-phase-1"))
            {
                this.customizeButton.Visible = false;
                this.customizationLayoutControlItem.Visibility = LayoutVisibility.Never;
                this.customizationLayoutControlItem.ShowInCustomizationForm = false;
            }
        }

        /// <summary>
        /// Any typed text is accepted once it is upper-cased, so "abc" is stored as "ABC" and is
        /// never rejected.
        /// </summary>
        private void loolupComboControl1_ValidateText(object sender, ValidateTextEventArgs arg)
        {
            arg.Text = arg.Text.ToUpper();
            arg.Response = LoolupComboControl.ValidateResponses.TextValid;
        }

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components stays null when the designer created no components, so it is only
                // disposed when it exists.
                if (components != null)
                {
                    components.Dispose();
                }

                // Every teardown step shares one try block, so an exception stops the remaining
                // disposals but is swallowed, and base.Dispose below still runs.
                try
                {
                    // Layout control events
                    this.LayoutControl.ShowCustomization -= this.LayoutControl_ShowCustomization;
                    this.LayoutControl.HideCustomization -= this.LayoutControl_HideCustomization;
                    this.LayoutControl.ShowContextMenu -= this.LayoutControl_ShowContextMenu;
                    this.LayoutControl.LayoutUpgrade -= this.LayoutControl_LayoutUpgrade;

                    // The handlers are detached before the layout control is disposed, so none of
                    // them fire during its teardown.
                    this.LayoutControl.Dispose();

                    // The orphan-diagnosis handler is removed before the charges control is
                    // disposed, so the disposed control keeps no reference back to this one.
                    encounterChargesControl.ShowOrHideOrphanDiagCodes -= this.EncounterDetailGeneral_ShowOrHideOrphanDiagCodes;
                    this.encounterChargesControl.Dispose();

                    // Unhook events
                    this.Load -= this.EncounterDetailGeneral_Load;

                    // Dispose up front of child controls
                    this.SchedulingProviderEdit.Dispose();
                    this.PTAProviderEdit.Dispose();
                    this.RenderingProviderEdit.Dispose();
                    this.ServiceLocationEdit.Dispose();
                    this.POSEdit.Dispose();
                    this.ICDModeEdit.Dispose();
                    this.customizeButton.Dispose();

                    this.edtPaymentMethod1.Dispose();
                    this.PaymentCategory1.Dispose();

                    this.PrincipalDiagnosisEdit.Dispose();
                    this.AdmittingDiagnosis.Dispose();
                    this.PrincipalProcedureEdit.Dispose();
                    this.DRGEdit.Dispose();
                    this.AdmissionTypeEdit.Dispose();
                    this.PointOfOriginEdit.Dispose();
                    this.AdmissionDischargeStatusEdit.Dispose();
                    this.ClaimTypeEdit.Dispose();
                    this.OperatingProviderEdit.Dispose();
                    this.OtherProviderEdit.Dispose();
                    this.SubmitReasonEditCMS1500.Dispose();
                    this.SubmitReasonEditUB04.Dispose();
                    this.AdmissionHourEdit.Dispose();
                    this.DischargeHourEdit.Dispose();

                    this.secondaryClaimTypeEdit.Dispose();
                    this.orphanDiagCode1.Dispose();
                    this.orphanDiagCode2.Dispose();
                    this.orphanDiagCode3.Dispose();
                    this.orphanDiagCode4.Dispose();
                    this.orphanDiagCode5.Dispose();
                    this.orphanDiagCode6.Dispose();
                    this.orphanDiagCode7.Dispose();
                    this.orphanDiagCode8.Dispose();
                    this.orphanDiagCode9.Dispose();
                    this.orphanDiagCode10.Dispose();
                    this.orphanDiagCode11.Dispose();
                    this.orphanDiagCode12.Dispose();

                    this.modeComboBox.Dispose();
                }
                catch { }
            }
            // The base call runs for both disposing values and after any swallowed teardown
            // failure.
            base.Dispose(disposing);
        }

        #endregion
    }
}
