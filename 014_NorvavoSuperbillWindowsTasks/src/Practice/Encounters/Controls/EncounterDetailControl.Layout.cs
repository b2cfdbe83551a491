/*
 * Builds and drives the general tab of the encounter detail screen. The tab's view is created,
 * docked into its panel, and its editors, lists and grid are wired to handlers on this control. A
 * change of claim type or secondary claim type reloads the layout: first the user's saved layout
 * XML for the current mode (hybrid, professional when ClaimType is 0, otherwise institutional),
 * and failing that an embedded resource layout. Security, payment fields and field visibility are
 * then applied again. Institutional lookup data is fetched once through the encounter broker,
 * cached, and bound whenever a hybrid or institutional layout loads. Twelve orphan diagnosis
 * dropdowns share a single handler that tells them apart by control name.
 */
#pragma warning disable 618,612
namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using Norvavo.BusinessRule.Engine;
    using Norvavo.Superbill.BrokerServer.Definition;
    using Norvavo.Superbill.Exceptions;
    using Norvavo.Superbill.Logging;
    using Norvavo.Superbill.Windows.Tasks.Controllers;
    using Norvavo.Superbill.Windows.UI.Controls;
    using Norvavo.Superbill.Windows.UI.Controls.DevExWrapper;
    using Norvavo.Windows.UI.Controls.Tasks;
    using Norvavo.Windows.Forms;
    using DevEx = DevExpress.XtraEditors;
    using DevExGrid = DevExpress.XtraGrid;
    using DevExManager = DevExpress.XtraLayout;

    /// <summary>
    /// This control represents a screen where by users can maintain claim information and also preferences pertaining to presentation.
    /// </summary>
    public partial class EncounterDetailControl : TemplateFormControl, IPatientAlertDetailControl
    {
        #region GUI layout & behavior
        /// <summary>
        /// Initialize General layout panel
        /// </summary>
        private void InitGeneral()
        {
            // Each call builds a fresh view, and every other method here dereferences
            // _generalView, so this must run before any of them is reached.
            _generalView = new EncounterDetailGeneral();
            _generalView.PracticeId = _practiceID;

            // Keeps the panel's font family but fixes the size at 10 points; child controls that
            // do not set their own font inherit it from the panel they are added to.
            _generalPanel.Font = new Font(_generalPanel.Font.FontFamily, 10f, GraphicsUnit.Point);
            _generalView.Dock = DockStyle.Fill;
            _generalPanel.Controls.Add(_generalView);

            // register event handles
            _generalView.PatientEdit.DoubleClicked += General_PatientDetail;
            // The patient editor can select, open, validate typed text and clear, each through its
            // own handler.
            _generalView.PatientEdit.ValidateText += General_PatientValidateText;
            _generalView.PatientEdit.Cleared += General_PatientCleared;
            _generalView.PatientEdit.ButtonClicked += General_PatientSelect;

            _generalView.DateOfServiceEdit.Leave += DateOfServiceEdit_Leave;

            // When appointments are not allowed none of the appointment handlers are attached and
            // the editor is disabled, so no appointment selection can happen from this tab.
            if (_allowAppointments)
            {
                _generalView.AppointmentEdit.ButtonClicked += General_AppointmentSelect;
                _generalView.AppointmentEdit.DoubleClicked += General_AppointmentDetail;
                _generalView.AppointmentEdit.ValidateText += General_AppointmentValidateText1;
                _generalView.AppointmentEdit.Cleared += General_AppointmentCleared;
            }
            else
            {
                _generalView.AppointmentEdit.Enabled = false;
            }

            // General_CaseDetail is reached both by double-clicking the case editor and by the
            // view's own case detail request.
            _generalView.CaseLookupEdit.DoubleClicked += General_CaseDetail;
            _generalView.CaseLookupEdit.ButtonClicked += General_CaseSelect;
            _generalView.Request_CaseDetailTask += General_CaseDetail;
            _generalView.ValidateEligibilityCheck += General_ValidateEligibility;
            _generalView.CaseLookupEdit.ValidateText += General_PatientCaseValidateText;
            _generalView.CaseLookupEdit.ClearButtonClicked += General_CaseCleared;
            // Primary and secondary eligibility each have separate report and check handlers.
            _generalView.Request_EligibilityReportTaskPrimary += General_EligibilityReportPrimary;
            _generalView.Request_EligibilityReportTaskSecondary += General_EligibilityReportSecondary;
            _generalView.CheckPatientEligibilityPrimary += General_CheckPatientEligibilityPrimary;
            _generalView.CheckPatientEligibilitySecondary += General_CheckPatientEligibilitySecondary;

            _generalView.AuthorizationEdit.ButtonClicked += General_AuthorizationSelect;
            _generalView.AuthorizationEdit.ClearButtonClicked += General_AuthorizationRemove;

            _generalView.RenderingProviderEdit.EditValueChanged += General_RenderingProviderChanged;
            _generalView.ServiceLocationEdit.EditValueChanged += General_ServiceLocationChanged;
            // The CMS1500 and UB04 note type selectors use different handlers; their row filters
            // are set by SwitchEDINoteFilter.
            _generalView.EDIClaimNoteTypeCMS1500.SelectedIndexChanged += GeneralEdiClaimNoteTypeCms1500Changed;
            _generalView.EDIClaimNoteTypeUB04.SelectedIndexChanged += General_EDIClaimNoteTypeUB04Changed;
            _generalView.POSEdit.Validating += General_POSEdit_Validation;
            _generalView.ICDModeEdit.EditValueChanged += General_ICDModeChanged;

            _generalView.ReferingProviderLookupBox.ButtonClicked += General_ReferringPhysicial_Select;
            _generalView.ReferingProviderLookupBox.DoubleClicked += edtReferingProvider_DoubleClicked;
            _generalView.ReferingProviderLookupBox.ValidateText += edtReferingProvider_ValidateText1;
            _generalView.ReferingProviderLookupBox.Cleared += edtReferingProvider_Cleared;

            _generalView.SupervisingProviderEdit.ButtonClicked += General_SupervisingPhysicial_Select;
            _generalView.SupervisingProviderEdit.DoubleClicked += edtSupervisingProvider_DoubleClicked;
            _generalView.SupervisingProviderEdit.ValidateText += edtSupervisingProvider_ValidateText1;
            _generalView.SupervisingProviderEdit.Cleared += edtSupervisingProvider_Cleared;

            // Adding and removing CRC codes works both from the buttons and by double-click or
            // Enter in the lists: the available list adds and the selected list removes.
            _generalView._crcAdd.Click += Event_AddCRC;
            _generalView._crcRemove.Click += Event_RemoveCRC;
            _generalView.listCRC3Codes.DoubleClickOrEnterKey += Event_AddCRC;
            _generalView.listCRC3CodesSelected.DoubleClickOrEnterKey += Event_RemoveCRC;
            _generalView.SchedulingProviderEdit.EditValueChanged += SchedulingDoctor_SelectedIndexChanged;
            // Both claim type editors run the same layout reload sequence;
            // DeregisterReregisterEditValueChangedEvent relies on these two subscriptions.
            _generalView.ClaimTypeEdit.EditValueChanged += ClaimTypeEdit_EditValueChanged;
            _generalView.secondaryClaimTypeEdit.EditValueChanged += secondaryClaimTypeEdit_EditValueChanged;

            // All twelve dropdowns share one handler, which works out the position from each
            // control's Name.
            _generalView.orphanDiagCode1.EditValueChanged += orphanDiagCode_EditValueChanged;
            _generalView.orphanDiagCode2.EditValueChanged += orphanDiagCode_EditValueChanged;
            _generalView.orphanDiagCode3.EditValueChanged += orphanDiagCode_EditValueChanged;
            _generalView.orphanDiagCode4.EditValueChanged += orphanDiagCode_EditValueChanged;
            _generalView.orphanDiagCode5.EditValueChanged += orphanDiagCode_EditValueChanged;
            _generalView.orphanDiagCode6.EditValueChanged += orphanDiagCode_EditValueChanged;
            _generalView.orphanDiagCode7.EditValueChanged += orphanDiagCode_EditValueChanged;
            _generalView.orphanDiagCode8.EditValueChanged += orphanDiagCode_EditValueChanged;
            _generalView.orphanDiagCode9.EditValueChanged += orphanDiagCode_EditValueChanged;
            _generalView.orphanDiagCode10.EditValueChanged += orphanDiagCode_EditValueChanged;
            _generalView.orphanDiagCode11.EditValueChanged += orphanDiagCode_EditValueChanged;
            _generalView.orphanDiagCode12.EditValueChanged += orphanDiagCode_EditValueChanged;

            // The health grid's editor, row validation and focus events all go to handlers on this
            // control; the context menu remove item and key presses also act on the grid.
            _generalView.HealthGridView.InitNewRow += HealthGridView_InitNewRow;
            _generalView.HealthGridView.ShownEditor += HealthGridView_ShownEditor;
            _generalView.HealthGridView.ShowingEditor += HealthGridView_ShowingEditor;
            _generalView.HealthGridView.CustomRowCellEdit += HealthGridView_CustomRowCellEdit;
            _generalView.HealthGridView.FocusedRowChanged += HealthGridView_FocusedRowChanged;
            _generalView.HealthGridView.CellValueChanged += HealthGridView_CellValueChanged;
            _generalView.HealthGridView.ValidatingEditor += HealthGridView_ValidatingEditor;
            _generalView.HealthGridView.ValidateRow += HealthGridView_ValidateRow;
            _generalView.removeLineMenuItem.Click += removeLineMenuItem_Click;
            _generalView.HealthGridView.KeyDown += HealthGridView_KeyDown;

            // Losing focus on either notes editor triggers the same simulated Tab.
            _generalView.AdminNotesEdit.LostFocus += NotesEdit_LostFocus;
            _generalView.PracticeNotesEdit.LostFocus += NotesEdit_LostFocus;

            // setup layout customization event handlers
            _generalView.CustomizationSaveButtonClicked += CustomizationSaveButtonClicked;
            _generalView.CustomizationRestoreButtonClicked += CustomizationRestoreButtonClicked;
            _generalView.CustomizationCancelButtonClicked += CustomizationCancelButtonClicked;

            _generalView.modeComboBox.Validating += ModeComboBoxOnValidating;
        }

        /// <summary>
        /// Used to ensure the correct formattting of the ICD section if the user clicks off of the notes section
        /// </summary>
        private void NotesEdit_LostFocus(object sender, EventArgs e)
        {
            // Passes a Tab key into dialog-key processing, so focus moves on as if the user had
            // tabbed out of the notes editor.
            ProcessDialogKey(Keys.Tab);
        }

        /// <summary>
        /// Deregister and resister the value changed events on practice dropdowns etc.
        /// Used to have only one instance of the events while in hybrid mode. 
        ///  </summary>
        public void DeregisterReregisterEditValueChangedEvent()
        {
            // The -= removes one matching subscription and does nothing if there is none; the +=
            // then adds one. If there was at most one subscription before, a call leaves exactly
            // one instead of stacking a duplicate.
            _generalView.ClaimTypeEdit.EditValueChanged -= ClaimTypeEdit_EditValueChanged;
            _generalView.ClaimTypeEdit.EditValueChanged += ClaimTypeEdit_EditValueChanged;

            _generalView.secondaryClaimTypeEdit.EditValueChanged -= secondaryClaimTypeEdit_EditValueChanged;
            _generalView.secondaryClaimTypeEdit.EditValueChanged += secondaryClaimTypeEdit_EditValueChanged;
        }

        /// <summary>
        /// Claim type value changed event
        /// </summary>
        private void ClaimTypeEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Runs before the layout reload, so the charges control already knows about hybrid
            // mode when the new layout is applied.
            _generalView.encounterChargesControl.IsHybridMode = IsHybridMode;

            // LoadCustomizedLayout returns false only when no saved XML exists for the mode. If
            // restoring saved XML fails, it loads the default layout itself and still returns
            // true, so the default is never loaded twice here.
            if (!LoadCustomizedLayout())
            {
                LoadDefaultLayout();
            }

            _generalView.encounterChargesControl.ClaimTypeID = ClaimType;

            // These steps run after the layout is restored so that they act on the restored layout
            // items. MarkInvisibleFields runs last, after security has been enforced.
            TogglePaymentFields();
            _generalView.ResetGroupState();
            EnforceSecurity();
            _generalView.EnableDisableCtrlNumberEdit();
            _generalView.MarkInvisibleFields(ClaimType, IsHybridMode);
        }

        /// <summary>
        /// This function acts as overarching event handler for all of our orphan dx code dropdowns.  It
        /// determines which dropdown has triggered the event and resolves the descriptions for the
        /// newly selected Dx code in that position.
        /// </summary>
        /// <param name="sender">The dropdown that triggered the event</param>
        /// <param name="e">The event args</param>
        public void orphanDiagCode_EditValueChanged(object sender, EventArgs e)
        {
            // Guards against a direct call with null arguments; the handler simply does nothing.
            if (sender == null || e == null)
            {
                return;
            }

            int? optionValue;

            LookUpEditEx temp = sender as LookUpEditEx;
            // The control's Name, not its position in the view, is what selects the diagnosis slot
            // below.
            string objectTriggeringEvent = temp.Name;

            // Casting the boxed EditValue to int? succeeds for null or a boxed int. Any other type
            // throws, and the catch treats that as no selection (null) and passes it on.
            try
            {
                optionValue = (int?)(sender as DevEx.LookUpEdit).EditValue;
            }
            catch
            {
                optionValue = null;
            }

            // Lower-casing makes the match case-insensitive, so a control named
            // "orphanDiagCode3Edit" resolves position 3. A name outside the twelve known ones
            // returns without resolving anything.
            switch (objectTriggeringEvent.ToLower())
            {
                case "orphandiagcode1edit":
                    ResolveDescriptionsInOrphanChange((int?)optionValue, 1);
                    break;
                case "orphandiagcode2edit":
                    ResolveDescriptionsInOrphanChange((int?)optionValue, 2);
                    break;
                case "orphandiagcode3edit":
                    ResolveDescriptionsInOrphanChange((int?)optionValue, 3);
                    break;
                case "orphandiagcode4edit":
                    ResolveDescriptionsInOrphanChange((int?)optionValue, 4);
                    break;
                case "orphandiagcode5edit":
                    ResolveDescriptionsInOrphanChange((int?)optionValue, 5);
                    break;
                case "orphandiagcode6edit":
                    ResolveDescriptionsInOrphanChange((int?)optionValue, 6);
                    break;
                case "orphandiagcode7edit":
                    ResolveDescriptionsInOrphanChange((int?)optionValue, 7);
                    break;
                case "orphandiagcode8edit":
                    ResolveDescriptionsInOrphanChange((int?)optionValue, 8);
                    break;
                case "orphandiagcode9edit":
                    ResolveDescriptionsInOrphanChange((int?)optionValue, 9);
                    break;
                case "orphandiagcode10edit":
                    ResolveDescriptionsInOrphanChange((int?)optionValue, 10);
                    break;
                case "orphandiagcode11edit":
                    ResolveDescriptionsInOrphanChange((int?)optionValue, 11);
                    break;
                case "orphandiagcode12edit":
                    ResolveDescriptionsInOrphanChange((int?)optionValue, 12);
                    break;
                default: return;
            }
        }
        /// <summary>
        /// Claim type value changed event
        /// </summary>
        public void secondaryClaimTypeEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Identical sequence to the primary claim type handler: hybrid flag, layout reload
            // with default fallback, claim type on the charges control, then payment, security and
            // visibility.
            _generalView.encounterChargesControl.IsHybridMode = IsHybridMode;

            if (!LoadCustomizedLayout())
            {
                LoadDefaultLayout();
            }


            _generalView.encounterChargesControl.ClaimTypeID = ClaimType;

            TogglePaymentFields();
            _generalView.ResetGroupState();
            EnforceSecurity();
            _generalView.EnableDisableCtrlNumberEdit();
            _generalView.MarkInvisibleFields(ClaimType, IsHybridMode);
        }

        /// <summary>
        /// Obtains institutional lookup data (fetching it if not already loaded) and
        /// assigns it to the control.
        /// </summary>
        private void BindInstitutionalLookup()
        {
            // fetch if not already loaded
            if (_institutionalLookupData == null)
            {
                // Shows the wait cursor only while the broker call runs; the using block ends the
                // scope afterwards.
                using (new CursorScope(Cursors.WaitCursor))
                {
                    var response = BrokerFactory.GetEncounterBroker().GetInstitutionalEncounterLookups();
                    // On failure the cache stays null and nothing is bound, so the next call tries
                    // the broker again.
                    if (response.Success)
                    {
                        _institutionalLookupData = response.Data;
                    }
                }
            }

            // bind if loaded
            if (_institutionalLookupData != null)
            {
                // The cached data is assigned on every call, including calls after the first
                // successful fetch.
                InstitutionalLookupData = _institutionalLookupData;
            }
        }

        /// <summary>
        /// Default layout for professional and institutional encounter
        /// </summary>
        private void LoadDefaultLayout()
        {
            string fileName;


            // Hybrid mode is checked before ClaimType, so it overrides the claim type. Otherwise
            // ClaimType 0 gives Professional.xml and any other value, for example 1, gives
            // Institutional.xml. Hybrid and institutional both need the UB04 lookups.
            if (IsHybridMode)
            {
                fileName = "Hybrid.xml";
                BindInstitutionalLookup(); // lookup data needed for UB04
            }
            else if (ClaimType == 0)
            {
                fileName = "Professional.xml";
            }
            else
            {
                fileName = "Institutional.xml";
                BindInstitutionalLookup(); // lookup data needed for UB04
            }

            // The resource name is built from the runtime type's namespace. For the namespace
            // above and ClaimType 0 it is
            // "Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls.EncounterDetailLayout.Professional.xml".
            using (
                Stream stream =
                    Assembly.GetAssembly(GetType())
                        .GetManifestResourceStream(string.Format("{0}.EncounterDetailLayout.{1}", GetType().Namespace,
                                                                 fileName)))
            {
                // If the resource is missing, the user sees an error and the current layout stays
                // as it was, but the visibility and feature steps below still run.
                if (stream != null)
                {
                    _generalView.LayoutControl.RestoreLayoutFromStream(stream);
                }
                else
                {
                    MessageBoxHelper.ShowError(string.Format("Unable to retrieve layout ({0}).", fileName));
                }
            }

            // Feature checks run after the restore so they act on the layout just loaded.
            _generalView.MarkInvisibleFields(ClaimType, IsHybridMode);

            _generalView.CheckFeatureNdcPhase1();
            _generalView.HideICD10Feature();
            _generalView.HidePatientEligibilityCheckFeature(EncountersArea.PatientEligibilityCheckFeatureEnabledPractices[
                                                                _practiceID]);
            // Orphan diagnosis codes are shown only when both the practice feature flag and this
            // encounter's ShowOrphanDxCodes option are true.
            var showOrphanFeature = (PracticeController.PmOrphanDXCodesFeatureEnabled && _encounterOptions.ShowOrphanDxCodes);
            _generalView.HideOrphanDXCodesFeature(showOrphanFeature);
            SwitchEDINoteFilter(ClaimType);
            ApplyVisibilityToClaimTypeDropdowns();
            _generalView.CheckFeatureEncounterMode();
        }

        /// <summary>
        /// Used to display the red ICD-9/10 indicator if the provided data is either ICD-9 & ICD-10
        /// </summary>
        /// <param name="encounterProcedureTable">The data we are working with</param>
        public void DisplayICDIndicator(DataTable encounterProcedureTable)
        {

            // Each row overwrites the indicator, so its state after the loop is set by the last
            // row. An empty table leaves the indicator unchanged.
            foreach (DataRow dataRow in encounterProcedureTable.Rows)
            {
                // A row counts as dual coded when at least one of diagnosis columns 1 to 4 and at
                // least one of columns 5 to 8 are non-null. For example, ID2 and ID7 set shows the
                // message; only ID1 set clears it.
                if (dataRow["EncounterDiagnosisID1"] != DBNull.Value || dataRow["EncounterDiagnosisID2"] != DBNull.Value ||
                   dataRow["EncounterDiagnosisID3"] != DBNull.Value || dataRow["EncounterDiagnosisID4"] != DBNull.Value)
                    if (dataRow["EncounterDiagnosisID5"] != DBNull.Value || dataRow["EncounterDiagnosisID6"] != DBNull.Value ||
                       dataRow["EncounterDiagnosisID7"] != DBNull.Value || dataRow["EncounterDiagnosisID8"] != DBNull.Value)
                    {
                        _generalView.ICDModeIndicator.Text = "       This encounter is dual coded with ICD-9 and ICD-10";
                        _generalView.ICDModeIndicator.Image = ResourceLoader.LoadIconFromResourceAsIcon("InformationImg").ToBitmap();
                        continue;
                    }

                _generalView.ICDModeIndicator.Text = "";
                _generalView.ICDModeIndicator.Image = null;
            }

        }

        /// <summary>
        /// Used to display the indicator button to show users whether they are using ICD-9 or ICD-10
        /// </summary>
        public void DisplayICDButton(bool icdLayoutVisible, Button icdButton, DevExManager.LayoutControlItem icdLayoutItem, bool isIcd9 = true, bool updateLabel = true)
        {
            // A hidden layout item is set to Never and the button's text and colour are left
            // alone.
            if (icdLayoutVisible)
            {
                icdLayoutItem.Visibility = DevExManager.Utils.LayoutVisibility.Always;

                // With updateLabel false only visibility changes. Otherwise isIcd9 true gives a
                // grey "ICD-9" button and false gives a blue "ICD-10" button.
                if (updateLabel)
                {
                    if (isIcd9)
                    {
                        if (updateLabel)
                        {
                            icdButton.Text = "ICD-9";
                            icdButton.BackColor = Color.FromArgb(162, 163, 172);
                        }
                    }
                    else
                    {
                        icdButton.Text = "ICD-10";
                        icdButton.BackColor = Color.FromArgb(89, 174, 204);
                    }
                }
                
            }
            else
            {
                icdLayoutItem.Visibility = DevExManager.Utils.LayoutVisibility.Never;
            }

        }

        /// <summary>
        /// Clears the color and layout preferences.  Forcing the defaulting upon
        /// save or selecting another encounter.
        /// </summary>
        private void ClearCurrentLayout()
        {
            PreferenceValue profDetailsSection,
                profSummarySection,
                instDetailsSection,
                instSummarySection,
                hybridSummarySection,
                hybridDetailsSection;

            // The helper returns the preference list and also hands out the six section objects.
            // GetSettings then loads stored values into them.
            List<PreferenceValue> preferences = UserPreferencesHelper.GetEncounterDetailPreferenceValues(_practiceID, out profDetailsSection, out profSummarySection,
                out instDetailsSection, out instSummarySection, out hybridDetailsSection, out hybridSummarySection);

            UserPreferencesController.Preferences.GetSettings(preferences);

            // Only the details section for the current mode is emptied, and summary sections are
            // kept. Hybrid wins over ClaimType. A non-hybrid ClaimType other than 0 or 1 clears
            // nothing, though the settings are still written back.
            if (IsHybridMode)
            {
                hybridDetailsSection.Value = string.Empty;
            }
            else if (ClaimType == 0)
            {
                profDetailsSection.Value = string.Empty;
            }
            else if (ClaimType == 1)
            {
                instDetailsSection.Value = string.Empty;
            }

            // The section objects were read after GetSettings and changed before this call, so the
            // emptied value is what gets stored. An empty value makes LoadCustomizedLayout return
            // false, so the default layout is used next time.
            UserPreferencesController.Preferences.SetSettings(preferences);
        }

        /// <summary>
        /// Loads the users preferences
        /// </summary>
        /// <returns>True if we could load, false if we couldnt</returns>
        private bool LoadCustomizedLayout()
        {
            // The EDI note filters are set even when no saved layout turns out to exist.
            SwitchEDINoteFilter(ClaimType);

            PreferenceValue profDetailsSection,
                profSummarySection,
                instDetailsSection,
                instSummarySection,
                hybridSummarySection,
                hybridDetailsSection;

            List<PreferenceValue> preferences = UserPreferencesHelper.GetEncounterDetailPreferenceValues(_practiceID, out profDetailsSection, out profSummarySection,
                out instDetailsSection, out instSummarySection, out hybridDetailsSection, out hybridSummarySection);

            UserPreferencesController.Preferences.GetSettings(preferences);

            string xml;
            // Same mode choice as LoadDefaultLayout: hybrid first, then ClaimType 0 for
            // professional, with every other value institutional. That keeps the saved and default
            // layouts aligned.
            if (IsHybridMode)
            {
                xml = hybridDetailsSection.Value;
                BindInstitutionalLookup();              // lookup data needed for UB04
            }
            else if (ClaimType == 0)
            {
                xml = profDetailsSection.Value;
            }
            else
            {
                xml = instDetailsSection.Value;
                BindInstitutionalLookup();              // lookup data needed for UB04
            }

            // Null or empty saved XML returns false; the caller then loads the default layout.
            if (string.IsNullOrEmpty(xml))
            {
                return false;
            }

            // Encoding.ASCII replaces any character outside ASCII with '?', so the restored XML
            // holds only ASCII characters.
            byte[] layoutBytes = Encoding.ASCII.GetBytes(xml);

            // Any exception from the restore or the resizing falls back to the default layout. The
            // method still returns true, so callers do not load the default a second time.
            try
            {
                using (MemoryStream memoryStream = new MemoryStream(layoutBytes))
                {
                    _generalView.LayoutControl.RestoreLayoutFromStream(memoryStream);
                }

                // resize eligibility buttons 
                if (EncountersArea.PatientEligibilityCheckFeatureEnabledPractices[_practiceID])
                {
                    // The eligibility check and report buttons get minimum sizes and report
                    // padding only for practices with the eligibility check feature enabled.
                    _generalView.primaryEligibilityCheckLayoutItem.Control.MinimumSize = new Size(110, 20);
                    _generalView.primaryEligibilityReportLayoutItem.Control.MinimumSize = new Size(85, 20);
                    _generalView.primaryEligibilityReportLayoutItem.Padding = new DevExManager.Utils.Padding(10, 0, 2, 3);
                    _generalView.secondaryEligibilityCheckLayoutItem.Control.MinimumSize = new Size(110, 20);
                    _generalView.secondaryEligibilityReportLayoutItem.Control.MinimumSize = new Size(85, 20);
                    _generalView.secondaryEligibilityReportLayoutItem.Padding = new DevExManager.Utils.Padding(10, 0, 2, 3);
                }
            }
            catch
            {
                LoadDefaultLayout();
            }

            // Runs on both the saved and the fallback path; on the fallback path LoadDefaultLayout
            // has already run these checks once.
            _generalView.CheckFeatureNdcPhase1();
            _generalView.CheckFeatureEncounterMode();
            return true;
        }

        /// <summary>
        /// Sets the row filters of the EDI note reference type views
        /// </summary>
        private void SwitchEDINoteFilter(int claimID)
        {
            // Rows stay visible in the CMS1500 view only where DisplayCMS1500 is 1, and in the
            // UB04 view only where DisplayUB04 is 1.
            _ediNoteReferenceTypeDVCMS1500.RowFilter = "DisplayCMS1500=1";
            _ediNoteReferenceTypeDVUB04.RowFilter = "DisplayUB04=1";
        }
        #endregion

        #region Data Binding
        /// <summary>
        /// Registers the column changing event handler with the procedure table.
        /// </summary>
        private void AttachProcedureEvents(DataTable data)
        {
            // ColumnChanging is raised before a column value is committed, so the handler sees the
            // proposed value for each procedure cell change.
            data.ColumnChanging += Event_ProcedureColumn_ColumnChanging;
        }

        /// <summary>
        /// Clears bindings.
        /// </summary>
        private void ClearBindings()
        {
            // Forwards to the overload with false.
            ClearBindings(false);
        }
        #endregion Data Bindings
    }
}
