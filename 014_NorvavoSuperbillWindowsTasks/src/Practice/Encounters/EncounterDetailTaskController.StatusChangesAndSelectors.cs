/*
 * Part of the encounter detail controller that changes an encounter's status through the service
 * brokers, opens and handles selector tasks, and keeps the detail view in step with the encounter
 * DataSet in _encounterData. The status methods (unapprove, reject, delete, rebill) all follow one
 * pattern: show a wait cursor, call a broker, report failure through ExceptionHandler, return a
 * bool and restore the cursor in finally. Selector handlers start a TaskRequest through OnSwitchTo
 * and receive the choice in a separate result handler, which writes into the encounter row or the
 * view. Date-of-service changes feed a duplicate-encounter check that runs on
 * _duplicateBackgroundWorker. Fee and last-used-diagnosis requests from the view are answered by
 * querying brokers with values read from the view and the encounter row.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls;
using Norvavo.Windows.Tasks;

#endregion

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
    public partial class EncounterDetailTaskController : GenericDetailTaskController, IDisposable
    {
        /// <summary>
        /// Returns true only when the broker reports success; a failed response is reported with an
        /// empty custom message, and an exception is handled and falls through to the final false.
        /// </summary>
        private bool UnapproveEncounter(int encounterID)
        {
            try
            {
                // The wait cursor is reset in finally, so it is restored on success, on a failed
                // response and after an exception.
                Cursor.Current = Cursors.WaitCursor;

                // Create encounter broker
                IEncounterBroker encounterBroker = BrokerFactory.GetEncounterBroker();

                // A single call with only the encounter ID; the broker decides whether unapproving
                // is allowed and says so in the response.
                UpdateServiceResponse serviceResponse = encounterBroker.UnapproveEncounter(encounterID);

                // Check the service response
                if (!serviceResponse.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(serviceResponse, "", false);
                    return false;
                }

                return true;
            }
            catch (Exception exception)
            {
                // Call Common Exception handler
                ExceptionHandler.HandleException(exception);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // Reached only when the try block threw; the catch does not return, so the exception
            // path yields false here.
            return false;
        }

        /// <summary>
        /// Same shape as UnapproveEncounter, but a failed response is reported with a
        /// reject-specific message.
        /// </summary>
        private bool RejectEncounter(int encounterID)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Create encounter broker
                IEncounterBroker encounterBroker = BrokerFactory.GetEncounterBroker();

                // A failed response is not thrown, so it must be checked below rather than caught.
                UpdateServiceResponse serviceResponse = encounterBroker.RejectEncounter(encounterID);

                // Check the service response
                if (!serviceResponse.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(serviceResponse, "There was an error rejecting encounter.", false);
                    return false;
                }

                return true;
            }
            catch (Exception exception)
            {
                // Call Common Exception handler
                ExceptionHandler.HandleException(exception);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // Reached only after an exception has been handled above.
            return false;
        }

        /// <summary>
        /// Deletes the encounter and returns true on success; on failure a business-rule text from
        /// the service is shown as a validation error, any other failure as a service error.
        /// </summary>
        private bool DeleteEncounter(int encounterID)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Create encounter broker
                IEncounterBroker encounterBroker = BrokerFactory.GetEncounterBroker();

                UpdateServiceResponse serviceResponse = encounterBroker.DeleteEncounter(encounterID);

                // Check the service response
                if (!serviceResponse.Success)
                {
                    // A business violation is shown as a plain validation message instead of the
                    // generic error message.
                    if (serviceResponse.BusinessViolation != "")
                    {
                        ExceptionHandler.HandleValidationError(serviceResponse.BusinessViolation);
                    }
                    else
                    {
                        ExceptionHandler.HandleServiceResponseError(serviceResponse, "There was an error deleting encounter.", false);
                    }
                    return false;
                }

                return true;
            }
            catch (Exception exception)
            {
                // Call Common Exception handler
                ExceptionHandler.HandleException(exception);
            }
            finally
            {
                // Restores the cursor on every path, including the early return after a failed
                // response.
                Cursor.Current = Cursors.Default;
            }

            return false;
        }

        /// <summary>
        /// Rebills the encounter by sending one rebill claim transaction together with the claim
        /// IDs found on the encounter's procedure rows.
        /// </summary>
        private bool RebillEncounter(int encounterID)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IClaimBroker broker = BrokerFactory.GetClaimBroker();

                // Create Claim Transaction
                ClaimRebillTransaction transaction = new ClaimRebillTransaction();
                // The broker takes an array of transactions; this one holds only the rebill
                // transaction built here.
                ClaimTransaction[] transactions = { transaction };

                // Setup the selected claims into the transaction data structures
                transaction.EncounterIDs = new List<int>();
                transaction.EncounterIDs.Add(encounterID);
                transaction.Notes = "";
                // Marks the transaction as a rebill of the whole encounter rather than of single
                // claims.
                transaction.RebillEncounter = true;

                // Filled from the procedure rows; stays empty when the procedures table is missing
                // or has no rows, and that empty list is still sent.
                var claimIDs = new List<int>();

                // Checks Contains first so the indexer is not used on a table name the DataSet
                // lacks.
                if (_encounterData.Tables.Contains(_ProceduresTable) && _encounterData.Tables[_ProceduresTable] != null &&
                    _encounterData.Tables[_ProceduresTable].Rows.Count > 0)
                {
                    foreach (DataRow row in _encounterData.Tables[_ProceduresTable].Rows)
                    {
                        // Procedures without a claim are skipped; duplicates are kept, so rows
                        // with ClaimIDs 10, null, 10, 11 give the list 10, 10, 11.
                        if (!Convert.IsDBNull(row["ClaimID"]))
                            claimIDs.Add((int)row["ClaimID"]);
                    }
                }

                // The list and the transaction array go together in one call, so one response
                // covers the whole rebill.
                QueryServiceResponse serviceResponse = broker.ProcessClaimTransactions(claimIDs, transactions);

                // Check the service response
                if (!serviceResponse.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(serviceResponse, "There was an error rebilling the encounter.", false);
                    return false;
                }

                return true;
            }
            catch (Exception exception)
            {
                // Call Common Exception handler
                ExceptionHandler.HandleException(exception);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return false;
        }

        /// <summary>
        /// Starts the duplicate check in the background only for a new encounter that has both a
        /// patient (ID 0 or more) and a date of service, and not while a check is already running.
        /// </summary>
        private void CheckDuplicateEncounter()
        {
            if (_editing || _checkingDuplicate || _checkDuplicatePatientID < 0 || !_checkDuplicateDateOfService.HasValue)
            {
                return;
            }

            // The flag is set before starting the worker so a second date change cannot call
            // RunWorkerAsync while the worker is busy, which BackgroundWorker rejects with an
            // exception.
            _checkingDuplicate = true;
            _duplicateBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Asks the encounter broker whether this patient already has an encounter on the chosen
        /// date and returns the text to show, or an empty string when the check passes.
        /// </summary>
        private string PerformCheckDuplicateEncounter()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Create encounter broker
                IEncounterBroker encounterBroker = BrokerFactory.GetEncounterBroker();

                // Uses the patient and date stored by the date-change handlers; .Value is safe
                // because CheckDuplicateEncounter only starts the worker when a date is set.
                UpdateServiceResponse serviceResponse = encounterBroker.CheckDuplicateEncounter(_checkDuplicatePatientID, _checkDuplicateDateOfService.Value);

                // Check the service response
                if (!serviceResponse.Success)
                {
                    // A failed response carries its business violation text, which is returned as
                    // the message.
                    return serviceResponse.BusinessViolation;
                }
            }
            catch (Exception exception)
            {
                // Exceptions are not passed to ExceptionHandler here; their full text is returned
                // as the result instead.
                return exception.ToString();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // Reached when the service reports success, meaning no duplicate message.
            return "";
        }

        /// <summary>
        /// Validation for a normal save; approval-only rules are not applied.
        /// </summary>
        private bool ValidateData(out ArrayList errorMessages)
        {
            return ValidateData(out errorMessages, false);
        }

        /// <summary>
        /// Runs all encounter rules and returns whether they passed, with the collected messages
        /// given back through errorMessages.
        /// </summary>
        private bool ValidateData(out ArrayList errorMessages, bool approving)
        {
            // Hybrid-mode fields are copied across first so the validator sees the same values
            // that will be saved.
            CrossPollinateFieldsForHybridMode(_encounterData);
            var validator = new EncounterDetailTaskValidator(_encounterData, _generalData.Tables[_ServiceLocationsTable], _closingDT, _detail._generalView.edtPostDate1, _detail.ClaimType, _detail.SecondaryClaimType, _detail.IsHybridMode);
            // The ambulance flags go by ref, so the validator can change them and the new values
            // stay on the controller for later validations.
            bool rslt = validator.ValidateData(approving, ref ambulancePickUpValidated, ref ambulanceDropOffValidated);
            errorMessages = validator.ErrorMessages;
            return rslt;
        }

        /// <summary>
        /// Joins the messages with a newline after each, so two messages become "A\nB\n", and shows
        /// them in the detail control's message area.
        /// </summary>
        private void DisplayErrors(ArrayList errorMessages)
        {
            string errStr = "";
            foreach (string msg in errorMessages)
            {
                errStr += msg + "\n";
            }
            _detail.ErrorMessage = errStr;
            _detail.DisplayMessage = true;
        }

        /// <summary>
        /// Asks a yes/no question titled with the active form's caption, or with no title when the
        /// application has no active form; only Yes returns true.
        /// </summary>
        private bool Confirm(string prompt)
        {
            DialogResult boxResults;
            boxResults = MessageBox.Show(prompt,
                    Form.ActiveForm != null ? Form.ActiveForm.Text : "", MessageBoxButtons.YesNo);
            if (DialogResult.Yes == boxResults)
                return true;
            return false;
        }

        /// <summary>
        /// Same as the other Confirm but with an explicit caption.
        /// </summary>
        private bool Confirm(string prompt, string title)
        {
            DialogResult boxResults;
            boxResults = MessageBox.Show(prompt, title, MessageBoxButtons.YesNo);
            if (DialogResult.Yes == boxResults)
                return true;
            return false;
        }

        /// <summary>
        /// Builds the window title piece by piece, leaving out each part whose value is empty or
        /// missing.
        /// </summary>
        private void UpdateTitle(string patientName, int patientID, string pronoun, string patientDOB)
        {
            string title = _editing ? "Edit Encounter" : "New Encounter";
            // The encounter ID is shown only for a saved encounter, meaning an ID above zero.
            if ((_encounterID > 0)) title = String.Format("{0} ({1})", title, _encounterID);
            if (!string.IsNullOrEmpty(patientName))
                title = String.Format("{0} - {1}", title, patientName);

            if (!string.IsNullOrEmpty(pronoun))
                title = String.Format("{0} ({1})", title, pronoun);

            // The date of birth is added only when the patient-DOB header feature is on for the
            // customer.
            if (!string.IsNullOrEmpty(patientDOB) && CustomerSettingsController.IsFeatureEnabled("dark-feature.patient-dob-pm-header"))
                title = String.Format("{0} {1}", title, patientDOB);

            // For example, editing encounter 42 for patient 7 named Test Patient with pronoun they
            // gives "Edit Encounter (42) - Test Patient (they) (7)", plus the DOB text before
            // "(7)" when that feature is on.
            if (patientID != -1)
                title = String.Format("{0} ({1})", title, patientID);

            SetTitle(title);
        }

        /// <summary>
        /// Tells listeners that the encounter was updated, always with a successful result; nothing
        /// happens when no handler is attached.
        /// </summary>
        private void UpdateEncounterEvent()
        {
            if (OnUpdateEncounter != null)
            {
                ResultObject r = new ResultObject(true);
                ResultEventArgs resultArgs = new ResultEventArgs();

                resultArgs.ResultObject = r;

                OnUpdateEncounter(this, resultArgs);
            }
        }

        /// <summary>
        /// Stores the patient-remapping flag in the encounter row so it travels with the data sent
        /// on save.
        /// </summary>
        private void SetPatientMappingInEncounterData()
        {
            // The column is added at most once; when it already exists nothing is written, so the
            // flag value is recorded only on the first call.
            if (_encounterData != null && !_encounterData.Tables[_EncounterTable].Columns.Contains("IsPatientRemapping"))
            {
                _encounterData.Tables[_EncounterTable].Columns.Add("IsPatientRemapping", typeof(bool));
                // Only the first encounter row gets the value, which expects that row to exist.
                _encounterData.Tables[_EncounterTable].Rows[0]["IsPatientRemapping"] = _isPatientRemapping;
            }
        }

        #region StartNewEncounterDetailTask
        /// <summary>
        /// Opens a new encounter task that keeps the current posting date, service dates and batch,
        /// so the next encounter starts from them.
        /// </summary>
        private void StartNewEncounterDetailTask()
        {
            TaskRequest newEncounterRequest = new TaskRequest();

            newEncounterRequest.TaskName = "Encounter Detail";
            newEncounterRequest.RequestMode = RequestMode.New;

            GeneralParameters parameters =
                new GeneralParameters("EncounterCommand", EncounterCommand.Create, true);

            PersistentSessionData sessionData = new PersistentSessionData();
            // The dates are passed as the raw row values, so null values go through as DBNull.
            sessionData.PostingDate = _encounterData.Tables[_EncounterTable].Rows[0]["PostingDate"];
            sessionData.ServiceDateFrom = _encounterData.Tables[_EncounterTable].Rows[0]["SERVICEDATE"];
            sessionData.ServiceDateTo = _encounterData.Tables[_EncounterTable].Rows[0]["DateOfServiceTo"];

            // The batch is carried over as text only when this encounter has one.
            if (!_encounterData.Tables[_EncounterTable].Rows[0].IsNull("BatchID"))
                sessionData.BatchID = _encounterData.Tables[_EncounterTable].Rows[0]["BatchID"].ToString();
            
            parameters.Add("PersistentSessionData", sessionData, false);

            newEncounterRequest.Parameters = parameters;

            // The new encounter is opened through the task framework rather than created in this
            // controller.
            OnSwitchTo(newEncounterRequest);
        }
        #endregion StartNewEncounterDetailTask

        #region StartEditEncounterDetailTask
        /// <summary>
        /// Reopens the current encounter, by its ID, in a new Encounter Detail task in edit mode.
        /// </summary>
        private void StartEditEncounterDetailTask()
        {
            GeneralParameters parameters = new GeneralParameters();

            parameters.Add("EncounterCommand", EncounterCommand.Edit, true);
            parameters.Add("EncounterID", _encounterID, true);

            TaskRequest editEncounterRequest = new TaskRequest();
            editEncounterRequest.TaskName = "Encounter Detail";
            editEncounterRequest.RequestMode = RequestMode.Edit;
            editEncounterRequest.Parameters = parameters;

            OnSwitchTo(editEncounterRequest);
        }
        #endregion StartEditEncounterDetailTask

        #region DetailShowPatientSelector
        // Sets the patient from Selector return and updates display
        private void Detail_AssignPatient(string PatientID, string DisplayName, int defaultServiceLocationID = -1)
        {
            // Stays -1 when no location is given, the location is not found or its
            // place-of-service code is null.
            int placeOfServiceCode = -1;

            if (defaultServiceLocationID >= 0)
            {
                // The filter is built from the integer ID, so location 12 becomes
                // "ServiceLocationID=12".
                DataRow[] sltable = _generalData.Tables[_ServiceLocationsTable].Select(string.Format("ServiceLocationID={0}", defaultServiceLocationID));
                // The code is read through its text, so a stored "11" becomes 11.
                placeOfServiceCode = sltable.Length == 0 || Convert.IsDBNull(sltable[0]["PlaceOfServiceCode"]) ? -1 : Convert.ToInt32((sltable[0])["PlaceOfServiceCode"].ToString());
            }

            // PatientID comes in as text and must hold an integer, or Convert.ToInt32 throws.
            UpdatePatient(Convert.ToInt32(PatientID), DisplayName, defaultServiceLocationID, placeOfServiceCode);
        }

        // Handles Select Patient click event, start new TaskRequest to bring up PatientSelector
        private void Detail_SelectPatient(object Sender, EncounterDetailControl.ShowPatientSelectorEventArgs args)
        {
            // The text the user typed is passed as the query and all patient search domains are
            // searched.
            SearchCriteria searchCriteria = new SearchCriteria();
            searchCriteria.Query = args.RequestedPatient;
            searchCriteria.QueryDomain = PatientSearchQueryDomain.All.ToString();
            GeneralParameters taskParameters = new GeneralParameters("SearchCriteria", searchCriteria, false);
            TaskRequest Request = new TaskRequest("Patient Selector");
            Request.Parameters = taskParameters;
            Request.ResultHandler += Detail_SelectPatientResult;
            Request.RequestMode = RequestMode.Select;

            // OnSwitchTo reports whether the selector task actually started.
            bool RequestStarted = OnSwitchTo(Request);

            if (RequestStarted)
            {
                // Blocks this task until the patient selector closes; the block is set only when
                // the selector started, so a failed start leaves the task usable.
                this.Blocked = true;
                this.BlockReason = "Please close the Select Patient window first";
                this.BlockTask = Request.RunningTask;
            }
        }

        // Result handler for selected patient from TaskRequest handles updating the display with the selected patient
        private void Detail_SelectPatientResult(object Sender, ResultEventArgs args)
        {
            // A cancelled or failed selection gives no DataRowViewResultObject or a failed one,
            // and then nothing changes.
            DataRowViewResultObject result = args.ResultObject as DataRowViewResultObject;

            if (result != null && result.Success)
            {
                // Check to see if the service location was selected for the patient. Get the place of service for the location if so
                int defaultServiceLocationID = Convert.IsDBNull(result.DataRowView["DefaultServiceLocationID"]) ? -1 : (int)result.DataRowView["DefaultServiceLocationID"];
                // When the patient has no default location, the ID -1 matches no row, so the
                // place-of-service code also stays -1.
                DataRow[] sltable = _generalData.Tables[_ServiceLocationsTable].Select(string.Format("ServiceLocationID={0}", defaultServiceLocationID));
                int placeOfServiceCode = sltable.Length == 0 || Convert.IsDBNull(sltable[0]["PlaceOfServiceCode"]) ? -1 : Convert.ToInt32((sltable[0])["PlaceOfServiceCode"].ToString());

                UpdatePatient((int)result.DataRowView["PatientID"], (string)result.DataRowView["DisplayName"], defaultServiceLocationID, placeOfServiceCode);
                // Alerts for the new patient are shown after the patient is set in the encounter.
                DisplayPatientAlerts((int)result.DataRowView.Row["PatientID"]);

                //Clear Appointment Scheduled Banner when a new Patient is chosen
                _detail.ClearAppointmentInfo();
            }
        }

        /// <summary>
        /// Resets the patient, the case and the title when the user clears the patient; nothing is
        /// done when the encounter table has no row.
        /// </summary>
        private void Detail_OnPatientCleared(object sender, EventArgs e)
        {
            if (_encounterData.Tables[_EncounterTable].Rows.Count > 0)
            {
                // Sets the controller's PatientID before the row so both hold -1.
                PatientID = -1;
                DataRow row = _encounterData.Tables[_EncounterTable].Rows[0];

                // Clear encounter patient fields
                row["PATIENTDISPLAYNAME"] = "";
                // -1 marks no patient in the row, while the case fields use DBNull.
                row["PatientID"] = -1;
                row["PatientCaseID"] = DBNull.Value;
                row["PatientCaseName"] = DBNull.Value;

                // -1 for both values clears the case shown in the view.
                _detail.UpdateCaseInfo(-1, -1);
                
                //Clear Appointment Scheduled Banner when Patient is cleared
                _detail.ClearAppointmentInfo();

                // An empty name and patient ID -1 leave only "New Encounter" or "Edit Encounter"
                // with the encounter ID.
                UpdateTitle("", -1, string.Empty, "");

                _detail.DisplayAlertMessage = false;
            }
        }

        /// <summary>
        /// Clears only the case from the encounter and leaves the patient; expects the encounter
        /// table to hold its first row.
        /// </summary>
        private void Detail_CaseCleared(object sender, EventArgs e)
        {
            DataRow row = _encounterData.Tables[_EncounterTable].Rows[0];

            // Clear encounter patient fields
            row["PatientCaseID"] = DBNull.Value;
            row["PatientCaseName"] = DBNull.Value;

            _detail.UpdateCaseInfo(-1, -1);

            // Hides the alert message along with the cleared case.
            _detail.DisplayAlertMessage = false;
        }
        #endregion DetailShowPatientSelector

        #region DetailShowReferringPhysicianSelector
        // Handles Select Referring Physician click event, start new TaskRequest to bring up Referring Physician Selector
        public void Detail_ShowReferringPhysicianSelector(object sender, EventArgs e)
        {
            // The referring and supervising handlers use the same selector task and differ only in
            // its title and result handler.
            TaskRequest request = new TaskRequest("Referring Provider Selector");
            request.RequestMode = RequestMode.Edit;
            GeneralParameters instanceParameters = new GeneralParameters(); 
            instanceParameters.Add("DoctorFilterType", DoctorFilterType.None, true);
            instanceParameters.Add("TaskTitle", "Select Referring Provider", true);
            // Only active providers are offered.
            instanceParameters.Add("ActiveFilterType", ActiveFilterType.ActiveOnly);
            instanceParameters.Unique = true;
            request.Parameters = instanceParameters;
            // Assigned with =, so this handler replaces any handler already set on the request.
            request.ResultHandler = Detail_ShowReferringPhysicianSelector_Result;
            OnSwitchTo(request);
        }

        // Handles Selected Referring Physician TaskRequest result event, loads referring physician association
        public void Detail_ShowReferringPhysicianSelector_Result(object Sender, ResultEventArgs args)
        {
            // Only a successful selection with a non-null DoctorID updates the view.
            DataRowViewResultObject result = args.ResultObject as DataRowViewResultObject;

            if (result != null && result.Success )
            {
                if (result.DataRowView.Row["DoctorID"] != DBNull.Value)
                {
                    _detail.UpdateReferringPhysician((int)result.DataRowView.Row["DoctorID"], (string)result.DataRowView.Row["DisplayDoctorName"]);
                }
            }

            // Focus moves to the service location whether or not a provider was chosen.
            _setFocusTo = EncounterDetailControl.FocusedControl.ServiceLocation;
        }
        #endregion DetailShowReferringPhysicianSelector

        #region DetailShowSupervisingPhysicianSelector
        // Handles Select Supervising Physician click event, start new TaskRequest to bring up Supervising Physician Selector
        public void Detail_ShowSupervisingPhysicianSelector(object sender, EventArgs e)
        {
            // Opens the same provider selector as the referring handler, titled for a supervising
            // provider.
            TaskRequest request = new TaskRequest("Referring Provider Selector");
            request.RequestMode = RequestMode.Edit;
            GeneralParameters instanceParameters = new GeneralParameters();
            instanceParameters.Add("DoctorFilterType", DoctorFilterType.None, true);
            instanceParameters.Add("TaskTitle", "Select Supervising Provider", true);
            instanceParameters.Add("ActiveFilterType", ActiveFilterType.ActiveOnly);
            instanceParameters.Unique = true;
            request.Parameters = instanceParameters;
            request.ResultHandler = Detail_ShowSupervisingPhysicianSelector_Result;
            OnSwitchTo(request);
        }

        // Handles Selected Supervising Physician TaskRequest result event, loads supervising physician association
        public void Detail_ShowSupervisingPhysicianSelector_Result(object Sender, ResultEventArgs args)
        {
            // Same checks as the referring result: a successful result and a non-null DoctorID.
            DataRowViewResultObject result = args.ResultObject as DataRowViewResultObject;

            if (result != null && result.Success)
            {
                if (result.DataRowView.Row["DoctorID"] != DBNull.Value)
                {
                    _detail.UpdateSupervisingPhysician((int)result.DataRowView.Row["DoctorID"], (string)result.DataRowView.Row["DisplayDoctorName"]);
                }
            }

            // After this selection, focus goes to the referring provider field whatever the
            // result.
            _setFocusTo = EncounterDetailControl.FocusedControl.ReferringProvider;
        }
        #endregion DetailShowSupervisingPhysicianSelector

        #region Check Duplicate Encounter
        /// <summary>
        /// Runs the duplicate check when the encounter's date of service changes to a new valid
        /// date.
        /// </summary>
        private void Detail_DateOfServiceChanged(object sender, EventArgs e)
        {
            // Starts at the minimum SQL date so a text that cannot be parsed stays at or below it
            // and is ignored.
            var parsedDateOfService = DataHelper.MinSqlDate;

            if (_detail.DateOfService == null)
            {
                // A cleared date also clears the stored date, which stops later duplicate checks
                // until a date is set again.
                _checkDuplicateDateOfService = null;
                return;
            }

            // On failure TryParse sets DateTime.MinValue, which is not after the minimum SQL date,
            // so no check runs.
            DateTime.TryParse(_detail.DateOfService.ToString(), out parsedDateOfService);

            // Checks again only on a real change: entering the same date twice triggers one check,
            // while changing it from one day to the next triggers a second.
            if ((parsedDateOfService > DataHelper.MinSqlDate) && (_checkDuplicateDateOfService == null || _checkDuplicateDateOfService.Value != parsedDateOfService))
            {
                _checkDuplicateDateOfService = parsedDateOfService;

                CheckDuplicateEncounter();
            }
        }

        /// <summary>
        /// Same as the encounter date handler, but driven by the date of service on the charges
        /// control.
        /// </summary>
        private void Detail_ProcedureDateOfServiceChanged(object sender, EventArgs e)
        {
            var parsedDateOfService = DataHelper.MinSqlDate;

            if (_detail._generalView.encounterChargesControl.ProcedureDateOfService == null)
            {
                _checkDuplicateDateOfService = null;
                return;
            }

            DateTime.TryParse(_detail._generalView.encounterChargesControl.ProcedureDateOfService.ToString(), out parsedDateOfService);

            // Both handlers share _checkDuplicateDateOfService, so a procedure date equal to the
            // last checked encounter date does not start a new check.
            if ((parsedDateOfService > DataHelper.MinSqlDate) && (_checkDuplicateDateOfService == null || _checkDuplicateDateOfService.Value != parsedDateOfService))
            {
                _checkDuplicateDateOfService = parsedDateOfService;

                CheckDuplicateEncounter();
            }
        }
        #endregion

        #region Show Payment
        /// <summary>
        /// Opens the linked payment in the payment task in edit mode.
        /// </summary>
        private void Detail_ShowPayment(object sender, EncounterDetailControl.ShowPaymentDetailEventArgs args)
        {
            GeneralParameters generalParameters = new GeneralParameters();
            generalParameters.Add("PaymentID", args.PaymentID, true);
            generalParameters.Add("Editing", true, true);
           

            TaskRequest request = new TaskRequest { TaskName = "Receive Payment New", RequestMode = RequestMode.Edit, Parameters = generalParameters, ResultHandler = Detail_ShowPayment_Result };
            OnSwitchTo(request);
        }

        /// <summary>
        /// Only puts focus back on the payment link when the payment task returns; the result
        /// itself is not read.
        /// </summary>
        private void Detail_ShowPayment_Result(object sender, ResultEventArgs args)
        {
            _setFocusTo = EncounterDetailControl.FocusedControl.PaymentLink;
        }

        #endregion Show Payment

        #region DetailTabpageSelectedPageChanged

        //Send different Help Topics depending on Tabpage selected
        private void Event_SelectTabPage(object sender, EventArgs e)
        {
            // The help topic is chosen by the title of the selected tab.
            string pageName = _detail.GetTabPageTitle();

            switch (pageName)
            {
                case "General":
                    // General and Log both use the edit or the new-encounter topic, depending on
                    // _editing.
                    HelpTopicId = _editing ? _EditHelpTopicID : _NewHelpTopicID;
                    break;
                case "Log":
                    HelpTopicId = _editing ? _EditHelpTopicID : _NewHelpTopicID;
                    break;
                case "Documents":
                    // Any tab title not listed here leaves HelpTopicId unchanged.
                    HelpTopicId = _DocumentsHelpTopicID;
                    break;
            }
        }

        #endregion
        
        /// <summary>
        /// Fills up to four diagnosis slots from the patient case's previous diagnoses, taking the
        /// set that matches the current ICD mode.
        /// </summary>
        private void Detail_RequestLastUsedDiagnoses(object sender, DiagnosesRequestEventArgs e)
        {
            // The broker is created outside the try, so only the query call is covered by the
            // exception handler.
            IEncounterBroker encounterBroker = BrokerFactory.GetEncounterBroker();
            QueryServiceResponse lastUsedDiagnosesSR = null;
            DataRow row = _encounterData.Tables[_EncounterTable].Rows[0];

            // Needs both a patient and a case; otherwise the request is left unchanged.
            if (row["PatientID"] != DBNull.Value && row["PatientCaseID"] != DBNull.Value)
            {
                try
                {
                    lastUsedDiagnosesSR = encounterBroker.GetPreviousDiagnoses((int)row["PatientID"],
                                                                               (int)row["PatientCaseID"]);
                }
                catch (Exception exception)
                {
                    // Call Common Exception handler
                    ExceptionHandler.HandleException(exception);
                }

                // After a handled exception the response stays null, so nothing is filled in.
                if (lastUsedDiagnosesSR != null && lastUsedDiagnosesSR.Success)
                {
                    var lastUsedDiagnosesDS = lastUsedDiagnosesSR.Data;

                    var lastUsedDiagsICD9 = new DataTable();
                    lastUsedDiagsICD9.Columns.Add("Code", typeof(int));
                    lastUsedDiagsICD9.Columns.Add("DiagnosisMapSource", typeof(int));

                    var lastUsedDiagsICD10 = new DataTable();
                    lastUsedDiagsICD10.Columns.Add("Code", typeof(int));
                    lastUsedDiagsICD10.Columns.Add("DiagnosisMapSource", typeof(int));

                    // Rows whose second column equals the integer 1 go to the ICD-9 table, all
                    // others to ICD-10, keeping their order.
                    foreach (DataRow diagnosisRow in lastUsedDiagnosesDS.Tables[0].Rows)
                    {
                        if (diagnosisRow[1].Equals(1))
                            lastUsedDiagsICD9.Rows.Add(diagnosisRow.ItemArray);
                        else
                            lastUsedDiagsICD10.Rows.Add(diagnosisRow.ItemArray);
                    }

                    if (_detail._generalView.ICDModeEdit.ItemIndex == 1) // ICD-9
                    {
                        // Capped at four because there are four slots; with 6 rows the first four
                        // codes fill Diag1 to Diag4, and with 2 rows only Diag1 and Diag2 are set.
                        int rowCount = lastUsedDiagsICD9.Rows.Count > 4 ? 4 : lastUsedDiagsICD9.Rows.Count;

                        if (rowCount > 0)
                        {
                            e.Diag1 = lastUsedDiagsICD9.Rows[0][0];
                        }

                        if (rowCount > 1)
                        {
                            e.Diag2 = lastUsedDiagsICD9.Rows[1][0];
                        }

                        if (rowCount > 2)
                        {
                            e.Diag3 = lastUsedDiagsICD9.Rows[2][0];
                        }

                        if (rowCount > 3)
                        {
                            e.Diag4 = lastUsedDiagsICD9.Rows[3][0];
                        }
                    }
                    else
                    {
                        // Same cap for ICD-10; slots past the number of rows are left as they
                        // were.
                        int rowCount = lastUsedDiagsICD10.Rows.Count > 4 ? 4 : lastUsedDiagsICD10.Rows.Count;

                        if (rowCount > 0)
                        {
                            e.Diag1 = lastUsedDiagsICD10.Rows[0][0];
                        }

                        if (rowCount > 1)
                        {
                            e.Diag2 = lastUsedDiagsICD10.Rows[1][0];
                        }

                        if (rowCount > 2)
                        {
                            e.Diag3 = lastUsedDiagsICD10.Rows[2][0];
                        }

                        if (rowCount > 3)
                        {
                            e.Diag4 = lastUsedDiagsICD10.Rows[3][0];
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Looks up the contract fee for one procedure line and returns the standard fee, with
        /// contract, anesthesia increment, RVU and base units given back through out parameters.
        /// </summary>
        public decimal GetProcedureFee(int PatientCaseID, DateTime ServiceDate, int ServiceLocationID, int ProcedureCodeDictionary, string ProcedureModifier, int DiagnosisCodeDictionary, int DoctorID,
            out int ContractID, out int AnesthesiaTimeIncrement, out decimal RVU, out int BaseUnits)
        {
            // The out values are set first so every return gives the caller defined defaults:
            // contract -1 and zeros.
            ContractID = -1;
            AnesthesiaTimeIncrement = 0;
            RVU = 0;
            BaseUnits = 0;

            // -1 marks a missing case, location, procedure or provider; any of them gives a zero
            // fee without calling the service.
            if (PatientCaseID == -1 || ServiceLocationID == -1 || ProcedureCodeDictionary == -1 || DoctorID == -1)
            {
                return 0;
            }

            IPracticeBroker broker = BrokerFactory.GetPracticeBroker();

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                QueryServiceResponse serviceResponse =
                    broker.GetContractFeesInfoForCase(ServiceDate, PatientCaseID, ServiceLocationID, ProcedureCodeDictionary, ProcedureModifier, DiagnosisCodeDictionary, DoctorID);

                // A failed response, an empty result or a null standard fee all give a zero fee
                // with the default out values.
                if (!serviceResponse.Success)
                {
                    return 0;
                }

                DataSet procedureData = serviceResponse.Data;

                if (procedureData.Tables[0].Rows.Count == 0)
                {
                    return 0;
                }

                if (procedureData.Tables[0].Rows[0]["StandardFee"] == DBNull.Value)
                {
                    return 0;
                }

                // The other values are read only once a fee exists, so the out values stay at
                // their defaults whenever the fee is 0.
                ContractID = (int)procedureData.Tables[0].Rows[0]["ContractID"];
                AnesthesiaTimeIncrement = (int)procedureData.Tables[0].Rows[0]["AnesthesiaTimeIncrement"];
                RVU = (decimal)procedureData.Tables[0].Rows[0]["RVU"];
                BaseUnits = (int)procedureData.Tables[0].Rows[0]["BaseUnits"];

                return (decimal)procedureData.Tables[0].Rows[0]["StandardFee"];
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Answers the view's fee request by collecting case, location and provider, each -1 when
        /// it cannot be read.
        /// </summary>
        private decimal Detail_FeeRequest(object sender, FeeRequestEventArgs e)
        {
            int patientCaseID;
            try
            {
                // Any error reading the case ID is treated as no case.
                patientCaseID = PatientCaseID;
            }
            catch
            {
                patientCaseID = -1;
            }

            int serviceLocationID;
            try
            {
                // Casting a null or non-integer EditValue throws, which is caught and turned into
                // -1.
                serviceLocationID = (int)_detail._generalView.ServiceLocationEdit.EditValue;
            }
            catch
            {
                serviceLocationID = -1;
            }

            int renderingProvider;
            try
            {
                renderingProvider = (int)_detail._generalView.RenderingProviderEdit.EditValue;
            }
            catch
            {
                renderingProvider = -1;
            }

            int ContractID = -1;
            decimal RVU = 0;
            int AnesthesiaTimeInc = 0;
            int BaseUnits = 0;
            // Passes the request's service date, procedure, modifier and diagnosis, then copies
            // the fee details back onto the event args.
            decimal fee = GetProcedureFee(patientCaseID, e.serviceDT, serviceLocationID, e.procedureID, e.procedureModifier, e.diagnosisID, renderingProvider, out ContractID, out AnesthesiaTimeInc, out RVU, out BaseUnits);
            e.ContractID = ContractID;
            e.RVU = RVU;
            e.AnesthesiaTimeInc = AnesthesiaTimeInc;
            e.BaseUnits = BaseUnits;
            return fee;
        }

        /// <summary>
        /// Blocks the calling thread, checking every 50 ms, until the lookup DataSet holds ten
        /// tables.
        /// </summary>
        public void WaitForLookupData()
        {
            bool done = false;

            while (!done)
            {
                // Reads the table count under the same lock object so the check does not overlap
                // work that holds that lock.
                lock (_profLookupData)
                {
                    done = (_profLookupData.Tables.Count == 10);
                }
                System.Threading.Thread.Sleep(50);
            }
        }

        #region DetailShowProcedureSelector

        //Handle displaying the ProcedureSelector.
        private int Detail_SelectProcedure(object sender, EventArgs e)
        {
            // While another selector blocks this task, a second procedure selector is not opened.
            if (this.Blocked)
            {
                return 0;
            }

            TaskRequest procedureSelectorRequest = new TaskRequest();
            procedureSelectorRequest.TaskName = "Procedure Selector";
            procedureSelectorRequest.RequestMode = RequestMode.Select;
            // The selector gets the practice, an empty starting text, this task's name and the
            // encounter ID.
            procedureSelectorRequest.Parameters = new InitialStringSelectorParameters(_practiceID, "", TaskName, _encounterID);
            procedureSelectorRequest.ResultHandler = DetailShowProcedureSelector_Result;

            bool RequestStarted = OnSwitchTo(procedureSelectorRequest);

            // As with the patient selector, the task is blocked only when the request actually
            // started, and stays blocked until that window closes.
            if (RequestStarted)
            {
                this.Blocked = true;
                this.BlockReason = "Please close the Select Procedure window first";
                this.BlockTask = procedureSelectorRequest.RunningTask;
            }

            // Always returns 0, whether or not the selector was opened.
            return 0;
        }

        #endregion
    }
}
