/*
 * Drives the encounter detail screen's handling of appointments, patients, cases and
 * authorizations, and builds or loads the encounter DataSet. Most actions open a selector or
 * detail task through OnSwitchTo with a result handler. That handler writes the chosen values into
 * the first encounter row of _encounterData and updates _detail. When editing, only selected
 * columns of the existing row are overwritten. For a new encounter, _encounterData is replaced by
 * the freshly fetched set and handed to _detail.Data. The appointment and authorization selectors
 * block this task until their result handler runs and clears Blocked, and a background worker's
 * duplicate-check message is shown when it completes.
 */
using System;
using System.Collections;
using System.Data;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
	/// <summary>
	/// Summary description for EncounterDetailTaskController.
	/// </summary>
	public partial class EncounterDetailTaskController : GenericDetailTaskController, IDisposable
	{
        #region Init appointment for encounter

        /// <summary>
        /// Shows or hide payment info if it is assigned to this encounter
        /// </summary>
        private void ShowHidePaymentInfo()
        {
            // Returns early when the detail view is not yet created, since both branches below
            // write to _detail.
            if (_detail == null)
            {
                return;
            }

            // dsPaymentDetail stays null when no appointment is assigned or when the broker call
            // fails, and both cases fall through to the hidden-payment branch.
            DataSet dsPaymentDetail = null;
            if (_appointmentID > 0)
            {
                var paymentBroker = BrokerFactory.GetPaymentBroker();
                // The lookup is keyed by the appointment ID, the appointment start date that
                // identifies the chosen occurrence, and the current encounter ID.
                var resp = paymentBroker.GetPaymentDetailForAppointment(_appointmentID, _appointmentStartDate, _encounterID);
                if (resp.Success)
                {
                    dsPaymentDetail = resp.Data;
                }
            }

            // The payment is shown only when the first row has a positive PaymentID and the
            // payment either has no source encounter (DBNull) or names this encounter. For
            // example, PaymentID 57 with SourceEncounterID 12 while _encounterID is 12 is shown,
            // but a SourceEncounterID of 9 hides it.
            if (dsPaymentDetail != null && (int)dsPaymentDetail.Tables[0].Rows[0]["PaymentID"] > 0 && 
                    (dsPaymentDetail.Tables[0].Rows[0]["SourceEncounterID"] == DBNull.Value || (int)dsPaymentDetail.Tables[0].Rows[0]["SourceEncounterID"] == _encounterID))
            {
                // ReadOnly visibility is used because the amount comes from the linked payment
                // rather than from user entry.
                _detail._generalView.PaymentVisible = EncounterDetailGeneral.PaymentVisibilityLevel.ReadOnly;

                // Set the PaymentAmount to the value from the Payment
                _detail.PaymentAmount = (decimal)dsPaymentDetail.Tables[0].Rows[0]["PaymentAmount"];
                // The amount is copied into AmountPaid as well, so the encounter row matches the
                // amount the view displays.
                _encounterData.Tables[_EncounterTable].Rows[0]["AmountPaid"] = dsPaymentDetail.Tables[0].Rows[0]["PaymentAmount"];
                _detail.PaymentID = (int)dsPaymentDetail.Tables[0].Rows[0]["PaymentID"];
                // The payment link can be opened only when the user holds the CreatePayments
                // permission.
                _detail.PaymentIsAccessible = SystemSettingsController.HasPermission(SecurityPermission.CreatePayments);
            }
            else
            {
                // After visibility is set to No, TogglePaymentFields refreshes the payment
                // controls to the new state.
                _detail._generalView.PaymentVisible = EncounterDetailGeneral.PaymentVisibilityLevel.No;
                _detail.TogglePaymentFields();
            }

            // Guards against an empty encounter table before reading Rows[0].
            if (_encounterData.Tables[_EncounterTable].Rows.Count > 0)
            {
                decimal paymentAppliedAmount = 0;
                // The value goes through Convert.ToString so DBNull becomes an empty string,
                // TryParse then fails, and paymentAppliedAmount stays 0 instead of throwing.
                decimal.TryParse(Convert.ToString(_encounterData.Tables[_EncounterTable].Rows[0]["PaymentAppliedAmount"]), out paymentAppliedAmount);
                // The charges control receives the amount already applied, taken from the
                // encounter row now held in _encounterData.
                _detail._generalView.encounterChargesControl.CurrentPaymentAppliedAmount = paymentAppliedAmount;
            }
        }

        #endregion Init appointment for encounter

        /// <summary>
        /// this method handles the updating of the selected appointment
        /// </summary>
        private void UpdateAppointment(int appointmentID, DateTime startDate, DateTime endDate, bool isRecurring)
		{
            // The appointment identity is stored before anything else because ShowHidePaymentInfo
            // and Detail_ShowAppointmentDetail read these fields later.
            _appointmentID = appointmentID;
            _appointmentStartDate = startDate;
            _appointmentEndDate = endDate;
            _isRecurringAppointment = isRecurring;

            // An ID below 1 means no appointment. Payment is hidden and AmountPaid is zeroed, and
            // the method returns without touching patient or case data.
            if (_appointmentID < 1)
            {
                _detail._generalView.PaymentVisible = EncounterDetailGeneral.PaymentVisibilityLevel.No;
                _encounterData.Tables[_EncounterTable].Rows[0]["AmountPaid"] = 0;
                _detail.TogglePaymentFields();
                return;
            }

            //  Fetches the selected appointment details
            DataSet appointmentData = FetchEncounterDataFromAppointment(_appointmentID, startDate, isRecurring);
            // Only the first row of the fetched appointment data is used.
            DataRow appointmentRow = appointmentData.Tables[_EncounterTable].Rows[0];
            DataRow encounterRow;

            //  Merge in the patient data if editing an encounter
            if (_editing)
            {
                // When editing, only the patient, case, appointment, authorization and mode
                // columns are copied. Providers, location, dates and charges of the existing
                // encounter are kept.
                encounterRow = _encounterData.Tables[_EncounterTable].Rows[0];

                encounterRow["PATIENTDISPLAYNAME"] = appointmentRow["PatientDisplayName"];
                encounterRow["PatientID"] = appointmentRow["PatientID"];
                encounterRow["PatientCaseID"] = appointmentRow["PatientCaseID"];
                encounterRow["PatientCaseName"] = appointmentRow["PatientCaseName"];
                encounterRow["TicketNumber"] = appointmentRow["TicketNumber"];

                encounterRow["AppointmentID"] = appointmentRow["AppointmentID"];
                encounterRow["AppointmentStartDate"] = appointmentRow["AppointmentStartDate"];

                encounterRow["AuthorizationID"] = appointmentRow["AuthorizationID"];
                encounterRow["AuthorizationNumber"] = appointmentRow["AuthorizationNumber"];

                encounterRow["EncounterMode"] = appointmentRow["EncounterMode"];
            }
            //  This is a new encounter so update to the new encounter
            else
            {
                // For a new encounter, the whole fetched appointment dataset becomes the encounter
                // data, so appointmentRow and encounterRow are the same row from here on.
                _encounterData = appointmentData;
                encounterRow = _encounterData.Tables[_EncounterTable].Rows[0];
                // The end date is cleared on that shared row before SetServiceDate applies the
                // appointment start date.
                appointmentRow["DateOfServiceTo"] = DBNull.Value;
                SetServiceDate(encounterRow, _appointmentStartDate);

                // The view is rebound to the replacement dataset; without this it would keep
                // showing the old set.
                _detail.Data = _encounterData;
            }

            //  Save the patient ID
            PatientID = (int)appointmentRow["PatientID"];

            // Runs after the merge or replacement because it writes AmountPaid into whichever
            // encounter row is now current.
            ShowHidePaymentInfo();

            try
            {
                // -1 stands for "none" when the row holds DBNull, and UpdateCaseInfo also receives
                // -1 when a patient change clears the case.
                int tempPatientID = -1;
                int tempPatientCaseID = -1;

                if (encounterRow["PatientID"] != DBNull.Value)
                {
                    tempPatientID = (int)encounterRow["PatientID"];
                }

                if (encounterRow["PatientCaseID"] != DBNull.Value)
                {
                    tempPatientCaseID = (int)encounterRow["PatientCaseID"];
                }

                // Any exception from the case lookup is dropped by the empty catch, so the title
                // and alerts below are still updated.
                _detail.UpdateCaseInfo(tempPatientID, tempPatientCaseID);
            }
            catch { }

            // The date of birth is formatted with the invariant culture as MM/dd/yyyy, so 3
            // February 1980 becomes "02/03/1980". DBNull gives an empty string.
            string patientDOB = appointmentRow["patientDOB"] == DBNull.Value ? string.Empty : Convert.ToDateTime(appointmentRow["patientDOB"]).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

            // The Pronoun column may not exist in the fetched table, so Contains is checked before
            // the value is read.
            string patientPronoun = appointmentRow.Table.Columns.Contains("Pronoun") && !Convert.IsDBNull(appointmentRow["Pronoun"]) ? Convert.ToString(appointmentRow["Pronoun"]) : string.Empty;

            // The title uses the display name from the appointment row, not the one already held
            // in the encounter row.
            UpdateTitle(Convert.ToString(appointmentRow["PatientDisplayName"]), _patientID, patientPronoun, patientDOB);

            // Get Alerts
            DisplayPatientAlerts(_patientID);
		}

		/// <summary>
		/// This method extends updatePatient to accept a DefaultServiceLocationID
		/// </summary>
		/// <param name="patientID"></param>
		/// <param name="DisplayName"></param>
		/// <param name="DefaultServiceLocationID"></param>
		/// <param name="placeOfServiceCode"></param>
		private void UpdatePatient(int patientID, string DisplayName, int DefaultServiceLocationID, int placeOfServiceCode)
		{
            _checkDuplicateDateOfService = null; // Will be recomputed when encounter is checked for duplicates during save
            
            //  Save the new patient ID
            PatientID = patientID;

            //  No further action is necessary if there is no view patient
			if (_patientID == 0) { return; }

            // Both stay empty unless the matching data below is present.
            string patientDOB = string.Empty;
            string patientPronoun = string.Empty;
            // Alerts are fetched for the patientID argument before the encounter data, and are
            // shown at the end through the overload that takes the response.
            QueryServiceResponse patientAlertsResp = PatientAlertHelper.GetPatientAlerts(patientID, _futureBrokerFactory);

            //  Fetch the data for the selected patient
            DataSet patientData = FetchEncounterDataFromPatient(_patientID);

            //  Merge in the data for Edit modes
            if (_editing)
            {
                // When editing, values from the newly fetched patient row are merged into the
                // existing encounter row rather than replacing it.
                DataRow newPatientDataRow = patientData.Tables[_EncounterTable].Rows[0];
                DataRow encounterRow = _encounterData.Tables[_EncounterTable].Rows[0];

                encounterRow["PATIENTDISPLAYNAME"] = DisplayName;
                encounterRow["PatientID"] = newPatientDataRow["PatientID"];

                // Only update the Service Location fields if we have a DefaultServiceLocationID or PlaceOfServiceCode.  Otherwise, the encounter will lose the Service Location selections.
                if (DefaultServiceLocationID > -1)
                {
                    // ReadOnly is cleared first because a DataColumn marked ReadOnly throws a
                    // ReadOnlyException when assigned.
                    encounterRow.Table.Columns["FacilityID"].ReadOnly = false;
                    encounterRow["FacilityID"] = DefaultServiceLocationID;
                }

                // A -1 code, as passed when the location has no code, leaves the existing
                // PlaceOfServiceCode untouched.
                if (placeOfServiceCode > -1)
                {
                    encounterRow.Table.Columns["PlaceOfServiceCode"].ReadOnly = false;
                    encounterRow["PlaceOfServiceCode"] = placeOfServiceCode;
                }

                //  Clear the patient case on patient changes
                encounterRow["PatientCaseID"] = DBNull.Value;
                // Case name and ID are cleared together, because a case belongs to the previous
                // patient.
                encounterRow["PatientCaseName"] = DBNull.Value;
                // The -1, -1 arguments reset the case info shown in the view.
                _detail.UpdateCaseInfo(-1, -1);            

                //  Clear the appointment on patient changes
                _detail.ClearAppointmentInfo();

                // Check the "Is Patient Remapping" checkbox if eligible.  If not eligible, the value will be set to false during save.
                if ((bool)encounterRow["IsPatientMappedToPF"] && _currentLinkedPatientID != (int)newPatientDataRow["PatientID"])
                {
                    // This runs only when the encounter is mapped (IsPatientMappedToPF) and the
                    // new patient ID differs from _currentLinkedPatientID. The prompt names the
                    // current linked patient and then the new display name, and the answer is
                    // stored both in the field and in the row.
                    string message = string.Format(PROMPT_CONFIRM_PATIENT_REMAPPING, _currentLinkedPatient, DisplayName);
                    _isPatientRemapping = Confirm(message, "Update Patient Integration Mapping");
                    encounterRow["IsPatientRemapping"] = _isPatientRemapping;
                }

                // The date of birth is formatted from the encounter row as MM/dd/yyyy with the
                // invariant culture, or left empty on DBNull.
                patientDOB = encounterRow["patientDOB"] == DBNull.Value ? string.Empty : Convert.ToDateTime(encounterRow["patientDOB"]).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

                // The pronoun is read from the newly fetched patient row, after checking that the
                // column exists.
                if (patientData.Tables[_EncounterTable].Columns.Contains("Pronoun") && !Convert.IsDBNull(newPatientDataRow["Pronoun"]))
                {
                    patientPronoun = Convert.ToString(newPatientDataRow["Pronoun"]);
                }
            }
            //  No merge necessary as this a new encounter
            else
            {
                // For a new encounter, the fetched patient dataset replaces the encounter data
                // outright.
                _encounterData = patientData;

                // Set FacilityID and PlaceOfServiceCode
                if (DefaultServiceLocationID > -1)
                {
                    // As in the editing branch, ReadOnly is lifted before the default location is
                    // written.
                    _encounterData.Tables[_EncounterTable].Columns["FacilityID"].ReadOnly = false;
                    _encounterData.Tables[_EncounterTable].Rows[0]["FacilityID"] = DefaultServiceLocationID;
                }

                if (placeOfServiceCode > -1)
                {
                    _encounterData.Tables[_EncounterTable].Columns["PlaceOfServiceCode"].ReadOnly = false;
                    _encounterData.Tables[_EncounterTable].Rows[0]["PlaceOfServiceCode"] = placeOfServiceCode;
                }

                // Update Posting Date, Service Dates, and Batch, if present
                if (_persistentSessionData != null)
                {
                    // Each carried-over value is applied only when its Is...Set flag is true, so
                    // unset values keep whatever the fetched data holds.
                    if (_persistentSessionData.IsPostingDateSet)
                    {
                        _encounterData.Tables[_EncounterTable].Rows[0]["PostingDate"] = _persistentSessionData.PostingDate;
                    }

                    if (_persistentSessionData.IsServiceDateFromSet)
                    {
                        // The start date goes through SetServiceDate, while the end date below is
                        // assigned directly.
                        SetServiceDate(_encounterData.Tables[_EncounterTable].Rows[0], _persistentSessionData.ServiceDateFrom);
                    }

                    if (_persistentSessionData.IsServiceDateToSet)
                    {
                        _encounterData.Tables[_EncounterTable].Rows[0]["DateOfServiceTo"] = _persistentSessionData.ServiceDateTo;
                    }

                    if (_persistentSessionData.IsBatchIDSet)
                    {
                        _encounterData.Tables[_EncounterTable].Rows[0]["BatchID"] = _persistentSessionData.BatchID;
                    }
                }

                //  Clear the patient case on patient changes
                _detail.UpdateCaseInfo(-1, -1);

                // The IsPatientUpdate flag is set on the dataset before it is handed to the view.
                _encounterData.ExtendedProperties["IsPatientUpdate"] = true;

                // Rebinding must come after the defaults above so the view shows the adjusted
                // values.
                _detail.Data = _encounterData;
                // The date of birth is read from the replacement row, with DBNull giving an empty
                // string.
                patientDOB = _encounterData.Tables[_EncounterTable].Rows[0]["patientDOB"] == DBNull.Value ? string.Empty : Convert.ToDateTime(_encounterData.Tables[_EncounterTable].Rows[0]["patientDOB"]).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

                if (_encounterData.Tables[_EncounterTable].Columns.Contains("Pronoun") && !Convert.IsDBNull(_encounterData.Tables[_EncounterTable].Rows[0]["Pronoun"]))
                {
                    patientPronoun = Convert.ToString(_encounterData.Tables[_EncounterTable].Rows[0]["Pronoun"]);
                }
            }

            //  Update the Encounter Detail view title
            UpdateTitle(DisplayName, _patientID, patientPronoun, patientDOB);

            // Update Patient Alert information
            DisplayPatientAlerts(patientAlertsResp);
		}

		/// <summary>
		/// This Displays the Patient selector.
		/// </summary>
		private void Detail_ShowPatientSelector_Result(object sender, ResultEventArgs e)
		{
			// The task is unblocked first, because the selector may come back cancelled or failed.
			this.Blocked = false;
			try
			{
				// A null or unsuccessful result returns early, but the finally block still moves
				// focus.
				if((e.ResultObject as DataRowViewResultObject) == null || !(e.ResultObject as DataRowViewResultObject).Success){ return; }

				// A DBNull default location becomes -1, which UpdatePatient treats as "keep the
				// current FacilityID".
				int serviceLocationID = Convert.IsDBNull((e.ResultObject as DataRowViewResultObject).DataRowView["DefaultServiceLocationID"])? -1 : (int)(e.ResultObject as DataRowViewResultObject).DataRowView["DefaultServiceLocationID"];
				// The location is looked up in _generalData to find its place-of-service code.
				DataRow[] matchingServiceLocations = _generalData.Tables[_ServiceLocationsTable].Select(string.Format("ServiceLocationID={0}", serviceLocationID));
				// With no matching location row, or a DBNull code, the code is -1. Otherwise the
				// value is converted through its string form, so a stored 11 gives 11.
				int placeOfServiceCode = (matchingServiceLocations.Length == 0 || Convert.IsDBNull(matchingServiceLocations[0]["PlaceOfServiceCode"]) ? -1 : Convert.ToInt32(matchingServiceLocations[0]["PlaceOfServiceCode"].ToString()));
				UpdatePatient((int)(e.ResultObject as DataRowViewResultObject).DataRowView["PatientID"], (string)(e.ResultObject as DataRowViewResultObject).DataRowView["DisplayName"], serviceLocationID, placeOfServiceCode);
			}
			catch(Exception ex)
			{
				// Errors from the casts or from UpdatePatient are reported through the shared
				// handler instead of escaping the event.
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				// After any patient choice, focus moves to the case button, since a case is chosen
				// next.
				_setFocusTo = EncounterDetailControl.FocusedControl.CaseBtn;
			}
		}

		/// <summary>
		/// This Displays the Authorization selector.
		/// </summary>
		private void Detail_ShowAuthorizationSelect(object sender, EventArgs e)
		{
			// Authorizations are associated with cases and cases are required for encounters.  Also, there must be a case to select an authorization.
			if(PatientCaseID <= 0)
			{
				// The message box caption is the active form's text, or the application name
				// string when no form is active.
				MessageBox.Show(VALIDATION_ERROR_CASE_REQUIRED, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"]);
				return;
			}

			// The request runs in Block mode and passes the case ID, the "Encounter" label and the
			// encounter ID to the selector.
			TaskRequest request = new TaskRequest();
			request.TaskName = "Authorization Selector";
			request.RequestMode = RequestMode.Block;
            request.Parameters = new InitialIntSelectorParameters(PatientCaseID, "Encounter", _encounterID);
			request.ResultHandler = new TaskResultHandler(Detail_ShowAuthorizationSelector_Result);

			// This task is blocked only when the switch succeeded.
			// Detail_ShowAuthorizationSelector_Result clears the block.
			if(OnSwitchTo(request))
			{
				this.Blocked = true;
				this.BlockReason = "Please close the Select Authorization window first";
				this.BlockTask = request.RunningTask;
			}
		}

		/// <summary>
		/// Takes care of the result of showing authorization selector
		/// </summary>
		private void Detail_ShowAuthorizationSelector_Result(object sender, ResultEventArgs e)
		{
			// The block is cleared whatever the result, so a cancelled selector leaves the task
			// usable.
			this.Blocked = false;

			DataRowViewResultObject result = e.ResultObject as DataRowViewResultObject;

			if(result != null && result.Success)
			{
				// The view is updated from the selected authorization row before its dates are
				// stored.
				_detail.UpdateAuthorization(result.DataRowView);

				// set the authorization start and end dates to const variables.
				var resultStartDate = result.DataRowView["StartDate"];
				// The start date is kept only when the value is a DateTime; DBNull or any other
				// type sets it to null.
				if (resultStartDate != DBNull.Value && resultStartDate is DateTime) 
				{
					_authorizationStartDate = Convert.ToDateTime(resultStartDate);
				} 
				else 
				{
					_authorizationStartDate = null;
				}

				var resultEndDate = result.DataRowView["EndDate"];
				// The end date follows the same rule: a DateTime is stored, anything else gives
				// null.
				if (resultEndDate != DBNull.Value && resultEndDate is DateTime) 
				{
					_authorizationEndDate = Convert.ToDateTime(resultEndDate);
				}
				else 
				{
					_authorizationEndDate = null;
				}

                // Focus moves to the service date only after a successful selection.
                _setFocusTo = EncounterDetailControl.FocusedControl.ServiceDate;
			}
		}

		/// <summary>
		/// Authorization detail is not opened from the encounter.
		/// </summary>
		private void Detail_ShowAuthorizationDetail(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Takes care of the result of showing authorization detail
		/// </summary>
		private void Detail_ShowAuthorizationDetail_Result(object sender, ResultEventArgs e)
		{
			// A null or unsuccessful result leaves the authorization unchanged.
			DataRowViewResultObject result = e.ResultObject as DataRowViewResultObject;

			if(result != null && result.Success)
			{
                _detail.UpdateAuthorization(result.DataRowView);
			}

			// Focus moves to the posting date even when no authorization was returned.
			_setFocusTo = EncounterDetailControl.FocusedControl.PostDate;			
		}

        /// <summary>
        /// Handle requests to show the primary eligibility report for the patient associated
        /// with this encounter.
        /// </summary>
        private void Detail_ShowEligibilityReportPrimary(object sender, EventArgs e)
        {
            // Index 0 selects the primary eligibility report.
            RequestEligibilityReportViewTask(0);
        }

        /// <summary>
        /// Handle requests to show the secondary eligibility report for the patient associated with
        /// this appointment.
        /// </summary>
        private void Detail_ShowEligibilityReportSecondary(object sender, EventArgs e)
        {
            // Index 1 selects the secondary eligibility report.
            RequestEligibilityReportViewTask(1);
        }

		/// <summary>
		/// This Displays the Case selector.
		/// </summary>
		private void Detail_ShowCaseSelect(object sender, EventArgs e)
		{
			bool verified = false;
			
			// A negative Position means the binding has no current encounter row, so there is
			// nothing to attach a case to.
			if(_detail.BindingContext[_detail.EncounterDataSource].Position < 0)
			{
				return;
			}
			
			DataRowView encounterRow = _detail.BindingContext[_detail.EncounterDataSource].Current as DataRowView;
			
			// Replacing an existing case needs confirmation. When editing, only a Closed encounter
			// prompts, because the || short-circuits for any other status. A new encounter always
			// prompts. With no case yet, the selector opens without asking.
			if(encounterRow["PatientCaseID"] != DBNull.Value)
			{	
				if(_editing)
				{
					verified = _status != EncounterStatus.Closed || Confirm(PROMPT_SELECT_EXISTING_PATIENT_CASE);
				}
				else
				{
					verified = Confirm(PROMPT_SELECT_PATIENT_CASE);
				}
			}
			else
			{
				verified = true;
			}

			if(verified)
			{
				// A case can only be chosen for a patient, so a missing patient gets a validation
				// message instead.
				if(_patientID > 0)
				{
					TaskRequest request = new TaskRequest();
					request.TaskName = "Case Selector";
					// NonBlock leaves this task usable while the case selector is open, unlike the
					// appointment and authorization selectors.
					request.RequestMode = RequestMode.NonBlock;
					request.Parameters = new SelectorParameters(this.TaskName, _patientID);
					request.ResultHandler = new TaskResultHandler(Detail_ShowCaseSelector_Result);
					
					this.OnSwitchTo(request);
				}
				else
				{
					// The fallback caption here is a literal string rather than the application
					// name used elsewhere.
					MessageBox.Show(VALIDATION_ERROR_PATIENT_REQUIRED, Form.ActiveForm != null ? Form.ActiveForm.Text : "Business Manager");
				}
			}
		}

		/// <summary>
		/// Displays the case selector result.
		/// </summary>
		private void Detail_ShowCaseSelector_Result(object sender, ResultEventArgs e)
		{
			try
			{
				if((e.ResultObject as DataRowViewResultObject) == null || !(e.ResultObject as DataRowViewResultObject).Success){ return; }
				
				// The view is updated from the selected case before the encounter row is
				// refreshed.
				_detail.UpdatePatientCase((e.ResultObject as DataRowViewResultObject).DataRowView);

				// The parameterless FetchEncounterDataFromPatient overload supplies the case ID
				// and name copied below, from its first row.
				DataSet caseData = FetchEncounterDataFromPatient();
				DataRow caseDataRow = caseData.Tables[_EncounterTable].Rows[0];
				DataRow encounterRow = _encounterData.Tables[_EncounterTable].Rows[0];
				encounterRow["PatientCaseID"] = caseDataRow["PatientCaseID"];
				encounterRow["PatientCaseName"] = caseDataRow["PatientCaseName"];

				// Providers, location and referring physician are taken from the case only for new
				// encounters, so an edited encounter keeps its own.
				if(_editing == false)
				{
					encounterRow["RenderingProviderID"] = caseDataRow["RenderingProviderID"];
					encounterRow["SupervisingProviderID"] = caseDataRow["SupervisingProviderID"];
					encounterRow["FacilityID"] = caseDataRow["FacilityID"];
					encounterRow["PlaceOfServiceCode"] = caseDataRow["PlaceOfServiceCode"];
					// Convert.ToString turns DBNull into "", so a case with no referring physician
					// clears it with -1 and an empty name.
					if(Convert.ToString(caseDataRow["ReferringPhysicianID"]).Trim() != "")
					{
						_detail.UpdateReferringPhysician((int)caseDataRow["ReferringPhysicianID"],Convert.ToString(caseDataRow["ReferringPhysicianDisplayName"]));
					}
					else
					{
						_detail.UpdateReferringPhysician(-1,"");
					}
				}
			}
			catch(Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				// Focus moves to the prior authorization button whether or not a case was chosen.
				_setFocusTo = EncounterDetailControl.FocusedControl.PriorAuthorizationButton;			
			}
		}

        /// <summary>
        /// Handle requests to validate active eligibility for a patient and case.
        /// </summary>
        private void Detail_ValidateEligibility(object sender, EventArgs e)
        {
            ArrayList errors;
            // The errors list is filled by the validation and shown only when it holds at least
            // one entry.
            ValidateEligibilityParameters(out errors);

            if (errors.Count > 0)
            {
                DisplayErrors(errors);
            }
        }

		/// <summary>
		/// This Displays the PatientCaseDetail form.
		/// </summary>
		private void Detail_ShowCaseDetail(object sender, EventArgs e)
		{	
			// Like the case selector, this does nothing when the binding has no current row.
			if(_detail.BindingContext[_detail.EncounterDataSource].Position < 0)
			{
				return;
			}

			DataRowView encounterDataRow = _detail.BindingContext[_detail.EncounterDataSource].Current as DataRowView;
			
			if(encounterDataRow != null)
			{
				string PatientName = "";
				
				try
				{
					// The cast throws when the name is DBNull, and the catch then leaves without
					// opening the case detail.
					PatientName = (string)encounterDataRow["PATIENTDISPLAYName"]; 
				}
				catch
				{
					return;
				}

				// -1 means no case is assigned, so there is nothing to open.
				if(PatientCaseID==-1) {return;}

				// Case detail is opened for editing with its data loaded, plus patient name, ID
				// and date of birth for the form.
				GeneralParameters _paramters = new GeneralParameters();

				_paramters.Add("PatientCaseID", PatientCaseID, true);
				_paramters.Add("LoadData", true);
				_paramters.Add("Editing", true);				
                _paramters.Add("PatientName", PatientName);
				_paramters.Add("PatientID", _patientID);
				_paramters.Add("PatientDOB", _patientDOB);

				// The case detail opens non-blocking; its result is handled by
				// Detail_ShowCaseDetail_Result.
				TaskRequest request = new TaskRequest("Case Detail");
				request.RequestMode = RequestMode.NonBlock;
				request.Parameters = _paramters;
				request.ResultHandler = new TaskResultHandler(Detail_ShowCaseDetail_Result);

				this.OnSwitchTo(request);
			}
		}

		/// <summary>
		/// Takes care of the result of showing case detail
		/// </summary>
		private void Detail_ShowCaseDetail_Result(object sender, ResultEventArgs e)
		{
			DataRowViewResultObject result = e.ResultObject as DataRowViewResultObject;

			// A cancelled or failed case detail changes nothing.
			if(result == null || !result.Success) { return; }

            _detail.UpdatePatientCase(result.DataRowView);
			// The case info is refreshed with the current patient and the returned PatientCaseID,
			// since the case may have been edited.
			_detail.UpdateCaseInfo(this.Patient, (int)result.DataRowView["PatientCaseID"]);

			DataRow encounterRow = _encounterData.Tables[_EncounterTable].Rows[0];
            // The case detail result names its column Name, which is copied into the encounter's
            // PatientCaseName.
            encounterRow["PatientCaseName"] = result.DataRowView["Name"];
		}

		/// <summary>
		/// Displays the appointment selector.
		/// </summary>
		private void Detail_ShowAppointmentSelect(object sender, EventArgs e)
		{
            // When appointments are disabled, the selector is never offered.
            if (!_allowAppointments)
            {
                return;
            }

			// Confirmation is asked only when a patient is already set, since an appointment
			// replaces patient data. New and edited encounters use different prompts, and
			// declining either one stops here.
			if(_patientID > 0)
			{		
				if(_editing == false)
				{
					if(Confirm(PROMPT_SELECT_APPOINTMENT) == false)
					{
						return;
					}
				}
				else
				{	
					if(Confirm(PROMPT_SELECT_EXISTING_APPOINTMENT) == false)
					{
						return;
					}
				}
			}

			SearchCriteria criteria = new SearchCriteria();
			// The search starts at the first record, returns at most 20, and uses the text typed
			// in the lookup box.
			criteria.StartRecord = 0;
			criteria.MaxRecords = 20;
            criteria.QueryDomain = AppointmentSearchQueryDomain.Default.ToString();
			criteria.Query = _detail.AppointmentLookupBoxText;
            
			GeneralParameters _paramters = new GeneralParameters();

			_paramters.Add("Practice ID", _practiceID);
			_paramters.Add("Search Criteria", criteria);
			// Only Visit appointments are offered for encounters.
			_paramters.Add("AppointmentType", AppointmentType.Visit.ToString());

			TaskRequest request = new TaskRequest();
			request.TaskName = "Appointment Selector";
			request.RequestMode = RequestMode.Block;
			request.Parameters = _paramters;
			request.ResultHandler = new TaskResultHandler(Detail_ShowAppointmentSelect_Result);

			// The result is kept because the task blocks only when the switch to the selector
			// succeeded.
			bool result = this.OnSwitchTo(request);

			if(result)
			{
				this.Blocked = true;
				this.BlockReason = "Please close the Select Appointment window first";
				this.BlockTask = request.RunningTask;
			}
		}

        //This method handles showing the appointment selector after being used
        private void Detail_ShowAppointmentSelect_Result(object sender, ResultEventArgs e)
        {
            // The block is released first so a failed or cancelled selection still unblocks the
            // task.
            this.Blocked = false;
            try
            {
                DataRowViewResultObject result = e.ResultObject as DataRowViewResultObject;
                if (result == null || !result.Success) { return; }

                // The casts throw if a column is DBNull or of another type, and the catch reports
                // the error.
                UpdateAppointment((int)result.DataRowView["AppointmentID"],
                                  (DateTime)result.DataRowView["StartDate"],
                                  (DateTime)result.DataRowView["EndDate"],
                                  (bool)result.DataRowView["IsRecurring"]);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                // Focus moves to the case button after the appointment choice, as after a patient
                // choice.
                _setFocusTo = EncounterDetailControl.FocusedControl.CaseBtn;
            }
        }

        /// <summary>
        /// This method handles assigning an appointment from the fly out appointment selector
        /// </summary>
        private void Detail_AssignAppointment(object sender, AppointmentSelectionEventArgs args)
        {
            // The fly-out path skips the confirmation prompts and blocking used by
            // Detail_ShowAppointmentSelect and updates the appointment directly.
            UpdateAppointment(args.AppointmentID,
                              args.StartDate,
                              args.EndDate,
                              args.IsRecurring);
        }

        /// <summary>
        /// Handles clearing the control when the appointment is cleared is hit
        /// </summary>
        private void Detail_OnAppointmentCleared(object sender, EventArgs e)
        {
            // The reset runs only when an encounter row exists to clear.
            if (_encounterData.Tables[_EncounterTable].Rows.Count > 0)
            {
                ResetAppointmentData();
            }
        }

		/// <summary>
		/// This Displays the Appointment form.
		/// </summary>
		private void Detail_ShowAppointmentDetail(object sender,EventArgs e)
		{
            //Only handle sending the request if we have the appointment and appointments are enabled.
            if (!_allowAppointments || _appointmentID < 1)
            {
                return;
            }

            // The appointment details task gets the stored appointment ID, its start and end dates
            // and the recurring flag.
            GeneralParameters _paramters = new GeneralParameters();

            _paramters.Add("AppointmentID", _appointmentID);
            _paramters.Add("Editing", true);
            _paramters.Add("StartDate", _appointmentStartDate);
            _paramters.Add("EndDate", _appointmentEndDate);
            _paramters.Add("Recurring", _isRecurringAppointment);

            // A recurring appointment also sets RecurrenceSeriesOpened.
            if (_isRecurringAppointment)
            {
                _paramters.Add("RecurrenceSeriesOpened", true);
            }

            TaskRequest request = new TaskRequest("Appointment Details");
            request.RequestMode = RequestMode.NonBlock;
            request.Parameters = _paramters;
            request.ResultHandler = new TaskResultHandler(Detail_ShowAppointmentDetail_Result);

            this.OnSwitchTo(request);
		}

        /// <summary>
        /// Responds to Event_DuplicateBackgroundWorker_DoWork.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_DuplicateBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // This runs on the worker thread. The result is a message string that
            // RunWorkerCompleted shows when it is non-empty.
            e.Result = PerformCheckDuplicateEncounter();
        }

        /// <summary>
        /// Responds to Event_DuplicateBackgroundWorker_RunWorkerCompleted.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_DuplicateBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The flag is cleared before the error check so a new duplicate check can start even
            // after a failure.
            _checkingDuplicate = false;

            if (e.Error != null)
            {
                ExceptionHandler.HandleException(e.Error);
                return;
            }

            // A null or empty result means no duplicate was found and nothing is shown.
            if (e.Result != null && e.Result.ToString() != "")
            {
                MessageBox.Show(e.Result.ToString(), Form.ActiveForm != null ? Form.ActiveForm.Text : "Business Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }


        #region BrokerDataAccess

        /// <summary>
        /// Fetches encounter data from associated encounter detail response object.
        /// </summary>
        /// <param name="encounterDetailResp">Encounter detail response.</param>
        /// <param name="encounterID">EncounterID.</param>
        /// <returns>DataSet with encounter data.</returns>
        private DataSet FetchEncounterData(QueryServiceResponse encounterDetailResp, int encounterID)
        {
            DataSet encounterData = null;

            // CursorScope shows the wait cursor, and the using block restores it on leaving,
            // including the early return.
            using (new CursorScope(Cursors.WaitCursor))
            {
                try
                {
                    // A failed response is reported and null is returned, so callers must handle a
                    // missing dataset.
                    if (!encounterDetailResp.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(encounterDetailResp);
                        return null;
                    }
                    else // Successful
                    {
                        // On success, the response data becomes the encounter set that is adjusted
                        // and returned below.
                        encounterData = encounterDetailResp.Data;
                    }
                }

                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(ex);
                }
            }

            // Set read only ReferringPhysicianDisplayName
            encounterData.Tables[_EncounterTable].Columns["ReferringPhysicianDisplayName"].ReadOnly = false;
            // Set allow nulls ProcedureCodeDictionaryID in ProcedureTable
            encounterData.Tables[_ProceduresTable].Columns["ProcedureCodeDictionaryID"].AllowDBNull = true;

            return encounterData;
        }

        /// <summary>
        /// Creates data set for blank encounter, to be filled-in by user (client).
        /// </summary>
        /// <param name="createEncounterDetailResp">Response holding the blank encounter data.</param>
        /// <param name="encounterOptionsResp">Response holding the encounter options.</param>
        /// <returns>DataSet containing encounter data.</returns>
        private DataSet FetchEncounterDataFromBlank(
            CreateServiceResponse createEncounterDetailResp,
            QueryServiceResponse encounterOptionsResp)
        {
            DataSet teSet = null;

            try
            {
                // The cursor is set directly here, and the finally block resets it on every path,
                // including the early return.
                Cursor.Current = Cursors.WaitCursor;

                if (!createEncounterDetailResp.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(createEncounterDetailResp);
                    return null;
                }
                else
                {
                    teSet = createEncounterDetailResp.BlankData;

                    // Both tables get defaults for their non-nullable columns before a row is
                    // created from them.
                    DataHelper.SetNotNullableDefaults(teSet.Tables[_EncounterTable]);
                    DataHelper.SetNotNullableDefaults(teSet.Tables[_ProceduresTable]);
                    
                    // Get miscellaneous options data.
                    LoadEncounterOptionData(encounterOptionsResp);

                    // Set encounter defaults.
                    DataRow row = teSet.Tables[_EncounterTable].NewRow();

                    // The new row's defaults come from the practice and from _encounterOptions,
                    // which LoadEncounterOptionData has just filled. Primary and secondary claim
                    // types share the same default.
                    row["PracticeID"] = _practiceID;
                    row["ClaimTypeID"] = _encounterOptions.DefaultClaimTypeID;
                    row["SecondaryClaimTypeID"] = _encounterOptions.DefaultClaimTypeID;
                    // The submitted date is the local current time at the moment the blank
                    // encounter is built.
                    row["SUBMITTEDDATE"] = DateTime.Now;
                    row["AddOns"] = 0;
                    // A new encounter starts with payment method "U" and the NoPayment type.
                    row["PaymentMethod"] = "U";
                    row["PaymentTypeID"] = Convert.ToInt32(PaymentType.NoPayment);

                    row["SchedulingProviderID"] = _encounterOptions.SchedulingProviderID;
                    row["RenderingProviderID"] = _encounterOptions.RenderingProviderID;
                    row["SupervisingProviderID"] = _encounterOptions.SupervisingProviderID;
                    row["SupervisingProviderDisplayName"] = _encounterOptions.SupervisingProviderDisplayName;
                    row["FacilityID"] = _encounterOptions.ServiceLocationID;
                    row["PlaceOfServiceCode"] = _encounterOptions.ServiceLocationTypeCode;
                    row["DiagnosisMapSource"] = true;

                    // Set pass-on values (POD, service dates and batch ID) if provided.
                    if (_persistentSessionData != null)
                    {
                        // As in UpdatePatient, each carried-over value is applied only when its
                        // flag is set. Batch ID is not applied to blank encounters.
                        if (_persistentSessionData.IsPostingDateSet)
                        {
                            row["PostingDate"] = _persistentSessionData.PostingDate;
                        }

                        if (_persistentSessionData.IsServiceDateFromSet)
                        {
                            SetServiceDate(row, _persistentSessionData.ServiceDateFrom);
                        }

                        if (_persistentSessionData.IsServiceDateToSet)
                        {
                            row["DateOfServiceTo"] = _persistentSessionData.ServiceDateTo;
                        }
                    }

                    row["SubmitReasonIDCMS1500"] = 2;
                    row["SubmitReasonIDUB04"] = 2;

                    // EndEdit closes the row's edit before it is added to the table.
                    row.EndEdit();

                    // Other methods read Rows[0], so this row becomes the encounter they edit when
                    // the blank table arrives empty.
                    teSet.Tables[_EncounterTable].Rows.Add(row);

                    // Field is not in database so read only is required, done here to prevent the metadata from getting out of sync.
                    teSet.Tables[_EncounterTable].Columns["ReferringPhysicianDisplayName"].ReadOnly = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                // The default cursor is restored even when an exception was reported.
                Cursor.Current = Cursors.Default;
            }

            // Null when the create response failed; otherwise the set, even if a later step threw
            // and was reported.
            return teSet;
        }

        #endregion BrokerDataAccess
    }
}
