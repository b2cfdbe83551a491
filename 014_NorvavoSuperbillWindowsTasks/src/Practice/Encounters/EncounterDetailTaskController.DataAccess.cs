/*
 * Prepares the encounter data that the detail form edits and sends it back through the encounter
 * broker. New encounters start from a blank DataSet created by the service from an appointment or
 * a patient, with defaults and carried-over session values written into its single encounter row.
 * FetchGeneralData gathers the lookup tables for the editors, adding "None" rows where a choice
 * can be left empty. Saving runs SaveEncounter's preprocessing and eligibility checks, then
 * UpdateEncounterDetail, which can ask the user to override a rule and resend. Failures are
 * reported through ExceptionHandler or a message box, and callers see null or false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Infragistics.Win;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Infragistics.Win.UltraWinGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
    public partial class EncounterDetailTaskController : GenericDetailTaskController, IDisposable
	{
        /// <summary>
        /// Asks the service to build a blank encounter from an appointment, then fills the first
        /// encounter row with defaults. A service failure returns null. An exception raised after
        /// BlankData is assigned is reported, and the partly prepared set is still returned.
        /// </summary>
        DataSet FetchEncounterDataFromAppointment(int appointmentID, DateTime startDate, bool isRecurring)
		{
			DataSet ds = null;
			try
			{
				// The finally block restores the cursor on every exit, including the early return
				// on failure.
				Cursor.Current = Cursors.WaitCursor;
				IEncounterBroker broker = BrokerFactory.GetEncounterBroker();
				CreateServiceResponse response = broker.CreateEncounterDetailFromAppointment(appointmentID, startDate, isRecurring);

				if (!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response, "", false);
					return null;
				}

				ds = response.BlankData;

			    // Drops the time of day from the server's ServiceDate, so 3:30 PM on a day becomes
			    // midnight of that day. Each guard skips this when the table, row or column is
			    // missing or the value is DBNull.
			    if (ds != null && ds.Tables.Contains(_EncounterTable) && ds.Tables[_EncounterTable].Rows.Count > 0 && ds.Tables[_EncounterTable].Columns.Contains("ServiceDate") && !Convert.IsDBNull(ds.Tables[_EncounterTable].Rows[0]["ServiceDate"]))
			    {
			        ds.Tables[_EncounterTable].Rows[0]["ServiceDate"] = ((DateTime) ds.Tables[_EncounterTable].Rows[0]["ServiceDate"]).Date;
			    }

			    // Runs before the explicit assignments below, so those columns end with the values
			    // written here and not with any default set by this call.
			    DataHelper.SetNotNullableDefaults(ds.Tables[_EncounterTable]);
				DataHelper.SetNotNullableDefaults(ds.Tables[_ProceduresTable]);

				// Requires at least one encounter row. With none, Rows[0] throws and the catch
				// reports it.
				DataRow dr = ds.Tables[_EncounterTable].Rows[0];
				dr["PracticeID"] = _practiceID;
				dr["SUBMITTEDDATE"] = DateTime.Now;
				dr["AddOns"] = 0;
				dr["PostingDate"] = DateTime.Today;
				dr["PaymentTypeID"] = Convert.ToInt32(PaymentType.None);

                // The detail control's claim type replaces the server value only when it is zero
                // or more.
                if (_detail != null && _detail.ClaimType >= 0)
                {
                    dr["ClaimTypeID"] = _detail.ClaimType;
                }

                // Uses the appointment start date first; a session ServiceDateFrom below replaces
                // it.
                SetServiceDate(dr, _appointmentStartDate);

                ds.Tables[_EncounterTable].Columns["ReferringPhysicianDisplayName"].ReadOnly = false;
                dr["DiagnosisMapSource"] = true;

				// Session values are applied last so they override the defaults above, for example
				// a session posting date replacing today. In this path BatchID is also carried
				// over.
				if (_persistentSessionData != null)
				{
					if (_persistentSessionData.IsPostingDateSet)
					{
						dr["PostingDate"] = _persistentSessionData.PostingDate;
					}
					if (_persistentSessionData.IsServiceDateFromSet)
					{
                        SetServiceDate(dr, _persistentSessionData.ServiceDateFrom);
					}
					if (_persistentSessionData.IsServiceDateToSet)
					{
						dr["DateOfServiceTo"] = _persistentSessionData.ServiceDateTo;
					}
					if (_persistentSessionData.IsBatchIDSet)
					{
						dr["BatchID"] = _persistentSessionData.BatchID;
					}
				}

				// Commits the pending edits on the row before the set is handed back.
				dr.EndEdit();
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			return ds;
		}

		/// <summary>
		/// Builds from the controller's _patientID and returns null without calling the service
		/// when it is not positive. A PatientCaseID that is not positive becomes -1, which selects
		/// the patient-only request.
		/// </summary>
		DataSet FetchEncounterDataFromPatient()
		{
			DataSet ds = null;

            if (_patientID > 0)
            {
                int patientCaseID = PatientCaseID > 0 ? PatientCaseID : -1;
                ds = FetchEncounterDataFromPatient(_patientID, patientCaseID);
            }

			if (ds != null)
			{
				ds.Tables[_EncounterTable].Columns["ReferringPhysicianDisplayName"].ReadOnly = false;
			}

			return ds;
		}

		/// <summary>
		/// A patientCaseID of zero or less creates the encounter from the patient alone. A positive
		/// case ID creates it from that case and also refreshes the detail control's case
		/// information. The wait cursor is held by the using scope for the whole call.
		/// </summary>
		DataSet FetchEncounterDataFromPatient(int patientID, int patientCaseID = -1)
		{
			DataSet ds = null;
			using (new CursorScope(Cursors.WaitCursor))
			{
				try
				{
					IEncounterBroker facade = BrokerFactory.GetEncounterBroker(_futureBrokerFactory);
					CreateServiceResponse response; 

			        if (patientCaseID > 0)
			        {
			            IPatientBroker patientBroker = BrokerFactory.GetPatientBroker(_futureBrokerFactory);
			            // The case summary is fetched before the encounter is created and passed
			            // to UpdateCaseInfo only after the create call returns.
			            var patientCaseSummaryResponse = _detail.GetPatientCaseSummary(patientID, patientBroker);
			            response = facade.CreateEncounterDetailFromPatientCase(patientID, patientCaseID);
			            _detail.UpdateCaseInfo(patientCaseID, patientCaseSummaryResponse);
			        }
			        else
			        {
                        response = facade.CreateEncounterDetailFromPatient(patientID);
			        }
			        

					// On a failed response the method returns null before any defaults are
					// written.
					if (!response.Success)
					{
						ExceptionHandler.HandleServiceResponseError(response, "", false);
						return null;
					}

					ds = response.BlankData;
					DataHelper.SetNotNullableDefaults(ds.Tables[_EncounterTable]);
					DataHelper.SetNotNullableDefaults(ds.Tables[_ProceduresTable]);

					DataRow dr = ds.Tables[_EncounterTable].Rows[0];
					dr["PracticeID"] = _practiceID;
					dr["SUBMITTEDDATE"] = DateTime.Now;
					dr["AddOns"] = 0;
					dr["PostingDate"] = DateTime.Today;
					dr["PaymentTypeID"] = Convert.ToInt32(PaymentType.None);

                    if (_detail != null && _detail.ClaimType >= 0)
                    {
                        dr["ClaimTypeID"] = _detail.ClaimType;
                    }

                    ds.Tables[_EncounterTable].Columns["ReferringPhysicianDisplayName"].ReadOnly = false;

					// Same carry-over as the appointment path, except BatchID is not copied here.
					if (_persistentSessionData != null)
					{
						if (_persistentSessionData.IsPostingDateSet)
						{
							dr["PostingDate"] = _persistentSessionData.PostingDate;
						}
						if (_persistentSessionData.IsServiceDateFromSet)
						{
							SetServiceDate(dr, _persistentSessionData.ServiceDateFrom);
						}
						if (_persistentSessionData.IsServiceDateToSet)
						{
							dr["DateOfServiceTo"] = _persistentSessionData.ServiceDateTo;
						}

					}
                    
                    dr["DiagnosisMapSource"] = true;
                    // A negative EncounterID marks an encounter not yet saved. Only such rows get
                    // 2 in both submit reason columns; saved encounters keep their stored values.
                    if (Convert.ToInt32(dr["EncounterID"]) < 0)
                    {
                        dr["SubmitReasonIDCMS1500"] = 2;
                    }
                    if (Convert.ToInt32(dr["EncounterID"]) < 0)
                    {
                        dr["SubmitReasonIDUB04"] = 2;
                    }
                    
					dr.EndEdit();
				}
				catch (Exception ex)
				{
					ExceptionHandler.HandleException(ex);
				}
			}
			return ds;
		}

		/// <summary>
		/// Sends all seven lookup queries first, then merges each table whose response succeeded.
		/// Failed queries are skipped silently, so the returned set can lack tables. It is never
		/// null, and after an exception it holds whatever was merged before the failure.
		/// </summary>
		DataSet FetchGeneralData()
		{
			DataSet ds = new DataSet();
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				IGeneralBroker generalBroker = BrokerFactory.GetGeneralBroker(_futureBrokerFactory);
				IEncounterBroker encounterBroker = BrokerFactory.GetEncounterBroker(_futureBrokerFactory);
				QueryServiceResponse doctorResponse = encounterBroker.GetEncounterAuxData(_practiceID);
				QueryServiceResponse modifiersResponse = generalBroker.GetProcedureModifiers();
				QueryServiceResponse poslResponse = generalBroker.GetPlacesOfService();
				QueryServiceResponse paymentMethodCodesResponse = generalBroker.GetPaymentMethodCodes();
				QueryServiceResponse ediNoteReferenceTypesResponse = generalBroker.GetEDINoteReferenceTypes();
				QueryServiceResponse typeOfServiceResponse = generalBroker.GetTypesOfService();
			    QueryServiceResponse categoriesResponse = generalBroker.GetCategoriesByRecordTypeID(_practiceID, 1);

				if (doctorResponse.Success)
				{
					// Works on a copy because the tables are renamed below and the response data
					// should stay as it was.
					DataSet supervizingDoctorsData = doctorResponse.Data.Copy();

					// Doctors
					ds.Merge(supervizingDoctorsData.Tables[_DoctorsTable]);
					ds.Tables[_DoctorsTable].Columns.Add("Name", typeof(string), DataHelper.DoctorNameExpression);

					// Supervizing Doctors
					supervizingDoctorsData.Tables[_DoctorsTable].TableName = _SupervizingTable;
					ds.Merge(supervizingDoctorsData.Tables[0]);
					ds.Tables[_SupervizingTable].Columns.Add("Name", typeof(string), DataHelper.DoctorNameExpression);

					DataTable supervizingDoctorsTable = ds.Tables[_SupervizingTable];
					// Every merged doctor row takes the default ListOrder of 1 and the placeholder
					// takes 0. The ascending sort on the default view therefore shows "None" ahead
					// of all doctors.
					DataColumn column = new DataColumn("ListOrder", typeof(int));
					column.DefaultValue = 1;
					supervizingDoctorsTable.Columns.Add(column);
					DataRow doctorRow = supervizingDoctorsTable.NewRow();
					// The placeholder carries a DBNull DoctorID to stand for no doctor selected.
					doctorRow["DoctorID"] = DBNull.Value;
					doctorRow["FirstName"] = "None";
					doctorRow["MiddleName"] = "";
					doctorRow["LastName"] = "";
					doctorRow["Suffix"] = "";
					doctorRow["ListOrder"] = 0;
					supervizingDoctorsTable.Rows.InsertAt(doctorRow,0); 
					supervizingDoctorsTable.DefaultView.Sort = "ListOrder ASC";

					// Duplicate Supervising ot Scheduling
					supervizingDoctorsData.Tables[_SupervizingTable].TableName = _SchedulingTable;
					ds.Merge(supervizingDoctorsData.Tables[0]);
					ds.Tables[_SchedulingTable].Columns.Add("Name", typeof(string), DataHelper.DoctorNameExpression);
					DataTable schedulingTable = ds.Tables[_SchedulingTable];
					column = new DataColumn("ListOrder", typeof(int));
					column.DefaultValue = 1;
					schedulingTable.Columns.Add(column);
					DataRow doctorRow2 = schedulingTable.NewRow();
					doctorRow2["DoctorID"] = DBNull.Value;
					doctorRow2["FirstName"] = "None";
					doctorRow2["MiddleName"] = "";
					doctorRow2["LastName"] = "";
					doctorRow2["Suffix"] = "";
					doctorRow2["ListOrder"] = 0;
					schedulingTable.Rows.InsertAt(doctorRow2, 0);
					schedulingTable.DefaultView.Sort = "ListOrder ASC";                    

					// Duplicate Scheduling to PTA
					supervizingDoctorsData.Tables[_SchedulingTable].TableName = _PTATable;
					ds.Merge(supervizingDoctorsData.Tables[0]);
					ds.Tables[_PTATable].Columns.Add("Name", typeof(string), DataHelper.DoctorNameExpression);
                    DataTable ptaTable = ds.Tables[_PTATable];
                    DataColumn ptaColumn = new DataColumn("ListOrder", typeof(int));
                    ptaColumn.DefaultValue = 1;
                    ptaTable.Columns.Add(ptaColumn);
					DataRow doctorRow3 = ptaTable.NewRow();
					doctorRow3["DoctorID"] = DBNull.Value;
					doctorRow3["FirstName"] = "None";
					doctorRow3["MiddleName"] = "";
					doctorRow3["LastName"] = "";
					doctorRow3["Suffix"] = "";
					doctorRow3["ListOrder"] = 0;
					ptaTable.Rows.InsertAt(doctorRow3, 0);
					ptaTable.DefaultView.Sort = "ListOrder ASC";
					
					// Service Locations
					ds.Merge(supervizingDoctorsData.Tables[_ServiceLocationsTable]);

					// Free memory from response data
					supervizingDoctorsData.Reset();
					supervizingDoctorsData.Dispose();
				}
				if (modifiersResponse.Success)
				{
					ds.Merge(modifiersResponse.Data.Tables[_ProcedureModifierTable]);
				}
				if (poslResponse.Success)
				{
					ds.Merge(poslResponse.Data.Tables[_POSTable]);
				}
				if (paymentMethodCodesResponse.Success)
				{
					ds.Merge(paymentMethodCodesResponse.Data.Tables[_PaymentMethodTable]);
				}
				if (ediNoteReferenceTypesResponse.Success)
				{
					ds.Merge(ediNoteReferenceTypesResponse.Data.Tables[_EDINoteReferenceTypesTable]);
				}
				if (typeOfServiceResponse.Success)
				{
					ds.Merge(typeOfServiceResponse.Data.Tables[_TypeOfServiceCodeTable]);
				}

				if (categoriesResponse.Success)
				{
                    // work on a copy of the response data
                    DataSet categoriesData = categoriesResponse.Data.Copy();

                    ds.Merge(categoriesData.Tables[_CategoriesTable]);
                    DataTable table = ds.Tables[_CategoriesTable];
				    // Makes CategoryID nullable and writable so the "None" placeholder can carry a
				    // DBNull ID, whatever the merged schema said.
				    table.Columns["CategoryID"].AllowDBNull = true;
                    table.Columns["CategoryID"].ReadOnly = false;

                    DataColumn column = new DataColumn("ListOrder", typeof(int));
                    column.DefaultValue = 1;
                    table.Columns.Add(column);
                    DataRow row = table.NewRow();
                    row["CategoryID"] = DBNull.Value;
                    row["Name"] = "None";
                    row["Description"] = "None";
                    row["ListOrder"] = 0;
                    table.Rows.InsertAt(row, 0);
                    table.DefaultView.Sort = "ListOrder ASC";

                    categoriesData.Reset();
                    categoriesData.Dispose();
				}

                // The ICD mode table is built locally, merged, and then the local table is
                // released.
                DataTable dt = GetICDMode();
                ds.Merge(dt);
                dt.Reset();
                dt.Dispose();
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			return ds;
		}

		/// <summary>
		/// Returns 0 when the service cannot translate the GUID, so callers must treat 0 as not
		/// found. Exceptions from the broker are not caught here.
		/// </summary>
		int TranslateEncounterGuidToEncounterId(Guid encounterGuid)
		{
			IEncounterBroker facade = BrokerFactory.GetEncounterBroker();
			GenericResponse<int> encounterIdResponse = facade.TranslateEncounterGuidToPmId(encounterGuid);
			if (encounterIdResponse.Success)
			{
				return encounterIdResponse.Response;
			}
			else
			{
				return 0;
			}
		}

        /// <summary>
        /// Builds a two-row lookup with ids 0 and 1 in that order. The text column has the same
        /// name as the table.
        /// </summary>
        DataTable GetICDMode()
        {
            DataTable table = new DataTable();
            table.TableName = _ICDModeTable;
            table.Columns.Add("id", typeof (int));
            table.Columns.Add(_ICDModeTable, typeof (string));

            DataRow row = table.NewRow();
            row["id"] = 0;
            row[_ICDModeTable] = "ICD-9";
            table.Rows.Add(row);
            
            row = table.NewRow();
            row["id"] = 1;
            row[_ICDModeTable] = "ICD-10";
            table.Rows.Add(row);
            return table;
        }

        /// <summary>
        /// Reads XML text from the named resource in "ColumnDefinitions" into a new DataSet. The
        /// cast throws if that resource is not a string.
        /// </summary>
        DataSet FetchColumnData(string key)
        {
            string xml = (string) LoadNamedResource(key, "ColumnDefinitions");
            StringReader sr = new StringReader(xml);

            DataSet ds = new DataSet();
            ds.ReadXml(sr);

            return ds;
        }

        /// <summary>
        /// Shows nothing when the user lacks permission to read patients.
        /// </summary>
        void DisplayPatientAlerts(int patientID)
        {
            if (!_canReadPatient)
            {
                return;
            }

            PatientAlertHelper.DisplayPatientAlerts(patientID, _detail, PatientAlertSource.Encounter);
        }

        /// <summary>
        /// Uses alert data the caller has already fetched; this overload makes no permission check.
        /// </summary>
        void DisplayPatientAlerts(QueryServiceResponse patientsAlertResp)
        {
            PatientAlertHelper.DisplayPatientAlerts(_detail, PatientAlertSource.Encounter, patientsAlertResp);
        }

		/// <summary>
		/// Event handler that asks the service to move the current encounter back to draft. It
		/// reads EncounterID from the first row of _encounterData. A failed response shows a
		/// warning, and on success no local data is changed.
		/// </summary>
		void UpdateEncounterToDraft(object sender, ResultEventArgs args)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				DataRow encounterDataRow = _encounterData.Tables[_EncounterTable].Rows[0];

				IEncounterBroker facade = BrokerFactory.GetEncounterBroker();

				int encounterID = (int)encounterDataRow["EncounterID"];

				UpdateServiceResponse response = facade.UpdateEncounterToDraft(encounterID);
				if (!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response, String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Prepares the data and then saves it through UpdateEncounterDetail with an empty
		/// validation message. Diagnosis copying and time zone marking run before the procedure
		/// rows are formatted. Policy deactivation runs before the update call, so it takes effect
		/// even if the save then fails.
		/// </summary>
		bool SaveEncounter(DataSet encounterData, ref int encounterID, EncounterStatus status)
		{            
			CrossPollinateFieldsForHybridMode(encounterData);
			encounterData.Tables[_EncounterTable].SetUnspecifiedTimezone();
			encounterData.Tables[_ProceduresTable].SetUnspecifiedTimezone();

			// Deleted rows are skipped because reading their current values throws.
			foreach (DataRow row in encounterData.Tables[_ProceduresTable].Rows)
			{
				if (row.RowState != DataRowState.Deleted)
				{
					// Set start time and end time text as hhmm.
					if (row["StartTime"] != null && row["StartTime"].ToString().Length > 0)
					{
						DateTime StartTime = DateTime.Parse(row["StartTime"].ToString());
						DateTime EndTime = DateTime.Parse(row["EndTime"].ToString());
						row["StartTimeText"] = StartTime.Hour.ToString().PadLeft(2, '0') + StartTime.Minute.ToString().PadLeft(2, '0');
						row["EndTimeText"] = EndTime.Hour.ToString().PadLeft(2, '0') + EndTime.Minute.ToString().PadLeft(2, '0');
					}
					if (row["ProcedureDateOfService"] != null && row["ProcedureDateOfService"].ToString().Length > 0)
					{
						// Stores the date of service as a current-culture short date string,
						// dropping any time part.
						DateTime ProcedureDateOfService = DateTime.Parse(row["ProcedureDateOfService"].ToString());
						row["ProcedureDateOfService"] = ProcedureDateOfService.ToShortDateString();
					}               
				}
			}            
            // The eligibility issue flag is recomputed only for practices with the feature
            // enabled, only on an explicit save, and only for draft, held or approved status.
            if (EncountersArea.PatientEligibilityCheckFeatureEnabledPractices[_practiceID]  && _isSaveClick)
            {
                if (status == EncounterStatus.Draft || status == EncounterStatus.Held || status == EncounterStatus.Approved)
                {
                    string primaryInsuranceLabel = _detail._generalView.lblPrimaryEligibility.Text;
                    string secondaryInsuranceLabel = _detail._generalView.lblSecondaryEligibility.Text;
                    // A visible but unchecked policy checkbox clears that label, so the policy
                    // counts as having no eligibility result.
                    if (_detail._generalView.primaryInsurancePolicyCheckboxLayoutItem.Visibility == DevExpress.XtraLayout.Utils.LayoutVisibility.Always && !_detail._generalView.checkPrimaryPolicyActive.Checked)
                        primaryInsuranceLabel = string.Empty;
                    if (_detail._generalView.secondaryInsurancePolicyCheckboxLayoutItem.Visibility == DevExpress.XtraLayout.Utils.LayoutVisibility.Always && !_detail._generalView.checkSecondaryPolicyActive.Checked)
                        secondaryInsuranceLabel = string.Empty;

                    // Starts as an issue unless the patient is self-pay or there is no primary
                    // label.
                    bool issuePresent = _detail.IsSelfPay || string.IsNullOrEmpty(primaryInsuranceLabel) ? false : true;
                    if (!string.IsNullOrEmpty(primaryInsuranceLabel))
                    {
                        // The last 11 characters are cut off before the lookup, so each label must
                        // be at least that long or Substring throws. If the primary text is in the
                        // no-issue list, only a secondary label outside that list still sets the
                        // flag. A primary text outside the list keeps the value from the line
                        // above.
                        if (MESSAGE_PATIENT_NO_ELIGIBILITY_ISSUEFLAG.Contains(primaryInsuranceLabel.Substring(0, primaryInsuranceLabel.Length - 11)))
                        {
                            issuePresent = false;
                            if (!string.IsNullOrEmpty(secondaryInsuranceLabel))
                            {
                                issuePresent = true;
                                if (MESSAGE_PATIENT_NO_ELIGIBILITY_ISSUEFLAG.Contains(secondaryInsuranceLabel.Substring(0, secondaryInsuranceLabel.Length - 11)))
                                    issuePresent = false;
                            }
                        }
                    }
                    else if (string.IsNullOrEmpty(primaryInsuranceLabel) && !string.IsNullOrEmpty(_detail._generalView.lblPrimaryInsurance.Text))
                    {
                        issuePresent = Convert.ToBoolean(_encounterData.Tables[_EncounterTable].Rows[0]["IssueType"]);
                    }

                    // The flag is written to the controller's _encounterData row and not to the
                    // encounterData argument.
                    _encounterData.Tables[_EncounterTable].Rows[0]["IssueType"] = issuePresent ? 1 : 0;
                }
            }


            //deactivate the insurance policies that were unchecked
            if (EncountersArea.PatientEligibilityCheckFeatureEnabledPractices[_practiceID])
            {
                IPatientBroker objBroker = BrokerFactory.GetPatientBroker();
                if (_detail._generalView.primaryInsurancePolicyCheckboxLayoutItem.Visibility == DevExpress.XtraLayout.Utils.LayoutVisibility.Always && !_detail._generalView.checkPrimaryPolicyActive.Checked)
                {
                    // The policy view is read by position, row 0 for primary and row 1 for
                    // secondary. The Checked value passed here is always false inside this branch.
                    objBroker.UpdateInsurancePolicyStatus(Convert.ToInt32(EncounterDetailControl.policiesDV[0]["InsurancePolicyID"]), _detail._generalView.checkPrimaryPolicyActive.Checked);
                }
                if (_detail._generalView.secondaryInsurancePolicyCheckboxLayoutItem.Visibility == DevExpress.XtraLayout.Utils.LayoutVisibility.Always && !_detail._generalView.checkSecondaryPolicyActive.Checked)
                {
                    objBroker.UpdateInsurancePolicyStatus(Convert.ToInt32(EncounterDetailControl.policiesDV[1]["InsurancePolicyID"]), _detail._generalView.checkSecondaryPolicyActive.Checked);
                }
            }

            return UpdateEncounterDetail(encounterData, ref encounterID, status, string.Empty);
        }

        /// <summary>
        /// Sends the encounter and turns the response into true or false. A successful response
        /// still returns false when its BusinessViolation holds anything except the proper-state
        /// notice. The tracking event fires when the service's GeneratedID differs from the
        /// encounterID passed in.
        /// </summary>
        bool UpdateEncounterDetail(DataSet encounterData, ref int encounterID, EncounterStatus status, string validationMessage)
        {
            IEncounterBroker facade = BrokerFactory.GetEncounterBroker();
            UpdateServiceResponse response = facade.UpdateEncounterDetail(encounterData, this.ReassignClaims, status, validationMessage);
            
            if (response.Success)
            {
                if (encounterID != response.GeneratedID)
                {
                    AmplitudeClient.Track(_practiceID, new AmplitudeEvent {EventType = "Billing: Create Charge/Encounter"});
                }

                // A violation containing this phrase is ignored, and the call counts as
                // successful.
                if (response.BusinessViolation != null && response.BusinessViolation.IndexOf("; encounter is not in the proper state.", StringComparison.CurrentCultureIgnoreCase) < 0)
                {
                    ArrayList Errors = new ArrayList();
                    Errors.Add(response.BusinessViolation);
                    DisplayErrors(Errors);
                    return false;
                }
            }

            if (!response.Success)
            {
                string message = "";
                //checking if the business violation ends with "^OVERRIDE". 
                //if so, split off the marker, ask the user and resend with the violation as validation message
                if (response.BusinessViolation != null && response.BusinessViolation.Trim().EndsWith("^OVERRIDE"))
                {
                    validationMessage += response.BusinessViolation;
                    response.BusinessViolation = response.BusinessViolation.Split('^')[0];
                    message = string.Format("{0}\n\nWould you like to continue?", response.BusinessViolation);

                    return MessageBox.Show(message, "Warning", MessageBoxButtons.YesNo,MessageBoxIcon.Warning) == DialogResult.Yes ? UpdateEncounterDetail(encounterData, ref encounterID, status, validationMessage) : false;
                }

                //else use the normal flow

                if (status.Equals(EncounterStatus.Approved) && (response.GeneratedID != 0)) 
                    message = string.Format("Encounter #{0} was not approved because of the following error(s):\n", response.GeneratedID);
                message += response.BusinessViolation;
                MessageBox.Show(message, "Encounter Issue", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// In hybrid mode, copies diagnosis IDs into each procedure row; otherwise it mirrors
        /// ClaimTypeID into SecondaryClaimTypeID. Exceptions are swallowed, so a failure leaves
        /// rows partly updated and the save still continues.
        /// </summary>
        void CrossPollinateFieldsForHybridMode(DataSet encounterData)
        {
			try
			{
				if (_detail.IsHybridMode)
				{
					// Extra diagnosis rows are taken in EncounterHealthCodeID order, after the
					// principal and admitting codes.
					DataRow[] ehcRows = encounterData.Tables["ENCOUNTERHEALTHINFO"].Select("HealthCodeTypeID='4'", "EncounterHealthCodeID");

					int? mainDiagID = encounterData.Tables[_EncounterTable].Rows[0]["PrincipalDiagnosisCodeDictionaryID"] as int?;
					int? admittingDiagnosisCodeDictionaryID = encounterData.Tables[_EncounterTable].Rows[0]["AdmittingDiagnosisCodeDictionaryID"] as int?;
					// A null principal diagnosis makes Value throw. The empty catch then stops the
					// copy with nothing written.
					List<int> healthCodelist = new List<int> { mainDiagID.Value };
					if (admittingDiagnosisCodeDictionaryID != null)
					{
						healthCodelist.Add(admittingDiagnosisCodeDictionaryID.Value);
					}

					foreach (DataRow ehcRow in ehcRows)
					{
						healthCodelist.Add(Convert.ToInt32(ehcRow["HealthCodeID"]));
					}

					// With mode index 0, list items 0 to 3 fill EncounterDiagnosisID1 to 4. With
					// any other index, they fill columns 5 to 7. For example, two codes in the
					// second case give i = 4 and 5, filling columns 5 and 6.
					int maxDiagCodes = _detail._generalView.ICDModeEdit.ItemIndex == 0 ? 4 : 7;
					int startingPoint = _detail._generalView.ICDModeEdit.ItemIndex == 0 ? 0 : 4;

					for (int i = startingPoint; i < healthCodelist.Count + startingPoint && i < maxDiagCodes; i++)
					{
						foreach (DataRow item in encounterData.Tables[_ProceduresTable].Rows)
						{
							item["EncounterDiagnosisID" + (i + 1)] = healthCodelist[i - startingPoint];                            
						}
					}
				}
				else
				{
					encounterData.Tables[_EncounterTable].Rows[0]["SecondaryClaimTypeID"] = encounterData.Tables[_EncounterTable].Rows[0]["ClaimTypeID"];
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Returns true only when the service reports success. A failed response or an exception is
		/// reported, and the method returns false.
		/// </summary>
		bool SubmitEncounter(int encounterID)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				IEncounterBroker facade = BrokerFactory.GetEncounterBroker();
				UpdateServiceResponse response = facade.SubmitEncounter(encounterID);
				if (!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response, "There was an error submitting encounter.", false);
					return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			return false;
		}

		/// <summary>
		/// Follows the same pattern as SubmitEncounter: true only on a successful approval
		/// response, otherwise false after reporting the error.
		/// </summary>
		bool ApproveEncounter(int encounterID)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				IEncounterBroker facade = BrokerFactory.GetEncounterBroker();
				UpdateServiceResponse response = facade.ApproveEncounter(encounterID);
				if (!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response, "There was an error approving encounter.", false);
					return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			return false;
		}
	}
}
