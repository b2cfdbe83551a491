/*
 * Binds and unbinds the general tab of the encounter detail control against the first row of
 * EncounterDataSource. BindGeneral attaches WinForms data bindings from the _generalView editors
 * to columns of that source. It also adjusts a few column values and pulls the encounter's claim
 * procedures through the claim broker. It sets which editors are enabled from the
 * ChangePatientCase permission and ReadOnly, and loads case and ICD display state while
 * OnLoadEncounter is set. ClearBindings removes those bindings from the action buttons, the listed
 * editors, every direct child of _generalView and the orphan diagnosis-code editors. WinForms
 * rejects a second binding to an already bound property, so ClearBindings has to run before
 * BindGeneral binds the same controls again.
 */
#region

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Definition.DTO;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Properties;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;

#endregion

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public partial class EncounterDetailControl : TemplateFormControl, IPatientAlertDetailControl
    {
        /// <summary>
        /// Removes data bindings so that the editors stop reading from and writing to the encounter
        /// row. The disposing flag only decides whether the add-on group state is reset. Every
        /// other step runs in both cases.
        /// </summary>
        private void ClearBindings(bool disposing)
        {
            // The action buttons are cleared as well as the editors, so any button state bound to
            // the source is detached too.
            _btnSave.DataBindings.Clear();
            _btnSaveAsDraft.DataBindings.Clear();
            _btnSaveForReview.DataBindings.Clear();
            _btnSaveAndRebill.DataBindings.Clear();
            _btnApprove.DataBindings.Clear();
            _btnUnapprove.DataBindings.Clear();
            _btnReject.DataBindings.Clear();
            _btnCancel.DataBindings.Clear();
            _btnPerformCodeCheck.DataBindings.Clear();
            _btnShowClaims.DataBindings.Clear();
            _btnCreateMessage.DataBindings.Clear();
            _generalView.PaymentCategory1.DataBindings.Clear();
            _generalView.AppointmentEdit.DataBindings.Clear();
            _generalView.PatientEdit.DataBindings.Clear();
            _generalView.PatientEdit.DataBindings.Clear();
            _generalView.CaseLookupEdit.DataBindings.Clear();
            _generalView.RenderingProviderEdit.DataBindings.Clear();
            _generalView.SchedulingProviderEdit.DataBindings.Clear();
            _generalView.PTAProviderEdit.DataBindings.Clear();
            _generalView.DateOfServiceEdit.DataBindings.Clear();
            _generalView.ServiceLocationEdit.DataBindings.Clear();
            _generalView.POSEdit.DataBindings.Clear();
            _generalView.ICDModeEdit.DataBindings.Clear();            
            _generalView.AuthorizationEdit.DataBindings.Clear();
            _generalView.CopayExpectedLabel.DataBindings.Clear();
            _generalView.AmountPaidEdit.DataBindings.Clear();
            _generalView.PracticeNotesEdit.DataBindings.Clear();
            _generalView.AdminNotesEdit.DataBindings.Clear();
            _generalView.ReferingProviderLookupBox.DataBindings.Clear();
            _generalView.edtDateOfServiceToEdit.DataBindings.Clear();
            _generalView.edtPostDate1.DataBindings.Clear();
            _generalView.edtPaymentMethod1.DataBindings.Clear();
            _generalView.edtDontSendElectronically.DataBindings.Clear();
            _generalView.edtDontSendElectronicallySecondary.DataBindings.Clear();
            _generalView.edtHospDTEnd1.DataBindings.Clear();
            _generalView.edtHospDTStart1.DataBindings.Clear();
            _generalView.addOnsControl.DataBindings.Clear();
            _generalView.edtBox10d.DataBindings.Clear();
            _generalView.edtBox19.DataBindings.Clear();
            _generalView.edtReference.DataBindings.Clear();
            _generalView.txtPaymentDesc.DataBindings.Clear();
            _generalView.cmbAmbTransCode.DataBindings.Clear();
            _generalView.cmbAmbTransReasonCode.DataBindings.Clear();
            _generalView.mtxtAmbWeight.DataBindings.Clear();
            _generalView.mtxtDistance.DataBindings.Clear();
            _generalView.txtAmbRoundTrip.DataBindings.Clear();
            _generalView.txtStretcherPurpose.DataBindings.Clear();
            _generalView.txtDropOff.DataBindings.Clear();
            _generalView.cmbAmbTransCode.DataBindings.Clear();
            _generalView.cmbAmbTransReasonCode.DataBindings.Clear();
            _generalView.StartTimePicker.DataBindings.Clear();
            _generalView.EndTimePicker.DataBindings.Clear();
            _generalView.IsEmergencyCheckbox.DataBindings.Clear();
            _generalView.FromAddressControl.DataBindings.Clear();
            _generalView.ToAddressControl.DataBindings.Clear();
            _generalView.EDIClaimNoteCMS1500.DataBindings.Clear();
            _generalView.EDIClaimNoteUB04.DataBindings.Clear();
            _generalView.EDIClaimNoteTypeCMS1500.DataBindings.Clear();
            _generalView.EDIClaimNoteTypeUB04.DataBindings.Clear();            
            _generalView.txtBatchID1.DataBindings.Clear();
            _generalView.ClaimTypeEdit.DataBindings.Clear();
            _generalView.secondaryClaimTypeEdit.DataBindings.Clear();
            _generalView.OperatingProviderEdit.DataBindings.Clear();
            _generalView.OtherProviderEdit.DataBindings.Clear();
            _generalView.SubmitReasonEditCMS1500.DataBindings.Clear();
            _generalView.SubmitReasonEditUB04.DataBindings.Clear();
            _generalView.DocumentCtrlNumberEditCMS1500.DataBindings.Clear();
            // The maximum length of 26 is also set when binding, so both document control number
            // editors keep the same limit after being cleared.
            _generalView.DocumentCtrlNumberEditCMS1500.Properties.MaxLength = 26;
            _generalView.DocumentCtrlNumberEditUB04.DataBindings.Clear();
            _generalView.DocumentCtrlNumberEditUB04.Properties.MaxLength = 26;
            _generalView.PrincipalDiagnosisEdit.DataBindings.Clear();
            _generalView.AdmittingDiagnosis.DataBindings.Clear();
            _generalView.PrincipalProcedureEdit.DataBindings.Clear();
            _generalView.PrincipalProcedureDate.DataBindings.Clear();
            _generalView.DRGEdit.DataBindings.Clear();
            _generalView.AdmissionDateEdit.DataBindings.Clear();
            _generalView.AdmissionHourEdit.DataBindings.Clear();
            _generalView.AdmissionTypeEdit.DataBindings.Clear();
            _generalView.PointOfOriginEdit.DataBindings.Clear();
            _generalView.DischargeHourEdit.DataBindings.Clear();
            _generalView.AdmissionDischargeStatusEdit.DataBindings.Clear();
            _generalView.RemarksEdit.DataBindings.Clear();
            _generalView.modeComboBox.DataBindings.Clear();

            // While disposing, the group state of the view is left as it is. Otherwise it is reset
            // to 0, which matches the value BindGeneral keeps when the AddOns column is null.
            if (!disposing)
            {
                _generalView.SetGroupsState(0L);
            }
            // SupervisingProviderEdit is cleared after the group reset rather than with the other
            // editors. It is later bound to SupervisingProviderDisplayName.
            _generalView.SupervisingProviderEdit.DataBindings.Clear();
            // This loop catches any direct child of _generalView that the explicit list above
            // misses. Controls only holds immediate children, so editors nested inside containers
            // rely on the explicit calls.
            foreach (Control ctrl in _generalView.Controls)
            {
                ctrl.DataBindings.Clear();
            }
            // The orphan diagnosis-code editors are cleared in their own method, so that group can
            // be unbound on its own too.
            ClearOrphanDxCodesBinding();
        }

        /// <summary>
        /// Clears the bindings of the include-orphan checkbox and the twelve orphan diagnosis-code
        /// editors.
        /// </summary>
        private void ClearOrphanDxCodesBinding()
        {
            _generalView.chkboxIncludeOrphanDXCodes.DataBindings.Clear();
            _generalView.orphanDiagCode1.DataBindings.Clear();
            _generalView.orphanDiagCode2.DataBindings.Clear();
            _generalView.orphanDiagCode3.DataBindings.Clear();
            _generalView.orphanDiagCode4.DataBindings.Clear();
            _generalView.orphanDiagCode5.DataBindings.Clear();
            _generalView.orphanDiagCode6.DataBindings.Clear();
            _generalView.orphanDiagCode7.DataBindings.Clear();
            _generalView.orphanDiagCode8.DataBindings.Clear();
            _generalView.orphanDiagCode9.DataBindings.Clear();
            _generalView.orphanDiagCode10.DataBindings.Clear();
            _generalView.orphanDiagCode11.DataBindings.Clear();
            _generalView.orphanDiagCode12.DataBindings.Clear();
        }
        
        /// <summary>
        /// Binds the general view to EncounterDataSource and initialises the state that depends on
        /// it. It reads row 0 throughout, so the source must hold at least one row. A property can
        /// only be bound once per control, so ClearBindings must run before this method is called
        /// again on the same view.
        /// </summary>
        private void BindGeneral()
        {
            // AddOns is cast straight to long below, so both DBNull and null are filtered out
            // first. When either is found, the group state stays at whatever it was, for example 0
            // after ClearBindings.
            if (EncounterDataSource.Count > 0 && EncounterDataSource[0]["AddOns"] != DBNull.Value &&
                EncounterDataSource[0]["AddOns"] != null)
            {
                _generalView.SetGroupsState((long)EncounterDataSource[0]["AddOns"]);
            }

            // The claim procedures are fetched once per bind through the claim broker, keyed by
            // the encounter's EncounterID. Only the Response part of the result is kept in
            // _claimProcedures.
            _claimProcedures = BrokerFactory.GetClaimBroker()
                .GetClaimsProceduresForEncounter((int)EncounterDataSource[0]["EncounterID"]).Response;
            
            _generalView.ClaimTypeEdit.DataBindings.Add("EditValue", EncounterDataSource, "ClaimTypeID");

            // A DBNull SecondaryClaimTypeID is replaced with 0 in the underlying table row before
            // binding. The secondary claim type editor therefore starts with 0 instead of a null
            // value.
            if (Convert.IsDBNull(EncounterDataSource.Table.Rows[0]["SecondaryClaimTypeID"]))
            {
                EncounterDataSource.Table.Rows[0]["SecondaryClaimTypeID"] = 0;
            }

            _generalView.secondaryClaimTypeEdit.DataBindings.Add("EditValue", EncounterDataSource,
                "SecondaryClaimTypeID");

            // AddBinding is used where a field binds to Text, Checked or SelectedValue, or needs a
            // format and parse pair. Plain EditValue bindings go straight through
            // DataBindings.Add.
            AddBinding(_generalView.AppointmentEdit, "Text", EncounterDataSource, "TicketNumber");
            AddBinding(_generalView.PatientEdit, "Text", EncounterDataSource, "PATIENTDISPLAYNAME");
            AddBinding(_generalView.CaseLookupEdit, "Text", EncounterDataSource, "PatientCaseName");
            _generalView.RenderingProviderEdit.DataBindings.Add("EditValue", EncounterDataSource, "RenderingProviderID");
            _generalView.SchedulingProviderEdit.DataBindings.Add("EditValue", EncounterDataSource, "SchedulingProviderID");
            _generalView.PTAProviderEdit.DataBindings.Add("EditValue", EncounterDataSource, "PTAProviderID");
            _generalView.DateOfServiceEdit.DataBindings.Add("EditValue", EncounterDataSource, "ServiceDate");
            _generalView.edtDateOfServiceToEdit.DataBindings.Add("EditValue", EncounterDataSource, "DateOfServiceTo");
            // A read-only DataColumn rejects writes, so the flag is cleared before binding.
            // Otherwise a changed service location could not be pushed back into FacilityID.
            EncounterDataSource.Table.Columns["FacilityID"].ReadOnly = false;
            _generalView.ServiceLocationEdit.DataBindings.Add("EditValue", EncounterDataSource, "FacilityID");
            _generalView.POSEdit.DataBindings.Add("EditValue", EncounterDataSource, "PlaceOfServiceCode");
            // CopayExpected is shown through FormatCurrencyDecimalPlaces and read back with
            // ParseCurrency. AmountPaid below uses the same formatter but ParseCurrencyPositive as
            // its parser.
            AddBinding(_generalView.CopayExpectedLabel, "Text", EncounterDataSource, "CopayExpected",
                ConversionUtil.FormatCurrencyDecimalPlaces,
                ConversionUtil.ParseCurrency);
            AddBinding(_generalView.AuthorizationEdit, "Text", EncounterDataSource, "AuthorizationNumber");
            AddBinding(_generalView.AmountPaidEdit, "Text", EncounterDataSource, "AmountPaid",
                ConversionUtil.FormatCurrencyDecimalPlaces,
                ConversionUtil.ParseCurrencyPositive);
            _generalView.PracticeNotesEdit.DataBindings.Add("EditValue", EncounterDataSource, "PRACTICENOTES");
            _generalView.AdminNotesEdit.DataBindings.Add("EditValue", EncounterDataSource, "AdminNotes");
            
            // addOnsControl is bound to the same AddOns column whose value set the group state
            // above.
            AddBinding(_generalView.addOnsControl, "EditValue", EncounterDataSource, "AddOns");
            _generalView.edtHospDTStart1.DataBindings.Add("EditValue", EncounterDataSource,
                    "HospitalizationStartDT");
            _generalView.edtHospDTEnd1.DataBindings.Add("EditValue", EncounterDataSource,
                "HospitalizationEndDT");

            AddBinding(_generalView.edtBox10d, "Text", EncounterDataSource, "Box10d");
            AddBinding(_generalView.edtBox19, "Text", EncounterDataSource, "Box19");
            AddBinding(_generalView.edtDontSendElectronically, "Checked", EncounterDataSource, "DoNotSendElectronic");
            AddBinding(_generalView.edtDontSendElectronicallySecondary, "Checked", EncounterDataSource,
                "DoNotSendElectronicSecondary");
            _generalView.edtPaymentMethod1.DataBindings.Add("EditValue", EncounterDataSource, "PaymentMethod");

            AddBinding(_generalView.edtPostDate1, "EditValue", EncounterDataSource, "PostingDate");

            AddBinding(_generalView.edtReference, "Text", EncounterDataSource, "Reference");
            AddBinding(_generalView.ReferingProviderLookupBox, "Text", EncounterDataSource, "ReferringPhysicianDisplayName");
            AddBinding(_generalView.SupervisingProviderEdit, "Text", EncounterDataSource, "SupervisingProviderDisplayName");

            AddBinding(_generalView.txtPaymentDesc, "Text", EncounterDataSource, "PaymentDescription");

            AddBinding(_generalView.EDIClaimNoteCMS1500, "Text", EncounterDataSource, "EDIClaimNoteCMS1500");
            AddBinding(_generalView.EDIClaimNoteUB04, "Text", EncounterDataSource, "EDIClaimNoteUB04");
            AddBinding(_generalView.EDIClaimNoteTypeCMS1500, "SelectedValue", EncounterDataSource,
                "EDIClaimNoteReferenceCodeCMS1500");
            AddBinding(_generalView.EDIClaimNoteTypeUB04, "SelectedValue", EncounterDataSource,
                "EDIClaimNoteReferenceCodeUB04");
            AddBinding(_generalView.txtBatchID1, "EditValue", EncounterDataSource, "BatchID");
            _generalView.PaymentCategory1.DataBindings.Add("EditValue", EncounterDataSource, "PaymentCategoryID");
            _generalView.modeComboBox.DataBindings.Add("EditValue", EncounterDataSource, "EncounterMode");
            // The charges control gets the encounter ID as a plain value, not through a binding.
            // It keeps the ID read here.
            _generalView.encounterChargesControl.EncounterID = (int)EncounterDataSource[0]["EncounterID"];

            // PatientEdit, CaseLookupEdit and both insurance labels need the ChangePatientCase
            // permission and a writable control. AuthorizationEdit depends only on ReadOnly. For
            // example, a user without the permission on an editable encounter can still edit the
            // authorization number but not the case.
            var caseChangeAllowed = SystemSettingsController.HasPermission(SecurityPermission.ChangePatientCase);
            _generalView.PatientEdit.Enabled = caseChangeAllowed && !ReadOnly;
            _generalView.CaseLookupEdit.Enabled = caseChangeAllowed && !ReadOnly;
            _generalView.lblPrimaryInsurance.Enabled = caseChangeAllowed && !ReadOnly;
            _generalView.lblSecondaryInsurance.Enabled = caseChangeAllowed && !ReadOnly;
            _generalView.AuthorizationEdit.Enabled = !ReadOnly;

            HandleNotesFields();

            // DiagnosisMapSource is kept in DiagnosisMapSourceinDB and also used as the ICD mode
            // item index. Convert.ToInt32 throws on DBNull, so the column must hold a value.
            DiagnosisMapSourceinDB = Convert.ToInt32(EncounterDataSource[0]["DiagnosisMapSource"]);
            // OnLoadEncounter stays true from here until after DisplayICDIndicator. That span
            // covers the ICD mode change, the case lookup and the indicator refresh.
            OnLoadEncounter = true;
            _generalView.ICDModeEdit.ItemIndex = Convert.ToInt32(EncounterDataSource[0]["DiagnosisMapSource"]);
            

            int patientID, patientCaseID;
            // DBNull converts to an empty string, which fails TryParse. For example, PatientID
            // 1234 with a null PatientCaseID takes the else branch. Both IDs must parse before the
            // case info is loaded.
            if (int.TryParse(EncounterDataSource[0]["PatientID"].ToString(), out patientID) &&
                int.TryParse(EncounterDataSource[0]["PatientCaseID"].ToString(), out patientCaseID))
            {
                UpdateCaseInfo(patientID, patientCaseID);
                // The current case name and ID are stored on the view only when both IDs parsed.
                // PatientCaseName is cast directly to string here.
                _generalView.CurrentPrimaryCaseName = (string)EncounterDataSource[0]["PatientCaseName"];
                _generalView.CurrentPatientCaseID = patientCaseID;
            }
            else
            {
                // Without a valid patient and case, the eligibility check feature is set from the
                // practice's entry in PatientEligibilityCheckFeatureEnabledPractices. The primary
                // and secondary ICD labels are hidden.
                _generalView.HidePatientEligibilityCheckFeature(
                    EncountersArea.PatientEligibilityCheckFeatureEnabledPractices[_practiceID]);

                DisplayICDButton(false, _generalView.lblPrimaryICDCode, _generalView.layoutControlItemPrimaryICDLabel);
                DisplayICDButton(false, _generalView.lblSecondaryICDCode, _generalView.layoutControlItemSecondaryICDLabel);

            }

            // The ICD indicator is computed from the procedure table while OnLoadEncounter is
            // still set.
            DisplayICDIndicator(ProcedureDataSource.Table);
            OnLoadEncounter = false;
            // The payment amount is copied into the charges control once from the row. Later edits
            // to AmountPaid go to the bound AmountPaidEdit and not to this property.
            _generalView.encounterChargesControl.ApplyPaymentAmount =
                Convert.ToDecimal(EncounterDataSource[0]["AmountPaid"]);

            _generalView.encounterChargesControl.EncounterStatus = EncounterStatus;


            // These provider, submission, diagnosis, procedure and admission fields are bound
            // after OnLoadEncounter is cleared, so they are not part of the load span above.
            _generalView.OperatingProviderEdit.DataBindings.Add("EditValue", EncounterDataSource, "OperatingProviderID");
            _generalView.OtherProviderEdit.DataBindings.Add("EditValue", EncounterDataSource, "OtherProviderID");
            _generalView.SubmitReasonEditCMS1500.DataBindings.Add("EditValue", EncounterDataSource, "SubmitReasonIDCMS1500");
            _generalView.SubmitReasonEditUB04.DataBindings.Add("EditValue", EncounterDataSource, "SubmitReasonIDUB04");
            _generalView.DocumentCtrlNumberEditCMS1500.DataBindings.Add("EditValue", EncounterDataSource,
                "DocumentControlNumberCMS1500");
            // The limit of 26 is set again right after binding, the same value ClearBindings
            // applies.
            _generalView.DocumentCtrlNumberEditCMS1500.Properties.MaxLength = 26;
            _generalView.DocumentCtrlNumberEditUB04.DataBindings.Add("EditValue", EncounterDataSource,
                "DocumentControlNumberUB04");
            _generalView.DocumentCtrlNumberEditUB04.Properties.MaxLength = 26;
            _generalView.PrincipalDiagnosisEdit.DataBindings.Add("EditValue", EncounterDataSource,
                "PrincipalDiagnosisCodeDictionaryID");
            _generalView.AdmittingDiagnosis.DataBindings.Add("EditValue", EncounterDataSource,
                "AdmittingDiagnosisCodeDictionaryID");
            _generalView.PrincipalProcedureEdit.DataBindings.Add("EditValue", EncounterDataSource,
                "PrincipalProcedureCodeDictionaryID");
            _generalView.PrincipalProcedureDate.DataBindings.Add("EditValue", EncounterDataSource, "ProcedureDate");
            _generalView.DRGEdit.DataBindings.Add("EditValue", EncounterDataSource, "DRGCodeID");
            _generalView.AdmissionDateEdit.DataBindings.Add("EditValue", EncounterDataSource, "AdmissionDate");
            _generalView.AdmissionHourEdit.DataBindings.Add("EditValue", EncounterDataSource, "AdmissionHour");
            _generalView.AdmissionTypeEdit.DataBindings.Add("EditValue", EncounterDataSource, "AdmissionTypeID");
            _generalView.PointOfOriginEdit.DataBindings.Add("EditValue", EncounterDataSource, "PointOfOriginCodeID");
            _generalView.DischargeHourEdit.DataBindings.Add("EditValue", EncounterDataSource, "DischargeHour");
            _generalView.AdmissionDischargeStatusEdit.DataBindings.Add("EditValue", EncounterDataSource, "DischargeStatusCodeID");
            _generalView.RemarksEdit.DataBindings.Add("EditValue", EncounterDataSource, "Remarks");
            // RemarksEdit is limited to 91 characters after its binding is added.
            _generalView.RemarksEdit.Properties.MaxLength = 91;
            // Both hour editors are configured by BindHoursEditor after their EditValue bindings
            // exist.
            BindHoursEditor(_generalView.AdmissionHourEdit);
            BindHoursEditor(_generalView.DischargeHourEdit);
            
            // Claim type dropdown visibility is applied last, after both the primary and secondary
            // claim type editors are bound.
            ApplyVisibilityToClaimTypeDropdowns();
        }        
    }
}
