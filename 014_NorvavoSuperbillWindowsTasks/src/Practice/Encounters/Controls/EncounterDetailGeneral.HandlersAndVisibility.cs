/*
 * Event handlers and visibility helpers for the general tab of an encounter detail screen, built
 * on a DevExpress layout control. Label clicks pass delegate fields to Control.Invoke to request
 * eligibility checks, eligibility reports and case details; label hovers show policy-number
 * tooltips, and insurance label clicks open a case dialog. Changes to either submit-reason edit
 * run EnableDisableCtrlNumberEdit, which enables or clears the matching document control number
 * field. GetGroupsState packs group expansion into a bit mask, and SetGroupsState applies one and
 * keeps it in _groupState for ResetGroupState. Other methods show or hide layout items by feature
 * flag, claim type and diagnosis-code count, and re-raise customization form buttons as this
 * control's own events.
 */
using DevExpress.Data;
using DevExpress.Data.Utils;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Customization;
using DevExpress.XtraLayout.Utils;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.DocumentManagementServer.Client;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Practice;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SortOrder = DevExpress.Data.ColumnSortOrder;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public partial class EncounterDetailGeneral : UserControl
    {
        /// <summary>
        /// Opens the charges control's customization menu at the current screen position of the
        /// mouse pointer, so the menu appears beside the clicked button.
        /// </summary>
        private void CustomizeButtonOnClick(object sender, EventArgs e)
        {
            System.Drawing.Point p = System.Windows.Forms.Control.MousePosition;
            this.encounterChargesControl.ShowCustomizationMenu(p);
        }

        /// <summary>
        /// The explanation only appears while the checkbox is disabled, which
        /// EncounterDetailGeneral_ShowOrHideOrphanDiagCodes does once 12 or more unique diagnosis
        /// codes exist. A new ToolTip is created on each hover.
        /// </summary>
        private void lblIncludeOrphanDXCodes_MouseHover(object sender, EventArgs e)
        {
            if (!chkboxIncludeOrphanDXCodes.Enabled)
            {
                ToolTip t = new ToolTip();
                t.SetToolTip(this.lblIncludeOrphanDXCodes, "A maximum of 12 diagnosis codes is allowed.");
                // OwnerDraw routes painting through tooltip_Draw, so the BackColor set below is
                // used for the background.
                t.OwnerDraw = true;
                t.Draw += new DrawToolTipEventHandler(tooltip_Draw);
                t.BackColor = SystemColors.Control;
            }
        }

        /// <summary>
        /// Paints the tooltip with the standard background, border and text, using the colors set
        /// on the ToolTip.
        /// </summary>
        private void tooltip_Draw(object sender, DrawToolTipEventArgs e)
        {
            e.DrawBackground();
            e.DrawBorder();
            e.DrawText();
        }

        /// <summary>
        /// Ties the label's content visibility to the checkbox, then shows or hides the rest of the
        /// orphan-code layout to match.
        /// </summary>
        private void chkboxIncludeOrphanDXCodes_CheckedChanged(object sender, EventArgs e)
        {
            CheckEdit chkEdit = sender as CheckEdit;
            orphanDXCodesLabelLayoutItem.ContentVisible = chkEdit.Checked;
            this.ToggleOrphanCodeLayoutDisplay(chkEdit.Checked);
        }

        /// <summary>
        /// Passes 12 to ShowOrHideOrphanDiagCodesAlignment when showing and 0 when hiding. Only the
        /// show path recalculates the orphan diagnosis-code total on the charges control.
        /// </summary>
        public void ToggleOrphanCodeLayoutDisplay(bool show)
        {
            if (show)
            {
                this.ShowOrHideOrphanDiagCodesAlignment(12, false);
                //Recalculate orphan diag codes if check is selected (if its already selected - then no changes on UI).
                this.encounterChargesControl.CalcTotalOrphanDiagCodes(null);

                this.orphanDXCodesLabelLayoutItem.Visibility = LayoutVisibility.Always;
            }
            else
            {
                this.ShowOrHideOrphanDiagCodesAlignment(0, false);
                this.orphanDXCodesLabelLayoutItem.Visibility = LayoutVisibility.Never;
            }
        }
        /// <summary>
        /// Builds a new DevExpress tooltip for the given insurance label, showing the policy number
        /// stored at index precedence (0 primary, 1 secondary) in the shared
        /// EncounterDetailControl.policyNumbers list. Callers check that the index exists and holds
        /// a non-empty value first.
        /// </summary>
        private void LoadtoolTipdata(Label lblInsurance, int precedence, bool isFirstTime)
        {
            ToolTipController toolTipController1 = new DevExpress.Utils.ToolTipController();
            toolTipController1.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(170)))));
            toolTipController1.ToolTipLocation = ToolTipLocation.TopCenter;

            // The leading spaces and the 10-pixel padding added in tooltip_CalcSize keep the text
            // clear of the tooltip edge.
            string policyNumber = string.Format("  Policy # : {0}", EncounterDetailControl.policyNumbers[precedence]);
            toolTipController1.SetToolTip(lblInsurance, policyNumber);
            toolTipController1.CalcSize += new DevExpress.Utils.ToolTipControllerCalcSizeEventHandler(tooltip_CalcSize);
            // The tooltip is shown at once only on the first hover of each label, read from the
            // isPrimaryFirstTime and isSecondaryFirstTime fields that the hover handlers clear
            // right after this call.
            if ((isPrimaryFirstTime && lblInsurance == lblPrimaryInsurance) || (isSecondaryFirstTime && lblInsurance == lblSecondaryInsurance))
            {
                toolTipController1.ShowHint(policyNumber);
            }
        }

        /// <summary>
        /// Shows the secondary policy tooltip only when eligibility checking is enabled for this
        /// practice and the list holds at least two entries. An empty second entry shows nothing
        /// and leaves the first-time flag set.
        /// </summary>
        private void lblSecondaryInsurance_MouseHover(object sender, EventArgs e)
        {
            if (EncountersArea.PatientEligibilityCheckFeatureEnabledPractices[this.PracticeId]
                    && EncounterDetailControl.policyNumbers != null
                    && EncounterDetailControl.policyNumbers.Count > 1)
            {
                if (string.IsNullOrEmpty(EncounterDetailControl.policyNumbers[1]))
                {
                    return;
                }
                this.LoadtoolTipdata(this.lblSecondaryInsurance, 1, isSecondaryFirstTime);
                isSecondaryFirstTime = false;
            }
        }

        /// <summary>
        /// Same as the secondary handler but for index 0, so at least one policy-number entry is
        /// required.
        /// </summary>
        private void lblPrimaryInsurance_MouseHover(object sender, EventArgs e)
        {
            if (EncountersArea.PatientEligibilityCheckFeatureEnabledPractices[this.PracticeId]
                && EncounterDetailControl.policyNumbers != null
                && EncounterDetailControl.policyNumbers.Count > 0)
            {
                if (string.IsNullOrEmpty(EncounterDetailControl.policyNumbers[0]))
                {
                    return;
                }
                this.LoadtoolTipdata(this.lblPrimaryInsurance, 0, isPrimaryFirstTime);
                isPrimaryFirstTime = false;
            }
        }

        /// <summary>
        /// Pads the computed tooltip size by 10 pixels in each direction; a 100x20 tooltip becomes
        /// 110x30.
        /// </summary>
        private void tooltip_CalcSize(object sender, DevExpress.Utils.ToolTipControllerCalcSizeEventArgs e)
        {
            e.Size = new Size(e.Size.Width + 10, e.Size.Height + 10);
        }

        private void SubmitReasonEditUB04_EditValueChanged(object sender, EventArgs e)
        {
            EnableDisableCtrlNumberEdit();
        }

        /// <summary>
        /// Splits width between two side-by-side panels by ratioLeft, truncating the left share.
        /// For width 300 and ratio 0.33 the left panel gets 99 pixels and the right panel starts at
        /// 99 with 201, so the two always fill the full width.
        /// </summary>
        private void layoutSplitPanels(int width, Panel leftPanel, Panel rightPanel, double ratioLeft)
        {
            leftPanel.Left = 0;
            leftPanel.Width = (int)(width * ratioLeft);

            rightPanel.Left = leftPanel.Width;
            rightPanel.Width = width - leftPanel.Width;
        }
        /// <summary>
        /// Splits width into equal halves with integer division. For an odd width such as 301 both
        /// panels get 150, the right one starting at 150, so together they cover 300 pixels.
        /// </summary>
        private void layoutSplitPanels(int width, Panel leftPanel, Panel rightPanel)
        {
            leftPanel.Left = 0;
            leftPanel.Width = width / 2;

            rightPanel.Left = width / 2;
            rightPanel.Width = width / 2;
        }

        private void EncounterDetailGeneral_Load(object sender, EventArgs e)
        {
            LayoutControl.UseLocalBindingContext = true;
            LayoutControl.SetTextLen(120);
            this.LayoutControl.OptionsItemText.TextAlignMode = TextAlignMode.AutoSize; //This will allow us to set the text length of the layout item equal to that of the label without truncating.
        }

        private void SubmitReasonEdit_EditValueChanged(object sender, EventArgs e)
        {
            this.EnableDisableCtrlNumberEdit();
        }

        /// <summary>
        /// Opens the help article on adding 12 diagnosis codes to a claim by passing its web
        /// address to Process.Start.
        /// </summary>
        private void lblOrphanDXCodesHelp_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://help.example/01_PM/Sending_and_Printing_Claims/01_Submitting_Claims/Add_12_Diagnosis_Codes_to_a_Claim");
        }

        /// <summary>
        /// While the label reads "View Policy Details" a click only requests the case detail task.
        /// Otherwise the eligibility inputs are validated first, and the primary check runs only if
        /// neither the date of service nor the rendering provider shows "None".
        /// </summary>
        private void lblPrimaryEligibilityCheck_Clicked(object sender, EventArgs e)
        {
            if (lblPrimaryEligibilityCheck.Text.Equals("View Policy Details"))
            {
                Invoke(Request_CaseDetailTask, this, EventArgs.Empty);
                return;
            }
            this.Invoke(ValidateEligibilityCheck, this, EventArgs.Empty);
            if (DateOfServiceEdit.Text.Equals("None") || RenderingProviderEdit.Text.Equals("None"))
            {
                return;
            }
            // Clears the previous eligibility status before the new check runs, so a stale result
            // is not left on screen.
            this.lblPrimaryEligibility.Text = string.Empty;
            this.Invoke(this.CheckPatientEligibilityPrimary, this, EventArgs.Empty);
        }

        private void lblPrimaryEligibilityReport_Clicked(object sender, EventArgs e)
        {
            this.Invoke(Request_EligibilityReportTaskPrimary, this, EventArgs.Empty);
        }

        /// <summary>
        /// Mirrors the primary handler for the secondary policy: "View Policy Details" opens the
        /// case detail, otherwise the same validation and "None" tests guard the secondary check.
        /// </summary>
        private void lblSecondaryEligibilityCheck_Clicked(object sender, EventArgs e)
        {
            if (lblSecondaryEligibilityCheck.Text.Equals("View Policy Details"))
            {
                Invoke(Request_CaseDetailTask, this, EventArgs.Empty);
                return;
            }
            this.Invoke(ValidateEligibilityCheck, this, EventArgs.Empty);
            if (DateOfServiceEdit.Text.Equals("None") || RenderingProviderEdit.Text.Equals("None"))
            {
                return;
            }
            this.lblSecondaryEligibility.Text = string.Empty;
            this.Invoke(CheckPatientEligibilitySecondary, this, EventArgs.Empty);
        }

        private void lblSecondaryEligibilityReport_Clicked(object sender, EventArgs e)
        {
            this.Invoke(Request_EligibilityReportTaskSecondary, this, EventArgs.Empty);
        }

        /// <summary>
        /// No dialog opens when the primary insurance label is empty. Otherwise a modal dialog over
        /// the parent form shows a link with the case name, and CaseNameLabel_Clicked handles
        /// clicks on it.
        /// </summary>
        private void lblPrimaryInsurance_Clicked(object sender, EventArgs e)
        {
            if (this.lblPrimaryInsurance.Text == string.Empty)
            {
                return;
            }
            EncounterDetailMessageBox _primaryCaseDialog = new EncounterDetailMessageBox();
            _primaryCaseDialog.SetLinkLabel("Case: " + CurrentPrimaryCaseName, delegate(object s, EventArgs eventArgs)
            {
                CaseNameLabel_Clicked(s, eventArgs, _primaryCaseDialog);
            });
            _primaryCaseDialog.ShowDialog(this.ParentForm);
        }

        /// <summary>
        /// Does nothing when the secondary insurance label is empty; otherwise opens the same kind
        /// of modal case dialog as the primary handler.
        /// </summary>
        private void lblSecondaryInsurance_Click(object sender, EventArgs e)
        {
            if (this.lblSecondaryInsurance.Text == string.Empty)
            {
                return;
            }
            EncounterDetailMessageBox _secondaryCaseDialog = new EncounterDetailMessageBox();
            _secondaryCaseDialog.SetLinkLabel("Case: " + CurrentPrimaryCaseName, delegate(object s, EventArgs eventArgs)
            {
                CaseNameLabel_Clicked(s, eventArgs, _secondaryCaseDialog);
            });
            _secondaryCaseDialog.ShowDialog(this.ParentForm);
        }

        /// <summary>
        /// Disposes the dialog first, ending its modal display, and then requests the case detail
        /// task through Control.Invoke.
        /// </summary>
        private void CaseNameLabel_Clicked(object sender, EventArgs e, EncounterDetailMessageBox mBox)
        {
            mBox.Dispose();
            Invoke(Request_CaseDetailTask, this, EventArgs.Empty);
        }

        /// <summary>
        /// The submit-reason edits hold key values, so each key is mapped to its display value. A
        /// control number is allowed only when that display value is 6, 7 or 8; otherwise the
        /// control number edit is disabled and its value cleared.
        /// </summary>
        public void EnableDisableCtrlNumberEdit()
        {
            object objSubmitReason = null;
            // A null or DBNull edit value leaves objSubmitReason null, which disables the CMS-1500
            // control number.
            if (SubmitReasonEditCMS1500.EditValue != null
                && SubmitReasonEditCMS1500.EditValue != DBNull.Value)
            {
                objSubmitReason = SubmitReasonEditCMS1500.Properties.GetDisplayValueByKeyValue(
                    SubmitReasonEditCMS1500.EditValue);
            }

            bool bEnableCtrlNumber = objSubmitReason != null
                                        && (objSubmitReason.ToString() == "6"
                                            || objSubmitReason.ToString() == "7"
                                            || objSubmitReason.ToString() == "8");

            this.DocumentCtrlNumberEditCMS1500.Enabled = bEnableCtrlNumber;
            if (!bEnableCtrlNumber)
            {
                DocumentCtrlNumberEditCMS1500.EditValue = "";
            }

            if (SubmitReasonEditUB04.EditValue != null
                && SubmitReasonEditUB04.EditValue != DBNull.Value)
            {
                objSubmitReason = this.SubmitReasonEditUB04.Properties.GetDisplayValueByKeyValue(this.SubmitReasonEditUB04.EditValue);
            }

            bEnableCtrlNumber = objSubmitReason != null
                                        && (objSubmitReason.ToString() == "6"
                                            || objSubmitReason.ToString() == "7"
                                            || objSubmitReason.ToString() == "8");

            this.DocumentCtrlNumberEditUB04.Enabled = bEnableCtrlNumber;
            if (!bEnableCtrlNumber)
            {
                DocumentCtrlNumberEditUB04.EditValue = "";
            }
        }

        /// <summary>
        /// Packs group expansion into a bit mask: hospitalization dates is bit 0 (1), CMS misc is
        /// bit 1 (2), ambulance is bit 2 (4) and UB-04 misc is bit 3 (8). With only hospitalization
        /// dates and ambulance expanded the result is 1 + 4 = 5.
        /// </summary>
        public long GetGroupsState()
        {
            long result = 0;

            if (this.HospitalizationDatesGroup.Expanded)
                result += (1 << 0);
            if (this.miscCMSControlGroup.Expanded)
                result += (1 << 1);
            if (this.AmbulanceLayoutGroup.Expanded)
                result += (1 << 2);
            if (this.miscUB04ControlGroup.Expanded)
                result += (1 << 3);

            return result;
        }

        /// <summary>
        /// Reverses GetGroupsState and stores the mask in _groupState so ResetGroupState can apply
        /// it again later. Only the four lowest bits are read; any higher bits are kept in
        /// _groupState but ignored.
        /// </summary>
        public void SetGroupsState(long state)
        {
            _groupState = state;

            // BitConverter.GetBytes uses the machine's byte order; on little-endian hardware bit 0
            // of the BitArray is the lowest bit of state, so 5 expands hospitalization dates and
            // ambulance and collapses the other two.
            BitArray bits = new BitArray(BitConverter.GetBytes(state));
            this.HospitalizationDatesGroup.Expanded = bits[0];
            this.miscCMSControlGroup.Expanded = bits[1];
            this.AmbulanceLayoutGroup.Expanded = bits[2];
            this.miscUB04ControlGroup.Expanded = bits[3];
        }

        public void ResetGroupState()
        {
            SetGroupsState(_groupState);
        }

        /// <summary>
        /// Forwards to the charges control, which does the fee recalculation.
        /// </summary>
        public void RecalulateAllFees()
        {
            encounterChargesControl.RecalulateAllFees();
        }

        /// <summary>
        /// Hides the primary ICD label item when there is no primary insurance text. It never sets
        /// the item back to visible.
        /// </summary>
        public void HideICD10Feature()
        {
            if (string.IsNullOrEmpty(this.lblPrimaryInsurance.Text))
            {
                this.layoutControlItemPrimaryICDLabel.Visibility = LayoutVisibility.Never;
            }
        }

        /// <summary>
        /// Every eligibility item is first set back to Always so each call starts from the same
        /// state regardless of earlier calls. With the feature enabled, only the parts for a
        /// missing primary or secondary insurance are hidden. With it disabled, all eligibility
        /// items are hidden and the secondary insurance group stays visible only when a secondary
        /// insurance exists.
        /// </summary>
        public void HidePatientEligibilityCheckFeature(bool isPatientEligibilityCheckFeatureEnabled)
        {
            this.primaryEligibilityReportLayoutItem.Visibility = LayoutVisibility.Always;
            this.primaryEligibilityCheckLayoutItem.Visibility = LayoutVisibility.Always;
            this.primaryInsurancePolicyCheckboxLayoutItem.Visibility = LayoutVisibility.Always;
            this.secondaryEligibilityCheckLayoutItem.Visibility = LayoutVisibility.Always;
            this.secondaryEligibilityReportLayoutItem.Visibility = LayoutVisibility.Always;
            this.secondaryInsurancePolicyCheckboxLayoutItem.Visibility = LayoutVisibility.Always;
            this.SecondaryInsuranceGroup.Visibility = LayoutVisibility.Always;
            if (isPatientEligibilityCheckFeatureEnabled)
            {
                if (string.IsNullOrEmpty(this.lblPrimaryInsurance.Text))
                {
                    this.primaryEligibilityReportLayoutItem.Visibility = LayoutVisibility.Never;
                    this.primaryEligibilityCheckLayoutItem.Visibility = LayoutVisibility.Never;
                    this.primaryInsurancePolicyCheckboxLayoutItem.Visibility = LayoutVisibility.Never;
                    primaryEligibilityLayoutItem.Text = string.Empty;
                }

                if (string.IsNullOrEmpty(this.lblSecondaryInsurance.Text))
                {
                    this.SecondaryInsuranceGroup.Visibility = LayoutVisibility.Never;
                    this.secondaryInsurancePolicyCheckboxLayoutItem.Visibility = LayoutVisibility.Never;
                    this.secondaryEligibilityLayoutItem.Text = string.Empty;
                }
            }
            else
            {
                this.primaryEligibilityReportLayoutItem.Visibility = LayoutVisibility.Never;
                this.primaryEligibilityCheckLayoutItem.Visibility = LayoutVisibility.Never;
                this.primaryInsurancePolicyCheckboxLayoutItem.Visibility = LayoutVisibility.Never;
                this.secondaryEligibilityCheckLayoutItem.Visibility = LayoutVisibility.Never;
                this.secondaryEligibilityReportLayoutItem.Visibility = LayoutVisibility.Never;
                this.secondaryInsurancePolicyCheckboxLayoutItem.Visibility = LayoutVisibility.Never;
                primaryEligibilityLayoutItem.Text = string.Empty;
                secondaryEligibilityLayoutItem.Text = string.Empty;
                this.SecondaryInsuranceGroup.Visibility = !string.IsNullOrEmpty(this.lblSecondaryInsurance.Text) ? LayoutVisibility.Always : LayoutVisibility.Never;
            }
        }

        /// <summary>
        /// Enabling shows the orphan-code group and its label content. Disabling only hides the
        /// group and leaves the label's content setting unchanged.
        /// </summary>
        public void HideOrphanDXCodesFeature(bool isOrphanDxCodesFeatureEnabled)
        {
            if (isOrphanDxCodesFeatureEnabled)
            {
                this.orphanDXCodesControlGroup.Visibility = LayoutVisibility.Always;
                this.orphanDXCodesLabelLayoutItem.ContentVisible = true;
            }
            else
            {
                this.orphanDXCodesControlGroup.Visibility = LayoutVisibility.Never;
            }
        }


        /// <summary>
        /// Sets which groups and items are offered in the layout customization form. Hybrid mode
        /// offers all of them. Professional claims hide the admission, bill type, diagnosis,
        /// principal procedure, health information, operating and other provider and remarks items.
        /// Institutional claims hide the ambulance, hospitalization dates, place of service,
        /// supervising provider and local-use items. Any other claim type outside hybrid mode
        /// changes nothing.
        /// </summary>
        public void MarkInvisibleFields(int claimType, bool ishybridMode)
        {
            if (ishybridMode)
            {
                AdmissionGroup.ShowInCustomizationForm = true;
                BillTypeGroup.ShowInCustomizationForm = true;
                DiagnosisGroup.ShowInCustomizationForm = true;
                ProncipalProcedureGroup.ShowInCustomizationForm = true;
                HealthInformationGroup.ShowInCustomizationForm = true;
                OperatingProviderLayoutItem.ShowInCustomizationForm = true;
                OtherProviderLayoutItem.ShowInCustomizationForm = true;
                RemarksGroup.ShowInCustomizationForm = true;
                AmbulanceLayoutGroup.ShowInCustomizationForm = true;
                HospitalizationDatesGroup.ShowInCustomizationForm = true;
                PlaceOfServiceLayoutItem.ShowInCustomizationForm = true;
                SupervisingProviderLayoutItem.ShowInCustomizationForm = true;
                layoutControlItem1.ShowInCustomizationForm = true;
                miscCMSControlGroup.ShowInCustomizationForm = true;
                miscUB04ControlGroup.ShowInCustomizationForm = true;
                LocalUseBox10dLayoutItem.ShowInCustomizationForm = true;
                LocalUseBox19LayoutItem.ShowInCustomizationForm = true;

                SubmitReasonLayoutItem.ShowInCustomizationForm = true;
                SubmitReasonUB04LayoutItem.ShowInCustomizationForm = true;
                DocumentCtrlNumberCMS1500.ShowInCustomizationForm = true;
                DocumentCtrlNumberUB04.ShowInCustomizationForm = true;

                LayoutControl.SetTextLen(120);
            }
            else
            {
                if (claimType == (int)EncounterClaimTypeEnum.Professional)
                {
                    AdmissionGroup.ShowInCustomizationForm = false;
                    BillTypeGroup.ShowInCustomizationForm = false;
                    DiagnosisGroup.ShowInCustomizationForm = false;
                    ProncipalProcedureGroup.ShowInCustomizationForm = false;
                    HealthInformationGroup.ShowInCustomizationForm = false;
                    OperatingProviderLayoutItem.ShowInCustomizationForm = false;
                    OtherProviderLayoutItem.ShowInCustomizationForm = false;
                    RemarksGroup.ShowInCustomizationForm = false;
                    AmbulanceLayoutGroup.ShowInCustomizationForm = true;
                    HospitalizationDatesGroup.ShowInCustomizationForm = true;
                    PlaceOfServiceLayoutItem.ShowInCustomizationForm = true;
                    SupervisingProviderLayoutItem.ShowInCustomizationForm = true;
                    layoutControlItem1.ShowInCustomizationForm = true;
                    miscCMSControlGroup.ShowInCustomizationForm = true;
                    miscUB04ControlGroup.ShowInCustomizationForm = true;
                    LocalUseBox10dLayoutItem.ShowInCustomizationForm = true;
                    LocalUseBox19LayoutItem.ShowInCustomizationForm = true;

                    SubmitReasonLayoutItem.ShowInCustomizationForm = true;
                    SubmitReasonUB04LayoutItem.ShowInCustomizationForm = true;
                    DocumentCtrlNumberCMS1500.ShowInCustomizationForm = true;
                    DocumentCtrlNumberUB04.ShowInCustomizationForm = true;

                    LayoutControl.SetTextLen(120);
                }
                else if (claimType == (int)EncounterClaimTypeEnum.Institutional)
                {
                    AdmissionGroup.ShowInCustomizationForm = true;
                    BillTypeGroup.ShowInCustomizationForm = true;
                    DiagnosisGroup.ShowInCustomizationForm = true;
                    ProncipalProcedureGroup.ShowInCustomizationForm = true;
                    HealthInformationGroup.ShowInCustomizationForm = true;
                    OperatingProviderLayoutItem.ShowInCustomizationForm = true;
                    OtherProviderLayoutItem.ShowInCustomizationForm = true;
                    RemarksGroup.ShowInCustomizationForm = true;
                    AmbulanceLayoutGroup.ShowInCustomizationForm = false;
                    HospitalizationDatesGroup.ShowInCustomizationForm = false;
                    PlaceOfServiceLayoutItem.ShowInCustomizationForm = false;
                    SupervisingProviderLayoutItem.ShowInCustomizationForm = false;
                    layoutControlItem1.ShowInCustomizationForm = false;
                    miscCMSControlGroup.ShowInCustomizationForm = true;
                    miscUB04ControlGroup.ShowInCustomizationForm = true;
                    LocalUseBox10dLayoutItem.ShowInCustomizationForm = false;
                    LocalUseBox19LayoutItem.ShowInCustomizationForm = false;

                    LayoutControl.SetTextLen(120);
                }
            }
        }

        /// <summary>
        /// Raised with this control as the sender when the matching button on the layout
        /// customization form is clicked.
        /// </summary>
        public event EventHandler CustomizationSaveButtonClicked;
        public event EventHandler CustomizationRestoreButtonClicked;
        public event EventHandler CustomizationCancelButtonClicked;

        /// <summary>
        /// The customization form is cast to EncounterLayoutCustomizationForm, so the layout
        /// control must be set up to create that form type. Handlers are attached on every show and
        /// removed in LayoutControl_HideCustomization, so they do not pile up across repeated
        /// openings.
        /// </summary>
        private void LayoutControl_ShowCustomization(object sender, EventArgs e)
        {
            EncounterLayoutCustomizationForm custForm = (EncounterLayoutCustomizationForm)LayoutControl.CustomizationForm;

            // SetDefaultLayout runs before the buttons are wired, recording the layout as it
            // stands when customization opens.
            LayoutControl.SetDefaultLayout();
            custForm.SaveButtonClicked += new EventHandler(EncounterDetailGeneral_SaveButtonClicked);
            custForm.RestoreButtonClicked += new EventHandler(EncounterDetailGeneral_RestoreButtonClicked);
            custForm.CancelButtonClicked += new EventHandler(custForm_CancelButtonClicked);
        }

        /// <summary>
        /// Detaches exactly the handlers attached in LayoutControl_ShowCustomization.
        /// </summary>
        private void LayoutControl_HideCustomization(object sender, EventArgs e)
        {
            EncounterLayoutCustomizationForm custForm = (EncounterLayoutCustomizationForm)LayoutControl.CustomizationForm;
            custForm.SaveButtonClicked -= EncounterDetailGeneral_SaveButtonClicked;
            custForm.RestoreButtonClicked -= EncounterDetailGeneral_RestoreButtonClicked;
            custForm.CancelButtonClicked -= custForm_CancelButtonClicked;
        }

        /// <summary>
        /// Re-raises the form's Save click as CustomizationSaveButtonClicked; with no subscribers
        /// the click is ignored.
        /// </summary>
        private void EncounterDetailGeneral_SaveButtonClicked(object sender, EventArgs e)
        {
            if (this.CustomizationSaveButtonClicked != null)
            {
                this.CustomizationSaveButtonClicked(this, EventArgs.Empty);
            }
        }

        private void EncounterDetailGeneral_RestoreButtonClicked(object sender, EventArgs e)
        {
            if (this.CustomizationRestoreButtonClicked != null)
            {
                this.CustomizationRestoreButtonClicked(this, EventArgs.Empty);
            }
        }

        private void custForm_CancelButtonClicked(object sender, EventArgs e)
        {
            if (this.CustomizationCancelButtonClicked != null)
            {
                this.CustomizationCancelButtonClicked(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handles the unique diagnosis-code count reported by the charges control. At 12 or more
        /// the orphan checkbox is disabled and unchecked. The free slots are 12 minus the count,
        /// and the flag passed along is true when no slots remain. A count of 5 gives 7 slots and
        /// false; a count of 14 gives -2 and true.
        /// </summary>
        private void EncounterDetailGeneral_ShowOrHideOrphanDiagCodes(object sender, ShowOrHideOrphanDiagnosisCodesEventArgs e)
        {
            if (e.UniqueDiagnosisCodesCount >= 12)
            {
                this.chkboxIncludeOrphanDXCodes.Enabled = false;
                this.chkboxIncludeOrphanDXCodes.Checked = false;
            }

            int unqDiagCodesCount = 12 - e.UniqueDiagnosisCodesCount;
            int isOphanDXCodesCheckBoxChecked = (unqDiagCodesCount > 0) ? 0 : 1;
            this.ShowOrHideOrphanDiagCodes(unqDiagCodesCount, (isOphanDXCodesCheckBoxChecked != 0));
        }

    }
}
