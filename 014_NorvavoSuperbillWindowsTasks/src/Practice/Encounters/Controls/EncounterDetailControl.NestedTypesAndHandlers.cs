/*
 * Defines the event-argument and helper types the encounter detail control exposes, together with
 * its private UI handlers and one eligibility call. The handlers work on the general view's
 * controls and on the first row of EncounterDataSource. They move codes between two lists and turn
 * a claim-note field on or off to match its note type. A change of ICD mode runs a fixed chain:
 * clear or restore UB-04 diagnoses, rebind every diagnosis lookup, set up the convert button and
 * build the payer message, then store the mode on the encounter row. Layout buttons save the
 * layout to practice preferences, reset it or discard it, and the eligibility check replaces one
 * cached summary by precedence.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Data;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;
using System.Collections.Generic;
using static Norvavo.Windows.Forms.CaptionedListControl;
using System.Xml.Serialization;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public partial class EncounterDetailControl : TemplateFormControl, IPatientAlertDetailControl
    {
        /// <summary>
        /// Static, so every instance of the control shares this policy view and this flag.
        /// </summary>
        public static DataView policiesDV = null;
        public static bool isPayerSupportAttachedDocuments = true;

        #region "Public Members"
        /// <summary>
        /// Carries the ID of the payment whose detail a handler should show.
        /// </summary>
        public class ShowPaymentDetailEventArgs : EventArgs
        {
            public int PaymentID;

            public ShowPaymentDetailEventArgs(int paymentID)
            {
                this.PaymentID = paymentID;
            }
        }
        /// <summary>
        /// Describes a policy to check in one of two forms, chosen by the constructor.
        /// UseInsurancePolicyID tells a handler which form it has.
        /// </summary>
        public class CheckEligibilityEventArgs : EventArgs
        {
            public int PatientID { get; set; }

            public bool UseInsurancePolicyID { get; private set; }

            public int InsurancePolicyID { get; private set; }

            public DataRowView InsurancePolicyData { get; private set; }

            public int ProviderID { get; private set; }

            public string ServiceTypeCode { get; private set; }

            /// <summary>
            /// Row-based form: the policy comes as a data row with its patient.
            /// UseInsurancePolicyID is false and InsurancePolicyID keeps its default of 0.
            /// </summary>
            public CheckEligibilityEventArgs(DataRowView drv, int patientID, int providerID, string serviceTypeCode)
            {
                this.UseInsurancePolicyID = false;
                this.InsurancePolicyData = drv;
                this.PatientID = patientID;
                this.ProviderID = providerID;
                this.ServiceTypeCode = serviceTypeCode;
            }

            /// <summary>
            /// ID-based form: only the policy ID is given. InsurancePolicyData is null and
            /// PatientID keeps its default of 0.
            /// </summary>
            public CheckEligibilityEventArgs(int insurancePolicyID, int providerID, string serviceTypeCode)
            {
                this.InsurancePolicyData = null;
                this.UseInsurancePolicyID = true;
                this.InsurancePolicyID = insurancePolicyID;
                this.ProviderID = providerID;
                this.ServiceTypeCode = serviceTypeCode;
            }
        }

        /// <summary>
        /// Holds a query response together with the description row it belongs to.
        /// </summary>
        private class ResolveDescriptionData
        {
            public QueryServiceResponse Response { get; set; }
            public DataRow DescriptionRow { get; set; }

            public ResolveDescriptionData()
            {
            }
        }

        /// <summary>
        /// RequestedPatient is the input. SelectedPatientID starts at -1 and SelectedPatientName
        /// starts empty.
        /// </summary>
        public class ShowPatientSelectorEventArgs : EventArgs
        {
            public string RequestedPatient = "";
            public int SelectedPatientID = -1;
            public string SelectedPatientName = "";
            public ShowPatientSelectorEventArgs()
            {
            }
            public ShowPatientSelectorEventArgs(string requestedpatient)
            {
                RequestedPatient = requestedpatient;
            }
        }

        /// <summary>
        /// Pairs a stored value with the text shown for it in a list.
        /// </summary>
        private class HourItem
        {
            public object Value { get; set; }
            public string Display { get; set; }

            public HourItem()
            {
            }
        }

        /// <summary>
        /// None is the first member, so it is the default value of this enum.
        /// </summary>
        public enum FocusedControl
        {
            None,
            AppointmentBtn,
            CaseBtn,
            PatientName,
            ServiceDate,
            PostDate,
            PracticeNotes,
            PriorAuthorizationButton,
            ReferringProvider,
            ServiceLocation,
            PaymentLink
        }

        public delegate void ShowPatientSelectorHandler(object Sender, ShowPatientSelectorEventArgs args);
        public delegate void ShowPaymentDetailHandher(object sender, ShowPaymentDetailEventArgs args);
        #endregion


        #region Private Event Handlers

        //***************************************************************
        private void Event_AddCRC(object sender, EventArgs args)
        {
            // The selected items are copied into a separate list first, because removing them from
            // Items inside the loop over SelectedItems would change the collection being walked.
            List<CaptionListItem> removeList = new List<CaptionListItem>();
            foreach (CaptionListItem citem in this._generalView.listCRC3Codes.SelectedItems)
            {
                removeList.Add(citem);
            }
            foreach (CaptionListItem diagcode in removeList)
            {
                this._generalView.listCRC3Codes.Items.Remove(diagcode);
                this._generalView.listCRC3CodesSelected.Items.Add(diagcode);
            }
            // Add is disabled once no codes remain to move, and Remove is enabled once a code is
            // selected. Event_RemoveCRC turns Add back on.
            if (this._generalView.listCRC3Codes.Items.Count == 0)
            {
                this._generalView._crcAdd.Enabled = false;
            }
            if (this._generalView.listCRC3CodesSelected.Items.Count > 0)
            {
                this._generalView._crcRemove.Enabled = true;
            }

        }
        //***************************************************************
        private void Event_RemoveCRC(object sender, EventArgs args)
        {
            // Mirror of Event_AddCRC: selected codes move back from the selected list to the
            // source list, copied out first for the same reason.
            List<CaptionListItem> removeList = new List<CaptionListItem>();
            foreach (CaptionListItem citem in this._generalView.listCRC3CodesSelected.SelectedItems)
            {
                removeList.Add(citem);
            }
            foreach (CaptionListItem diagcode in removeList)
            {
                this._generalView.listCRC3CodesSelected.Items.Remove(diagcode);
                this._generalView.listCRC3Codes.Items.Add(diagcode);
            }
            if (this._generalView.listCRC3CodesSelected.Items.Count == 0)
            {
                this._generalView._crcRemove.Enabled = false;
            }
            if (this._generalView.listCRC3Codes.Items.Count > 0)
            {
                this._generalView._crcAdd.Enabled = true;
            }
        }

        //****************************************************************
        void GeneralEdiClaimNoteTypeCms1500Changed(object sender, EventArgs e)
        {
            // Setting SelectedIndex below raises this event again, so the flag makes the nested
            // call return at once. The finally block clears the flag even if a message box or
            // control call throws.
            if (_changingEDIClaimNoteTypeCMS1500) { return; }

            try
            {
                _changingEDIClaimNoteTypeCMS1500 = true;
              //We can not get SelectedIndexChanged when no item is selected in CMS1500 EDI note type, so we need to get SelectedValueChanged.
                if (_generalView.EDIClaimNoteTypeCMS1500.SelectedValue == null || DBNull.Value == _generalView.EDIClaimNoteTypeCMS1500.SelectedValue)
                {
                    // Only a real move to an empty selection is handled here. If the index did not
                    // change, the code falls through, the second check fails and nothing happens.
                    if (_generalView.EDIClaimNoteTypeCMS1500.SelectedIndex != _lastEDIClaimNoteTypeSelectedIndexCMS1500)
                    {
                        // The prompt appears only when note text exists. An empty or blank note is
                        // accepted without asking. If the user answers No, the previous index is
                        // put back.
                        if (_generalView.EDIClaimNoteCMS1500.Text.Trim().Length < 1
                            || DialogResult.Yes == MessageBox.Show(PROMPT_CLEAR_EDI_NOTE_FIELDS,
                                                                   Form.ActiveForm != null
                                                                       ? Form.ActiveForm.Text
                                                                       : AppearanceManager.Strings["application.name"],
                                                                   MessageBoxButtons.YesNo))
                        {
                            _generalView.EDIClaimNoteCMS1500.Enabled = false;

                            _lastEDIClaimNoteTypeSelectedIndexCMS1500 = _generalView.EDIClaimNoteTypeCMS1500.SelectedIndex;
                        }
                        else
                        {
                            _generalView.EDIClaimNoteTypeCMS1500.SelectedIndex = _lastEDIClaimNoteTypeSelectedIndexCMS1500;
                        }
                        return;
                    }
                }
                // Choosing a real note type enables the note text and records the index, so a
                // later switch to empty can be undone.
                if (_generalView.EDIClaimNoteTypeCMS1500.SelectedValue != null && DBNull.Value != _generalView.EDIClaimNoteTypeCMS1500.SelectedValue)
                {
                    _generalView.EDIClaimNoteCMS1500.Enabled = true;

                    _lastEDIClaimNoteTypeSelectedIndexCMS1500 = _generalView.EDIClaimNoteTypeCMS1500.SelectedIndex;
                }
            }
            finally
            {
                _changingEDIClaimNoteTypeCMS1500 = false;
            }
        }
        //*****************************************************************
        private void General_POSEdit_Validation(object sender, CancelEventArgs e)
        {
            // Cancelling validation stops the place-of-service editor from being left while it
            // holds no value.
            if (this._generalView.POSEdit.EditValue == null || this._generalView.POSEdit.EditValue == DBNull.Value)
            {
                e.Cancel = true;
            }
        }

        void General_ICDModeChanged(object sender, EventArgs e)
        {
            // The order matters. RefreshDiagcodeforUB may reset ItemIndex to the database value
            // when the user declines, and DiagnosisMapSource is written only after that, so it
            // holds the index that stays in effect.
            object selectedRow = (sender as Norvavo.Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx).GetSelectedDataRow();
            DataRowView selectedDV = selectedRow as System.Data.DataRowView;

            if (selectedDV != null)
            {
                this._generalView.ICDModeEdit.EditValue = selectedDV["ICDMode"].ToString();
                RefreshDiagcodeforUB();
                BindDataonModeChange();
                EnableorDisableCodeConvertButton();
                PrepareCodeConvertMessage();

                this.EncounterDataSource[0]["DiagnosisMapSource"] = this._generalView.ICDModeEdit.ItemIndex;
                _generalView.encounterChargesControl.ICDMode = this._generalView.ICDModeEdit.EditValue.ToString();
            }
        }

        //*****************************************************************
        private void RefreshDiagcodeforUB()
        {
            // Applies only to hybrid mode or ClaimType 1, and only while editing an encounter that
            // has finished loading.
            if (IsHybridMode || ClaimType == 1)
            {
                if (_editing && !OnLoadEncounter)
                {
                    // Moving away from the stored mode asks the user, then clears the diagnoses or
                    // puts the stored index back. Returning to the stored mode after a clear
                    // restores the saved diagnoses.
                    if (DiagnosisMapSourceinDB != this._generalView.ICDModeEdit.ItemIndex)
                    {
                        if (MessageBox.Show("Changing the ICD mode will clear the diagnoses on this encounter. Are you sure you want to continue?",
                                            "UB-04 ICD Mode Change", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            RemoveDiagCodesinUB(true);
                        }
                        else
                        {
                            this._generalView.ICDModeEdit.ItemIndex = DiagnosisMapSourceinDB;
                        }
                    }
                    else if (UBDiagcodesRemoved)
                    {
                        RemoveDiagCodesinUB(false);
                    }
                }
            }
        }

        //*****************************************************************
        private void RemoveDiagCodesinUB(bool RemoveDiagcodes)
        {
            // The flag records whether the diagnoses are currently cleared. RefreshDiagcodeforUB
            // reads it to decide when to restore them.
            UBDiagcodesRemoved = RemoveDiagcodes;
            DataTable healthInfo = _data.Tables["ENCOUNTERHEALTHINFO"];

            if (RemoveDiagcodes)
            {
                //Remember the current diagnoses so they can be restored
                if (this.EncounterDataSource[0]["PrincipalDiagnosisCodeDictionaryID"] != DBNull.Value)
                {
                    PrincipalDiagnosisCodeDictionaryID = Convert.ToInt32(this.EncounterDataSource[0]["PrincipalDiagnosisCodeDictionaryID"]);
                }
                if (this.EncounterDataSource[0]["AdmittingDiagnosisCodeDictionaryID"] != DBNull.Value)
                {
                    AdmittingDiagnosisCodeDictionaryID = Convert.ToInt32(this.EncounterDataSource[0]["AdmittingDiagnosisCodeDictionaryID"]);
                }
                // Clone copies only the table's schema, so OtherDiagCodes starts empty with the
                // same columns and then receives copies of the removed rows.
                OtherDiagCodes = healthInfo.Clone();

                this.EncounterDataSource[0]["PrincipalDiagnosisCodeDictionaryID"] = DBNull.Value;
                this.EncounterDataSource[0]["AdmittingDiagnosisCodeDictionaryID"] = DBNull.Value;
                // Select returns an array, so rows can be removed from the table while this loop
                // runs. Only rows with HealthCodeTypeID 4 are saved and removed.
                foreach (DataRow diagRow in healthInfo.Select("HealthCodeTypeID='4'"))
                {
                    OtherDiagCodes.ImportRow(diagRow);
                    healthInfo.Rows.Remove(diagRow);
                }
            }
            else
            {
                // Restores whatever the last clearing call saved. If a dictionary ID was DBNull at
                // that time, the field keeps its earlier value.
                this.EncounterDataSource[0]["PrincipalDiagnosisCodeDictionaryID"] = PrincipalDiagnosisCodeDictionaryID;
                this.EncounterDataSource[0]["AdmittingDiagnosisCodeDictionaryID"] = AdmittingDiagnosisCodeDictionaryID;
                foreach (DataRow diagRow in OtherDiagCodes.Rows)
                {
                    healthInfo.ImportRow(diagRow);
                }
            }
            healthInfo.EndInit();
            this.EncounterDataSource[0].EndEdit();
        }

        //*****************************************************************
        private void BindDataonModeChange()
        {
            // Any mode text other than "ICD-10" is treated as ICD-9.
            bool isICD10 = this._generalView.ICDModeEdit.EditValue.ToString() == "ICD-10";
            DataTable diagnoses = isICD10 ? ICD10DiagnosesData : ICD9DiagnosesData;

            // Every diagnosis lookup gets the same table, so charges, principal, admitting and
            // orphan codes all offer codes from one set.
            _generalView.encounterChargesControl.DiagnosesLookupDataSource = diagnoses;
            _generalView.PrincipalDiagnosisEdit.Properties.DataSource = diagnoses;
            _generalView.AdmittingDiagnosis.Properties.DataSource = diagnoses;
            _generalView.DiagnosisRepositoryItem.DataSource = diagnoses;

            LookUpEdit[] orphanEdits = new LookUpEdit[]
            {
                _generalView.orphanDiagCode1, _generalView.orphanDiagCode2, _generalView.orphanDiagCode3,
                _generalView.orphanDiagCode4, _generalView.orphanDiagCode5, _generalView.orphanDiagCode6,
                _generalView.orphanDiagCode7, _generalView.orphanDiagCode8, _generalView.orphanDiagCode9,
                _generalView.orphanDiagCode10, _generalView.orphanDiagCode11, _generalView.orphanDiagCode12
            };
            foreach (LookUpEdit orphanEdit in orphanEdits)
            {
                orphanEdit.Properties.DataSource = diagnoses;
            }

            //ICD-10 diagnoses live in columns 5 to 8, ICD-9 in columns 1 to 4
            int firstColumn = isICD10 ? 5 : 1;
            _generalView.encounterChargesControl.colDiag1.FieldName = "EncounterDiagnosisID" + firstColumn;
            _generalView.encounterChargesControl.colDiag2.FieldName = "EncounterDiagnosisID" + (firstColumn + 1);
            _generalView.encounterChargesControl.colDiag3.FieldName = "EncounterDiagnosisID" + (firstColumn + 2);
            _generalView.encounterChargesControl.colDiag4.FieldName = "EncounterDiagnosisID" + (firstColumn + 3);

            BindOrphanDxCodes();
        }

        //*****************************************************************
        private void EnableorDisableCodeConvertButton()
        {
            bool isICD10 = this._generalView.ICDModeEdit.EditValue.ToString() == "ICD-10";
            string currentMode = isICD10 ? "ICD-10" : "ICD-9";

            // The button always offers conversion to the mode that is not active.
            _btnConvertorValidateICD10.Text = isICD10 ? "Convert to ICD-9" : "Convert to ICD-10";

            // An empty secondary label counts as a match. Example in ICD-10 mode: primary "ICD-10"
            // and secondary "" gives no popup, while secondary "ICD-9" shows it.
            bool secondaryMatches = string.IsNullOrEmpty(_generalView.lblSecondaryICDCode.Text)
                                    || _generalView.lblSecondaryICDCode.Text == currentMode;
            ShowConvertCodePopupDialog = !(_generalView.lblPrimaryICDCode.Text == currentMode && secondaryMatches);

            // Hybrid mode and ClaimType 1 never show the popup, whatever the payer labels say.
            if (IsHybridMode || ClaimType == 1)
            {
                ShowConvertCodePopupDialog = false;
            }
        }

        //*****************************************************************
        private void PrepareCodeConvertMessage()
        {
            // The message is built only when a payer label names the other mode. If neither does,
            // CodeConvertDiaglogMessage keeps its previous value.
            bool isICD10 = this._generalView.ICDModeEdit.EditValue.ToString() == "ICD-10";
            string currentMode = isICD10 ? "ICD-10" : "ICD-9";
            string expectedMode = isICD10 ? "ICD-9" : "ICD-10";

            if (_generalView.lblPrimaryICDCode.Text == expectedMode || _generalView.lblSecondaryICDCode.Text == expectedMode)
            {
                string payers = string.Empty;
                // Example: in ICD-9 mode with the primary label "ICD-10", only the primary
                // insurance name is listed, followed by a newline.
                if (_generalView.lblPrimaryICDCode.Text == expectedMode)
                {
                    payers = payers + _generalView.lblPrimaryInsurance.Text + "\n";
                }
                if (_generalView.lblSecondaryICDCode.Text == expectedMode)
                {
                    payers = payers + _generalView.lblSecondaryInsurance.Text + "\n";
                }
                CodeConvertDiaglogMessage = string.Format(
                    "This encounter contains {0} diagnosis code(s). The following payers are\nexpecting {1} for this date of service:\n\n{2}",
                    currentMode, expectedMode, payers);
            }
        }

        /// <summary>
        /// The amount text is parsed after dollar signs are removed. For example, "$12.50" parses
        /// to 12.50 and shows the payment fields, while "", "0" or text that will not parse hides
        /// them.
        /// </summary>
        public void TogglePaymentFields()
        {
            bool result = false;
            decimal paid = new decimal(0);
            result = decimal.TryParse(_generalView.AmountPaidEdit.Text.Replace("$", ""), out paid);
            bool visible = result && paid > new decimal(0);//if amount paid is parsable and greater then zero
            _generalView.PaymentVisible = visible ? EncounterDetailGeneral.PaymentVisibilityLevel.Yes : EncounterDetailGeneral.PaymentVisibilityLevel.No;
        }

        /// <summary>
        /// A No answer leaves the layout and customization form as they are.
        /// </summary>
        void CustomizationSaveButtonClicked(object sender, EventArgs e)
        {

            if (MessageBox.Show("Your changes to the Encounter layout will be saved and apply to all users in this practice. Are you sure you want to save these changes?", "Layout", MessageBoxButtons.YesNo)
                == DialogResult.Yes)
            {
                PreferenceValue UB04ClaimPref;
                PreferenceValue CMS1500ClaimPref;
                PreferenceValue PraciceClaimPref;
                PreferenceValue UB04Layout;
                PreferenceValue CMS1500Layout;
                PreferenceValue HybridLayout;
                List<PreferenceValue> prefs = UserPreferencesHelper.GetEncounterDetailPreferenceValues(this._practiceID,
                    out UB04ClaimPref, out CMS1500ClaimPref, out PraciceClaimPref, out UB04Layout, out CMS1500Layout, out HybridLayout);

                // GetSettings is called on the prefs list before one of its entries is changed,
                // and SetSettings then writes that same list back.
                UserPreferencesController.Preferences.GetSettings(prefs);
                using (MemoryStream layoutStream = new MemoryStream())
                {
                    //Save layout to stream
                    _generalView.LayoutControl.SaveLayoutToStream(layoutStream);

                    //Set layout 
                    if (this.IsHybridMode) //Hybrid
                    {
                        // Hybrid mode stores the layout in CMS1500Layout. Otherwise ClaimType 0
                        // uses UB04ClaimPref and any other claim type uses PraciceClaimPref.
                        CMS1500Layout.Value = ConversionUtil.ConvertMemoryStreamToString(layoutStream, 3);
                    }
                    else
                    {
                        if (this.ClaimType == 0)
                        {
                            UB04ClaimPref.Value = ConversionUtil.ConvertMemoryStreamToString(layoutStream, 3);
                        }
                        else
                        {
                            PraciceClaimPref.Value = ConversionUtil.ConvertMemoryStreamToString(layoutStream, 3);
                        }
                    }


                    //Save Layout
                    UserPreferencesController.Preferences.SetSettings(prefs);
                }

                //Hide layout options
                _generalView.LayoutControl.HideCustomizationForm();
                // Runs only after the preferences have been written and the stream has been
                // disposed.
                _generalView.LayoutControl.FocusHelper.FocusFirst();
            }
        }

        /// <summary>
        /// Saved layouts are cleared before the default is loaded, so nothing saved earlier is
        /// applied again afterwards.
        /// </summary>
        void CustomizationRestoreButtonClicked(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to revert back to the original, default Encounter layout and discard any customizations you previously saved for this practice?", "Layout", MessageBoxButtons.YesNo)
                == DialogResult.Yes)
            {
                //Clear all saved layouts
                ClearCurrentLayout();
                //Reload the default layout
                LoadDefaultLayout();
                //Hide layout options
                _generalView.LayoutControl.HideCustomizationForm();
                _generalView.LayoutControl.FocusHelper.FocusFirst();
            }
        }

        /// <summary>
        /// Unlike restore, this resets only the layout control and leaves saved preferences
        /// untouched.
        /// </summary>
        void CustomizationCancelButtonClicked(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to cancel the changes you just made to the Encounter layout?", "Layout", MessageBoxButtons.YesNo)
                == DialogResult.Yes)
            {
                //Reload the default layout
                _generalView.LayoutControl.RestoreDefaultLayout();
                //Hide layout options
                _generalView.LayoutControl.HideCustomizationForm();
                _generalView.LayoutControl.FocusHelper.FocusFirst();

                //reposition the eligibility check icons
                // after restoring the default layout
                this._generalView.primaryEligibilityCheckLayoutItem.Location = new Point(353, 20);
                // Restoring the default layout moves these items, so both are placed at the same
                // fixed point again.
                this._generalView.secondaryEligibilityCheckLayoutItem.Location = new Point(353, 20);
            }
        }
        #endregion

        //**********************************************************
        private EligibilitySummary PerformEligibilityCheck(int precedence)
        {
            // precedence is the row index into the inputs returned for this case and rendering
            // provider. When fewer rows exist, no check is made and null is returned.
            EligibilitySummary eligibilityData = null;
            try
            {
                IPatientBroker broker = BrokerFactory.GetPatientBroker();
                QueryServiceResponse response = broker.GetEligibilitySummaryInputs(Convert.ToInt32(this.EncounterDataSource[0]["PatientCaseId"].ToString()), Convert.ToInt32(this.EncounterDataSource[0]["RenderingProviderId"].ToString()), SystemSettingsController.UserId);
                if (!response.Success)
                {
                    Norvavo.Superbill.Windows.Tasks.ExceptionHandler.HandleServiceResponseError(response, "", false);
                }
                // The code reads the first table even when the response reports failure. The error
                // handler is called with false as its last argument.
                DataView eligibilityData2 = response.Data.Tables[0].DefaultView;

                DateTime serviceDate = Convert.ToDateTime(this.EncounterDataSource[0]["ServiceDate"].ToString());

                if (eligibilityData2.Count > precedence)
                {
                    //Get Eligibility forms data
                    EligibilitySummary result = new EligibilitySummary
                    {
                        CustomerID = SystemSettingsController.CustomerId,
                        PracticeID = this._practiceID,
                        PolicyGuid = new Guid(eligibilityData2[precedence]["InsurancePolicyGuid"].ToString()),
                        ProviderGuid = new Guid(eligibilityData2[precedence]["ProviderGuid"].ToString()),
                        UserGuid = new Guid(eligibilityData2[precedence]["UserGuid"].ToString()),
                        ServiceTypeCode = "30",
                        ForceEligibilityCheck = true,
                        DateOfService = serviceDate
                    };

                    EligibilityServiceClient myService = new EligibilityServiceClient();
                    eligibilityData = myService.RequestPerformEligibilityCheck(result);
                    // store the new eligibility data for future use
                    eligibilitySummaries.Remove(eligibilitySummaries[precedence]);
                    eligibilitySummaries.Insert(precedence, eligibilityData);
                }

                // The tracking event is sent only when the service returned a summary.
                if (eligibilityData != null)
                {
                    AmplitudeClient.Track(_practiceID, new AmplitudeEvent { EventType = "Billing: Complete Eligibility Check on encounter" });
                }

                return eligibilityData;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return eligibilityData;
            }
        }
    }
}
