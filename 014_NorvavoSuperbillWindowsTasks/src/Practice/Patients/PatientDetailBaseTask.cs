/*
 * Validates and saves a patient record held in a DataSet, and opens the employer and physician
 * lookup tasks used while editing it. Save runs ValidatePatientData, which sorts its findings into
 * errors and warnings and asks the patient broker about duplicate SSNs and name/birth-date
 * matches. BuildErrorMessage turns those findings into one dialog text. Errors stop the save,
 * while warnings let the user go back or save as is; only then are angle brackets stripped and the
 * data passed to the subclass's SavePatientData. The lookup handlers start child tasks, pass
 * chosen rows back through the abstract update methods and set _setFocusTo to the control that
 * should get focus next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients
{
    /// <summary>
    /// Base for patient detail tasks. Subclasses supply the actual persistence and the employer and
    /// physician field updates, while this class owns validation, the error dialog and the lookup
    /// task wiring.
    /// </summary>
    public abstract class PatientDetailBaseTask : GenericDetailTaskController
	{
		#region Private Constants
        /// <summary>
        /// Apart from the sentence-length ones, these texts are short field names that
        /// BuildErrorMessage prints as " - item" lines under a shared heading.
        /// </summary>
        private const string _ValidationError_InvalidData = "Invalid data";
        private const string _ValidationError_PatientFirstName = "Patient first name";
        private const string _ValidationError_PatientLastName = "Patient last name";
        private const string _ValidationError_PatientSsnDuplicate = "Patient's SSN already used with another patient.";
        private const string _ValidationError_PatientNameDOBDuplicate = "Warning: Another patient with the same full name and date of birth already exists.";
        private const string _ValidationError_MissingDOB = "Patient date of birth";
        private const string _ValidationError_MissingGender = "Patient gender";
        private const string _ValidationError_MissingAddress = "Patient address";
        private const string _ValidationError_MissingZip = "Patient zip code";
        private const string _ValidationError_MissingCase = "Patient Case";
        private const string _ValidationError_InvalidPayerScenario = "Please select a default payer scenario.";
        private const string _ValidationError_SSNIncorrectLength = "The SSN you provided is not the correct length. SSNs must have 9 digits.";
        private const string _ValidationError_GuarantorSSNIncorrectLength = "The Guarantor SSN you provided is not the correct length. SSNs must have 9 digits.";
        private const string _ValidationError_InvalidEmail = "A valid email address must be provided";
        private const string _ValidationError_InvalidDOB = "The patient's birth date cannot be in the future.";
		#endregion

		#region Protected Variables
		/// <summary>
		/// Set to true only after SavePatientData succeeds inside Save; a failed or cancelled save
		/// leaves it unchanged.
		/// </summary>
		protected bool									_result;
		/// <summary>
		/// Passed to every patient broker search, so duplicate SSN and name/DOB checks only look
		/// within this practice.
		/// </summary>
		protected int									_practiceId = 0;
		protected int									_patientId = 0;
        protected int                                   _EhrpatientId = 0;
        /// <summary>
        /// When true, a new patient's first CASEDETAILS row must carry a payer scenario ID of 1 or
        /// more.
        /// </summary>
        protected bool                                  _validateDefaultPayerScenario = false;
        /// <summary>
        /// Enables both the "has at least one case" warning and, for existing patients, the
        /// insurance precedence uniqueness check.
        /// </summary>
        protected bool                                  _validatePatientHasCase = true;
        /// <summary>
        /// Records which control should take focus after a lookup task returns; the employer
        /// handlers pick the referral source box and the physician handlers pick the referring
        /// physician button.
        /// </summary>
        protected PatientDetailNewControl.FocusedControl _setFocusTo;
        /// <summary>
        /// Format text whose {0} is filled with the "caseId-precedence" key that appeared twice in
        /// the insurance policies.
        /// </summary>
        private readonly string                         _PrecedenceErrorText = AppearanceManager.RebrandString("\n\nERROR: Sorry, our system noticed a problem with the insurance policy precedence [{0}].\n\n1) Please contact Norvavo support via e-mail (support@helpdesk.example) or phone (555-0100) with any\ninformation you may have to help us correct this problem.\n2) Please have the patient ID and steps you were trying to accomplish handy.\n3) Thank you and sorry for the inconvenience.\n\n");
		#endregion

		#region Protected Methods

        /// <summary>
        /// Called by Save only after validation passes and the data is sanitized. Returning false
        /// makes Save return false without setting _result or closing.
        /// </summary>
        protected abstract bool SavePatientData(DataSet data);

        /// <summary>
        /// Receives the chosen employer's name and ID, both from a single-match text lookup and
        /// from the selector or detail task results.
        /// </summary>
        protected abstract void UpdateEmployer(string employerName, int id);

        /// <summary>
        /// Receives the selected provider row; callers only pass rows from a successful selector or
        /// detail result.
        /// </summary>
        protected abstract void UpdateSelectedPrimaryCarePhysician(DataRow row);

		/// <summary>
		/// Convenience overload that treats the record as an existing patient, so PATIENTGUARANTOR
		/// must be present and the precedence check can run.
		/// </summary>
		protected bool Save(bool close, DataSet patientData, DataSet generalData)
        {
		    return Save(close, patientData, generalData, false);
		}

        /// <summary>
        /// Removes every '&lt;' and '&gt;' character, e.g. "&lt;Ann&gt;" becomes "Ann". A null
        /// argument would throw, but the callers pass DataRow values through ToString, which turns
        /// DBNull into an empty string.
        /// </summary>
        protected string SanitizeString(string value)
        {
            value = value.Replace("<", "");
            value = value.Replace(">", "");
            return value;
        }

        /// <summary>
        /// Cleans the first PATIENT row in place and returns the same DataSet. A null set, a
        /// missing table or an empty table is returned untouched.
        /// </summary>
        protected DataSet SanitizePatientData(DataSet patientData)
        {
            if(patientData != null)
            {
            if (patientData.Tables.Contains("PATIENT") && patientData.Tables["PATIENT"].Rows.Count > 0)
            {
                    string firstName = SanitizeString(patientData.Tables["PATIENT"].Rows[0]["FirstName"].ToString());
                        string middleName = SanitizeString(patientData.Tables["PATIENT"].Rows[0]["MiddleName"].ToString());
                    string lastName = SanitizeString(patientData.Tables["PATIENT"].Rows[0]["LastName"].ToString());
                    string address = SanitizeString(patientData.Tables["PATIENT"].Rows[0]["AddressLine1"].ToString());
                    string address2 = SanitizeString(patientData.Tables["PATIENT"].Rows[0]["AddressLine2"].ToString());
                    string city = SanitizeString(patientData.Tables["PATIENT"].Rows[0]["City"].ToString());
                        string medicalRecordNumber = SanitizeString(patientData.Tables["PATIENT"].Rows[0]["MedicalRecordNumber"].ToString());
                        string emergencyName = SanitizeString(patientData.Tables["PATIENT"].Rows[0]["EmergencyName"].ToString());

                    // First and last name are always written back. The other fields are written
                    // back only when the cleaned text is not blank, so a DBNull middle name or
                    // address line stays DBNull instead of becoming an empty string.
                    patientData.Tables["PATIENT"].Rows[0]["FirstName"] = firstName;
                    if(!string.IsNullOrWhiteSpace(middleName))
                    {
                        patientData.Tables["PATIENT"].Rows[0]["MiddleName"] = middleName;
                    }
                    patientData.Tables["PATIENT"].Rows[0]["LastName"] = lastName;
                    if (!string.IsNullOrWhiteSpace(address))
                    {
                        patientData.Tables["PATIENT"].Rows[0]["AddressLine1"] = address;
                    }
                    if (!string.IsNullOrWhiteSpace(address2))
                    {
                        patientData.Tables["PATIENT"].Rows[0]["AddressLine2"] = address2;
                    }
                    if (!string.IsNullOrWhiteSpace(city))
                    {
                        patientData.Tables["PATIENT"].Rows[0]["City"] = city;
                    }
                    if (!string.IsNullOrWhiteSpace(medicalRecordNumber))
                    {
                        patientData.Tables["PATIENT"].Rows[0]["MedicalRecordNumber"] = medicalRecordNumber;
                    }
                    if (!string.IsNullOrWhiteSpace(emergencyName))
                    {
                        patientData.Tables["PATIENT"].Rows[0]["EmergencyName"] = emergencyName;
                    }
                    return patientData;
                }
            }
            return patientData;
        }

        /// <summary>
        /// Returns true only when validation passes, or the user accepts the warnings, and
        /// SavePatientData succeeds. The task closes only in that case and only when close is true.
        /// </summary>
        protected bool Save(bool close, DataSet patientData, DataSet generalData, bool newPatient)
        {
            if(this.ClosingMessage != null)
            {
                // The closing prompt is switched off on every save attempt, including attempts
                // that later fail validation.
                this.ClosingMessage.ShowMessage = false;
            }

            List<PatientValidationEntry> msgs;
            List<PatientValidationEntry> characterErrorMsgs;
            // Both popup and address validation are forced on here. The returned flag is only a
            // starting point, because the dialog below can override it in either direction.
            var validationPassed = ValidatePatientData(patientData, generalData, out msgs, out characterErrorMsgs, true, true, newPatient);

            if (msgs.Count > 0 || characterErrorMsgs.Count > 0)
            {
                var message = BuildErrorMessage(msgs, characterErrorMsgs);
                // Any error entry, alone or mixed with warnings, shows an OK-only error box and
                // blocks the save. For example, a 6-digit home phone adds an error entry without
                // clearing the flag, and this branch still stops the save.
                if (AllErrors(msgs, characterErrorMsgs) || !AllWarnings(msgs, characterErrorMsgs))
                {
                    MessageBox.Show(message, @"Error", MessageBoxButtons.OK);
                    validationPassed = false;
                }
                if (AllWarnings(msgs, characterErrorMsgs))
                {
                    // Only warnings: "No" means save as is and "Yes" means go back, matching the
                    // trailer text BuildErrorMessage adds. So a duplicate SSN, a warning that
                    // clears the flag, is still saved if the user picks No.
                    validationPassed = (MessageBox.Show(message, @"Warning", MessageBoxButtons.YesNo) == DialogResult.No);
                }
            }

            if(validationPassed)
            {
                // Sanitizing runs after validation, so the invalid-character checks see the raw
                // text, and SavePatientData receives the cleaned data.
                patientData = this.SanitizePatientData(patientData);
                if (!SavePatientData(patientData))
                {
                    return false;
                }

                _result = true;
                if (close) this.Close();

                return true;
            }

            return false;
        }

        /// <summary>
        /// True when no entry in either list is a warning. Two empty lists also give true, but Save
        /// only calls this when at least one list has entries.
        /// </summary>
        private bool AllErrors(List<PatientValidationEntry> msgs, List<PatientValidationEntry> charMsgs)
        {
            foreach (var entry in msgs)
            {
                if(!entry.Error)
                {
                    return false;
                }
            }

            foreach (var entry in charMsgs)
            {
                if(!entry.Error)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// True when no entry in either list is an error; the mirror image of AllErrors.
        /// </summary>
        private bool AllWarnings(List<PatientValidationEntry> msgs, List<PatientValidationEntry> charMsgs)
        {
            foreach (var entry in msgs)
            {
                if (entry.Error)
                {
                    return false;
                }
            }

            foreach (var entry in charMsgs)
            {
                if (entry.Error)
                {
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Builds one text in a fixed order: invalid-character errors, then other errors, then
        /// warnings. Only entries from msgs are ever printed as warnings.
        /// </summary>
        private string BuildErrorMessage(List<PatientValidationEntry> msgs, List<PatientValidationEntry> errormsgs)
        {
            var anyErrors = false;
            var anyWarnings = false;
            var sb = new StringBuilder();

            foreach (var errorMsg in errormsgs)
            {
                if (errorMsg.Error)
                {

                    // This heading is printed once. Because both error loops share anyErrors, when
                    // a character error exists the "you must enter or correct" heading is never
                    // printed, and later field errors appear under the invalid-characters heading.
                    if (!anyErrors)
                    {
                        sb.Append("Invalid characters\u00A0(!,\u00A0@,\u00A0#,\u00A0$,\u00A0%,\u00A0^,\u00A0&,\u00A0*,\u00A0~,\u00A0`,\u00A0<,\u00A0>,\u00A0/,\u00A0\\,\u00A0{,\u00A0},\u00A0[,\u00A0])\u00A0 were found in:\n");
                        anyErrors = true;
                    }

                    sb.Append($" - {errorMsg.Message}{"\n"}");
                }
            }

			foreach(var errorMsg in msgs)
			{
				if(errorMsg.Error)
				{

					if(!anyErrors)
					{
						sb.Append("Sorry, but you must enter or correct the following information before continuing:\n");
						anyErrors = true;
					}

					sb.Append($" - {errorMsg.Message}{"\n"}");
				}
			}

            foreach (var errorMsg in msgs)
            {
                if (!errorMsg.Error)
                {
                    if (!anyWarnings)
                    {
                        // A blank line separates the warning block from any error block above it.
                        if (anyErrors)
                        {
                            sb.Append("\n");
                        }
						sb.Append("Warning: You should enter or correct the following information to avoid problems billing insurers and patients:\n");
						anyWarnings = true;
                    }
					sb.Append($" - {errorMsg.Message}{"\n"}");
                }
            }

            // The Yes/No hint appears only when Save will show the Yes/No warning box, that is,
            // with warnings and no errors.
            if(anyWarnings && !anyErrors)
            {
				sb.Append("\nClick 'Yes' to enter this information now.  Or, 'No' to save as is.");
            }

            return sb.ToString();
        }

		/// <summary>
		/// Returns true when another patient in this practice has exactly the given full name,
		/// matched case-sensitively, and the same calendar birth date. Missing name, DOB or ID, or
		/// a failed broker call, gives false.
		/// </summary>
		private bool DuplicatedPatientNameAndDOB(object fullName, object DOB, object PatientID)
		{

			// Duplicated Patient Name and DOB
			bool DuplicatedNameAndDOB = false;

			if(fullName == null || DOB == null || DOB == DBNull.Value || PatientID == null || fullName.ToString().Trim().Length == 0)
				return DuplicatedNameAndDOB;

			IPatientBroker broker = BrokerFactory.GetPatientBroker();
			SearchCriteria criteria = new SearchCriteria();
			// The name arrives as first and last name joined with no separator, e.g. "Ann" and
			// "Lee" become "AnnLee", and that string is the query.
			criteria.Query = fullName.ToString();
			criteria.QueryDomain = PatientSearchQueryDomain.CaseSensitiveFullNameMatch.ToString();
			// Only the first 25 matches returned are compared.
			criteria.MaxRecords = 25;

			QueryServiceResponse response = broker.GetPatientSummary(this._practiceId, criteria);

			if (response.Success)
			{
				DataSet ds = response.Data;
                DataView dvPatients = new DataView(ds.Tables[0]);

				foreach (DataRowView drv in dvPatients)
				{
					//Patient is different from current
					if (Convert.ToInt32(drv["PatientID"]) != Convert.ToInt32(PatientID))
					{
						//Verify DOB
						if (drv["DOB"] != null && drv["DOB"] != DBNull.Value)
						{
							DateTime DOBGrid = Convert.ToDateTime(drv["DOB"]);
							DateTime DOBEntry = Convert.ToDateTime(DOB);

							// Only the date part is compared, so stored times of day do not
							// matter.
							if (DOBGrid.Date == DOBEntry.Date)
							{
								DuplicatedNameAndDOB = true;
								break;
							}
						}
					}
				}
			}

			return DuplicatedNameAndDOB;

		}

		/// <summary>
		/// Returns true when the SSN search returns any patient whose ID differs from this row's
		/// PatientID. A blank SSN or a failed search gives false.
		/// </summary>
		private bool DuplicatedSSN(DataRow patientRow)
		{
			object SSN = null;
			object PatientID = null;

            SSN = patientRow["SSN"];
            PatientID = patientRow["PatientID"];

            if (SSN == null || PatientID == null || SSN.ToString().Trim().Length == 0)
            {
                return false;
            }

            IPatientBroker broker = BrokerFactory.GetPatientBroker();
            SearchCriteria criteria = new SearchCriteria();
			criteria.Query = SSN.ToString();
            criteria.QueryDomain = PatientSearchQueryDomain.SSN.ToString();
			criteria.MaxRecords = 25;

			QueryServiceResponse response = broker.GetPatientSummary(this._practiceId, criteria);

            if (response.Success)
            {
                System.Data.DataSet ds = response.Data;
                System.Data.DataTable dt = ds.Tables[0];
                if (dt != null)
                {

                    if (dt.Rows.Count == 0)
                    {
                        return false;
                    }
                    else
                    {
                        foreach (DataRow otherPatientDataRow in dt.Rows)
                        {
                            // Both IDs are unboxed as int, so each PatientID value must hold an
                            // Int32.
                            if (((int)PatientID) != ((int)otherPatientDataRow[@"PatientID"]))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
		}

        private bool IsValidEmail(string email)
        {
            try
            {
                var addr = new MailAddress(email);
                return addr.Address == email;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Blank is accepted. Otherwise the text must parse as an Int32, so "123" passes, "12a"
        /// fails, and a value too large for int such as "99999999999" also fails.
        /// </summary>
        private bool IsValidPhoneExtension(string inputPhoneExtension)
        {
            //Not defined, we accept.
            if (string.IsNullOrWhiteSpace(inputPhoneExtension))
                return true;

            //Should be numeric otherwise.
            return int.TryParse(inputPhoneExtension, out int temp);
        }

		/// <summary>
		/// Fills two lists of PatientValidationEntry, where true marks an error and false a
		/// warning: character problems go to charErrorMessages and everything else to
		/// errorMessages. The returned flag is false for some errors and for the duplicate SSN
		/// warning, but several errors (zip, DOB, phones, extensions) leave it true, so callers
		/// must also inspect the lists. canPopup is not read here.
		/// </summary>
		protected virtual bool ValidatePatientData(DataSet data, DataSet generalData, out List<PatientValidationEntry> errorMessages, out List<PatientValidationEntry> charErrorMessages, bool canPopup, bool validateAddress, bool newPatient)
		{
			List<PatientValidationEntry> tmpErrorMessages = new List<PatientValidationEntry>();
		    List<PatientValidationEntry> tmpCharErrorMessages = new List<PatientValidationEntry>();

			bool valid = true;
			// Structural guard: a PATIENT table with at least one row is always required, and
			// PATIENTGUARANTOR is required only when editing an existing patient. Both out lists
			// are set before returning.
			if (data == null || !data.Tables.Contains("PATIENT") || (!data.Tables.Contains("PATIENTGUARANTOR") && !newPatient) || 1 > data.Tables["PATIENT"].Rows.Count)
			{
				tmpErrorMessages.Add(new PatientValidationEntry(true, _ValidationError_InvalidData));
				errorMessages = tmpErrorMessages;
			    charErrorMessages = tmpCharErrorMessages;
				return false;
			}

			DataRow drPatient = data.Tables["PATIENT"].Rows[0];

			object value = drPatient["FirstName"];
			// The name must be a non-empty string value; DBNull fails the type test. A name of
			// only spaces passes this check.
			if (value == null || !value.GetType().Equals(typeof(String)) || 1 > ((String)value).Length || String.IsNullOrEmpty((String)value))
			{
				tmpErrorMessages.Add(new PatientValidationEntry(true, _ValidationError_PatientFirstName));
				valid = false;
			}

			value = drPatient["LastName"];
			if (value == null || !value.GetType().Equals(typeof(String)) || 1 > ((String)value).Length || String.IsNullOrEmpty((String)value))
			{
				tmpErrorMessages.Add(new PatientValidationEntry(true, _ValidationError_PatientLastName));
				valid = false;
			}

			var fullName = drPatient["FirstName"].ToString() + drPatient["LastName"].ToString();
            if (SpecialCharactersHelper.HasInvalidCharacters(fullName))
            {
                tmpCharErrorMessages.Add(new PatientValidationEntry(true, "Patient's Name"));
                valid = false;
            }

            // Pronoun detail is required only when the patient's pronoun code matches, ignoring
            // case, a PRONOUNS row whose AllowsInput is true. The check is skipped when
            // generalData, the pronoun columns or the PRONOUNS rows are absent.
            if (generalData != null &&
                data.Tables["PATIENT"].Columns.Contains("PronounCode") &&
                data.Tables["PATIENT"].Columns.Contains("PronounDetail") &&
                generalData.Tables.Contains("PRONOUNS") &&
                generalData.Tables["PRONOUNS"].Rows.Count > 0)
            {
                var currentPronounCode = Convert.IsDBNull(drPatient["PronounCode"]) ? string.Empty : Convert.ToString(drPatient["PronounCode"]);
                var pronounDetail = Convert.IsDBNull(drPatient["PronounDetail"]) ? string.Empty : Convert.ToString(drPatient["PronounDetail"]);

                if (!string.IsNullOrEmpty(currentPronounCode))
                {
                    var curretPronounRowInPronounTable = generalData.Tables["PRONOUNS"].Rows.OfType<DataRow>()
                                                            .FirstOrDefault(x => string.Equals(currentPronounCode, Convert.IsDBNull(x["Code"]) ? string.Empty : Convert.ToString(x["Code"]), StringComparison.InvariantCultureIgnoreCase));
                    if (curretPronounRowInPronounTable != null &&  Convert.ToBoolean(curretPronounRowInPronounTable["AllowsInput"]) &&
                        string.IsNullOrWhiteSpace(pronounDetail))
                    {
                        tmpErrorMessages.Add(new PatientValidationEntry(true, "Specify pronouns if \"Other\" is selected"));
                        valid = false;
                    }
                }
            }

            var fullAddress = drPatient["AddressLine1"].ToString() + drPatient["AddressLine2"].ToString() + drPatient["State"].ToString() + drPatient["Zipcode"].ToString();
            if (SpecialCharactersHelper.HasInvalidCharactersForAddress(fullAddress))
            {
                tmpCharErrorMessages.Add(new PatientValidationEntry(true, "Patient's Address"));
                valid = false;
            }


            // Zip length is enforced only for a domestic row (AddressHelper.IsDomestic: no
            // country, "USA", or its long name). Five or nine characters pass, e.g. "12345" or
            // "123456789". This entry does not clear "valid".
            if (AddressHelper.IsDomestic(drPatient["Country"].ToString()) &&
                drPatient["ZipCode"].ToString().Length != 5 &&
                drPatient["ZipCode"].ToString().Length != 9)
            {
                tmpErrorMessages.Add(new PatientValidationEntry(true, _ValidationError_MissingZip));
            }

			// The address is trimmed before checking, and an empty or DBNull value skips the
			// check.
			var email = (drPatient["EmailAddress"] != DBNull.Value) ? drPatient["EmailAddress"].ToString().Trim() : "";
            if(!String.IsNullOrEmpty(email) && !IsValidEmail(email)) {
				tmpErrorMessages.Add(new PatientValidationEntry(true, _ValidationError_InvalidEmail));
				valid = false;
			}

			var ssn = (drPatient["SSN"] != DBNull.Value) ? drPatient["SSN"].ToString() : "";
			// SSN length is counted on the untrimmed text and must be exactly 9 characters. The
			// guarantor check below trims first.
			if(!string.IsNullOrEmpty(ssn) && ssn.Length != 9) {
				tmpErrorMessages.Add(new PatientValidationEntry(true, _ValidationError_SSNIncorrectLength));
				valid = false;
			}

			bool isDuplicatedSSN = this.DuplicatedSSN(drPatient);
			if(isDuplicatedSSN) {
				// A duplicate SSN is added as a warning yet also clears the returned flag.
				tmpErrorMessages.Add(new PatientValidationEntry(false, _ValidationError_PatientSsnDuplicate));
				valid = false;
			}

			// Validate one payer scenario is selected
			if (newPatient && _validateDefaultPayerScenario)
			{
				// Assumes CASEDETAILS exists and has a first row whenever this new-patient check
				// is on.
				var drCase = data.Tables["CASEDETAILS"].Rows[0];

				value = drCase["PayerScenarioID"];
				// The scenario must be a boxed Int32 of 1 or more. The type test runs before
				// Convert.ToInt32, so a DBNull here adds the entry.
				if (value == null || !typeof(Int32).Equals(value.GetType()) || Convert.ToInt32(value) < 1)
				{
					tmpErrorMessages.Add(new PatientValidationEntry(true, _ValidationError_InvalidPayerScenario));
					valid = false;
				}
			}

			if (_validatePatientHasCase)
			{
				bool patientHasCase = false;
				// CASEDETAILS is required whenever _validatePatientHasCase is true, even when the
				// payer scenario check above is off.
				foreach (System.Data.DataRow dr in data.Tables["CASEDETAILS"].Rows)
				{
					// Deleted and detached rows are skipped because reading values from a deleted
					// row throws.
					if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
					{
						var drCase = dr;
						var payerScenario = drCase["PayerScenarioID"];
						// A case counts only when its PayerScenarioID is a non-null Int32 of 1 or
						// more. No such case adds a warning, not an error.
						if (payerScenario != null && !Convert.IsDBNull(payerScenario) && Convert.ToInt32(payerScenario) >= 1 && typeof(Int32).Equals(payerScenario.GetType()) && payerScenario != DBNull.Value)
						{
							//Has Payer Scenario
							patientHasCase = true;
							break;
						}
					}
				}
				if (patientHasCase == false)
					tmpErrorMessages.Add(new PatientValidationEntry(false, _ValidationError_MissingCase));
			}

			
			// Convert.ToString turns DBNull into an empty string, so a missing first or last name
			// still produces a query string, which may be empty.
			var patientFullName = Convert.ToString(drPatient["FirstName"]) + Convert.ToString(drPatient["LastName"]);
			if (DuplicatedPatientNameAndDOB(patientFullName, drPatient["DOB"], drPatient["PatientID"]))
            {
                tmpErrorMessages.Add(new PatientValidationEntry(false, _ValidationError_PatientNameDOBDuplicate));
            }

			value = drPatient["DOB"];
			// A missing DOB is an error. A value that does not parse as a date adds nothing.
			if (value == null || value == DBNull.Value)
			{
				tmpErrorMessages.Add(new PatientValidationEntry(true, _ValidationError_MissingDOB));
			}
			else
			{
				if (DateTime.TryParse(value.ToString(), out DateTime dobDate))
				{
					// Compared against the local machine date: a birth date of tomorrow is an
					// error, and today is accepted.
					if (dobDate.Date > DateTime.Now.Date)
					{
						tmpErrorMessages.Add(new PatientValidationEntry(true, _ValidationError_InvalidDOB));
					}
				}
			}

			value = drPatient["Gender"];
			// Empty or "U" counts as no gender and adds only a warning.
			if (value == null || Convert.ToString(value) == "" || Convert.ToString(value) == "U")
				tmpErrorMessages.Add(new PatientValidationEntry(false, _ValidationError_MissingGender));

			if (validateAddress)
			{
				ArrayList messages = new ArrayList();
				// Only the pass/fail result is used; the messages collected by
				// validateAddressFields are discarded and replaced by one generic address warning.
				if (!HelperPractice.validateAddressFields(drPatient, messages, null, null, null, true))
					tmpErrorMessages.Add(new PatientValidationEntry(false, _ValidationError_MissingAddress));
			}

            // Skipped for new patients. Sorting by case then precedence lists all policies of a
            // case together, and the key tracks each case/precedence pair.
            if (!newPatient && _validatePatientHasCase)
            {
                DataView dv = new DataView(data.Tables["INSURANCEPOLICIES"]);
                dv.Sort = "PatientCaseID, Precedence";

                Hashtable usedPrecedence = new Hashtable();

                foreach (DataRowView drv in dv)
                {
                    // For example, two policies in case 12 that both have precedence 1 both
                    // produce "12-1", so the second one adds a precedence error.
                    string key = string.Format("{0}-{1}", drv["PatientCaseID"].ToString(), drv["Precedence"].ToString());

                    if (usedPrecedence.ContainsKey(key))
                    {
                        tmpErrorMessages.Add(new PatientValidationEntry(true, string.Format(AppearanceManager.RebrandString(_PrecedenceErrorText), key)));
                        valid = false;
                    }
                    else
                    {
                        usedPrecedence.Add(key, key);
                    }
                }
            }

            string home = drPatient["HomePhone"].ToString().Trim();
			string work = drPatient["WorkPhone"].ToString().Trim();
			string mobile = drPatient["MobilePhone"].ToString().Trim();
			string emergency = drPatient["EmergencyPhone"].ToString().Trim();

			// Lengths are counted after trimming, on the characters as stored: "5551234" (7) and
			// "5551234567" (10) pass, "555123456" (9) fails, and blank is allowed. The same rule
			// is applied to each of the four numbers.
			if (home.Length > 0 && home.Length != 7 && home.Length != 10)
				tmpErrorMessages.Add(new PatientValidationEntry(true, "Home Phone must be 7 or 10 digits"));

			if (work.Length > 0 && work.Length != 7 && work.Length != 10)
				tmpErrorMessages.Add(new PatientValidationEntry(true, "Work Phone must be 7 or 10 digits"));

			if (mobile.Length > 0 && mobile.Length != 7 && mobile.Length != 10)
				tmpErrorMessages.Add(new PatientValidationEntry(true, "Mobile Phone must be 7 or 10 digits"));
			
			if (emergency.Length > 0 && emergency.Length != 7 && emergency.Length != 10)
				tmpErrorMessages.Add(new PatientValidationEntry(true, "Emergency Phone must be 7 or 10 digits"));

			var homeExtension = drPatient["HomePhoneExt"].ToString().Trim();
			var workExtension = drPatient["WorkPhoneExt"].ToString().Trim();
			var mobileExtension = drPatient["MobilePhoneExt"].ToString().Trim();
			var emergencyExtension = drPatient["EmergencyPhoneExt"].ToString().Trim();

			if (!IsValidPhoneExtension(homeExtension))
				tmpErrorMessages.Add(new PatientValidationEntry(true, "Home phone extension must be provided with numeric characters"));

			if (!IsValidPhoneExtension(workExtension))
				tmpErrorMessages.Add(new PatientValidationEntry(true, "Work phone extension must be provided with numeric characters"));

			if (!IsValidPhoneExtension(mobileExtension))
				tmpErrorMessages.Add(new PatientValidationEntry(true, "Mobile phone extension must be provided with numeric characters"));

			if (!IsValidPhoneExtension(emergencyExtension))
				tmpErrorMessages.Add(new PatientValidationEntry(true, "Emergency phone extension must be provided with numeric characters"));

			// Guarantor Validation - as of now only validates the SSN
			if (data.Tables.Contains("PATIENTGUARANTOR") && data.Tables["PATIENTGUARANTOR"].Rows.Count > 0)
			{
				DataRow drGuarantor = data.Tables["PATIENTGUARANTOR"].Rows[0];
				
				// SSN
				string guarantorSSN = (drGuarantor["SSN"] != DBNull.Value) ? drGuarantor["SSN"].ToString() : "";
				// The trimmed guarantor SSN must be exactly 9 characters, and blank is allowed.
				if (!String.IsNullOrEmpty(guarantorSSN.Trim()) && guarantorSSN.Trim().Length != 9)
				{
					tmpErrorMessages.Add(new PatientValidationEntry(true, _ValidationError_GuarantorSSNIncorrectLength));
					valid = false; // Not possible to set this error as warning only
				}
			}

			// Return results
			errorMessages = tmpErrorMessages;
		    charErrorMessages = tmpCharErrorMessages;
			return valid;
		}
		#endregion

		/// <summary>
		/// Opens the employer selector, pre-filtered by employer name when the typed text is not
		/// empty and unfiltered otherwise.
		/// </summary>
		protected virtual void Detail_SelectEmployer(object sender, DataEventArgs<string> e)
		{
			SearchCriteria criteria = null;
			GeneralParameters gParams = new GeneralParameters();
			
			if (e.Data != "")
			{
				criteria = new SearchCriteria();
				criteria.Query = e.Data;
				criteria.QueryDomain = EmployerSearchQueryDomain.EmployerName.ToString();
				gParams.Add("SearchCriteria", criteria, false);
			}
			
			TaskRequest req = new TaskRequest();
			req.TaskName = "Employer Selector";
			// The selector runs modally on a new UI thread, so this task marks itself blocked,
			// with BlockTask pointing at the selector, until that task ends.
			req.RequestMode = RequestMode.ModalNewThreadedUI;
			req.ResultHandler = Employers_Add_Result;
			req.Parameters = gParams;

			bool success = OnSwitchTo(req);

			if (success)
			{
				this.Blocked = true;
				this.BlockReason = "Please close the Select Employer window before returning to patient editing.";
				this.BlockTask = req.RunningTask;
			}
		}

		/// <summary>
		/// After the shared result handling, focus moves to the referral source box.
		/// </summary>
		protected virtual void Employers_Add_Result(object sender, ResultEventArgs e)
		{
			HandleEmployerResult(e);
		    _setFocusTo = PatientDetailNewControl.FocusedControl.ReferralSourceComboBox;
		}

		/// <summary>
		/// Opens an editable employer detail for IDs above zero; zero or negative IDs do nothing.
		/// It blocks this task the same way the selector does.
		/// </summary>
		protected void LaunchEmployerDetail(int employerID)
		{
			if (employerID > 0)
			{
				TaskRequest req = new TaskRequest();
				req.TaskName = "Employer Detail";
				req.RequestMode = RequestMode.ModalNewThreadedUI;
				req.ResultHandler = Employer_Detail_Result;
				req.Parameters = new SimpleDetailParameters(employerID, true);

				bool success = OnSwitchTo(req);

				if (success)
				{
					this.Blocked = true;
					this.BlockReason = "Please close the Edit Employer window before returning to patient editing.";
					this.BlockTask = req.RunningTask;
				}
			}
		}

		private void Employer_Detail_Result(object sender, ResultEventArgs e)
		{
			HandleEmployerResult(e);
		}

		/// <summary>
		/// Looks up the typed employer name. Zero rows gives NoMatch, more than one gives
		/// MultipleMatches, and exactly one gives ValidMatch. If the search fails, the response is
		/// left as it was.
		/// </summary>
		protected void Detail_ValidateEmployer(object sender, ValidateTextEventArgs arg)	
		{
			SearchCriteria criteria = new SearchCriteria();
			criteria.Query = arg.Text;
			criteria.QueryDomain = EmployerSearchQueryDomain.EmployerName.ToString();

			IEmployerBroker broker = BrokerFactory.GetEmployerBroker();
			QueryServiceResponse response = broker.GetEmployerSummary(criteria);

			if(response.Success) {
				DataSet ds = response.Data;
				arg.Response = ds.Tables[0].Rows.Count == 0 ? LookupBox.ValidateResponses.NoMatch : ( ds.Tables[0].Rows.Count > 1 ? LookupBox.ValidateResponses.MultipleMatches: LookupBox.ValidateResponses.ValidMatch );

				// single match
				if(arg.Response == LookupBox.ValidateResponses.ValidMatch ) {
					// On a single match, the typed text is replaced with the stored employer name
					// and the employer is pushed to the subclass.
					arg.Text = (string)ds.Tables[0].Rows[0]["EmployerName"];
					int id = (int)ds.Tables[0].Rows[0]["EmployerID"];
					UpdateEmployer(arg.Text, id);
				}
				
			}
		}

		/// <summary>
		/// Applies only a successful DataRowViewResultObject. Any other result, including a
		/// cancelled one, still moves focus to the referral source box.
		/// </summary>
		private void HandleEmployerResult(ResultEventArgs e)
		{
			if(e.ResultObject.Success) {
				if(e.ResultObject is DataRowViewResultObject) {
					DataRowViewResultObject tmp = e.ResultObject as DataRowViewResultObject;
					int id = Convert.ToInt32(tmp.DataRowView["EmployerID"]);
					string name = Convert.ToString(tmp.DataRowView["EmployerName"]);
                    UpdateEmployer(name, id);
				}
			}
            _setFocusTo = PatientDetailNewControl.FocusedControl.ReferralSourceComboBox;
		}
		/// <summary>
		/// Opens the provider selector on the current thread, limited to active primary-care
		/// doctors. Unlike the employer tasks, it does not set this task's blocked state.
		/// </summary>
		protected void Detail_SelectPrimaryCarePhysician(object sender, EventArgs e)
		{
			TaskRequest req = new TaskRequest("Provider Selector");
			req.RequestMode = RequestMode.ModalCurrentThread;
			GeneralParameters gp = new GeneralParameters();
			gp.Add("DoctorFilterType", DoctorFilterType.Primary, true);
			gp.Add("TaskTitle", "Select Primary Care Physician");
			gp.Add("ActiveFilterType", ActiveFilterType.Active);
			gp.Unique = true;
			req.Parameters = gp;
			req.ResultHandler = HandlePrimaryCarePhysicianSelector_Result;

			OnSwitchTo(req);
		}

		private void HandlePrimaryCarePhysicianSelector_Result(object Sender, ResultEventArgs args)
		{
			DataRowViewResultObject dv = args.ResultObject as DataRowViewResultObject;

			// A selection without a DoctorID is ignored. Focus moves to the referring physician
			// button either way.
			if (dv != null && dv.Success && dv.DataRowView.Row["DoctorID"] != DBNull.Value)
			{
				this.UpdateSelectedPrimaryCarePhysician(dv.DataRowView.Row);
			}
            _setFocusTo = PatientDetailNewControl.FocusedControl.ReferringPhysicianSelectButton;
		}

		/// <summary>
		/// Opens an editable provider detail for IDs above zero and sends its result to the handler
		/// the caller passes; HandlePrimaryCarePhysicianDetail_Result fits that signature.
		/// </summary>
		protected void LaunchProviderDetail(int id, TaskResultHandler handler)
		{
			if (id > 0)
			{
				TaskRequest req = new TaskRequest("Provider Detail");
				req.RequestMode = RequestMode.ModalCurrentThread;
				GeneralParameters gp = new GeneralParameters();
				gp.Add("ProviderID", id);
				gp.Add("Editing", true);

				req.Parameters = gp;
				req.ResultHandler = handler;

				OnSwitchTo(req);
			}
		}

		/// <summary>
		/// Applies the edited provider row only when the result is a successful
		/// DataRowViewResultObject. Focus moves to the referring physician button either way.
		/// </summary>
		protected void HandlePrimaryCarePhysicianDetail_Result(object sender, ResultEventArgs e)
		{
			DataRowViewResultObject result = e.ResultObject as DataRowViewResultObject;

			if (result != null && result.Success)
			{
				this.UpdateSelectedPrimaryCarePhysician(result.DataRowView.Row);
			}
            _setFocusTo = PatientDetailNewControl.FocusedControl.ReferringPhysicianSelectButton;
		}
	}
}
