/*
 * Controls which parts of the encounter detail layout are shown. One part shows or hides the
 * orphan diagnosis-code lookup editors in their layout group: it counts them in layout order, and
 * the include checkbox decides whether editors under the limit are shown. Another part upgrades a
 * restored layout one version step at a time, with each step applied only for a matching claim
 * type. Other methods trim the layout's context menu and show or hide items according to customer
 * feature flags. The orphan-code methods share chkboxIncludeOrphanDXCodes: they read it, and their
 * disable path clears and locks it.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls {
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraLayout;
    using DevExpress.XtraLayout.Helpers;
    using DevExpress.XtraLayout.Utils;
    using Norvavo.Superbill.Windows.Tasks.Controllers;
    using Norvavo.Superbill.Windows.UI.Controls.DevExWrapper;
    using DevExpress.XtraEditors;


    public partial class EncounterDetailGeneral : System.Windows.Forms.UserControl {

        /// <summary>
        /// Values are numbered implicitly, so No is 1 and ReadOnly is 2.
        /// </summary>
        public enum PaymentVisibilityLevel {
            Yes = 0,
            No,
            ReadOnly
        }

        /// <summary>
        /// Only lookup editors hosted in plain LayoutControlItems are counted, in the order the
        /// group lists them. Editors at positions 0 to diagCodeItemsToShow-1 are shown when the
        /// checkbox is checked, and the rest are hidden. For example, a limit of 3 over five
        /// editors shows 0 to 2 and hides 3 and 4. Hiding uses ContentVisible only, so the item
        /// keeps its space in the layout.
        /// </summary>
        private void ShowOrHideOrphanDiagCodes(int diagCodeItemsToShow, bool disableIncludeCheckbox = false) {
            List<BaseLayoutItem> layoutControls = this.orphanDXCodesControlGroup.Items.ConvertToTypedList();
            int currentDXCodeLUE = 0;

            // The disable path unchecks and disables the checkbox, then returns without touching
            // any editor's visibility.
            if (disableIncludeCheckbox) {
                //reset here so we can avoid messing with the check interaction logic
                this.chkboxIncludeOrphanDXCodes.Checked = false;
                chkboxIncludeOrphanDXCodes.Enabled = false;
                return;
            }
            else {
                chkboxIncludeOrphanDXCodes.Enabled = true;
            }

            foreach (var control in layoutControls) {
                // This compares the exact runtime type name, so items of a type derived from
                // LayoutControlItem are skipped.
                if (control.GetType().FullName.ToString() == "DevExpress.XtraLayout.LayoutControlItem") {
                    LayoutControlItem layoutControl = (LayoutControlItem)control;
                    if (layoutControl.Control != null && layoutControl.Control.GetType().ToString() == "Norvavo.Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx") {
                        // Every matching editor advances the counter, whether it is shown, hidden
                        // or left alone, so position alone decides which side of the limit an
                        // editor falls on.
                        if (currentDXCodeLUE >= diagCodeItemsToShow) {
                            ToggleOrphanDiagCodeItemVisibility(layoutControl, false);
                        }
                        else if (this.chkboxIncludeOrphanDXCodes.Checked) {
                            ToggleOrphanDiagCodeItemVisibility(layoutControl, true);
                        }

                        currentDXCodeLUE++;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same walk and counting as ShowOrHideOrphanDiagCodes, but toggles through the
        /// Alignment helper. That helper also sets the item's layout Visibility, so a hidden
        /// editor's item is taken out of the layout rather than leaving a blank slot.
        /// </summary>
        private void ShowOrHideOrphanDiagCodesAlignment(int diagCodeItemsToShow, bool disableIncludeCheckbox = false) {
            List<BaseLayoutItem> layoutControls = this.orphanDXCodesControlGroup.Items.ConvertToTypedList();
            int currentDXCodeLUE = 0;

            if (disableIncludeCheckbox) {
                //reset here so we can avoid messing with the check interaction logic
                this.chkboxIncludeOrphanDXCodes.Checked = false;
                this.chkboxIncludeOrphanDXCodes.Enabled = false;
                return;
            }
            else {
                this.chkboxIncludeOrphanDXCodes.Enabled = true;
            }

            foreach (var control in layoutControls) {
                if (control.GetType().FullName.ToString() == "DevExpress.XtraLayout.LayoutControlItem") {
                    LayoutControlItem layoutControl = (LayoutControlItem)control;
                    if (layoutControl.Control != null && layoutControl.Control.GetType().ToString() == "Norvavo.Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx") {
                        if (currentDXCodeLUE >= diagCodeItemsToShow) {
                            ToggleOrphanDiagCodeItemVisibilityAlignment(layoutControl, false);
                        }
                        else if (this.chkboxIncludeOrphanDXCodes.Checked) {
                            ToggleOrphanDiagCodeItemVisibilityAlignment(layoutControl, true);
                        }

                        currentDXCodeLUE++;
                    }
                }
            }
        }

        /// <summary>
        /// Changes state only when it differs from the requested one. Hiding also clears EditValue,
        /// so a hidden editor does not keep a diagnosis code. The cast relies on callers passing
        /// only items whose control is a LookUpEditEx.
        /// </summary>
        private void ToggleOrphanDiagCodeItemVisibility(LayoutControlItem item, bool show) {
            if (show && !item.ContentVisible) {
                item.ContentVisible = true;
            }
            else if (!show && item.ContentVisible) {
                //only have to hide the content visibility
                item.ContentVisible = false;
                ((LookUpEditEx)item.Control).EditValue = null;
            }
        }

        /// <summary>
        /// Sets both ContentVisible and Visibility every time, whether or not they already match.
        /// Hiding also clears the editor's value.
        /// </summary>
        private void ToggleOrphanDiagCodeItemVisibilityAlignment(LayoutControlItem item, bool show) {
            if (show) {
                item.ContentVisible = true;
                item.Visibility = LayoutVisibility.Always;
            }
            else if (!show) {
                item.ContentVisible = false;
                item.Visibility = LayoutVisibility.Never;
                ((LookUpEditEx)item.Control).EditValue = null;
            }
        }

        /// <summary>
        /// When the menu has more than one entry, its second entry is removed before the menu is
        /// shown.
        /// </summary>
        private void LayoutControl_ShowContextMenu(object sender, LayoutMenuEventArgs e) {
            if (e.Menu.Items.Count > 1) {
                e.Menu.Items.RemoveAt(1);
            }
        }

        /// <summary>
        /// Upgrades a restored layout from its saved version to the current LayoutVersion by
        /// applying each step in turn. For example, a previous version of "0" and a current version
        /// of "2" run case 0 and then case 1. A non-numeric current version skips the upgrade. A
        /// missing or non-numeric previous version is treated as 0, so every step runs.
        /// </summary>
        private void LayoutControl_LayoutUpgrade(object sender, LayoutUpgadeEventArgs e) {
            int newVersion;
            if (!int.TryParse(LayoutControl.LayoutVersion, out newVersion)) {
                return;
            }

            int prevVersion;
            if (!int.TryParse(e.PreviousVersion, out prevVersion)) {
                prevVersion = 0;
            }

            // The claim type is read once, before the steps run. With no value it is -1, which
            // matches neither claim type, so no step changes anything.
            int claimType = ClaimTypeEdit.EditValue != null ? (int)ClaimTypeEdit.EditValue : -1;

            try {
                // Batches all step changes into one layout update, and the finally block ends the
                // batch even if a step throws.
                LayoutControl.BeginUpdate();

                for (; prevVersion < newVersion; prevVersion++) {
                    switch (prevVersion) {
                        case 0:
                            if (claimType == (int)EncounterClaimTypeEnum.Institutional) {
                                UpdateInstitutionalToV1();
                            }
                            break;
                        case 1:
                            if (claimType == (int)EncounterClaimTypeEnum.Professional) {
                                UpdateProfessionalToV2();
                            }
                            break;
                    }
                }
            }
            finally {
                LayoutControl.EndUpdate();
            }
        }

        /// <summary>
        /// Removes the two local-use items from the layout and sets the label text length to 120.
        /// </summary>
        private void UpdateInstitutionalToV1() {
            LocalUseBox19LayoutItem.Visibility = LocalUseBox10dLayoutItem.Visibility = LayoutVisibility.Never;
            LayoutControl.SetTextLen(120);
        }

        /// <summary>
        /// Detaches each listed control from whatever layout item currently holds it, then attaches
        /// the two submit-reason editors to their own layout items. The dictionary maps every
        /// control to itself, and only its keys are checked, as a set of controls.
        /// </summary>
        private void UpdateProfessionalToV2() {
            var customControls = new Dictionary<Control, Control> {
                { edtBox10d, edtBox10d },
                { edtBox19, edtBox19 },
                { SubmitReasonEditCMS1500, SubmitReasonEditCMS1500 },
                { SubmitReasonEditUB04, SubmitReasonEditUB04 },
                { DocumentCtrlNumberEditCMS1500, DocumentCtrlNumberEditCMS1500 },
                { DocumentCtrlNumberEditUB04, DocumentCtrlNumberEditUB04 },
                { edtDontSendElectronically, edtDontSendElectronically },
                { EDIClaimNoteTypeCMS1500, EDIClaimNoteTypeCMS1500 },
                { edtDontSendElectronicallySecondary, edtDontSendElectronicallySecondary },
                { EDIClaimNoteCMS1500, EDIClaimNoteCMS1500 },
            };

            // Un-parent controls that will be reused in the view
            var stack = new FlatItemsList().GetItemsList(LayoutControl.Root);
            // Walks the layout tree depth-first, using the list as a stack and popping from its
            // end.
            while (stack.Count > 0) {
                BaseLayoutItem item = stack[stack.Count - 1];
                stack.RemoveAt(stack.Count - 1);

                var layoutControlItem = item as LayoutControlItem;
                if (layoutControlItem != null && layoutControlItem.Control != null && customControls.ContainsKey(layoutControlItem.Control)) {
                    // Clearing Control frees the control from this item so it can be attached to
                    // another item later.
                    layoutControlItem.Control = null;
                }

                foreach (var child in new FlatItemsList().GetItemsList(item)) {
                    // The item list for an item can include the item itself, so that entry is
                    // skipped to avoid pushing the item again.
                    if (child != item) {
                        stack.Add(child);
                    }
                }
            }

            // An item named "SubmitR" is also detached if one exists. Any exception during this
            // reassignment is swallowed, so the label width below is still applied.
            try {
                var submitRItem = LayoutControl.Items.FindByName("SubmitR");
                if (submitRItem != null && submitRItem is LayoutControlItem) {
                    var layoutControlItem = submitRItem as LayoutControlItem;
                    layoutControlItem.Control = null;
                }
                SubmitReasonLayoutItem.Control = SubmitReasonEditCMS1500;
                SubmitReasonUB04LayoutItem.Control = SubmitReasonEditUB04;
            }
            catch (Exception) { ; }

            LayoutControl.SetTextLen(120);
        }

        /// <summary>
        /// Returns true when the visible flag is on for this practice and at least one of the
        /// encounter-mode or talking-parrot flags is also on. For example, the parrot flag alone,
        /// without encounter-mode-visible, gives false.
        /// </summary>
        private bool IsFeatureEncounterMode() {
            return (CustomerSettingsController.IsFeatureEnabled(PracticeId, @"dark-feature.encounter-mode") ||
                    CustomerSettingsController.IsFeatureEnabled(PracticeId, @"dark-feature.talking-parrot-integration")) &&
                   CustomerSettingsController.IsFeatureEnabled(PracticeId, @"dark-feature.encounter-mode-visible");
        }

        /// <summary>
        /// Keeps the mode item, its customization-form entry and the combo box in step, so a hidden
        /// mode item cannot be re-added from the customization form.
        /// </summary>
        internal void CheckFeatureEncounterMode() {
            if (IsFeatureEncounterMode()) {
                modeLayoutControlItem.ShowInCustomizationForm = true;
                modeLayoutControlItem.Visibility = LayoutVisibility.Always;
                modeComboBox.Visible = true;
            }
            else {
                modeLayoutControlItem.ShowInCustomizationForm = false;
                modeLayoutControlItem.Visibility = LayoutVisibility.Never;
                modeComboBox.Visible = false;
            }
        }

        /// <summary>
        /// Checks the flag without a practice id, unlike the encounter-mode checks.
        /// </summary>
        public void CheckFeatureNdcPhase1() {
            customizationLayoutControlItem.Visibility = CustomerSettingsController.IsFeatureEnabled(@"dark-feature.ndc-phase-1") ? LayoutVisibility.Always : LayoutVisibility.Never;
        }
    }
}
