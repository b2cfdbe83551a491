/*
 * Checks an in-memory encounter DataSet before it is saved or approved and collects user-facing
 * error messages instead of stopping at the first failure. ValidateData is the entry point. It
 * resets the message list, then runs the checks every encounter needs, the approval checks, the
 * NDC checks behind a feature flag, and the professional or institutional claim checks chosen from
 * the claim type fields. The checks read the single ENCOUNTER row and views over the procedure and
 * health-info tables. Some call patient, practice and doctor brokers, and some show Yes/No message
 * boxes, one of which deletes procedure rows from the caller's DataSet. The caller reads
 * ErrorMessages after ValidateData returns false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls.DevExWrapper;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
	internal class EncounterDetailTaskValidator
	{
		private const string PROMPT_CLEAR_EDI_SERVICE_NOTE_FIELDS     = "Setting the note reference code to None will prevent your E-claim line note from being saved, continue?";
		private const string PROMPT_NO_PROCEDURES                    = "There are one or more lines with no procedure code specified.  Do you want these lines to be removed automatically before proceeding?";
		private const string VALIDATION_ERROR_INVALID_DATA           = "Invalid Data.";
		private const string VALIDATION_ERROR_MUST_HAVE_VALID_PATIENT = "You must select a valid patient.";
		private const string VALIDATION_ERROR_MUST_HAVE_VALID_PATIENT_CASE = "You must select a valid case.";
		private const string VALIDATION_ERROR_MUST_HAVE_VALID_RENDERING_PROVIDER = "You must select a rendering provider.";
		private const string VALIDATION_ERROR_MUST_HAVE_VALID_ATTENDING_PROVIDER = "You must select an attending provider.";
		private const string VALIDATION_ERROR_MUST_HAVE_VALID_SERVICE_LOCATION = "You must select a valid service location.";
		private const string VALIDATION_ERROR_MUST_HAVE_VALID_PLACE_OF_SERVICE = "You must select a valid place of service.";
		private const string VALIDATION_ERROR_MUST_HAVE_VALID_FROM_DATE = "You must select a valid from date.";
		private const string VALIDATION_ERROR_MUST_HAVE_VALID_THROUGH_DATE = "You must select a valid through date.";
		private const string VALIDATION_ERROR_MUST_HAVE_AT_LEAST_ONE_PROCEDURE = "Please add at least one procedure";
		private const string VALIDATION_ERROR_EACH_ENCOUNTERPROCEDURE_REQUIRES_DIAGNOSIS = "Every encounter procedure requires at least one diagnosis";
		private const string VALIDATION_ERROR_EACH_ENCOUNTERPROCEDURE_REQUIRES_PROCEDUERE = "Every encounter procedure requires a valid procedure.";
		private const string VALIDATION_ERROR_ZEROUNIT_ENCOUNTERPROCEDURE_FOUND          = "Every encounter procedure requires greater than zero units";
		private const string VALIDATION_ERROR_BAD_POSTING_DATE                           = "Sorry, you can't use this posting date because it violates the Book Closing Date";
		private const string VALIDATION_ERROR_MUST_HAVE_VALID_POSTING_DATE               = "You must select a valid posting date.";
		private const string VALIDATION_ERROR_DOS_GREATER_THAN_POSTING_DATE              = "Sorry, from date cannot be later than posting date.";
		private const string VALIDATION_ERROR_POSTING_DATE_GREATER_THAN_TODAY            = "Sorry, posting date cannot be later than today.";
        private const string VALIDATION_ERROR_DATE_OUT_OF_RANGE                          = "Sorry, {0} cannot be before 1/1/1800 or later than one year from today.";
		private const string VALIDATION_ERROR_HOSPITALIZATION_START_DATE_GREATER_THAN_END_DATE = "Sorry, hospitalization's start date cannot be later than its end date.";
		private const string VALIDATION_ERROR_DOS_START_DATE_GREATER_THAN_END_DATE				= "Sorry, from date cannot be later than through date.";		
		private const string VALIDATION_ERROR_AMBULANCE_MILES                            = "Please enter an ambulance trip distance";
		private const string VALIDATION_ERROR_AMBULANCE_TRANSPORT_CODE                   = "Please select an ambulance transport code";
		private const string VALIDATION_ERROR_AMBULANCE_TRANSPORT_REASON_CODE            = "Please select an ambulance transport reason code";
		private const string VALIDATION_ERROR_AMBULANCE_TIME_OF_SERVICE                  = "Sorry, service stop time cannot be earlier than service start time";
		private const string VALIDATION_ERROR_AMBULANCE_PICKUP_ADDRESS                   = "For 5010 claims, the ambulance PICK UP address requires the following fields to be entered: Address Line 1, City, State, and Zip Code";
		private const string VALIDATION_ERROR_AMBULANCE_DROPOFF_ADDRESS                  = "For 5010 claims, the ambulance DROP OFF address requires the following fields to be entered: Address Line 1, City, State, and Zip Code";
		private const string VALIDATION_ERROR_AMBULANCE_PICKUPANDDROPOFF_ADDRESS         = "For 5010 claims, the ambulance PICK UP and DROP OFF addresses require the following fields to be entered: Address Line 1, City, State, and Zip Code";
		private const string VALIDATION_ERROR_EDI_SERVICE_NOTE_REQUIRED                  = "You must enter a line note text or select None as a note reference code";
		private const string VALIDATION_SELECT_EDI_SERVICE_NOTE_REFERENCE_CODE           = "Please select a reference code if you wish to save a service line note.";
		private const string VALIDATION_ANESTHESIA_END_TIME_REQUIRED                     = "You must enter a procedure end time when a start time has been entered.";
		private const string VALIDATION_ANESTHESIA_END_TIME_INVALID                      = "A procedure's end time must be after the procedure's start time.";
		private const string VALIDATION_ANESTHESIA_TIMEZONE_INVALID                      = "You will need to enter a Time Zone for the selected service location.";
		private const string VALIDATION_PATIENT_ADDRESS_REQUIRED                         = "The patient's address is incomplete or missing. Please update the patient record before approving the encounter.";
		private const string VALIDATION_12_UNIQUE_DIAGNOSIS_CODES                        = "Encounter cannot exceed 12 unique diagnosis codes.";
		private const string VALIDATION_HOSPITALIZATION_START_DATE                       = "Must have hospitalization start date if place of service is 21, 51, or 61.";
		private const string VALIDATION_ERROR_SUBMIT_REASON_REQUIRED_UB04                = "You must select a submit reason. (UB04)";
		private const string VALIDATION_ERROR_DOCUMENT_CONTROL_NUMBER_REQUIRED_CMS1500   = "You must select a document control number to void, correct or replace the encounter. (CMS1500)";
		private const string VALIDATION_ERROR_DOCUMENT_CONTROL_NUMBER_REQUIRED_UB04      = "You must select a document control number to void, correct or replace the encounter. (UB04)";
		private const string VALIDATION_ERROR_PRINCIPAL_DIAGNOSIS_REQUIRED               = "You must enter a principal diagnosis.";
		private const string VALIDATION_ERROR_PROCEDURE_DATE_REQUIRED                    = "You must select a principal procedure date.";
		private const string VALIDATION_ERROR_EACH_HEALTH_INFO_REQUIRES_CODE             = "Every health information item requires a code.";
		private const string VALIDATION_ERROR_EACH_HEALTH_INFO_OCCURRENCE_REQUIRES_DATE_FROM = "Every health information Occurrence requires a from date.";
		private const string VALIDATION_ERROR_EACH_HEALTH_INFO_VALUE_REQUIRES_AMOUNT = "Every health information value requires an amount.";
		private const string VALIDATION_ERROR_POINT_OF_ORIGIN                          = "You must select a point of origin code.";
		private const string VALIDATION_ERROR_REMARKS_SPECIAL_CHARACTERS                 = "Remarks field can't contain any of the following characters: && < >  \"  \'"; // written this way so in case of copying, quotes will be copied too
		private const string ENCOUNTER_TABLE                                             = "ENCOUNTER";
		private const string PROCEDURES_TABLE                                            = "ENCOUNTERPROCEDURES";
		private const string HEALTH_INFO_TABLE                                           = "ENCOUNTERHEALTHINFO";
		/// <summary>
		/// Expected to hold ENCOUNTER with the encounter in row 0, plus the ENCOUNTERPROCEDURES,
		/// ENCOUNTERHEALTHINFO and AmbulanceTransportInformation tables the checks read. Procedure
		/// rows can be deleted from it during ValidateCommon, and the caller sees that change.
		/// </summary>
		private readonly DataSet _encounterData;
		/// <summary>
		/// Searched by ServiceLocationID so that anesthesia lines can require a TimeZoneID on the
		/// encounter's service location.
		/// </summary>
		private readonly DataTable _serviceLocationData;
		/// <summary>
		/// Used only by ValidatePostingDate, together with the posting date editor below.
		/// </summary>
		private readonly ClosingTheBooksDate _closingDT;
		/// <summary>
		/// ValidatePostingDate compares this editor's EditValue with the closing date, not the
		/// PostingDate column of the encounter row.
		/// </summary>
		private readonly DateEditEx _postDate1;
		/// <summary>
		/// Read only through IsProfessional and IsInstitutional, which decide which claim-specific
		/// checks run.
		/// </summary>
		private readonly int _primaryClaimType;
		private readonly int _secondaryClaimType;
		private readonly bool _isHybridMode;

		/// <summary>
		/// A new list is created on each ValidateData call, so messages from an earlier run are
		/// dropped. The list stays null until the first call, so ErrorMessages returns null before
		/// then.
		/// </summary>
		private ArrayList _errorMessages;

		public ArrayList ErrorMessages => _errorMessages;

		/// <summary>
		/// Zero or a negative primary type selects professional checks. In hybrid mode a secondary
		/// type of zero or less does too. Both properties can be true: hybrid with primary 1 and
		/// secondary 0 runs both sets. Primary 2 outside hybrid mode runs neither set.
		/// </summary>
		private bool IsProfessional => (_primaryClaimType <= 0) ||
			(_isHybridMode && (_secondaryClaimType <= 0));

		/// <summary>
		/// True for primary type 1, or for secondary type 1 in hybrid mode.
		/// </summary>
		private bool IsInstitutional => (_primaryClaimType == 1) ||
			(_isHybridMode && (_secondaryClaimType == 1));

		/// <summary>
		/// Only stores references. No checks run until ValidateData is called.
		/// </summary>
		public EncounterDetailTaskValidator(DataSet encounterData, DataTable serviceLocationData, ClosingTheBooksDate closingDT,
		                                    DateEditEx postDate1, int primaryClaimType, int secondaryClaimType,
		                                    bool isHybridMode)
		{
			_encounterData = encounterData;
			_serviceLocationData = serviceLocationData;
			_closingDT = closingDT;
			_postDate1 = postDate1;
			_primaryClaimType = primaryClaimType;
			_secondaryClaimType = secondaryClaimType;
			_isHybridMode = isHybridMode;
		}

		/// <summary>
		/// Builds the 9-digit zip message shared by the approval checks. Example: ("practice and
		/// rendering provider", true) yields "...for the practice and rendering provider addresses
		/// before...". The defaults yield "...for the specified address...".
		/// </summary>
		public static string Zip4DigitExtensionError(string addressType = "specified", bool isPlural = false)
		{
			return
				$"A 9-digit zip code is required for the {addressType} address{(isPlural ? "es" : "")} before you can approve the encounter.";
		}

		/// <summary>
		/// Returns true only when no check added a message. approving turns on the approval-only
		/// checks. The two ref flags go unchanged to ValidateProfessional, which may set them to
		/// true, and the caller receives the updated values.
		/// </summary>
		public bool ValidateData(bool approving, ref bool ambulancePickUpValidated, ref bool ambulanceDropOffValidated)
		{
			_errorMessages = new ArrayList();

			// A missing DataSet, table or encounter row gives the single Invalid Data message and
			// skips every other check.
			if (_encounterData == null ||
			    !_encounterData.Tables.Contains(ENCOUNTER_TABLE) ||
			    _encounterData.Tables[ENCOUNTER_TABLE].Rows.Count < 1)
			{
				_errorMessages.Add(VALIDATION_ERROR_INVALID_DATA);
				return false;
			}

			// Only the first ENCOUNTER row is validated. The same procedures view is shared by all
			// later steps.
			DataRow encounterRow = _encounterData.Tables[ENCOUNTER_TABLE].Rows[0];
			DataView proceduresView = new DataView(_encounterData.Tables[PROCEDURES_TABLE]);

			// Order matters. ValidateCommon may delete procedure lines after a prompt, and the
			// approval, NDC and claim checks then see only the remaining lines through this view.
			ValidateCommon(approving, encounterRow, proceduresView);
			ValidateApproval(approving, encounterRow, proceduresView);

			// The NDC rules apply to both claim types, but only while this feature flag is on.
			bool ndcValid = CustomerSettingsController.IsFeatureEnabled("dark-feature.ndc-phase-1");
			if (ndcValid)
			{
				ValidateNdc(proceduresView);
			}

            if (IsProfessional)
			{
				ValidateProfessional(encounterRow, ref ambulancePickUpValidated, ref ambulanceDropOffValidated);
			}
			
			if (IsInstitutional)
			{
				DataView healthInfoView = new DataView(_encounterData.Tables[HEALTH_INFO_TABLE]);

				ValidateInsitutionalBilling(encounterRow, proceduresView, healthInfoView);
			}

			return _errorMessages.Count == 0;
		}

		private void ValidateNdc(DataView proceduresView)
		{
			//not empty or an integer with a limit of 8 integers and 3 decimals
			Regex unitCountRegex = new Regex(@"^(\d{1,8})(?:\.\d{1,3})?$");
			// Exactly eleven digits and nothing else, so a code written with dashes or with ten
			// digits fails.
			Regex ndcRegex = new Regex(@"^[0-9]{11}$");
			const string validationErrorText = "You must enter a valid {0}.";
			const string ndcValidationMessage = "You must enter a valid 11 digits format for NDC" +
		                                        " (Get more information <a href=\"https://help.example/codes/ndc/converting-ndcs-from-10-digits-to-11-digits\">here</a>).";

			// Once any field of a line fails, the method returns after that line. Messages
			// therefore come only from the first line with an NDC problem, and later lines go
			// unchecked.
			var showNdcValidationMessage = false;
			foreach (DataRowView proceduresRow in proceduresView)
			{
				if (proceduresRow == null)
				{
					//If procedure is null, then every procedure does not have an NDC value, thus we can exit
					break;
				}

				var unitCount = proceduresRow["NdcUnitCount"] != DBNull.Value ? proceduresRow["NdcUnitCount"].ToString() : string.Empty;
				var unitOfMeasure = proceduresRow["CodeNdcUnitOfMeasure"] != DBNull.Value ? proceduresRow["CodeNdcUnitOfMeasure"].ToString() : string.Empty;
				var ndc = proceduresRow["NDC"] != DBNull.Value ? proceduresRow["NDC"].ToString() : string.Empty;

				// A line with all three values blank is skipped. Filling any one of them makes all
				// three required. Example: a valid 11-digit NDC with no unit count and no unit of
				// measure adds two messages.
				if (!string.IsNullOrEmpty(ndc) || !string.IsNullOrEmpty(unitCount) || !string.IsNullOrEmpty(unitOfMeasure))
				{
					if (string.IsNullOrEmpty(ndc) || !ndcRegex.IsMatch(ndc))
					{
						ErrorMessages.Add(ndcValidationMessage);
						showNdcValidationMessage = true;
					}

					if (string.IsNullOrEmpty(unitCount) || !unitCountRegex.IsMatch(unitCount))
					{
						ErrorMessages.Add(string.Format(validationErrorText, "unit count (UC)"));
						showNdcValidationMessage = true;
					}

					if (string.IsNullOrEmpty(unitOfMeasure))
					{
						ErrorMessages.Add(string.Format(validationErrorText, "unit of measure (UM)"));
						showNdcValidationMessage = true;
					}

					if (showNdcValidationMessage)
					{
						//If one of fields' validation fails then we can exit
						return;
					}
				}
			}
		}

		/// <summary>
		/// Runs the checks that apply whatever the claim type: remarks characters, patient, case,
		/// dates, service location, place of service and posting date. On approval it adds address
		/// and zip checks. It then handles lines with no procedure code and finishes with the
		/// anesthesia and EDI note checks on the lines that remain.
		/// </summary>
		private void ValidateCommon(bool approving, DataRow encounterRow, DataView proceduresView)
		{
			object tempObject = encounterRow["Remarks"];
			if (tempObject != DBNull.Value && tempObject != null)
			{
				// The helper returns true when a forbidden character is present, so true here
				// means failure.
				if(ValidateXMLSpecialCharacters((string)tempObject))
				{
					_errorMessages.Add(VALIDATION_ERROR_REMARKS_SPECIAL_CHARACTERS);
				}			
			}

			tempObject = encounterRow["PatientID"];
			// The exact type test means DBNull also fails, so an unset column gets the same
			// message as a zero or negative ID.
			if (tempObject == null || typeof (int) != tempObject.GetType() || (int) tempObject <= 0)
			{
				_errorMessages.Add(VALIDATION_ERROR_MUST_HAVE_VALID_PATIENT);
			}

			tempObject = encounterRow["PatientCaseID"];
			if (tempObject == null || typeof (int) != tempObject.GetType() || (int) tempObject <= 0)
			{
				_errorMessages.Add(VALIDATION_ERROR_MUST_HAVE_VALID_PATIENT_CASE);
			}

			tempObject = encounterRow["SERVICEDATE"];
			// The from date is required. The through date below is checked for range only when
			// present, and only the institutional checks require it.
			if (tempObject == null || !(tempObject is DateTime))
			{
				_errorMessages.Add(VALIDATION_ERROR_MUST_HAVE_VALID_FROM_DATE);
			}
            else if (!IsDateTimeWithinValidRange(((DateTime)tempObject).Date))
			{
                _errorMessages.Add(
                    string.Format(VALIDATION_ERROR_DATE_OUT_OF_RANGE, "from date"));
			}
            tempObject = encounterRow["DateOfServiceTo"];
            if (tempObject != null && tempObject is DateTime)
            {
                if (!IsDateTimeWithinValidRange(((DateTime)tempObject).Date))
                {
                    _errorMessages.Add(
                        string.Format(VALIDATION_ERROR_DATE_OUT_OF_RANGE, "through date"));
                }
            }

			tempObject = encounterRow["FacilityID"];
			if (tempObject == null || !(tempObject is int) || (int) tempObject <= 0)
			{
				_errorMessages.Add(VALIDATION_ERROR_MUST_HAVE_VALID_SERVICE_LOCATION);
			}

			tempObject = encounterRow["PlaceOfServiceCode"];
			if (tempObject == null || !(tempObject is string) || (string) tempObject == "")
			{
				_errorMessages.Add(VALIDATION_ERROR_MUST_HAVE_VALID_PLACE_OF_SERVICE);
			}

			tempObject = encounterRow["PostingDate"];
			// The helper returns a message only for a missing or non-DateTime value. The remaining
			// posting rules run only for a real DateTime. A future posting date skips the
			// service-date comparison, so at most one of those two messages appears.
			if (!string.IsNullOrEmpty(GetPostDateErrorMessage(tempObject)))
			{
				_errorMessages.Add(GetPostDateErrorMessage(tempObject));
			}
			else if (tempObject != null && tempObject is DateTime)
			{
				DateTime postDate = (DateTime)tempObject;

				if (postDate.Date > DateTime.Today)
				{
					_errorMessages.Add(VALIDATION_ERROR_POSTING_DATE_GREATER_THAN_TODAY);
				}
				else
				{
					object serviceDate = encounterRow["SERVICEDATE"];
					if (serviceDate != null && serviceDate is DateTime)
					{
						DateTime serviceDateTime = (DateTime) serviceDate;
						// Only the date parts are compared, so a service date on the same day as
						// the posting date passes.
						if (serviceDateTime.Date > postDate.Date)
						{
							_errorMessages.Add(VALIDATION_ERROR_DOS_GREATER_THAN_POSTING_DATE);
                        }
					}
				}

				// The book-closing rule runs only on approval.
				if (approving && !ValidatePostingDate())
				{
					_errorMessages.Add(VALIDATION_ERROR_BAD_POSTING_DATE);
				}
			}

			//Start the date cannot be later than the end date 
			object serviceTempDate = encounterRow["SERVICEDATE"];
			object serviceTempDateTo = encounterRow["DateOfServiceTo"];			
			// Checked only when both dates are DateTime values. Equal days pass.
			if (serviceTempDate != null && serviceTempDate is DateTime && serviceTempDateTo != null &&
				serviceTempDateTo is DateTime)
			{
				DateTime serviceFromDT = (DateTime)serviceTempDate;
				if (serviceFromDT.Date > ((DateTime)serviceTempDateTo).Date)
				{
					_errorMessages.Add(VALIDATION_ERROR_DOS_START_DATE_GREATER_THAN_END_DATE);
				}
			}

			if (approving)
			{
				int patientID = -1;
				int practiceID = -1;
				int renderingProviderID = -1;
				bool validPracticeZip = true;
				bool validProviderZip = true;
				// PracticeID is parsed only when PatientID parses, because && stops at the first
				// false test. If PatientID cannot be read, practiceID stays -1 and the practice
				// zip check below is skipped.
				if (int.TryParse(encounterRow["PatientID"].ToString(), out patientID)
					&& int.TryParse(encounterRow["PracticeID"].ToString(), out practiceID) 
					&& !PatientAddressIsValid(patientID, practiceID))
				{
					_errorMessages.Add(VALIDATION_PATIENT_ADDRESS_REQUIRED);
				}
				if (practiceID != -1 && !PracticeZipIsValid(practiceID))
				{
					validPracticeZip = false;
				}
				if (int.TryParse(encounterRow["RenderingProviderID"].ToString(), out renderingProviderID) && !ProviderZipIsValid(renderingProviderID))
				{
					validProviderZip = false;
				}

				// One message is chosen from the two flags. If both zips fail, a single plural
				// message names practice and rendering provider. If only one fails, that one is
				// named. If both pass, nothing is added.
				if (!validPracticeZip && !validProviderZip)
				{
					_errorMessages.Add(Zip4DigitExtensionError("practice and rendering provider", true));
				}
				else if (!validPracticeZip && validProviderZip)
				{
					_errorMessages.Add(Zip4DigitExtensionError("practice"));
				}
				else if (validPracticeZip && !validProviderZip)
				{
					_errorMessages.Add(Zip4DigitExtensionError("rendering provider"));
				}
			}

			// This first pass only finds whether any line has a DBNull or zero procedure code, and
			// it stops at the first such line.
			if (_encounterData.Tables.Contains(PROCEDURES_TABLE) && proceduresView.Count > 0)
			{				
				bool allSelected = true;

				foreach (DataRowView procedureRow in proceduresView)
				{
					if (procedureRow["ProcedureCodeDictionaryID"] == DBNull.Value ||
						(int) procedureRow["ProcedureCodeDictionaryID"] == 0)
					{
						allSelected = false;
						break;
					}
				}

				if (!allSelected)
				{
					// Yes removes the uncoded lines. No keeps them and records an error instead.
					if (Confirm(PROMPT_NO_PROCEDURES))
					{
						//delete rows without selected procedures, no valid reason to save those items
						for (int x = 0; x < proceduresView.Count;)
						{
							if (proceduresView[x]["ProcedureCodeDictionaryID"] == DBNull.Value ||
								(int) proceduresView[x]["ProcedureCodeDictionaryID"] == 0)
							{
								proceduresView.Delete(x);
							}
							else
							{
								x++;
							}
						}
					}
					else
					{
						_errorMessages.Add(VALIDATION_ERROR_EACH_ENCOUNTERPROCEDURE_REQUIRES_PROCEDUERE);
					}
				} 
			}

			// Covers both a table with no lines and a table whose lines were all removed above.
			if (proceduresView.Count == 0)
			{
				_errorMessages.Add(VALIDATION_ERROR_MUST_HAVE_AT_LEAST_ONE_PROCEDURE);
			}

			ValidateAnesthesiaAndEdiNote(proceduresView, tempObject);
		}

		/// <summary>
		/// Returns null for a real DateTime. Returns the required-posting-date message for null,
		/// DBNull or any other type.
		/// </summary>
		internal static string GetPostDateErrorMessage(object postDate)
		{
			if (postDate == null || Convert.IsDBNull(postDate) || postDate.GetType() != typeof(DateTime))
			{
				return VALIDATION_ERROR_MUST_HAVE_VALID_POSTING_DATE;
			}

			return null;
		}

		/// <summary>
		/// True means the text contains &amp;, &lt;, &gt; or a double or single quote.
		/// </summary>
		private bool ValidateXMLSpecialCharacters(string text)
		{
			char[] specialChars = { '&', '<', '>', '"', '\''};
			return text.IndexOfAny(specialChars) >= 0;
		}
		
		/// <summary>
		/// The first pass gathers flags across all lines, so each of its three messages appears at
		/// most once. The second pass can stop at a prompt.
		/// </summary>
		private void ValidateAnesthesiaAndEdiNote(DataView proceduresView, object tempObject)
		{
			if (_encounterData.Tables.Contains(PROCEDURES_TABLE) && proceduresView.Count > 0)
			{
				bool ediNoteOk = true;
				bool timeOk = true;
				bool timeIntervalOk = true;

				foreach (DataRowView procedureRow in proceduresView)
				{
					// A non-empty reference code requires note text that is not blank after
					// trimming. Note text made only of spaces counts as missing.
					tempObject = procedureRow["EDIServiceNoteReferenceCode"];
					if (tempObject != null && tempObject is string && (string) tempObject != string.Empty)
					{
						tempObject = procedureRow["EDIServiceNote"];
						if (tempObject == null || typeof (string) != tempObject.GetType() ||
						    string.Empty == ((string) tempObject).Trim())
						{
							ediNoteOk = false;
						}
					}

					// DBNull renders as an empty string that does not parse, so lines without a
					// start time skip both time rules. An end time equal to the start time fails
					// the interval rule.
					string startTime = procedureRow["StartTime"].ToString();
					string endTime = procedureRow["EndTime"].ToString();
					if (DateTime.TryParse(startTime, out var start))
					{
						if (!DateTime.TryParse(endTime, out var end))
						{
							timeOk = false;
						}
						else if (end <= start)
						{
							timeIntervalOk = false;
						}
					}
				}

				if (!ediNoteOk)
				{
					_errorMessages.Add(VALIDATION_ERROR_EDI_SERVICE_NOTE_REQUIRED);
				}

				if (!timeOk)
				{
					_errorMessages.Add(VALIDATION_ANESTHESIA_END_TIME_REQUIRED);
				}

				if (!timeIntervalOk)
				{
					_errorMessages.Add(VALIDATION_ANESTHESIA_END_TIME_INVALID);
				}

				// Looks for note text with a null or DBNull reference code. An empty-string code
				// is not caught here. Only the first such line prompts. Any answer other than No
				// accepts and leaves noteOK true. No records an error. Either way the loop stops.
				bool noteOK = true;
				foreach (DataRowView procedureRow in proceduresView)
				{
					tempObject = procedureRow["EDIServiceNoteReferenceCode"];
					object ediNote = procedureRow["EDIServiceNote"];
					if (tempObject == null || tempObject is DBNull)
					{
						if (ediNote is string && ((string) ediNote).Trim().Length > 0)
						{
							if (DialogResult.No != MessageBox.Show(PROMPT_CLEAR_EDI_SERVICE_NOTE_FIELDS, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"], MessageBoxButtons.YesNo))
							{
								break;
							}

							noteOK = false;
							break;
						}
					}
				}

				if (!noteOK)
				{
					_errorMessages.Add(VALIDATION_SELECT_EDI_SERVICE_NOTE_REFERENCE_CODE);
				}
			}
		}

		/// <summary>
		/// The unit-count block runs on both save and approval. Everything after the early return
		/// is for approval only: diagnosis pointers, anesthesia time zones, the unique diagnosis
		/// limit and the hospitalization start date.
		/// </summary>
		private void ValidateApproval(bool approving, DataRow encounterRow, DataView proceduresView)
		{
			// checks both approvals and saves to display error if service unit count is zero.
			if (encounterRow["EncounterStatusID"].ToString().Equals("3") && 
				_encounterData.Tables.Contains(PROCEDURES_TABLE) && proceduresView.Count > 0)
			{
				var unitCountZero = false;
				bool anyServiceUnitCountZero = false;

				foreach (DataRowView procedureRow in proceduresView)
				{
					object tempUnitcount = procedureRow["ServiceUnitCount"];
					if (tempUnitcount == DBNull.Value || Convert.ToDouble(procedureRow["ServiceUnitCount"]) == 0)
					{
						anyServiceUnitCountZero = true;
						break;
					}
				}

				if (anyServiceUnitCountZero)
				{
					unitCountZero = true;
				}

				if (unitCountZero == true)
				{
					_errorMessages.Add(VALIDATION_ERROR_ZEROUNIT_ENCOUNTERPROCEDURE_FOUND);
				}
			}
			
			//Placed this section here so the UI updates and tells user to correct Service Unit Count issue but it doesn't
			// try to save it utilizing whatever number it currently has and create weird charges.
			if (!approving)
			{
				return;
			}

			if (_encounterData.Tables.Contains(PROCEDURES_TABLE) && proceduresView.Count > 0)
			{
				bool allDiagnosisAmountsExist = true;
				bool anyServiceUnitCountZero = false;
				bool allTimeZonesExist = true;
				
				// The loop runs over every line without breaking, and each message is added once
				// after the loop.
				foreach (DataRowView procedureRow in proceduresView)
				{
					var tempUnitcount = procedureRow["ServiceUnitCount"];
					if (tempUnitcount == DBNull.Value ||
					    Convert.ToDouble(procedureRow["ServiceUnitCount"]) == 0)
					{
						anyServiceUnitCountZero = true;
					}

					if (IsProfessional) // nothing like this in institutional
					{
						// DiagnosisMapSource chooses which four pointer columns need at least one
						// value: IDs 1–4 when it is false, IDs 5–8 when it is true. Example: with
						// the flag false, a line with only ID5 set fails.
						bool useLegacyClaimDiagnosisMapping = (bool)encounterRow["DiagnosisMapSource"];
						if (!useLegacyClaimDiagnosisMapping &&
						    procedureRow["EncounterDiagnosisID1"] == DBNull.Value &&
						    procedureRow["EncounterDiagnosisID2"] == DBNull.Value &&
						    procedureRow["EncounterDiagnosisID3"] == DBNull.Value &&
						    procedureRow["EncounterDiagnosisID4"] == DBNull.Value)
						{
							allDiagnosisAmountsExist = false;
						}
						else if (useLegacyClaimDiagnosisMapping &&
						         procedureRow["EncounterDiagnosisID5"] == DBNull.Value &&
						         procedureRow["EncounterDiagnosisID6"] == DBNull.Value &&
						         procedureRow["EncounterDiagnosisID7"] == DBNull.Value &&
						         procedureRow["EncounterDiagnosisID8"] == DBNull.Value)
						{
							allDiagnosisAmountsExist = false;
						}
					}

					var typeOfServiceCode = Convert.ToString(procedureRow["TypeOfServiceCode"]);
					// Finds the encounter's service location by FacilityID. A missing location row
					// or a blank TimeZoneID fails. A facility of 0, or one that cannot be parsed,
					// skips the check.
					if (typeOfServiceCode.Trim() == "7") // anesthsia
					{
						int selectedFacilityId;
						int.TryParse(Convert.ToString(encounterRow["FacilityID"]), out selectedFacilityId);
						if (selectedFacilityId > 0)
						{
							var selectedService = _serviceLocationData.Select(string.Format("ServiceLocationID={0}", selectedFacilityId));
							if (selectedService.Length == 0 || string.IsNullOrEmpty(Convert.ToString(selectedService[0]["TimeZoneID"])))
							{
								allTimeZonesExist = false;
							}
						}
					}
				}

				if (anyServiceUnitCountZero)
				{
					_errorMessages.Add(VALIDATION_ERROR_ZEROUNIT_ENCOUNTERPROCEDURE_FOUND);
				}

				if (!allDiagnosisAmountsExist)
				{
					_errorMessages.Add(VALIDATION_ERROR_EACH_ENCOUNTERPROCEDURE_REQUIRES_DIAGNOSIS);
				}

				if (!allTimeZonesExist)
				{
					_errorMessages.Add(VALIDATION_ANESTHESIA_TIMEZONE_INVALID);
				}
			}

			var allowUniqueDiagnosisValidation = CustomerSettingsController.IsFeatureEnabled(
				"dark-feature.unique-diagnosis-codes-validation");

			if (allowUniqueDiagnosisValidation && proceduresView.Count > 0 && HasMoreThan12DiagnosisCodes(proceduresView))
			{
				_errorMessages.Add(VALIDATION_12_UNIQUE_DIAGNOSIS_CODES);
			}

			var allowPlaceOfServiceValidation = CustomerSettingsController.IsFeatureEnabled(
				"dark-feature.place-of-service-hosp-date-validation");

			// Both helpers read ENCOUNTER row 0 again rather than using encounterRow.
			if (allowPlaceOfServiceValidation && placeOfServicesMustHaveHospitalizationStartDate() && hospitalizationStartDateIsEmpty())
			{
				_errorMessages.Add(VALIDATION_HOSPITALIZATION_START_DATE);
			}
		}
		
		/// <summary>
		/// True when the place of service code equals one of the dot-separated entries in the
		/// PlaceOfServicesToValidateHospStartDate app setting. The comparison is by exact string,
		/// so "2" does not match "21". A DBNull or empty code returns false without reading the
		/// setting.
		/// </summary>
		private bool placeOfServicesMustHaveHospitalizationStartDate()
		{
			DataRow encounterRow = _encounterData.Tables[ENCOUNTER_TABLE].Rows[0];
			object tempObject = encounterRow["PlaceOfServiceCode"];

			if (!Convert.IsDBNull(tempObject) && !string.IsNullOrEmpty(tempObject.ToString()))
			{
				string strPlaceOfServicesToValidateHospStDate = ConfigurationManager.AppSettings["PlaceOfServicesToValidateHospStartDate"];
				var plsOfServiceList = strPlaceOfServicesToValidateHospStDate.Split('.').ToList();
				var placeOfServiceValue = tempObject.ToString();

				return plsOfServiceList.Any(a => a == placeOfServiceValue);
			}

			return false;
		}

		/// <summary>
		/// Only DBNull counts as empty.
		/// </summary>
		private bool hospitalizationStartDateIsEmpty()
		{
			DataRow encounterRow = _encounterData.Tables[ENCOUNTER_TABLE].Rows[0];
			object tempObject = encounterRow["HospitalizationStartDT"];
			return Convert.IsDBNull(tempObject);
		}
		
		/// <summary>
		/// Collects every non-null EncounterDiagnosisID1 through 8 value on every line as a string
		/// and counts the distinct ones. A code repeated across lines counts once. Example: three
		/// lines with five codes each, sharing two codes, give 13 distinct codes and return true.
		/// </summary>
		private bool HasMoreThan12DiagnosisCodes(DataView proceduresView)
		{
			var allDiagnosisCodes = new List<string>();

			for (var x = 1; x <= 8; x++)
			{
				// AddRange enumerates the query at once, so the lambdas read the current x. If
				// enumeration were deferred until after the loop, every lambda would see x as 9.
				allDiagnosisCodes.AddRange(proceduresView.OfType<DataRowView>()
				                                          .Where(a => !a["EncounterDiagnosisID" + x].Equals(DBNull.Value))
				                                          .Select(a => Convert.ToString(a["EncounterDiagnosisID" + x])));
			}

			var uniqueCount = allDiagnosisCodes.Distinct().Count();
				
			return uniqueCount > 12;
		}

		/// <summary>
		/// Passes both flags as true, which skips the pick-up and drop-off address rules.
		/// </summary>
		private void ValidateProfessional(DataRow encounterRow)
		{
			bool ambulancePickUpValidated = true, ambulanceDropOffValidated = true;
			ValidateProfessional(encounterRow, ref ambulancePickUpValidated, ref ambulanceDropOffValidated);
		}

		/// <summary>
		/// Checks professional-claim fields: DCN for the listed submit reasons, rendering provider,
		/// hospitalization dates, and the ambulance details when that add-on is set.
		/// </summary>
		private void ValidateProfessional(DataRow encounterRow, ref bool ambulancePickUpValidated, ref bool ambulanceDropOffValidated)
		{
			// Only enforce these checks if there is a valid STATUS (otherwise it's "void").
			object tempObject = encounterRow["SubmitReasonIDCMS1500"];
			int iVal;
			// DBNull renders as "", which fails TryParse, so an encounter without a submit reason
			// skips the DCN check. Example: reason 7 with a blank DCN adds the CMS1500 message.
			if (int.TryParse(tempObject == null ? "" : tempObject.ToString(), out iVal))
			{
				// 28 (replace), 7 (void claim), 8 (correct)
				if (iVal == 28 || iVal == 7 || iVal == 8)
				{
					if (encounterRow["DocumentControlNumberCMS1500"].ToString().Trim() == string.Empty)
					{
						_errorMessages.Add(VALIDATION_ERROR_DOCUMENT_CONTROL_NUMBER_REQUIRED_CMS1500);
					}
				}
			}

			tempObject = encounterRow["RenderingProviderID"];
			if (tempObject == null || typeof (int) != tempObject.GetType() || (int) tempObject <= 0)
			{
				_errorMessages.Add(VALIDATION_ERROR_MUST_HAVE_VALID_RENDERING_PROVIDER);
			}

			object tempObject1 = encounterRow["HospitalizationStartDT"];
			object tempObject2 = encounterRow["HospitalizationEndDT"];
			if (tempObject1 != null && tempObject1 is DateTime)
			{
				if (!IsDateTimeWithinValidRange(((DateTime)tempObject1).Date))
				{
					_errorMessages.Add(
						string.Format(VALIDATION_ERROR_DATE_OUT_OF_RANGE, "hospitalization start date"));
				}
			}
			if (tempObject2 != null && tempObject2 is DateTime)
			{
				if (!IsDateTimeWithinValidRange(((DateTime)tempObject2).Date))
				{
					_errorMessages.Add(
						string.Format(VALIDATION_ERROR_DATE_OUT_OF_RANGE, "hospitalization end date"));
				}
			}

			// Checked only when both dates are present. Only date parts are compared, so start and
			// end on the same day pass.
			if (tempObject1 != null && tempObject1 is DateTime && tempObject2 != null && tempObject2 is DateTime)
			{
				DateTime start = (DateTime) tempObject1;
				if (start.Date > ((DateTime)tempObject2).Date)
				{
					_errorMessages.Add(VALIDATION_ERROR_HOSPITALIZATION_START_DATE_GREATER_THAN_END_DATE);
				}
			}

			// Bitwise test of the AddOns flags. When the bit is set, AmbulanceTransportInformation
			// must have a row 0.
			if (((long)encounterRow["AddOns"] & (long)AddOns.WithAmbulanceTransport) == (long)AddOns.WithAmbulanceTransport)
			{
				DataRow ambulanceRow = _encounterData.Tables["AmbulanceTransportInformation"].Rows[0];
				if (ambulanceRow.IsNull("Miles"))
				{
					_errorMessages.Add(VALIDATION_ERROR_AMBULANCE_MILES);
				}
				if (ambulanceRow.IsNull("AmbulanceTransportCode"))
				{
					_errorMessages.Add(VALIDATION_ERROR_AMBULANCE_TRANSPORT_CODE);
				}
				if (ambulanceRow.IsNull("AmbulanceTransportReasonCode"))
				{
					_errorMessages.Add(VALIDATION_ERROR_AMBULANCE_TRANSPORT_REASON_CODE);
				}
				// Only a stop time earlier than the start time fails. Equal times pass.
				if (DateTime.Compare(Convert.ToDateTime(ambulanceRow["StartTime"]), Convert.ToDateTime(ambulanceRow["StopTime"])) > 0)
				{
					_errorMessages.Add(VALIDATION_ERROR_AMBULANCE_TIME_OF_SERVICE);
				}
				
				bool pickUpAddressRuleValidated = true, dropOffAddressRuleValidated = true;
				// Runs only when the caller passed false. A fully blank address passes, while a
				// partly filled one fails. Example: only FromCity filled fails. The flag reset
				// reaches the caller through ref.
				if (!ambulancePickUpValidated)
				{
					if (string.IsNullOrEmpty(ambulanceRow["FromAddressLine1"].ToString()) ||
						string.IsNullOrEmpty(ambulanceRow["FromCity"].ToString()) ||
						string.IsNullOrEmpty(ambulanceRow["FromState"].ToString()) ||
						string.IsNullOrEmpty(ambulanceRow["FromZipCode"].ToString()))
					{
						// Rule fails if any of the four required fields are missing AND any one of the fields has been populated.
						if (!string.IsNullOrEmpty(ambulanceRow["FromAddressLine1"].ToString()) ||
						    !string.IsNullOrEmpty(ambulanceRow["FromCity"].ToString()) ||
						    !string.IsNullOrEmpty(ambulanceRow["FromState"].ToString()) ||
						    !string.IsNullOrEmpty(ambulanceRow["FromZipCode"].ToString()))
						{
							pickUpAddressRuleValidated = false;
							// Don't enforce the check below to prevent two errors from confusing the customer.
							ambulancePickUpValidated = true;
						}
					}
				}

				if (!ambulanceDropOffValidated)
				{
					if (string.IsNullOrEmpty(ambulanceRow["ToAddressLine1"].ToString()) ||
						string.IsNullOrEmpty(ambulanceRow["ToCity"].ToString()) ||
						string.IsNullOrEmpty(ambulanceRow["ToState"].ToString()) ||
						string.IsNullOrEmpty(ambulanceRow["ToZipCode"].ToString()))
					{
						// Rule fails if any of the four required fields are missing AND any one of the fields has been populated.
						if (!string.IsNullOrEmpty(ambulanceRow["ToAddressLine1"].ToString()) ||
						    !string.IsNullOrEmpty(ambulanceRow["ToCity"].ToString()) ||
						    !string.IsNullOrEmpty(ambulanceRow["ToState"].ToString()) ||
						    !string.IsNullOrEmpty(ambulanceRow["ToZipCode"].ToString()))
						{
							dropOffAddressRuleValidated = false;
							// Don't enforce the check below to prevent two errors from confusing the customer.
							ambulanceDropOffValidated = true;
						}
					}
				}

				// Exactly one of the three address messages is added. The combined message is used
				// when both addresses fail.
				if (!pickUpAddressRuleValidated)
				{
					if (dropOffAddressRuleValidated)
					{
						_errorMessages.Add(VALIDATION_ERROR_AMBULANCE_PICKUP_ADDRESS);
						return;
					}
				}
				if (pickUpAddressRuleValidated && !dropOffAddressRuleValidated)
				{
					_errorMessages.Add(VALIDATION_ERROR_AMBULANCE_DROPOFF_ADDRESS);
					return;
				}
				if (!pickUpAddressRuleValidated && !dropOffAddressRuleValidated)
				{
					_errorMessages.Add(VALIDATION_ERROR_AMBULANCE_PICKUPANDDROPOFF_ADDRESS);
				}
			}	         
		}
		
		/// <summary>
		/// Checks institutional-claim fields. RenderingProviderID is validated here under the
		/// attending-provider message.
		/// </summary>
		private void ValidateInsitutionalBilling(DataRow encounterRow, DataView proceduresView, DataView healthInfoView)
		{
			object tempObject = encounterRow["RenderingProviderID"];
			if (tempObject == null || !(tempObject is int) || (int) tempObject <= 0)
			{
				_errorMessages.Add(VALIDATION_ERROR_MUST_HAVE_VALID_ATTENDING_PROVIDER);
			}

			tempObject = encounterRow["SubmitReasonIDUB04"];
			// A DBNull submit reason adds this message. The TryParse below then sees "" and skips
			// the DCN check.
			if (tempObject == DBNull.Value)
			{
				_errorMessages.Add(VALIDATION_ERROR_SUBMIT_REASON_REQUIRED_UB04);
			}

			// Only enforce these checks if there is a valid STATUS (otherwise it's "void").
			int iVal;
			if (int.TryParse(tempObject == null ? "" : tempObject.ToString(), out iVal))
			{
				// 28 (replace), 7 (void claim), 8 (correct)
				if (iVal == 28 || iVal == 7 || iVal == 8)
				{
					if (encounterRow["DocumentControlNumberUB04"].ToString().Trim() == string.Empty)
					{
						_errorMessages.Add(VALIDATION_ERROR_DOCUMENT_CONTROL_NUMBER_REQUIRED_UB04);
					}
				}
			}

			tempObject = encounterRow["PrincipalDiagnosisCodeDictionaryID"];
			if (tempObject == DBNull.Value)
			{
				_errorMessages.Add(VALIDATION_ERROR_PRINCIPAL_DIAGNOSIS_REQUIRED);
			}

			tempObject = encounterRow["PrincipalProcedureCodeDictionaryID"];
			// A procedure date is required only when a principal procedure is set.
			if (tempObject != DBNull.Value && encounterRow["ProcedureDate"] == DBNull.Value)
			{
				_errorMessages.Add(VALIDATION_ERROR_PROCEDURE_DATE_REQUIRED);
			}

			tempObject = encounterRow["AdmissionDate"];
			if (tempObject is DateTime)
			{
				if (!IsDateTimeWithinValidRange(((DateTime)tempObject).Date))
				{
					_errorMessages.Add(
						string.Format(VALIDATION_ERROR_DATE_OUT_OF_RANGE, "admission date"));
				}
			}

			tempObject = encounterRow["ProcedureDate"];
			if (tempObject is DateTime)
			{
				if (!IsDateTimeWithinValidRange(((DateTime)tempObject).Date))
				{
					_errorMessages.Add(
						string.Format(VALIDATION_ERROR_DATE_OUT_OF_RANGE, "principal procedure date"));
				}
			}

			tempObject = encounterRow["DateOfServiceTo"];
			// Unlike the common checks, the through date is required here and must be exactly a
			// DateTime.
			if (tempObject == null || typeof (DateTime) != tempObject.GetType())
			{
				_errorMessages.Add(VALIDATION_ERROR_MUST_HAVE_VALID_THROUGH_DATE);
			}

			// nCode stays 0 when the column is DBNull or not an int, and 0 does not trigger the
			// message. Only the three listed code values, or a null reference, add it.
			int nCode = 0;
			tempObject = encounterRow["PointOfOriginCodeID"];

			if (!Convert.IsDBNull(tempObject) && tempObject is int)
			{
				nCode = (int)tempObject;
			}

			if (tempObject == null || nCode == 6 || nCode == 9 || nCode == 10)
			{
			    _errorMessages.Add(VALIDATION_ERROR_POINT_OF_ORIGIN);
			}

			ValidateIntitutionalBillingHealthInformation(healthInfoView);
		}

		/// <summary>
		/// Returns the InsuranceProgramCode of the first INSURANCEPOLICIES row for the case.
		/// Returns "" when the call fails or the table is missing or empty.
		/// </summary>
		private string GetPrimaryInsuranceProgramCode(int patientCaseID)
		{
			IPatientBroker patientBroker = BrokerFactory.GetPatientBroker();
			QueryServiceResponse response = patientBroker.GetPatientCaseDetail(patientCaseID);
			if (response.Success && response.Data.Tables["INSURANCEPOLICIES"] != null
				&& response.Data.Tables["INSURANCEPOLICIES"].Rows.Count > 0)
			{
				return response.Data.Tables["INSURANCEPOLICIES"].Rows[0]["InsuranceProgramCode"].ToString();
			}
			return "";
		}

		/// <summary>
		/// Returns false only when the call succeeds, exactly one PATIENT row comes back, and one
		/// of the four address fields is empty. A failed call or any other row count counts as
		/// valid.
		/// </summary>
		private bool PatientAddressIsValid(int patientID, int practiceID)
		{
			IPatientBroker patientBroker = BrokerFactory.GetPatientBroker();
			QueryServiceResponse response = patientBroker.GetPatientDetail(patientID, practiceID);
			if (response.Success && response.Data.Tables["PATIENT"] != null
				&& response.Data.Tables["PATIENT"].Rows.Count == 1)
			{
				DataRow row = response.Data.Tables["PATIENT"].Rows[0];
				string addressLine1 = row["AddressLine1"].ToString();
				string city = row["City"].ToString();
				string state = row["State"].ToString();
				string zip = row["ZipCode"].ToString();
				// All four fields must be entered
				if (addressLine1.Length == 0 || city.Length == 0 || state.Length == 0 || zip.Length == 0)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Same pattern for the practice. False only when one PRACTICE row comes back with a zip
		/// that fails IsValid9DigitZip. A failed call counts as valid.
		/// </summary>
		private bool PracticeZipIsValid(int practiceID)
		{
			IPracticeBroker patientBroker = BrokerFactory.GetPracticeBroker();
			QueryServiceResponse response = patientBroker.GetPracticeDetail(practiceID);
			if (response.Success && response.Data.Tables["PRACTICE"] != null
				&& response.Data.Tables["PRACTICE"].Rows.Count == 1 &&
				!IsValid9DigitZip(response.Data.Tables["PRACTICE"].Rows[0]["ZipCode"].ToString()))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Same pattern for the rendering provider's DOCTOR record.
		/// </summary>
		private bool ProviderZipIsValid(int doctorID)
		{
			IDoctorBroker patientBroker = BrokerFactory.GetDoctorBroker();
			QueryServiceResponse response = patientBroker.GetDoctorDetail(doctorID);
			if (response.Success && response.Data.Tables["DOCTOR"] != null
				&& response.Data.Tables["DOCTOR"].Rows.Count == 1 &&
				!IsValid9DigitZip(response.Data.Tables["DOCTOR"].Rows[0]["ZipCode"].ToString()))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Examples: "123456789" is true. "12345" is false. "12345-6789" is false, because the
		/// hyphen fails parsing and the length is ten.
		/// </summary>
		private bool IsValid9DigitZip(string zip)
		{
			int i = 0;
			if (int.TryParse(zip, out i) && zip.Length == 9)
				return true;
			return false;
		}


		/// <summary>
		/// The three flags ensure each message appears at most once, however many
		/// health-information rows fail.
		/// </summary>
		private void ValidateIntitutionalBillingHealthInformation(DataView healthInfoView)
		{
			bool codeMessageAdded = false,
				occurrenceMessageAdded = false,
				valueMessageAdded = false;

			foreach (DataRowView healthInfoRow in healthInfoView)
			{
				if (!codeMessageAdded && healthInfoRow["HealthCodeID"] == DBNull.Value)
				{
					_errorMessages.Add(VALIDATION_ERROR_EACH_HEALTH_INFO_REQUIRES_CODE);
					codeMessageAdded = true;
				}

				// The type ID decides the extra required field: Occurrences need DateFrom and
				// Values need Amount. Other types need only the code.
				int iVal = (int) healthInfoRow["HealthCodeTypeID"];

				if (iVal == (int) Norvavo.Platform.Services.BusinessRule.Engine.HealthCodes.HealthCodeType.Occurrences)
				{
					if (!occurrenceMessageAdded && healthInfoRow["DateFrom"] == DBNull.Value)
					{
						_errorMessages.Add(VALIDATION_ERROR_EACH_HEALTH_INFO_OCCURRENCE_REQUIRES_DATE_FROM);
						occurrenceMessageAdded = true;
					}
				}
				else if (iVal == (int) Norvavo.Platform.Services.BusinessRule.Engine.HealthCodes.HealthCodeType.Values)
				{
					if (!valueMessageAdded && healthInfoRow["Amount"] == DBNull.Value)
					{
						_errorMessages.Add(VALIDATION_ERROR_EACH_HEALTH_INFO_VALUE_REQUIRES_AMOUNT);
						valueMessageAdded = true;
					}
				}
			}
		}

        /// <summary>
        /// Both bounds are inclusive: from 1/1/1800 up to exactly one year after today. A date one
        /// year and one day ahead fails. Callers pass .Date so that times of day do not matter.
        /// </summary>
        private bool IsDateTimeWithinValidRange(DateTime dateTime)
        {
            DateTime minimumDate = new DateTime(1800, 1, 1);
            DateTime maximumDate = DateTime.Today;
            maximumDate = maximumDate.Date.AddYears(1);

            if (dateTime < minimumDate || dateTime > maximumDate)
            {
                return false;
            }
            return true;
        }

		/// <summary>
		/// True unless a closing date is set and the editor's posting date is on or before it. The
		/// AllowBackDatedPostingDate permission overrides the failure. Example: a posting date
		/// equal to the closing date fails without the permission and passes with it.
		/// </summary>
		private bool ValidatePostingDate()
		{
			bool close = true;

			// The editor's EditValue is unboxed as a DateTime.
			DateTime postDate = (DateTime) _postDate1.EditValue;

			if (_closingDT.isSet && postDate <= _closingDT.Date)
			{
				close = false;
			}

			if ((SystemSettingsController.HasPermission(SecurityPermission.AllowBackDatedPostingDate)))
			{
				if (!close)
				{
					close = true;
				}
			}

			return close;
		}

		/// <summary>
		/// Yes returns true and any other result returns false. The caption is the active form's
		/// text, or empty when no form is active.
		/// </summary>
		private bool Confirm(string prompt)
		{
			DialogResult dr;

			dr = MessageBox.Show(
				prompt,
				Form.ActiveForm != null ? Form.ActiveForm.Text : "",
				MessageBoxButtons.YesNo);

			if (dr == DialogResult.Yes)
			{
				return true;
			}
			return false;
		}
	}
}
