/*
 * Event handlers and helpers for the general tab of the encounter detail control. Most handlers
 * only raise one of the control's own events so that a host can open selectors, detail screens and
 * eligibility reports. The ValidateText handlers resolve typed text through the patient,
 * appointment and case brokers and report Found, NotFound or MultipleFound back to the lookup.
 * Found results go into the current row of _encounterBM or the first row of EncounterDataSource.
 * The service location and rendering provider handlers skip while _bindingData is set and
 * recalculate fees, and two flags stop the service location and procedure column handlers from
 * re-entering themselves. UpdateDataSet commits pending edits and normalizes service date and
 * procedure times, and the date-of-service checks warn when encounter and procedure dates lie far
 * apart.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Data;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls.DevExWrapper;
using Norvavo.Windows.UI.Controls.Tasks;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public partial class EncounterDetailControl : TemplateFormControl, IPatientAlertDetailControl
    {
        // Re-entry guard of General_ServiceLocationChanged.
        private bool _inGeneral_ServiceLocationChanged;

        /// <summary>
        /// Exports the 837 text for a claim to a file the user picks; encounterId defaults to 0 and
        /// is passed to the bill broker unchanged.
        /// </summary>
        private static void Save837ForClaims(int claimId, int encounterId = 0)
        {
            // Any exception from the dialog, the broker call or the write ends up in the catch
            // below, which shows one generic message and does not rethrow.
            try
            {
                Stream fileStream;
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
                saveFileDialog.FilterIndex = 1;
                saveFileDialog.RestoreDirectory = true;

                // Cancelling the dialog exits without calling the broker, so nothing is fetched or
                // written.
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    if ((fileStream = saveFileDialog.OpenFile()) != null)
                    {
                        // Disposing the writer at the end of this block flushes the text to the
                        // file.
                        using (StreamWriter writer = new StreamWriter(fileStream))
                        {
                            IBillBroker billBroker = BrokerFactory.GetBillBroker();
                            // Carriage returns and line feeds are removed so the whole transaction
                            // is written as one line. WriteLine then appends a single line
                            // terminator after it.
                            string ansi = billBroker.Get837AnsiFromClaim(claimId, encounterId).Response;
                            ansi = ansi.Replace("\r", "");
                            ansi = ansi.Replace("\n", "");
                            writer.WriteLine(ansi);
                        }
                        fileStream.Close();
                    }
                }
            }
            catch
            {
                MessageBox.Show("An error has occured while exporting. Please contact support if this error persists.");
            }
        }

        /// <summary>
        /// Raises CreateMessage with EventArgs.Empty rather than the click's own arguments, and
        /// with this control as sender.
        /// </summary>
        private void CreateMessage_Click(object sender, EventArgs e)
        {
            if (CreateMessage != null)
            {
                CreateMessage(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Unlike most forwarders in this file, the three appointment handlers pass the view's
        /// original sender and arguments through unchanged.
        /// </summary>
        private void General_AppointmentDetail(object sender, EventArgs e)
        {
            if (ShowAppointmentDetail != null)
            {
                ShowAppointmentDetail(sender, e);
            }
        }

        private void General_AppointmentSelect(object sender, EventArgs e)
        {
            if (ShowAppointmentSelect != null)
            {
                ShowAppointmentSelect(sender, e);
            }
        }

        private void General_AppointmentCleared(object sender, EventArgs e)
        {
            if (OnAppointmentCleared != null)
            {
                OnAppointmentCleared(sender, e);
            }
        }

        /// <summary>
        /// Resolves typed appointment text to a single appointment. Nothing is set on arg when
        /// there is no current encounter row or the broker call fails, so the lookup keeps its
        /// previous response.
        /// </summary>
        private void General_AppointmentValidateText1(object sender, ValidateTextEventArgs arg)
        {
            DataRowView drvEncounterInfo = null;
            if ((_encounterBM.Count > 0) && (_encounterBM.Position >= 0))
                drvEncounterInfo = _encounterBM.Current as DataRowView;

            if (drvEncounterInfo != null)
            {
                int appointmentId, dayOffset;
                // The trimmed text is split into an appointment ID and a day offset. An ID of 0
                // means the text could not be read, and NotFound is returned without calling the
                // broker.
                ConversionUtil.ParseAppointmentTicketNumber(arg.Text.Trim(), out appointmentId, out dayOffset);
                if (appointmentId == 0)
                {
                    arg.Response = LoolupComboControl.ValidateResponses.NotFound;
                    return;
                }

                IAppointmentBroker appointmentBroker = BrokerFactory.GetAppointmentBroker();
                SearchCriteria criteria = new SearchCriteria();
                criteria.Query = appointmentId.ToString();
                criteria.QueryDomain = AppointmentSearchQueryDomain.AppointmentID.ToString();
                criteria.ExactMatch = true;
                // Two records are enough to tell one match from several, which is all the
                // Found/MultipleFound choice below needs.
                criteria.MaxRecords = 2;

                DateTime startDate, endDate;
                // A positive offset narrows the search to a one-day window: with offset 3, the
                // window starts 3 days after _baseAppointmentStartDate and ends one day later.
                // Without an offset the window runs from one year before now to one year after.
                if (dayOffset > 0)
                {
                    startDate = _baseAppointmentStartDate.AddDays(dayOffset);
                    endDate = startDate.AddDays(1);
                }
                else
                {
                    startDate = DateTime.Now.AddYears(-1);
                    endDate = DateTime.Now.AddYears(1);
                }

                QueryServiceResponse response = appointmentBroker.GetAppointmentSummary((int)drvEncounterInfo["PracticeID"], startDate, endDate, criteria, AppointmentType.Patient.ToString());
                if (response.Success)
                {
                    DataSet appointments = response.Data;
                    arg.Response = appointments.Tables[0].Rows.Count == 0
                        ? LoolupComboControl.ValidateResponses.NotFound
                        : appointments.Tables[0].Rows.Count > 1
                            ? LoolupComboControl.ValidateResponses.MultipleFound
                            : LoolupComboControl.ValidateResponses.Found;

                    // Only a single match is applied. The text is replaced with the stored ticket
                    // number, and the host is told the appointment's ID, times and recurrence
                    // through AssignAppointment.
                    if (arg.Response == LoolupComboControl.ValidateResponses.Found)
                    {
                        DataRow appointment = appointments.Tables[0].Rows[0];
                        arg.Text = (string)appointment["TicketNumber"];
                        if (AssignAppointment != null)
                        {
                            AssignAppointment(this, new AppointmentSelectionEventArgs((int)appointment["AppointmentID"], (DateTime)appointment["StartDate"], (DateTime)appointment["EndDate"], (bool)appointment["IsRecurring"]));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A Valid patient opens the detail screen, while NotFound or MultipleFound opens the
        /// selector seeded with the typed text. When the state is Valid but ShowPatientDetail has
        /// no subscriber, nothing happens, because the second test does not match Valid.
        /// </summary>
        private void General_PatientDetail(object sender, EventArgs e)
        {
            if (_generalView.PatientEdit.State == LoolupComboControl.States.Valid && ShowPatientDetail != null)
            {
                ShowPatientDetail(this, null);
                return;
            }

            if (_generalView.PatientEdit.State == LoolupComboControl.States.MultipleFound || _generalView.PatientEdit.State == LoolupComboControl.States.NotFound)
            {
                if (SelectPatient != null)
                {
                    ShowPatientSelectorEventArgs args = new ShowPatientSelectorEventArgs(_generalView.PatientEdit.Text);
                    SelectPatient(this, args);
                }
            }
        }

        private void General_PatientSelect(object sender, EventArgs e)
        {
            if (ShowPatientSelect != null)
            {
                ShowPatientSelect(this, null);
            }
        }

        public void General_ReferringPhysicial_Select(object sender, EventArgs e)
        {
            if (ShowReferringPhysicianSelector != null)
            {
                ShowReferringPhysicianSelector(this, new EventArgs());
            }
        }

        public void General_SupervisingPhysicial_Select(object sender, EventArgs e)
        {
            if (ShowSupervisingPhysicianSelector != null)
            {
                ShowSupervisingPhysicianSelector(this, new EventArgs());
            }
        }

        private void General_CaseDetail(object sender, EventArgs e)
        {
            if (ShowCaseDetail != null)
            {
                ShowCaseDetail(this, null);
            }
        }

        private void General_ValidateEligibility(object sender, EventArgs e)
        {
            if (ValidateEligibility != null)
            {
                ValidateEligibility(this, null);
            }
        }

        private void General_EligibilityReportPrimary(object sender, EventArgs e)
        {
            if (ShowEligibilityReportPrimary != null)
            {
                ShowEligibilityReportPrimary(this, null);
            }
        }

        private void General_EligibilityReportSecondary(object sender, EventArgs e)
        {
            if (ShowEligibilityReportSecondary != null)
            {
                ShowEligibilityReportSecondary(this, null);
            }
        }

        /// <summary>
        /// PerformEligibilityCheck takes 0 for the primary insurance and 1 for the secondary. A
        /// null summary leaves the labels and DisplayMessage as they were.
        /// </summary>
        private void General_CheckPatientEligibilityPrimary(object sender, EventArgs e)
        {
            EligibilitySummary summary = PerformEligibilityCheck(0);
            if (summary == null)
                return;

            // The status text is built from the summary, and the report link is enabled only after
            // a check has returned.
            _generalView.lblPrimaryEligibility.Text = GetElibilityStatusMessage(summary.EligibilityStatus, summary, _generalView.lblPrimaryEligibility, _generalView.lblPrimaryEligibilityCheck, _generalView.lblPrimaryEligibilityReport);
            _generalView.lblPrimaryEligibilityReport.Enabled = true;
            DisplayMessage = false;
        }

        private void General_CheckPatientEligibilitySecondary(object sender, EventArgs e)
        {
            EligibilitySummary summary = PerformEligibilityCheck(1);
            if (summary == null)
                return;

            _generalView.lblSecondaryEligibility.Text = GetElibilityStatusMessage(summary.EligibilityStatus, summary, _generalView.lblSecondaryEligibility, _generalView.lblSecondaryEligibilityCheck, _generalView.lblSecondaryEligibilityReport);
            _generalView.lblSecondaryEligibilityReport.Enabled = true;
            DisplayMessage = false;
        }

        private void General_CaseSelect(object sender, EventArgs e)
        {
            if (ShowCaseSelect != null)
            {
                ShowCaseSelect(this, null);
            }
        }

        /// <summary>
        /// Resolves typed case text within the current encounter's patient, searching by case name.
        /// With no PatientID on the row, nothing is searched and arg is left unchanged.
        /// </summary>
        private void General_PatientCaseValidateText(object sender, ValidateTextEventArgs arg)
        {
            IPatientBroker patientBroker = BrokerFactory.GetPatientBroker();
            DataRowView drvEncounter = _encounterBM.Current as DataRowView;

            if (drvEncounter["PatientID"] != null && !Convert.IsDBNull(drvEncounter["PatientID"]))
            {
                int patientId = (int)drvEncounter["PatientID"];
                SearchCriteria criteria = new SearchCriteria();
                criteria.Query = arg.Text;
                criteria.QueryDomain = "CaseName";
                criteria.MaxRecords = 0;

                QueryServiceResponse response = patientBroker.GetPatientCaseSummary(patientId, criteria);
                // A failed call or an empty result set leaves arg.Response unset.
                if (response.Success && response.Data.Tables.Count > 0)
                {
                    DataTable cases = response.Data.Tables[0];
                    arg.Response = cases.Rows.Count == 0
                        ? LoolupComboControl.ValidateResponses.NotFound
                        : cases.Rows.Count > 1
                            ? LoolupComboControl.ValidateResponses.MultipleFound
                            : LoolupComboControl.ValidateResponses.Found;

                    if (arg.Response == LoolupComboControl.ValidateResponses.Found)
                    {
                        // A single match is written into the first encounter row and the case
                        // details are refreshed. The lookup text is replaced with the case's
                        // stored name, and the method returns early.
                        EncounterDataSource[0]["PatientCaseID"] = (int)cases.Rows[0]["PatientCaseID"];
                        EncounterDataSource[0]["PatientCaseName"] = cases.Rows[0]["Name"].ToString();
                        UpdateCaseInfo(patientId, (int)cases.Rows[0]["PatientCaseID"]);
                        arg.Text = cases.Rows[0]["Name"].ToString();
                        return;
                    }

                    // For zero or several matches, the case ID is cleared and UpdateCaseInfo is
                    // called with -1. The lookup keeps the typed text and shows the NotFound or
                    // MultipleFound state.
                    EncounterDataSource[0]["PatientCaseID"] = DBNull.Value;
                    UpdateCaseInfo(patientId, -1);
                    _generalView.CaseLookupEdit.Text = arg.Text;
                    _generalView.CaseLookupEdit.State = arg.Response == LoolupComboControl.ValidateResponses.NotFound
                        ? LoolupComboControl.States.NotFound
                        : LoolupComboControl.States.MultipleFound;
                }
            }
        }

        private void General_CaseCleared(object sender, EventArgs e)
        {
            if (CaseCleared != null)
            {
                CaseCleared(this, e);
            }
        }

        private void General_AuthorizationSelect(object sender, EventArgs e)
        {
            if (ShowAuthorizationSelect != null)
            {
                ShowAuthorizationSelect(this, null);
            }
        }

        private void General_AuthorizationDetail(object sender, EventArgs e)
        {
            if (ShowAuthorizationDetail != null)
            {
                ShowAuthorizationDetail(this, null);
            }
        }

        /// <summary>
        /// Clears both authorization columns on the current encounter row. EndEdit commits the
        /// change to the row, and Refresh makes the bound controls show the cleared values.
        /// </summary>
        private void General_AuthorizationRemove(object sender, EventArgs e)
        {
            DataRowView drvEncounterInfo = null;
            if ((_encounterBM.Count > 0) && (_encounterBM.Position >= 0))
                drvEncounterInfo = _encounterBM.Current as DataRowView;

            if (drvEncounterInfo != null)
            {
                drvEncounterInfo["AuthorizationID"] = DBNull.Value;
                drvEncounterInfo["AuthorizationNumber"] = DBNull.Value;
                drvEncounterInfo.EndEdit();
                _encounterBM.Refresh();
            }
        }

        /// <summary>
        /// Copies the chosen service location's place-of-service code and ID into the encounter,
        /// then recalculates fees. Calls are ignored while data is being bound or while this
        /// handler is already running.
        /// </summary>
        private void General_ServiceLocationChanged(object sender, EventArgs e)
        {
            if (_bindingData || _inGeneral_ServiceLocationChanged)
                return;

            // The flag is cleared on both the normal path and each catch path, so a thrown
            // exception does not leave the handler permanently disabled.
            _inGeneral_ServiceLocationChanged = true;
            try
            {
                string placeOfServiceCode = null;
                // With the place-of-service editor hidden, nothing is copied, but fees are still
                // recalculated below.
                if (_generalView.POSEdit.Visible)
                {
                    DataRowView drvServiceLocation = (sender as LookUpEditEx).GetSelectedDataRow() as DataRowView;
                    if (drvServiceLocation != null)
                    {
                        placeOfServiceCode = drvServiceLocation["PlaceOfServiceCode"].ToString();
                        int serviceLocationId = (int)drvServiceLocation["ServiceLocationID"];
                        _generalView.POSEdit.EditValue = placeOfServiceCode;

                        // FacilityID is only overwritten when it already holds a different value;
                        // a DBNull FacilityID is left as DBNull. PlaceOfServiceCode follows the
                        // same rule and also requires a non-empty code.
                        if (!Convert.IsDBNull(EncounterDataSource[0]["FacilityID"]) && (int)EncounterDataSource[0]["FacilityID"] != serviceLocationId)
                            EncounterDataSource[0]["FacilityID"] = serviceLocationId;

                        if (!Convert.IsDBNull(EncounterDataSource[0]["PlaceOfServiceCode"]) && !string.IsNullOrEmpty(placeOfServiceCode)
                            && (string)EncounterDataSource[0]["PlaceOfServiceCode"] != placeOfServiceCode)
                            EncounterDataSource[0]["PlaceOfServiceCode"] = placeOfServiceCode;
                    }
                }

                // Runs on every call that passes the guards, whether or not a service location row
                // was found.
                _generalView.RecalulateAllFees();
                _inGeneral_ServiceLocationChanged = false;
            }
            catch (InvalidCastException)
            {
                // Both catch blocks clear the flag and rethrow with the original stack trace.
                _inGeneral_ServiceLocationChanged = false;
                throw;
            }
            catch (Exception)
            {
                _inGeneral_ServiceLocationChanged = false;
                throw;
            }
        }

        /// <summary>
        /// Copies a provider picked in a lookup into the first encounter row. lookupIDColumn and
        /// lookupNameColumn are read from the selected row, and oldIDColumn and oldNameColumn are
        /// written on the encounter. The current _encounterBM row is only checked for presence.
        /// </summary>
        private void UpdateProviderDisplayName(DataRowView drvSelected, string oldNameColumn, string lookupNameColumn, string oldIDColumn, string lookupIDColumn)
        {
            DataRowView drvEncounterInfo = null;
            if ((_encounterBM.Count > 0) && (_encounterBM.Position >= 0))
                drvEncounterInfo = _encounterBM.Current as DataRowView;

            if (drvSelected != null && drvEncounterInfo != null)
            {
                // A DBNull ID becomes 0 and a DBNull name becomes an empty string.
                int providerId = !Convert.IsDBNull(drvSelected[lookupIDColumn]) ? (int)drvSelected[lookupIDColumn] : 0;
                string providerName = !Convert.IsDBNull(drvSelected[lookupNameColumn]) ? drvSelected[lookupNameColumn].ToString() : string.Empty;

                // When either encounter column name is null or empty, nothing is written.
                if (!string.IsNullOrEmpty(oldIDColumn) && !string.IsNullOrEmpty(oldNameColumn))
                {
                    // A selection without an ID clears both encounter columns instead of storing
                    // 0.
                    if (providerId == 0)
                    {
                        EncounterDataSource[0][oldIDColumn] = DBNull.Value;
                        EncounterDataSource[0][oldNameColumn] = DBNull.Value;
                        return;
                    }

                    EncounterDataSource[0][oldIDColumn] = providerId;
                    EncounterDataSource[0][oldNameColumn] = providerName;
                }
            }
        }

        /// <summary>
        /// For the rendering provider, the lookup's DoctorID and Name go into RenderingProviderID
        /// and RenderingProviderDisplayName. Fees are recalculated afterwards, since they can
        /// depend on the doctor.
        /// </summary>
        private void General_RenderingProviderChanged(object sender, EventArgs e)
        {
            if (_bindingData)
                return;

            DataRowView drvSelected = (sender as LookUpEditEx).GetSelectedDataRow() as DataRowView;
            UpdateProviderDisplayName(drvSelected, "RenderingProviderDisplayName", "Name", "RenderingProviderID", "DoctorID");
            _generalView.RecalulateAllFees();
        }

        /// <summary>
        /// Resolves typed patient text within the encounter's practice, asking for at most two
        /// records so a single match can be told from several.
        /// </summary>
        private void General_PatientValidateText(object sender, ValidateTextEventArgs arg)
        {
            DataRowView drvEncounterInfo = null;
            if ((_encounterBM.Count > 0) && (_encounterBM.Position >= 0))
                drvEncounterInfo = _encounterBM.Current as DataRowView;

            if (drvEncounterInfo != null)
            {
                IPatientBroker patientBroker = BrokerFactory.GetPatientBroker();
                SearchCriteria criteria = new SearchCriteria();
                criteria.Query = arg.Text;
                criteria.MaxRecords = 2;

                // All-digit text is treated as an exact patient ID. Any other text is searched by
                // name without ExactMatch.
                if (ConversionUtil.IsValidInteger(criteria.Query))
                {
                    criteria.QueryDomain = PatientSearchQueryDomain.PatientID.ToString();
                    criteria.ExactMatch = true;
                }
                else
                {
                    criteria.QueryDomain = PatientSearchQueryDomain.PatientName.ToString();
                }

                QueryServiceResponse response = patientBroker.GetPatientSummary((int)drvEncounterInfo["practiceid"], criteria);
                if (response.Success)
                {
                    DataSet patients = response.Data;
                    arg.Response = patients.Tables[0].Rows.Count == 0
                        ? LoolupComboControl.ValidateResponses.NotFound
                        : patients.Tables[0].Rows.Count > 1
                            ? LoolupComboControl.ValidateResponses.MultipleFound
                            : LoolupComboControl.ValidateResponses.Found;

                    // A single match replaces the text with the display name and hands the patient
                    // to AssignPatient. The default service location is given as -1 when the
                    // patient has none.
                    if (arg.Response == LoolupComboControl.ValidateResponses.Found)
                    {
                        arg.Text = (string)patients.Tables[0].Rows[0]["DisplayName"];
                        if (AssignPatient != null)
                        {
                            int defaultServiceLocationId = Convert.IsDBNull(patients.Tables[0].Rows[0]["DefaultServiceLocationID"])
                                ? -1
                                : (int)patients.Tables[0].Rows[0]["DefaultServiceLocationID"];
                            AssignPatient(patients.Tables[0].Rows[0]["PatientID"].ToString(), arg.Text, defaultServiceLocationId);
                        }
                    }
                }
            }
        }

        private void General_PatientCleared(object sender, EventArgs e)
        {
            if (OnPatientCleared != null)
            {
                OnPatientCleared(this, e);
            }
        }

        private void Event_DateOfService_ObjectValueChanged(object sender, EventArgs e)
        {
            if (DateOfServiceChanged != null)
            {
                DateOfServiceChanged(this, e);
            }
        }

        private void encounterChargesControl_ValidateProcedureDateOfService(object sender, ValidateDatesOfServiceEventArgs e)
        {
            if (ProcedureDateOfServiceChanged != null)
            {
                ProcedureDateOfServiceChanged(this, e);
            }
        }

        private void Event_SelectTabPage(object sender, EventArgs args)
        {
            if (SelectTabPage != null)
            {
                SelectTabPage(this, EventArgs.Empty);
            }
        }

        public string GetTabPageTitle()
        {
            return TabControl.SelectedTab.Title;
        }

        /// <summary>
        /// Moves keyboard focus to the editor for the requested field. Values without a case do
        /// nothing.
        /// </summary>
        public void SetFocusToControl(FocusedControl _controlToSetFocus)
        {
            switch (_controlToSetFocus)
            {
                case FocusedControl.AppointmentBtn:
                    // When appointments are not allowed, the appointment request falls through to
                    // the patient name editor.
                    if (_allowAppointments)
                    {
                        _generalView.AppointmentEdit.Focus();
                        return;
                    }
                    SetFocusToControl(FocusedControl.PatientName);
                    return;
                case FocusedControl.CaseBtn:
                    _generalView.CaseLookupEdit.Focus();
                    return;
                case FocusedControl.PatientName:
                    _generalView.PatientEdit.Focus();
                    return;
                case FocusedControl.ServiceDate:
                    _generalView.DateOfServiceEdit.Focus();
                    return;
                case FocusedControl.PostDate:
                    _generalView.edtPostDate1.Focus();
                    return;
                case FocusedControl.PracticeNotes:
                    _generalView.PracticeNotesEdit.Focus();
                    return;
                case FocusedControl.PriorAuthorizationButton:
                    _generalView.AuthorizationEdit.Focus();
                    return;
                case FocusedControl.ServiceLocation:
                    _generalView.ServiceLocationEdit.Focus();
                    return;
                case FocusedControl.ReferringProvider:
                    _generalView.ReferingProviderLookupBox.Focus();
                    return;
                case FocusedControl.PaymentLink:
                    _generalView.lblPaymentID.Focus();
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Offers to update ServiceChargeAmount when a procedure's first modifier or date of
        /// service is about to change. Changes to other columns do nothing.
        /// </summary>
        private void Event_ProcedureColumn_ColumnChanging(object sender, DataColumnChangeEventArgs e)
        {
            // Assigning ServiceChargeAmount below can raise ColumnChanging again; any nested call
            // made while the lock is held returns at once.
            if (_LockProceduresChanges)
                return;

            _LockProceduresChanges = true;

            try
            {
                if (e.Column.ColumnName == "ProcedureModifier1" || e.Column.ColumnName == "ProcedureDateOfService")
                {
                    DateTime serviceDate;
                    try
                    {
                        // If the encounter's service date cannot be read, today's date is used for
                        // the fee lookup.
                        serviceDate = CurrentServiceDate;
                    }
                    catch
                    {
                        serviceDate = DateTime.Today;
                    }

                    // During ColumnChanging the row still holds the old value, so the changing
                    // column is taken from ProposedValue and the other column is read from the
                    // row.
                    string modifier = e.Row["ProcedureModifier1"].ToString();
                    if (e.Column.ColumnName == "ProcedureModifier1")
                        modifier = e.ProposedValue.ToString();

                    if (e.Column.ColumnName == "ProcedureDateOfService")
                        serviceDate = (DateTime)e.ProposedValue;

                    decimal newFee = GetProcedureFee(CurrentPatientCase, serviceDate, CurrentServiceLocation, (int)e.Row["PROCEDURECODEDICTIONARYID"], modifier, (int)e.Row["EncounterDiagnosisID1"], CurrentDoctor);
                    decimal currentFee = (decimal)e.Row["ServiceChargeAmount"];

                    // The user is asked only when a positive fee differs from the current one.
                    // Answering No keeps the current amount, while the proposed modifier or date
                    // still goes through.
                    if (newFee > 0 && newFee != currentFee
                        && MessageBox.Show(string.Format("Would you like to set a new fee for this procedure - {0:c2}? ", newFee), "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        e.Row["ServiceChargeAmount"] = newFee;
                    }
                }
            }
            finally
            {
                // The lock is released even if GetProcedureFee or a cast throws.
                _LockProceduresChanges = false;
            }
        }

        private void General_DataColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
        }

        /// <summary>
        /// Commits pending edits and normalizes values before the dataset is saved. When the post
        /// date has a validation error, the method returns before any edit is committed.
        /// </summary>
        public void UpdateDataSet()
        {
            if (!string.IsNullOrEmpty(EncounterDetailTaskValidator.GetPostDateErrorMessage(_generalView.edtPostDate1.EditValue)))
                return;

            // Edits in the encounter, ambulance and charges bindings are ended first, so the reads
            // and writes below see the committed values.
            _encounterBM.EndCurrentEdit();
            _ambulanceTransportBM.EndCurrentEdit();
            UpdateAmbulanceInformation();
            _generalView.encounterChargesControl.EndCurrentEdit();

            // AddOns holds the group state only when ClaimType is 0; any other claim type stores
            // 0.
            EncounterDataSource[0]["AddOns"] = ClaimType == 0 ? _generalView.GetGroupsState() : 0L;

            DateTime serviceDate = DateTime.MinValue;
            string serviceDateText = Convert.IsDBNull(EncounterDataSource[0]["ServiceDate"]) ? string.Empty : EncounterDataSource[0]["ServiceDate"].ToString();
            // A service date that parses is rewritten as a two-digit-year string in MM/dd/yy form.
            // An empty or unparsable value is left as it is.
            bool validServiceDate = serviceDateText != string.Empty && DateTime.TryParse(serviceDateText, out serviceDate);
            if (validServiceDate)
                EncounterDataSource[0]["ServiceDate"] = serviceDate.ToString("MM/dd/yy");

            foreach (DataRow procedure in _data.Tables[_ProceduresTable].Rows)
            {
                // Deleted rows are skipped because reading their current values throws
                // DeletedRowInaccessibleException.
                if (procedure.RowState == DataRowState.Deleted)
                    continue;

                if (procedure["StartTime"] != null && procedure["StartTime"].ToString().Length > 0)
                {
                    // An unparsable time throws out of UpdateDataSet. The text form is four digits
                    // of hours and minutes, so 9:05 becomes 0905.
                    DateTime startTime = DateTime.Parse(procedure["StartTime"].ToString());
                    procedure["StartTimeText"] = startTime.Hour.ToString().PadLeft(2, '0') + startTime.Minute.ToString().PadLeft(2, '0');
                }

                if (procedure["EndTime"] != null && procedure["EndTime"].ToString().Length > 0)
                {
                    DateTime endTime = DateTime.Parse(procedure["EndTime"].ToString());
                    procedure["EndTimeText"] = endTime.Hour.ToString().PadLeft(2, '0') + endTime.Minute.ToString().PadLeft(2, '0');
                }
            }
        }

        /// <summary>
        /// Adds a computed Name column from DataHelper.NameExpression to the view's table when it
        /// has none; an existing Name column is left untouched.
        /// </summary>
        private void EnsureNameAvailable(DataView view)
        {
            DataTable table = view.Table;

            if (!table.Columns.Contains("Name"))
            {
                table.Columns.Add("Name", typeof(string), DataHelper.NameExpression);
            }
        }

        /// <summary>
        /// The button panel is placed at y 624, right under the 624-high main panel, inside a
        /// 752-wide control.
        /// </summary>
        void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // _buttonPanel
            // 
            this._buttonPanel.Location = new System.Drawing.Point(0, 624);
            this._buttonPanel.Size = new System.Drawing.Size(752, 16);
            // 
            // _mainPanel
            // 
            this._mainPanel.AutoScroll = false;
            this._mainPanel.Size = new System.Drawing.Size(752, 624);
            // 
            // Encounter Detail Control
            // 
            this.DoubleBuffered = true;
            this.Name = "EncounterDetailControl";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Ensures a column is available in the view's dataset.
        /// If a column is not there, it will add either with an expression or without
        /// if a blank expression is passed in
        /// </summary>
        private void EnsureColumnAvailable(DataView view, string column, Type type, string expression)
        {
            DataTable table = view.Table;

            // An existing column is kept even if its type or expression differs. A null or empty
            // expression adds a plain column of the given type.
            if (!table.Columns.Contains(column))
            {
                if ((expression != null) && (expression.Length > 0))
                {
                    table.Columns.Add(column, type, expression);
                }
                else
                {
                    table.Columns.Add(column, type);
                }
            }
        }

        /// <summary>
        /// Creates a diagnosis pointer dataview based on
        /// 1. Creating a datatable structure of 3 columns
        /// 2. Adding a blank row to the top by default
        /// 3. Adding the encounter diagnosis rows to the datatable
        /// </summary>
        private DataView CreateDiagnosisPointerDataView(DataView diagnosisDV)
        {
            // Create data table
            DataTable table = new DataTable();

            // These three columns are the only values carried over from the diagnosis view.
            table.Columns.Add("EncounterDiagnosisID", typeof(int));
            table.Columns.Add("DiagnosisCode", typeof(string));
            table.Columns.Add("ListSequence", typeof(int));

            // Create an empty row for the pointer control
            DataRow newRow;
            newRow = table.NewRow();
            // The blank row holds DBNull in every column and always comes first, so the result has
            // one row more than diagnosisDV.
            table.Rows.Add(newRow);

            // Copy in encounter diagnoses
            foreach (DataRowView row in diagnosisDV)
            {
                // Values are copied into a separate table, so later changes to diagnosisDV do not
                // show here; UpdateDiagnosisPointerDataView appends single rows afterwards.
                newRow = table.NewRow();
                newRow["EncounterDiagnosisID"] = row["EncounterDiagnosisID"];
                newRow["DiagnosisCode"] = row["DiagnosisCode"];
                newRow["ListSequence"] = row["ListSequence"];
                table.Rows.Add(newRow);
            }

            return table.DefaultView;
        }

        /// <summary>
        /// Appends one diagnosis to the end of an existing pointer view, after the blank row and
        /// any earlier entries.
        /// </summary>
        private void UpdateDiagnosisPointerDataView(DataView diagnosisPointerDV, DataRowView row)
        {
            DataTable table = diagnosisPointerDV.Table;

            // Create an empty row
            DataRow newRow = table.NewRow();

            newRow["EncounterDiagnosisID"] = row["EncounterDiagnosisID"];
            newRow["DiagnosisCode"] = row["DiagnosisCode"];
            newRow["ListSequence"] = row["ListSequence"];

            table.Rows.Add(newRow);

            newRow.EndEdit();
        }

        /// <summary>
        /// Reports whether DiagnosisDataSource already holds the same code. Codes are compared as
        /// strings with a case-sensitive Equals, the scan stops at the first match, and an empty
        /// source gives false.
        /// </summary>
        private bool DiagnosisExists(DataRowView diagnosis)
        {
            bool bExists = false;
            foreach (DataRowView drv in this.DiagnosisDataSource)
            {
                if (drv["DiagnosisCode"].ToString().Equals(diagnosis["DiagnosisCode"].ToString()))
                {
                    bExists = true;
                    break;
                }
            }
            return bExists;
        }

        /// <summary>
        /// On leaving the date-of-service editor, warns when the date is far from the procedure
        /// dates and updates the primary and secondary ICD labels. Any exception in this block,
        /// including an unparsable date, is swallowed.
        /// </summary>
        private void DateOfServiceEdit_Leave(object sender, EventArgs e)
        {
            if (_generalView.DateOfServiceEdit.Text.Length > 0)
            {
                try
                {
                    DateTime encounterDate = DateTime.Parse(_generalView.DateOfServiceEdit.Text);

                    // Get the lookup service date:
                    List<DateTime> procedureDates = _generalView.encounterChargesControl.GetProcedureDates();
                    bool bEqualOrGreaterThanAllProcedureDates = true;
                    bool bEqualOrLessThanAllProcedureDates = true;

                    foreach (DateTime procedureDate in procedureDates)
                    {
                        // Passing false asks only for the result code, so ValidateDatesOfService
                        // shows no message box here.
                        int nResult = this.ValidateDatesOfService(procedureDate, encounterDate, false);

                        if (bEqualOrGreaterThanAllProcedureDates && nResult == 2) // greater than a year after procedure date
                            bEqualOrGreaterThanAllProcedureDates = false;

                        if (bEqualOrLessThanAllProcedureDates && nResult == 1) // greater than a month before procedure date
                            bEqualOrLessThanAllProcedureDates = false;
                    }
                    string msg = string.Empty;

                    // At most one warning is shown. A code of 2 from any procedure marks the date
                    // as too late, a code of 1 marks it as too early, and the two flags pick which
                    // message fits.
                    if (!bEqualOrGreaterThanAllProcedureDates && !bEqualOrLessThanAllProcedureDates)
                        msg = "The encounter date occurs more than a year after a procedure and more than a month before another.\r\nPlease verify that this is correct before continuing!";
                    else if (!bEqualOrGreaterThanAllProcedureDates && bEqualOrLessThanAllProcedureDates != false)
                        msg = "The encounter date occurs more than a year after a procedure.\r\nPlease verify that this is correct before continuing!";
                    else if (bEqualOrGreaterThanAllProcedureDates && !bEqualOrLessThanAllProcedureDates)
                        msg = "The encounter date occurs more than a month before a procedure.\r\nPlease verify that this is correct before continuing!";

                    if (msg.Length > 0)
                        MessageBox.Show(msg, "Warning", MessageBoxButtons.OK);

                    // Set ICD Code Link based on date comparison
                    string strDate = null;
                    if (null != DateOfService)
                    {
                        strDate = DateOfService.ToString();
                    }

                    DateTime surgeryDate = DataHelper.MinSqlDate;
                    // TryParse overwrites surgeryDate, giving DateTime.MinValue when DateOfService
                    // does not parse.
                    DateTime.TryParse(DateOfService.ToString(), out surgeryDate);


                    // For a date string ending in /00, the month and day are kept and the current
                    // year is used.
                    if ((null != strDate) && (strDate.EndsWith("/00")))
                        surgeryDate = new DateTime(DateTime.Now.Year, surgeryDate.Month, surgeryDate.Day);

                    bool bHide = false;

                    // An ICD label is only updated for an insurance that is shown. It is hidden
                    // when that insurance's ICD-10 date falls after the service date.
                    if (!string.IsNullOrEmpty(_generalView.lblPrimaryInsurance.Text))
                    {
                        bHide = this.PrimaryInsuranceICD10Date.Date > surgeryDate.Date;
                        DisplayICDButton(true, _generalView.lblPrimaryICDCode,
                            _generalView.layoutControlItemPrimaryICDLabel, bHide, true);
                    }
                    if (!string.IsNullOrEmpty(_generalView.lblSecondaryInsurance.Text))
                    {
                        bHide = this.SecondaryInsuranceICD10Date.Date > surgeryDate.Date;
                        DisplayICDButton(true, _generalView.lblSecondaryICDCode,
                            _generalView.layoutControlItemSecondaryICDLabel, bHide, true);
                    }

                    // The editor text is replaced with the DateOfService string, when there is
                    // one.
                    if (strDate != null)
                        _generalView.DateOfServiceEdit.Text = strDate;
                }
                catch
                {
                    // Parsing error in code - ignore
                }
            }
        }

        /// <summary>
        /// Checks one procedure's date against the encounter date and shows any warning. An empty
        /// date, the text None, a missing FromDate or a parse failure means no check.
        /// </summary>
        private void encounterChargesControl_ValidateDatesOfService(object sender, ValidateDatesOfServiceEventArgs e)
        {
            if (_generalView.DateOfServiceEdit.Text.Length > 0 &&
                !_generalView.DateOfServiceEdit.Text.Equals("None"))
            {
                try
                {
                    DateTime encounterDate = DateTime.Parse(_generalView.DateOfServiceEdit.Text);

                    if (e.FromDate != null)
                    {
                        // Get the particular procedure service date
                        DateTime procedureDate = (DateTime)e.FromDate;
                        ValidateDatesOfService(procedureDate, encounterDate, true);
                    }
                }
                catch
                {
                    // Parsing error in code - ignore
                }
            }
        }

        /// <summary>
        /// Returns 1 when the procedure date is at least one month after the encounter date, 2 when
        /// the encounter date is at least one year after the procedure date, and 0 otherwise; the
        /// month test wins when both hold.
        /// </summary>
        private int ValidateDatesOfService(DateTime procedureDate, DateTime encounterDate, bool fromProcedure)
        {
            DateTime compareMonthDate = encounterDate.AddMonths(1);
            DateTime compareYearDate = procedureDate.AddYears(1);

            // The comparison is inclusive, so a procedure exactly one calendar month after the
            // encounter already returns 1.
            if (procedureDate >= compareMonthDate)
            {
                // A warning is shown only when fromProcedure is true. With false the method just
                // returns its code.
                if (fromProcedure)
                {
                    string validationText = "This procedure occurs more than a month after the encounter date.\r\nPlease verify that this is correct before continuing!";
                    MessageBox.Show(validationText, "Warning", MessageBoxButtons.OK);
                }

                return 1;
            }
            else if (compareYearDate <= encounterDate)
            {
                if (fromProcedure)
                {
                    string validationText = "This procedure occurs more than a year before the encounter date.\r\nPlease verify that this is correct before continuing!";
                    MessageBox.Show(validationText, "Warning", MessageBoxButtons.OK);
                }

                return 2;
            }
            return 0;
        }
    }

}
