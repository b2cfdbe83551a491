using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using DevExpress.XtraLayout.Utils;
using Norvavo.Windows.Styling;
using DevExpress.XtraLayout;
using DevExpress.XtraEditors;
using Norvavo.Superbill.Windows;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;

using Norvavo.Superbill.Windows.Tasks.Data;

using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls.DevExWrapper;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.Forms;
using static Norvavo.Windows.Forms.CaptionedListControl;
using ValidateTextEventArgs = Norvavo.Superbill.Windows.UI.Controls.DevExWrapper.ValidateTextEventArgs;

using System.ComponentModel;

using Norvavo.Superbill.DocumentManagementServer.Client;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public partial class EncounterDetailControl : TemplateFormControl, IPatientAlertDetailControl
    {
        /// <summary>
        /// Sets the service date range for the charges control: the start comes from
        /// DateOfServiceEdit and the end from edtDateOfServiceToEdit. Each bound is written only
        /// when its editor has a value, so an empty editor leaves that bound of the event args as
        /// it was.
        /// </summary>
        private void encounterChargesControl_ServiceDatesRequest(object sender, ServiceDatesRequestEventArgs e)
        {
            if (_generalView.edtDateOfServiceToEdit.EditValue != null)
                e.EndDT = _generalView.edtDateOfServiceToEdit.EditValue;
            if (_generalView.DateOfServiceEdit.EditValue != null)
                e.StartDT = _generalView.DateOfServiceEdit.EditValue;
        }

        /// <summary>
        /// Passes the request on to RequestLastUsedDiagnoses with the original sender; with no
        /// subscriber the args are left unchanged.
        /// </summary>
        private void encounterChargesControl_DiagnosesRequest(object sender, DiagnosesRequestEventArgs e)
        {
            if (this.RequestLastUsedDiagnoses != null)
                this.RequestLastUsedDiagnoses(sender, e);
        }

        /// <summary>
        /// Returns the fee produced by FeeRequest, which for a multicast delegate is the last
        /// handler's return value; with no subscriber the fee is 0.
        /// </summary>
        private decimal encounterChargesControl_FeeRequest(object sender, FeeRequestEventArgs e)
        {
            if (this.FeeRequest != null)
                return this.FeeRequest(sender, e);

            return 0;
        }

        /// <summary>
        /// Delegates to SelectProcedure and returns its result; -1 is returned when no handler is
        /// attached.
        /// </summary>
        private int ShowProcedureSelector(object sender, System.EventArgs e)
        {
            if (this.SelectProcedure != null)
                return this.SelectProcedure(sender, e);

            return -1;
        }

        /// <summary>
        /// Delegates to SelectDiagnosis and returns its result; -1 is returned when no handler is
        /// attached.
        /// </summary>
        private int ShowDiagnosisSelector(object sender, System.EventArgs e)
        {
            if (this.SelectDiagnosis != null)
                return this.SelectDiagnosis(sender, e);

            return -1;
        }

        /// <summary>
        /// Moves focus to the next field in the layout's tab order by having the layout control's
        /// focus helper process a Tab key.
        /// </summary>
        private void FeeControlMoveToNext(object sender, System.EventArgs e)
        {
            _generalView.LayoutControl.FocusHelper.ProcessDialogKey(System.Windows.Forms.Keys.Tab);
        }

        /// <summary>
        /// Removes the appointment link from the current encounter row by setting AppointmentID and
        /// TicketNumber to DBNull; it does nothing until _generalView exists.
        /// </summary>
        public void ClearAppointmentInfo()
        {
            if (_generalView == null)
                return;

            DataRowView drv = _encounterBM.Current as DataRowView;
            // BeginEdit and EndEdit wrap both writes so they are committed to the row together.
            drv.BeginEdit();
            drv["AppointmentID"] = DBNull.Value;
            drv["TicketNumber"] = DBNull.Value;
            drv.EndEdit();
        }

        /// <summary>
        /// Asks the broker for the patient's case summary with a new, default SearchCriteria; the
        /// specific case is picked later by a row filter in UpdateCaseInfo.
        /// </summary>
        public Superbill.BrokerServer.Definition.QueryServiceResponse GetPatientCaseSummary(Int32 patientID, Norvavo.Superbill.BrokerServer.Definition.IPatientBroker broker)
        {
            return broker.GetPatientCaseSummary(patientID, new SearchCriteria());
        }
        public QueryServiceResponse GetPatientInsurancePolicies(Int32 patientID, Norvavo.Superbill.BrokerServer.Definition.IPatientBroker broker)
        {
            return broker.GetPatientCaseSummary(patientID, new SearchCriteria());
        }
        /// <summary>
        /// Loads the case summary for a patient and hands it, with the case ID, to the overload
        /// that updates the view.
        /// </summary>
        public void UpdateCaseInfo(Int32 patient, int caseID)
        {
            if (_generalView == null)
                return;

            // A negative patient ID or a case ID of zero or less means there is nothing to look
            // up, so a null response is passed, which resets the case area. For example, caseID 0
            // clears copay, insurance labels and authorization.
            if (patient < 0 || caseID <= 0)
            {
                this.UpdateCaseInfo(caseID, null);
                return;
            }

            // Broker errors go to ExceptionHandler instead of propagating; in that case the
            // overload is not called and the view keeps its current content.
            try
            {
                IPatientBroker broker = BrokerFactory.GetPatientBroker();
                QueryServiceResponse resp = this.GetPatientCaseSummary(patient, broker);
                this.UpdateCaseInfo(caseID, resp);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Get eligibility information for the patient
        /// </summary>
        internal EligibilitySummary EligibilitySummary(EligibilitySummary request)
        {
            // Sends the request through a new EligibilityServiceClient and returns its summary
            // synchronously; UpdateCaseInfo calls it from the background worker thread, once per
            // policy.
            EligibilitySummary response = null;
            EligibilityServiceClient client = new EligibilityServiceClient();
            response = client.RequestCheckEligibilitySummary(request);
            return response;
        }

        /// <summary>
        /// returns eligibility status message and sets the color and captions of the eligibility labels
        /// </summary>
        private string GetElibilityStatusMessage(int eligibiltyStatus, EligibilitySummary eligibilitySummary, Label lblEligibility, Label lblEligibilityCheck, Label lblEligibilityReport)
        {
            // Compares the integer status with EligibilityStatus values. Each known status
            // recolors lblEligibility, sets the check and report link captions, and returns the
            // message; the caller then assigns that message to lblEligibility. An unknown status
            // returns an empty string and leaves all three labels untouched. Dates are printed
            // with ToShortDateString, so they follow the current culture.
            switch (eligibiltyStatus)
            {
                case (int)EligibilityStatus.EligibilityStatusNotDetermined:
                    lblEligibility.ForeColor = System.Drawing.Color.Orange;
                    lblEligibilityCheck.Text = _CheckEligibility;
                    lblEligibilityCheck.Enabled = true;
                    lblEligibilityReport.Enabled = true;
                    lblEligibilityReport.Text = _ViewReport;
                    return string.Format("Eligibility could not be determined for a visit on {0}.", eligibilitySummary.RequestDate.ToShortDateString());

                case (int)EligibilityStatus.Eligible:
                    lblEligibility.ForeColor = System.Drawing.Color.Green;
                    lblEligibilityCheck.Text = _CheckEligibility;
                    lblEligibilityCheck.Enabled = true;
                    lblEligibilityReport.Enabled = true;
                    lblEligibilityReport.Text = _ViewReport;
                    return string.Format("Patient is eligible for a visit on {0}.", eligibilitySummary.RequestDate.ToShortDateString());

                case (int)EligibilityStatus.NotEligible:
                    lblEligibility.ForeColor = System.Drawing.Color.Red;
                    lblEligibilityCheck.Text = _CheckEligibility;
                    lblEligibilityCheck.Enabled = true;
                    lblEligibilityReport.Enabled = true;
                    lblEligibilityReport.Text = _ViewReport;
                    return string.Format("Patient is not eligible for a visit on {0}.", eligibilitySummary.RequestDate.ToShortDateString());

                // For payers without eligibility checks, the check link becomes the policy details
                // link and the report link text is cleared, but its Enabled state is not changed
                // here.
                case (int)EligibilityStatus.EligibilityCheckNotSupported:
                    lblEligibility.ForeColor = System.Drawing.Color.Black;
                    lblEligibilityCheck.Text = _ViewPolicyDetails;
                    lblEligibilityCheck.Enabled = true;
                    lblEligibilityReport.Text = string.Empty;
                    return string.Format("Eligibility check is currently not supported.");

                case (int)EligibilityStatus.ErrorReturnedFromPayer:
                    lblEligibility.ForeColor = System.Drawing.Color.Black;
                    lblEligibilityCheck.Text = _CheckEligibility;
                    lblEligibilityCheck.Enabled = true;
                    lblEligibilityReport.Enabled = true;
                    lblEligibilityReport.Text = _ViewReport;
                    return string.Format("View report for status information.");

                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Applies a case summary response to the current encounter row and the view: copay,
        /// patient responsibility, insurance names, ICD buttons, self-pay state and, when the
        /// feature is enabled, asynchronous eligibility status. The claim-type groups at the end
        /// are updated whatever the response was.
        /// </summary>
        public void UpdateCaseInfo(int caseID, Superbill.BrokerServer.Definition.QueryServiceResponse patientCaseSummaryResp)
        {
            if (_generalView == null)
                return;

            // The current encounter row receives CopayExpected; each write is committed with
            // EndEdit.
            DataRowView drv = _encounterBM.Current as DataRowView;
            // A null response means no case is selected. Copay, insurance labels, ICD options and
            // authorization are reset, and listeners on OnReferringPhysicianCleared are notified.
            if (patientCaseSummaryResp == null)
            {
                this._selectedCase = null;
                drv["CopayExpected"] = 0;
                drv.EndEdit();

                this._generalView.lblPrimaryInsurance.Text = "";
                this._generalView.lblSecondaryInsurance.Text = string.Empty;
                _generalView.lblPrimaryEligibility.Text = string.Empty;
                // layoutControlItem20 is hidden here, and it is shown again only when a case with
                // a secondary insurance is applied below.
                _generalView.layoutControlItem20.Visibility = LayoutVisibility.Never;
                this.DisplayICDButton(false, _generalView.lblPrimaryICDCode, _generalView.layoutControlItemPrimaryICDLabel, true, true);
                this.DisplayICDButton(false, _generalView.lblSecondaryICDCode, _generalView.layoutControlItemSecondaryICDLabel, true, true);

                if (this.OnReferringPhysicianCleared != null)
                    this.OnReferringPhysicianCleared(this, new System.EventArgs());

                ClearAuthorization();
            }
            else if (patientCaseSummaryResp.Success)
            {
                // The first table holds the patient's cases; the row filter keeps only the
                // requested one, for example caseID 57 gives "PatientCaseID=57". If Success is
                // false, neither branch runs and only the visibility updates after the branches
                // are applied.
                DataView patientCaseDV = patientCaseSummaryResp.Data.Tables[0].DefaultView;
                patientCaseDV.RowFilter = string.Format("PatientCaseID={0}", caseID);

                DateTime encounterDateOfService;
                // The service date comes from the encounter row and falls back to today when it is
                // DBNull. A value that does not parse leaves DateTime.MinValue. This date is used
                // for the ICD-10 comparisons and the eligibility requests.
                if (drv["ServiceDate"] != DBNull.Value)
                    DateTime.TryParse(drv["ServiceDate"].ToString(), out encounterDateOfService);
                else
                    encounterDateOfService = DateTime.Today;

                // New lists replace the shared fields on every call, and the locals hold this
                // call's instances for the worker delegates. If a newer call replaces the fields
                // before this worker completes, the completion handler sees caseSummaries !=
                // eligibilitySummaries and exits without touching the labels.
                eligibilitySummaries = new List<EligibilitySummary>();
                policyNumbers = new List<string>();
                payerSupportFlags = new List<bool>();
                List<EligibilitySummary> caseSummaries = eligibilitySummaries;
                List<string> casePolicyNumbers = policyNumbers;
                List<bool> caseSupportFlags = payerSupportFlags;

                // No row matches the case. Copay, insurance labels, authorization and ICD buttons
                // are reset as in the null branch, and patient responsibility is also zeroed. The
                // eligibility labels and OnReferringPhysicianCleared are left alone.
                if (patientCaseDV.Count <= 0)
                {
                    this._selectedCase = null;
                    drv["CopayExpected"] = 0;
                    drv.EndEdit();

                    this._generalView.lblPrimaryInsurance.Text = "";
                    this._generalView.lblSecondaryInsurance.Text = string.Empty;
                    this._generalView.encounterChargesControl.PatientResponsibilityAmount = 0;

                    ClearAuthorization();

                    DisplayICDButton(false, _generalView.lblPrimaryICDCode, _generalView.layoutControlItemPrimaryICDLabel, true, true);
                    DisplayICDButton(false, _generalView.lblSecondaryICDCode, _generalView.layoutControlItemSecondaryICDLabel, true, true);
                }
                else
                {
                    // The first matching row becomes _selectedCase, which the rest of this method
                    // and the worker's delegates read.
                    _selectedCase = patientCaseDV[0];

                    // A new worker is created on every call. DoWork is attached only when the
                    // eligibility feature is enabled, and the worker is started only at the end of
                    // this branch under the same condition.
                    BackgroundWorker worker = new BackgroundWorker();
                    // The worker is started from the UI thread, so BackgroundWorker raises this
                    // handler on the UI thread, where the labels can be updated. Every exit path
                    // disposes the worker.
                    worker.RunWorkerCompleted += delegate(object obj, RunWorkerCompletedEventArgs completedArgs)
                    {
                        // Exceptions thrown inside DoWork arrive here as completedArgs.Error and
                        // are reported instead of filling the labels.
                        if (completedArgs.Error != null)
                        {
                            worker.Dispose();
                            ExceptionHandler.HandleException(completedArgs.Error);
                            return;
                        }
                        if (caseSummaries != eligibilitySummaries)
                        {
                            worker.Dispose();
                            return;
                        }
                        // Result is the filtered view of active policies set in DoWork; row 0
                        // feeds the primary checkbox and row 1 the secondary.
                        policiesDV = (DataView)completedArgs.Result;
                        if (_selectedCase["PrimaryInsuranceName"] != DBNull.Value)
                        {
                            if (policiesDV.Count > 0)
                            {
                                _generalView.checkPrimaryPolicyActive.Checked = (bool)policiesDV[0]["Active"];
                            }
                            // Index 0 of the summaries belongs to the first active policy, shown
                            // in the primary slot.
                            if (eligibilitySummaries.Count > 0)
                            {
                                // A null summary entry gets a fixed fallback message, and the
                                // report link is disabled because there is no report to show.
                                if (eligibilitySummaries[0] != null)
                                {
                                    _generalView.lblPrimaryEligibility.Text = GetElibilityStatusMessage(eligibilitySummaries[0].EligibilityStatus, eligibilitySummaries[0],
                                        _generalView.lblPrimaryEligibility, _generalView.lblPrimaryEligibilityCheck, _generalView.lblPrimaryEligibilityReport);
                                }
                                else
                                {
                                    _generalView.lblPrimaryEligibility.Text = "Eligibility information is not available.";
                                    _generalView.lblPrimaryEligibility.ForeColor = Color.Black;
                                    _generalView.lblPrimaryEligibilityCheck.Text = _CheckEligibility;
                                    _generalView.lblPrimaryEligibilityReport.Text = _ViewReport;
                                    _generalView.lblPrimaryEligibilityReport.Enabled = false;
                                }

                                // A false support flag overrides the message already set. For
                                // example, a primary summary that reports eligible but has flag
                                // false ends up showing "Eligibility check is currently not
                                // supported." with the policy details link.
                                if ((payerSupportFlags.Count > 0) && payerSupportFlags[0] == false)
                                {
                                    _generalView.lblPrimaryEligibility.Text = "Eligibility check is currently not supported.";
                                    _generalView.lblPrimaryEligibility.ForeColor = Color.Black;
                                    _generalView.lblPrimaryEligibilityCheck.Text = _ViewPolicyDetails;
                                    _generalView.lblPrimaryEligibilityReport.Text = string.Empty;
                                }
                            }
                        }

                        // The secondary slot repeats the primary logic with index 1 of the
                        // policies, summaries and support flags.
                        if (_selectedCase["SecondaryInsuranceName"] != DBNull.Value)
                        {
                            if (policiesDV.Count > 1)
                            {
                                _generalView.checkSecondaryPolicyActive.Checked = (bool)policiesDV[1]["Active"];
                            }
                            if (eligibilitySummaries.Count > 1)
                            {
                                if (eligibilitySummaries[1] != null)
                                {
                                    _generalView.lblSecondaryEligibility.Text = GetElibilityStatusMessage(eligibilitySummaries[1].EligibilityStatus, eligibilitySummaries[1],
                                        _generalView.lblSecondaryEligibility, _generalView.lblSecondaryEligibilityCheck, _generalView.lblSecondaryEligibilityReport);

                                }
                                else
                                {
                                    _generalView.lblSecondaryEligibility.Text = "Eligibility information is not available.";
                                    _generalView.lblSecondaryEligibility.ForeColor = System.Drawing.Color.Black;
                                    _generalView.lblSecondaryEligibilityCheck.Text = _CheckEligibility;
                                    _generalView.lblSecondaryEligibilityReport.Text = _ViewReport;
                                    _generalView.lblSecondaryEligibilityReport.Enabled = false;
                                }

                                if ((payerSupportFlags.Count > 1) && payerSupportFlags[1] == false)
                                {
                                    _generalView.lblSecondaryEligibility.Text = "Eligibility check is currently not supported.";
                                    _generalView.lblSecondaryEligibility.ForeColor = Color.Black;
                                    _generalView.lblSecondaryEligibilityCheck.Text = _ViewPolicyDetails;
                                    _generalView.lblSecondaryEligibilityReport.Text = string.Empty;
                                }
                            }
                        }
                        worker.Dispose();
                    };

                    //The line of code will get the policy numbers associated with the policies against the case.
                    if (EncountersArea.PatientEligibilityCheckFeatureEnabledPractices[_practiceID])
                    {
                        // The try covers only the label clearing and the attachment of DoWork; the
                        // work itself runs later, and its errors reach the completion handler.
                        try
                        {
                            // All six eligibility labels are blanked before the fetch so a
                            // previous case's results are not shown while the worker runs.
                            _generalView.lblPrimaryEligibility.Text = string.Empty;
                            _generalView.lblPrimaryEligibilityCheck.Text = string.Empty;
                            _generalView.lblPrimaryEligibilityReport.Text = string.Empty;

                            _generalView.lblSecondaryEligibility.Text = string.Empty;
                            _generalView.lblSecondaryEligibilityCheck.Text = string.Empty;
                            _generalView.lblSecondaryEligibilityReport.Text = string.Empty;

                            worker.DoWork += delegate(object obj, DoWorkEventArgs doWorkArgs)
                        {
                            // Runs on a worker thread and reads _selectedCase and _practiceID
                            // directly, so both must not change before the worker starts.
                            IPatientBroker broker = BrokerFactory.GetPatientBroker();
                            QueryServiceResponse policyResp = broker.GetInsurancePoliciesByPatientCase(Convert.ToInt32(_selectedCase["PatientCaseID"]));
                            if (!policyResp.Success)
                                ExceptionHandler.HandleServiceResponseError(policyResp, "", false);
                            DataView casePoliciesDV = policyResp.Data.Tables[0].DefaultView;
                            // Keeps only Active policies with no end date or an end date at or
                            // after the current time.
                            casePoliciesDV.RowFilter = "Active = 1 AND (PolicyEndDate IS NULL OR PolicyEndDate >= '"+ DateTime.Now.ToString() + "')";
                            // Result is set before the loop, so the completion handler gets the
                            // policy view even when the view has no rows.
                            doWorkArgs.Result = casePoliciesDV;

                            // One eligibility request is built per policy with the customer ID,
                            // the policy GUID, the date part of the encounter's service date and
                            // the practice.
                            foreach (DataRowView policy in casePoliciesDV)
                            {
                                EligibilitySummary eligibilitySummary = new EligibilitySummary
                                {
                                    CustomerID = SystemSettingsController.CustomerId,
                                    PolicyGuid = (Guid)policy["InsurancePolicyGuid"],
                                    DateOfService = encounterDateOfService.Date,
                                    PracticeID = _practiceID
                                };

                                // The service result is appended even when it is null; this is why
                                // the completion handler checks each entry for null.
                                caseSummaries.Add(this.EligibilitySummary(eligibilitySummary));

                                if (policy["PolicyNumber"] != null && policy["InsuranceCompanyPlanID"] != null)
                                {
                                    casePolicyNumbers.Add(policy["PolicyNumber"].ToString());
                                    caseSupportFlags.Add(EligibilityHelper.GetSupportEligibilityCheckFlag(Convert.ToInt32(policy["InsuranceCompanyPlanID"])));
                                }


                                // At most two summaries are requested because only primary and
                                // secondary slots exist. With three active policies, the third is
                                // never checked.
                                if (caseSummaries.Count == 2)
                                {
                                    break;
                                }
                            }
                        };
                        }
                        catch (Exception ex)
                        {
                            ExceptionHandler.HandleException(ex);
                        }
                    }

                    // The case copay becomes CopayExpected. Patient responsibility equals the
                    // copay only when there is no secondary insurance: a copay of 25 with primary
                    // only gives 25, and with a secondary it gives 0. A DBNull copay leaves both
                    // values unchanged.
                    if (_selectedCase["Copay"] != DBNull.Value)
                    {
                        drv["CopayExpected"] = this._selectedCase["Copay"];
                        drv.EndEdit();
                        if (this._selectedCase["SecondaryInsuranceName"] == DBNull.Value)
                            this._generalView.encounterChargesControl.PatientResponsibilityAmount = Convert.ToDecimal(this._selectedCase["Copay"]);
                        else
                            this._generalView.encounterChargesControl.PatientResponsibilityAmount = 0;
                    }

                    if (_selectedCase["PrimaryInsuranceName"] != DBNull.Value)
                    {
                        // isPayerSupportAttachedDocuments is assigned only when the column has a
                        // value; otherwise it keeps whatever it held before.
                        if (_selectedCase["IsPrimaryPayerSupportAttachedDocuments"] != DBNull.Value)
                        {
                            isPayerSupportAttachedDocuments = (bool)(_selectedCase["IsPrimaryPayerSupportAttachedDocuments"]);
                        }

                        this._generalView.lblPrimaryInsurance.Text = this._selectedCase["PrimaryInsuranceName"].ToString();
                        // The primary ICD button is enabled only when the insurer's ICD-10 date is
                        // later than the service date; on the same day or earlier it is disabled.
                        // A date that does not parse becomes DateTime.MinValue and also disables
                        // it, and a missing date leaves it enabled.
                        if (_selectedCase["PrimaryInsuranceICD10Date"] != DBNull.Value)
                        {
                            DateTime.TryParse(this._selectedCase["PrimaryInsuranceICD10Date"].ToString(), out PrimaryInsuranceICD10Date);
                            bool primaryEnabled = this.PrimaryInsuranceICD10Date > encounterDateOfService;
                            this.DisplayICDButton(true, _generalView.lblPrimaryICDCode, _generalView.layoutControlItemPrimaryICDLabel, primaryEnabled, true);
                        }
                        else
                        {
                            this.DisplayICDButton(true, _generalView.lblPrimaryICDCode, _generalView.layoutControlItemPrimaryICDLabel, true, true);
                        }
                    }
                    else
                    {
                        // With no primary insurance, the primary labels are blanked and the
                        // primary ICD button is hidden.
                        this._generalView.lblPrimaryInsurance.Text = string.Empty;
                        _generalView.lblPrimaryEligibility.Text = string.Empty;
                        this.DisplayICDButton(false, _generalView.lblPrimaryICDCode, _generalView.layoutControlItemPrimaryICDLabel, true, true);

                    }

                    // With no secondary insurance, the secondary label, the claim-type row and
                    // layoutControlItem20 are hidden and the secondary ICD button is hidden.
                    if (_selectedCase["SecondaryInsuranceName"] == DBNull.Value)
                    {
                        this._generalView.lblSecondaryInsurance.Text = string.Empty;
                        this._generalView.lblSecondaryEligibility.Text = string.Empty;
                        this._generalView.secondaryInsuranceLayoutItem.Visibility = LayoutVisibility.Never;
                        this._generalView.secondaryClaimTypeLayoutItem.Visibility = LayoutVisibility.Never;
                        this._generalView.layoutControlItem20.Visibility = LayoutVisibility.Never;
                        this.DisplayICDButton(false, _generalView.lblSecondaryICDCode, _generalView.layoutControlItemSecondaryICDLabel, true, true);

                    }
                    else
                    {
                        this._generalView.secondaryInsuranceLayoutItem.Visibility = LayoutVisibility.Always;
                        this._generalView.layoutControlItem20.Visibility = LayoutVisibility.Always;

                        this._generalView.lblSecondaryInsurance.Text = this._selectedCase["SecondaryInsuranceName"].ToString();
                        // The secondary claim-type row follows the encounter options'
                        // ClaimTypeVisible setting.
                        this._generalView.secondaryClaimTypeLayoutItem.Visibility = this._encounterOptions.ClaimTypeVisible ? LayoutVisibility.Always : LayoutVisibility.Never;

                        // The secondary eligibility group and policy checkbox are shown only for
                        // practices with the eligibility feature.
                        if (EncountersArea.PatientEligibilityCheckFeatureEnabledPractices[_practiceID])
                        {
                            this._generalView.SecondaryInsuranceGroup.Visibility = LayoutVisibility.Always;
                            this._generalView.secondaryInsurancePolicyCheckboxLayoutItem.Visibility = LayoutVisibility.Always;
                        }

                        // Uses the same ICD-10 date rule as the primary insurance, applied to the
                        // secondary insurer's date.
                        if (_selectedCase["SecondaryInsuranceICD10Date"] != DBNull.Value)
                        {
                            DateTime.TryParse(this._selectedCase["SecondaryInsuranceICD10Date"].ToString(), out SecondaryInsuranceICD10Date);
                            bool secondaryEnabled = this.SecondaryInsuranceICD10Date > encounterDateOfService;
                            this.DisplayICDButton(true, _generalView.lblSecondaryICDCode, _generalView.layoutControlItemSecondaryICDLabel, secondaryEnabled, true);
                        }
                        else
                        {
                            this.DisplayICDButton(true, _generalView.lblSecondaryICDCode, _generalView.layoutControlItemSecondaryICDLabel, true, true);
                        }
                    }

                    // A case is self-pay only when it has neither a primary nor a secondary
                    // insurance name.
                    if (_selectedCase["PrimaryInsuranceName"] == DBNull.Value && _selectedCase["SecondaryInsuranceName"] == DBNull.Value)
                        this.IsSelfPay = true;
                    else
                        this.IsSelfPay = false;

                    // The worker starts last, after _selectedCase and the insurance labels are
                    // set, so its delegates see this call's values.
                    if (EncountersArea.PatientEligibilityCheckFeatureEnabledPractices[_practiceID])
                        worker.RunWorkerAsync();
                }
            }

            // This part runs for every outcome, including a null or failed response. IsSelfPay is
            // assigned only when a case row was found, so in the other branches it keeps its
            // current value.
            _generalView.HidePatientEligibilityCheckFeature(EncountersArea.PatientEligibilityCheckFeatureEnabledPractices[_practiceID]);
            if (IsSelfPay && EncountersArea.PatientEligibilityCheckFeatureEnabledPractices[_practiceID])
            {
                //Hide the primary insurance policy checkbox if insurance policy is absent.
                _generalView.primaryInsurancePolicyCheckboxLayoutItem.Visibility = LayoutVisibility.Never;
                _generalView.primaryEligibilityLayoutItem.Text = string.Empty;

                _generalView.primaryEligibilityCheckLayoutItem.Visibility = LayoutVisibility.Never;
                _generalView.primaryEligibilityReportLayoutItem.Visibility = LayoutVisibility.Never;
            }

            // The code conversion button and message are refreshed after the ICD buttons have been
            // set above.
            EnableorDisableCodeConvertButton();

            PrepareCodeConvertMessage();
            // Hybrid mode shows both miscellaneous groups; otherwise ClaimType 0 shows only the
            // CMS group and any other value shows only the UB04 group.
            if (IsHybridMode)
            {
                _generalView.miscCMSControlGroup.Visibility = LayoutVisibility.Always;
                _generalView.miscUB04ControlGroup.Visibility = LayoutVisibility.Always;
            }
            else if (ClaimType == 0)
            {
                _generalView.miscCMSControlGroup.Visibility = LayoutVisibility.Always;
                _generalView.miscUB04ControlGroup.Visibility = LayoutVisibility.Never;
            }
            else
            {
                _generalView.miscCMSControlGroup.Visibility = LayoutVisibility.Never;
                _generalView.miscUB04ControlGroup.Visibility = LayoutVisibility.Always;
            }
        }

        /// <summary>
        /// Picks the ICD mode from the two ICD labels. When both have text, index 1 is chosen only
        /// if both read "ICD-10". When just one has text, index 1 is chosen if that one reads
        /// "ICD-10". Otherwise index 0 is chosen. For example, "ICD-10" with empty gives 1,
        /// "ICD-10" with other text gives 0, and both empty gives 0.
        /// </summary>
        public void SettingDefaultValueForICDModeDropdown()
        {
            if ((!string.IsNullOrEmpty(_generalView.lblPrimaryICDCode.Text)) && (!string.IsNullOrEmpty(_generalView.lblSecondaryICDCode.Text)))
            {
                if ((_generalView.lblPrimaryICDCode.Text == "ICD-10") && (_generalView.lblSecondaryICDCode.Text == "ICD-10"))
                {
                    _generalView.ICDModeEdit.ItemIndex = 1;
                }
                else
                {
                    _generalView.ICDModeEdit.ItemIndex = 0;
                }
            }
            else if ((!string.IsNullOrEmpty(_generalView.lblPrimaryICDCode.Text)) || (!string.IsNullOrEmpty(_generalView.lblSecondaryICDCode.Text)))
            {
                if ((_generalView.lblPrimaryICDCode.Text == "ICD-10") || (_generalView.lblSecondaryICDCode.Text == "ICD-10"))
                {
                    _generalView.ICDModeEdit.ItemIndex = 1;
                }
                else
                {
                    _generalView.ICDModeEdit.ItemIndex = 0;
                }
            }
            else
            {
                _generalView.ICDModeEdit.ItemIndex = 0;
            }
        }

        /// <summary>
        /// Looks up the typed text among active doctors of the encounter's practice and maps the
        /// row count to a response: 0 gives NotFound, 1 gives ExactMatch and 2 or more gives
        /// MultipleMatches. On an exact match, the typed text is replaced by the doctor's
        /// DisplayName and the referring physician is updated. With no current row or a failed
        /// response, arg.Response is not set.
        /// </summary>
        private void edtReferingProvider_ValidateText1(object sender, ValidateTextEventArgs arg)
        {
            DataRowView drv = null;
            // Reads the current row only when the binding has rows and a valid position; otherwise
            // drv stays null and nothing is validated.
            if (_encounterBM.Count > 0 && _encounterBM.Position >= 0)
                drv = _encounterBM.Current as DataRowView;

            if (drv != null)
            {
                SearchCriteria searchCriteria = new SearchCriteria();
                searchCriteria.Query = arg.Text;
                searchCriteria.QueryDomain = ProviderSearchQueryDomain.All.ToString();
                IDoctorBroker broker = BrokerFactory.GetDoctorBroker();
                QueryServiceResponse resp = broker.GetDoctorSummary((int)drv["practiceid"], searchCriteria, DoctorFilterType.All.ToString(), ActiveFilterType.Active.ToString());

                if (resp.Success)
                {
                    DataSet ds = resp.Data;
                    arg.Response = ds.Tables[0].Rows.Count == 0 ? LoolupComboControl.ValidateResponses.NotFound :
                        (ds.Tables[0].Rows.Count > 1 ? LoolupComboControl.ValidateResponses.MultipleMatches : LoolupComboControl.ValidateResponses.ExactMatch);
                    if (arg.Response == LoolupComboControl.ValidateResponses.ExactMatch)
                    {
                        arg.Text = (string)ds.Tables[0].Rows[0]["DisplayName"];
                        int doctorID = (int)ds.Tables[0].Rows[0]["DoctorID"];
                        this.UpdateReferringPhysician(doctorID, arg.Text);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same lookup and row-count rule as the referring provider handler, but an exact
        /// match updates the supervising physician.
        /// </summary>
        private void edtSupervisingProvider_ValidateText1(object sender, ValidateTextEventArgs arg)
        {
            DataRowView drv = null;
            if (_encounterBM.Count > 0 && _encounterBM.Position >= 0)
                drv = _encounterBM.Current as DataRowView;

            if (drv != null)
            {
                SearchCriteria searchCriteria = new SearchCriteria();
                searchCriteria.Query = arg.Text;
                searchCriteria.QueryDomain = ProviderSearchQueryDomain.All.ToString();
                IDoctorBroker broker = BrokerFactory.GetDoctorBroker();
                QueryServiceResponse resp = broker.GetDoctorSummary((int)drv["practiceid"], searchCriteria, DoctorFilterType.All.ToString(), ActiveFilterType.Active.ToString());

                if (resp.Success)
                {
                    DataSet ds = resp.Data;
                    arg.Response = ds.Tables[0].Rows.Count == 0 ? LoolupComboControl.ValidateResponses.NotFound :
                        (ds.Tables[0].Rows.Count > 1 ? LoolupComboControl.ValidateResponses.MultipleMatches : LoolupComboControl.ValidateResponses.ExactMatch);
                    if (arg.Response == LoolupComboControl.ValidateResponses.ExactMatch)
                    {
                        arg.Text = (string)ds.Tables[0].Rows[0]["DisplayName"];
                        int doctorID = (int)ds.Tables[0].Rows[0]["DoctorID"];
                        this.UpdateSupervisingPhysician(doctorID, arg.Text);
                    }
                }
            }
        }

        /// <summary>
        /// Clearing the editor passes -1 as the doctor ID with an empty name to unset the referring
        /// physician.
        /// </summary>
        private void edtReferingProvider_Cleared(object sender, System.EventArgs e)
        {
            this.UpdateReferringPhysician(-1, "");
        }

        /// <summary>
        /// Clearing the editor passes -1 as the doctor ID with an empty name to unset the
        /// supervising physician.
        /// </summary>
        private void edtSupervisingProvider_Cleared(object sender, System.EventArgs e)
        {
            this.UpdateSupervisingPhysician(-1, "");
        }

        /// <summary>
        /// A double-click raises ShowReferringPhysicianDetail with this control as sender instead
        /// of the editor.
        /// </summary>
        private void edtReferingProvider_DoubleClicked(object sender, System.EventArgs e)
        {
            if (this.ShowReferringPhysicianDetail != null)
                this.ShowReferringPhysicianDetail(this, new System.EventArgs());
        }

        /// <summary>
        /// A double-click raises ShowSupervisingPhysicianDetail with this control as sender instead
        /// of the editor.
        /// </summary>
        private void edtSupervisingProvider_DoubleClicked(object sender, System.EventArgs e)
        {
            if (this.ShowSupervisingPhysicianDetail != null)
                this.ShowSupervisingPhysicianDetail(this, new System.EventArgs());
        }

        /// <summary>
        /// Binding of CRC Codes data
        /// </summary>
        private void BindCRCData(DataView crcDV, DataView crcSelectedDV)
        {
            // Both lists are emptied first, so if either view is null the lists stay empty and the
            // buttons keep their current state.
            _generalView.listCRC3Codes.Items.Clear();
            _generalView.listCRC3CodesSelected.Items.Clear();


            if (crcDV == null || crcSelectedDV == null)
                return;

            // Find searches on the sort key, so the selected view must be sorted by Code first. A
            // code is listed as available only when it is not already selected: available A, B, C
            // with B selected lists A and C.
            crcSelectedDV.Sort = "Code";
            foreach (DataRowView drv in crcDV)
            {
                if(crcSelectedDV.Find(drv["Code"]) < 0)
                    _generalView.listCRC3Codes.Items.Add(new CaptionListItem("CodeDefinition", drv));
            }

            foreach (DataRowView drv in crcSelectedDV)
                _generalView.listCRC3CodesSelected.Items.Add(new CaptionListItem("CodeDefinition", drv));
            // Add and Remove are disabled when their source list is empty; they are not re-enabled
            // here when a list has items.
            if (_generalView.listCRC3Codes.Items.Count == 0)
                _generalView._crcAdd.Enabled = false;
            if (_generalView.listCRC3CodesSelected.Items.Count == 0)
                _generalView._crcRemove.Enabled = false;

        }
    }
}
