/*
 * Runs the checks that gate rejecting, approving and saving an encounter, and handles the detail
 * view's buttons that open other tasks. ValidateOrphanDxCodes and AutomaticEligiblityCheck read
 * the shared _encounterData tables and the _detail view, and ask the user to confirm through
 * dialogs; returning false means the user stopped the action. AutomaticEligiblityCheck also calls
 * the eligibility service and writes the encounter row's IssueType. The selector handlers start
 * modal tasks through OnSwitchTo and set Blocked, and their result handlers clear it.
 * Detail_ShowPatientDetail_Result leaves a focus target in _setFocusTo, which OnTaskActivated
 * applies once and then clears.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Collections;

using Infragistics.Win.UltraWinGrid;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraLayout.Utils;

using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Data;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Exceptions;
using Norvavo.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
	public partial class EncounterDetailTaskController : GenericDetailTaskController
	{
		#region VALIDATION METHODS

		/// <summary>
		/// Asks the user to confirm before going on when encounter-level diagnosis codes repeat
		/// among themselves or repeat codes already linked to a procedure. It returns false as soon
		/// as any prompt is not answered Yes, and true otherwise.
		/// </summary>
		private bool ValidateOrphanDxCodes(bool isApproving)
		{
			DataTable orphanDxCodesTable = _encounterData.Tables[_OrphanDxCodesTable];
			DataTable encounterTable = _encounterData.Tables[_EncounterTable];
			// Picks which code family is checked: true compares the ICD 10 columns and procedure
			// slots 5 to 8, false compares the ICD 9 columns and slots 1 to 4.
			bool diagnosisMapSource = Convert.ToBoolean(encounterTable.Rows[0]["DiagnosisMapSource"]);

			// Nothing is checked unless the orphan table has a row and its first row sets
			// IncludeAddlDiagCodes. Only that first row is read.
			if (orphanDxCodesTable.Rows.Count > 0 && Convert.ToBoolean(orphanDxCodesTable.Rows[0]["IncludeAddlDiagCodes"]))
			{
				DataRow orphanDataRow = _encounterData.Tables[_OrphanDxCodesTable].Rows[0];
				string orphanIcd10ColumnPrefix = "Icd10OrphanDiagCode";
				string orphanIcd9ColumnPrefix = "Icd9OrphanDiagCode";

				List<string> orphanIcd10DxCodeIDsWithDupes = new List<string>();
				List<string> orphanIcd9DxCodeIDsWithDupes = new List<string>();
				List<string> orphanIcd10DxCodeIDsWithoutDupes = new List<string>();
				List<string> orphanIcd9DxCodeIDsWithoutDupes = new List<string>();
				// Walks the 12 column pairs. The first time a code is seen it goes into the
				// WithDupes list. The second time, it goes into the WithoutDupes list instead.
				// Later repeats go into WithDupes again. For columns A, B, A, A this gives
				// WithDupes = [A, B, A] and WithoutDupes = [A]. So WithoutDupes holds each
				// repeated code once, and WithDupes holds every non-empty code at least once.
				for (int colIdx = 1; colIdx <= 12; colIdx++)
				{
					// Get the Id for the orphan ICD 9 diag code in the 1st, 2nd, 3rd, etc column
					string orphanIcd9DxCodeID = Convert.ToString(orphanDataRow[orphanIcd9ColumnPrefix + colIdx]);

					// Get the Id for the orphan ICD 10 diag code in the 1st, 2nd, 3rd, etc column
					string orphanIcd10DxCodeID = Convert.ToString(orphanDataRow[orphanIcd10ColumnPrefix + colIdx]);

					// Perform a dupe check comparing the current value with values of previously visited columns.
					if (!string.IsNullOrEmpty(orphanIcd9DxCodeID) && orphanIcd9DxCodeIDsWithDupes.Contains(orphanIcd9DxCodeID) &&
						!orphanIcd9DxCodeIDsWithoutDupes.Contains(orphanIcd9DxCodeID))
					{
						orphanIcd9DxCodeIDsWithoutDupes.Add(orphanIcd9DxCodeID);
					}
					else if (!string.IsNullOrEmpty(orphanIcd9DxCodeID))
					{
						//this code is either not duplicate or it is a duplicate in the same column (both columns have same code)
						orphanIcd9DxCodeIDsWithDupes.Add(orphanIcd9DxCodeID);
					}
					
					if (!string.IsNullOrEmpty(orphanIcd10DxCodeID) && orphanIcd10DxCodeIDsWithDupes.Contains(orphanIcd10DxCodeID) &&
						!orphanIcd10DxCodeIDsWithoutDupes.Contains(orphanIcd10DxCodeID))
					{
						orphanIcd10DxCodeIDsWithoutDupes.Add(orphanIcd10DxCodeID);
					}
					else if (!string.IsNullOrEmpty(orphanIcd10DxCodeID))
					{
						//this code is either not duplicate or it is a duplicate in the same column (both columns have same code)
                        orphanIcd10DxCodeIDsWithDupes.Add(orphanIcd10DxCodeID);
					}
				}

				// Builds a newline-separated list of display names for the repeated codes, which
				// is then placed into the prompt template.
				string promptString = string.Empty;

				// Display a warning message if there are any duplicate encounter-level diagnosis codes
				if (diagnosisMapSource && orphanIcd10DxCodeIDsWithoutDupes.Count > 0)
				{
                    // Runs only for ICD 10 encounters. The else branch below does the same for ICD
                    // 9 encounters, so at most one of the two duplicate prompts is shown.
                    foreach (string orphanIcd10DxCodeID in orphanIcd10DxCodeIDsWithoutDupes)
                    {
						// The ID is converted with Convert.ToInt32, so every stored code ID must
						// be a numeric string. If the lookup has no matching row, the list gets an
						// empty line instead of a name.
						DataRow[] orphanDxCodeRows = _detail._generalView.encounterChargesControl.DiagnosesLookupDataSource.Select(string.Format("DiagnosisCodeDictionaryID={0}", Convert.ToInt32(orphanIcd10DxCodeID)));
						string orphanDxCode = orphanDxCodeRows.Length > 0 ? Convert.ToString(orphanDxCodeRows[0]["DisplayMember"]) : string.Empty;

                        promptString += string.Format("{0}\n", orphanDxCode);
                    }

					// Chooses the approve or save wording from isApproving. Both templates take
					// the code list as argument {0}.
					promptString = isApproving ? string.Format(PROMPT_APPROVE_ENCOUNTER_DUPLICATE_ENCOUNTER_LEVEL_CODES, promptString) : string.Format(PROMPT_SAVE_ENCOUNTER_DUPLICATE_ENCOUNTER_LEVEL_CODES, promptString);

                    // The dialog title falls back to the application name when no form is active.
                    // Any answer other than Yes stops the action before the procedure comparison
                    // runs.
                    if (DialogResult.Yes != MessageBox.Show(promptString, Form.ActiveForm != null? Form.ActiveForm.Text : Norvavo.Windows.UI.Controllers.AppearanceManager.Strings["application.name"], MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                    {
                        return false;
                    }
				}
					
				// Display a warning message if there are any duplicate encounter-level diagnosis codes
				else if (!diagnosisMapSource && orphanIcd9DxCodeIDsWithoutDupes.Count > 0)
				{
					// The ICD 9 counterpart of the block above, using the same lookup, the same
					// templates and the same early return.
					foreach (string orphanIcd9DxCodeID in orphanIcd9DxCodeIDsWithoutDupes)
					{
						DataRow[] orphanDxCodeRows = _detail._generalView.encounterChargesControl.DiagnosesLookupDataSource.Select(string.Format("DiagnosisCodeDictionaryID={0}", Convert.ToInt32(orphanIcd9DxCodeID)));
						string orphanDxCode = orphanDxCodeRows.Length > 0 ? Convert.ToString(orphanDxCodeRows[0]["DisplayMember"]) : string.Empty;

						promptString += string.Format("{0}\n", orphanDxCode);
					}

                    promptString = isApproving ? string.Format(PROMPT_APPROVE_ENCOUNTER_DUPLICATE_ENCOUNTER_LEVEL_CODES, promptString) : string.Format(PROMPT_SAVE_ENCOUNTER_DUPLICATE_ENCOUNTER_LEVEL_CODES, promptString);

					if (DialogResult.Yes != MessageBox.Show(promptString, Form.ActiveForm != null ? Form.ActiveForm.Text : Norvavo.Windows.UI.Controllers.AppearanceManager.Strings["application.name"], MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
					{
						return false;
					}
				}
				
				/*
				 * Display a warning message to the user if 
				 * a procedure has a mapping method that matches the current orphan mapping method 
				 * AND
				 * that procedure has encounter-level ICD code(s) that match a orphan code 
				*/
				DataTable procedureDataTable = _encounterData.Tables[_ProceduresTable];
				// Collects, without repeats, the procedure-level codes that equal any
				// encounter-level code of the active family. This covers single codes too, not
				// just repeated ones.
				List<string> orphanWithProcedureDupsIcd10 = new List<string>();
				List<string> orphanWithProcedureDupsIcd9 = new List<string>();
				foreach (DataRow procedure in procedureDataTable.Rows)
				{
					// Deleted rows are skipped, because reading column values from a deleted
					// DataRow throws.
					if (procedure.RowState != DataRowState.Deleted)
					{
						// Perform a dupe check comparing the procedure code values with the orphan code values.
						// Check ICD 9 if a mapped ICD 9 was used to create the orphan.  Else check ICD 10 if the orphan was created from an ICD 10.
						if (!diagnosisMapSource)
						{
							// Convert.ToString turns DBNull into an empty string. Empty values
							// never match, because only non-empty codes were added to the
							// WithDupes lists.
							string procedureDxCodeID1 = Convert.ToString(procedure["EncounterDiagnosisID1"]);
							if (orphanIcd9DxCodeIDsWithDupes.Contains(procedureDxCodeID1) && !orphanWithProcedureDupsIcd9.Contains(procedureDxCodeID1))
							{
								orphanWithProcedureDupsIcd9.Add(procedureDxCodeID1);
							}

							string procedureDxCodeID2 = Convert.ToString(procedure["EncounterDiagnosisID2"]);
							if (orphanIcd9DxCodeIDsWithDupes.Contains(procedureDxCodeID2) && !orphanWithProcedureDupsIcd9.Contains(procedureDxCodeID2))
							{
								orphanWithProcedureDupsIcd9.Add(procedureDxCodeID2);
							}

							string procedureDxCodeID3 = Convert.ToString(procedure["EncounterDiagnosisID3"]);
							if (orphanIcd9DxCodeIDsWithDupes.Contains(procedureDxCodeID3) && !orphanWithProcedureDupsIcd9.Contains(procedureDxCodeID3))
							{
								orphanWithProcedureDupsIcd9.Add(procedureDxCodeID3);
							}

							string procedureDxCodeID4 = Convert.ToString(procedure["EncounterDiagnosisID4"]);
							if (orphanIcd9DxCodeIDsWithDupes.Contains(procedureDxCodeID4) && !orphanWithProcedureDupsIcd9.Contains(procedureDxCodeID4))
							{
								orphanWithProcedureDupsIcd9.Add(procedureDxCodeID4);
							}
						}

						if (diagnosisMapSource)
						{
							// ICD 10 encounters compare procedure slots 5 to 8 instead of slots 1
							// to 4.
							string procedureDxCodeID5 = Convert.ToString(procedure["EncounterDiagnosisID5"]);
							if (orphanIcd10DxCodeIDsWithDupes.Contains(procedureDxCodeID5) && !orphanWithProcedureDupsIcd10.Contains(procedureDxCodeID5))
							{
								orphanWithProcedureDupsIcd10.Add(procedureDxCodeID5);
							}

							string procedureDxCodeID6 = Convert.ToString(procedure["EncounterDiagnosisID6"]);
							if (orphanIcd10DxCodeIDsWithDupes.Contains(procedureDxCodeID6) && !orphanWithProcedureDupsIcd10.Contains(procedureDxCodeID6))
							{
								orphanWithProcedureDupsIcd10.Add(procedureDxCodeID6);
							}

							string procedureDxCodeID7 = Convert.ToString(procedure["EncounterDiagnosisID7"]);
							if (orphanIcd10DxCodeIDsWithDupes.Contains(procedureDxCodeID7) && !orphanWithProcedureDupsIcd10.Contains(procedureDxCodeID7))
							{
								orphanWithProcedureDupsIcd10.Add(procedureDxCodeID7);
							}

							string procedureDxCodeID8 = Convert.ToString(procedure["EncounterDiagnosisID8"]);
							if (orphanIcd10DxCodeIDsWithDupes.Contains(procedureDxCodeID8) && !orphanWithProcedureDupsIcd10.Contains(procedureDxCodeID8))
							{
								orphanWithProcedureDupsIcd10.Add(procedureDxCodeID8);
							}
						}
					}
				}

				// promptString2 collects the code names, while promptString is reused for the
				// formatted message. This second prompt runs even if the duplicate prompt above
				// was already accepted.
				string promptString2 = string.Empty;

				//Display the Encounter-Level DX code that are conflicting with procedure-level.
				if (diagnosisMapSource && orphanWithProcedureDupsIcd10.Count > 0)
				{
					foreach (string orphanIcd10DxCodeID in orphanWithProcedureDupsIcd10)
					{
						DataRow[] orphanDxCodeRows = _detail._generalView.encounterChargesControl.DiagnosesLookupDataSource.Select(string.Format("DiagnosisCodeDictionaryID={0}", Convert.ToInt32(orphanIcd10DxCodeID)));
						string orphanDxCode = orphanDxCodeRows.Length > 0 ? Convert.ToString(orphanDxCodeRows[0]["DisplayMember"]) : string.Empty;

						promptString2 += string.Format("{0}\n", orphanDxCode);
					}

					promptString = isApproving ? string.Format(PROMPT_APPROVE_ENCOUNTER_DUPLICATE_ENCOUNTER_LEVEL_CODES_MAPPED_PROCEDURE, promptString2) :
						 string.Format(PROMPT_SAVE_ENCOUNTER_DUPLICATE_ENCOUNTER_LEVEL_CODES_MAPPED_PROCEDURE, promptString2);

					// A No answer here rejects the action even though the earlier duplicate prompt
					// may have been answered Yes.
					if (DialogResult.Yes != MessageBox.Show(promptString, Form.ActiveForm != null ? Form.ActiveForm.Text : Norvavo.Windows.UI.Controllers.AppearanceManager.Strings["application.name"], MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
					{
						return false;
					}
				}

				else if (!diagnosisMapSource && orphanWithProcedureDupsIcd9.Count > 0)
				{
					foreach (string orphanIcd9DxCodeID in orphanWithProcedureDupsIcd9)
					{
						DataRow[] orphanDxCodeRows = _detail._generalView.encounterChargesControl.DiagnosesLookupDataSource.Select(string.Format("DiagnosisCodeDictionaryID={0}", Convert.ToInt32(orphanIcd9DxCodeID)));
						string orphanDxCode = orphanDxCodeRows.Length > 0 ? Convert.ToString(orphanDxCodeRows[0]["DisplayMember"]) : string.Empty;

						promptString2 += string.Format("{0}\n", orphanDxCode);
					}

					promptString = isApproving ? string.Format(PROMPT_APPROVE_ENCOUNTER_DUPLICATE_ENCOUNTER_LEVEL_CODES_MAPPED_PROCEDURE, promptString2) :
						 string.Format(PROMPT_SAVE_ENCOUNTER_DUPLICATE_ENCOUNTER_LEVEL_CODES_MAPPED_PROCEDURE, promptString2);

					if (DialogResult.Yes != MessageBox.Show(promptString, Form.ActiveForm != null ? Form.ActiveForm.Text : Norvavo.Windows.UI.Controllers.AppearanceManager.Strings["application.name"], MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
					{
						return false;
					}
				}
			}
			// Reached when IncludeAddlDiagCodes is off, when no conflicts are found, or when every
			// prompt shown was answered Yes.
			return true;
		}

		/// <summary>
		/// Reviews the primary and secondary eligibility labels and may run a live eligibility
		/// check for each payer. It returns false only if the user cancels a not-eligible or
		/// undetermined dialog. In every other case it returns true, and when the feature is on it
		/// stores the eligibility issue flag in the encounter row's IssueType.
		/// </summary>
		private bool AutomaticEligiblityCheck()
		{
			// Cleared on every call, before the feature gate, so it is false even for practices
			// without the feature.
			_isDraftAutomaticEligibility = false;

			// Keyed by _practiceID. When the feature is off, IssueType is left untouched and the
			// method returns true.
			if (EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices[_practiceID])
			{
				DataRow encounterTableRow = _encounterData.Tables[_EncounterTable].Rows[0];
				string tempPrimaryResults = _detail._generalView.lblPrimaryEligibility.Text;
				string tempSecondaryResults = _detail._generalView.lblSecondaryEligibility.Text;

				// A payer whose policy checkbox is shown but unchecked is treated as having no
				// result, so it skips both the eligible test and the live check below.
				if (_detail._generalView.primaryInsurancePolicyCheckboxLayoutItem.Visibility == LayoutVisibility.Always && _detail._generalView.checkPrimaryPolicyActive.Checked == false)
				{
					tempPrimaryResults = string.Empty;
				}
				if (_detail._generalView.secondaryInsurancePolicyCheckboxLayoutItem.Visibility == LayoutVisibility.Always && _detail._generalView.checkSecondaryPolicyActive.Checked == false)
				{
					tempSecondaryResults = string.Empty;
				}

				// Flag an eligibility issue when a payer's result does not report the patient as eligible
				bool isEligiblityCheckBypassed = true;

				// True when any non-empty label lacks MESSAGE_PATIENT_ELIGIBLE. For example,
				// primary says eligible and secondary is empty, which gives false. Primary
				// non-empty without that text gives true. Later steps may overwrite this value.
				isEligiblityCheckBypassed = (!(tempPrimaryResults != string.Empty ? tempPrimaryResults.Contains(MESSAGE_PATIENT_ELIGIBLE) : true) || !(tempSecondaryResults != string.Empty ? tempSecondaryResults.Contains(MESSAGE_PATIENT_ELIGIBLE) : true)) ? true : false;

				//Check whether the eligibility date falls in the month and year of the date of service
				string[] resultsPrimPayer = tempPrimaryResults != string.Empty ? tempPrimaryResults.Remove(tempPrimaryResults.Length - 1, 1).Split(' ') : null;
				// Drops the label's last character and splits on spaces, so the last word can be
				// tested as a date. An empty label gives null and no parse.
				string[] resultsSecondPayer = tempSecondaryResults != string.Empty ? tempSecondaryResults.Remove(tempSecondaryResults.Length - 1, 1).Split(' ') : null;
				DateTime tempDate = DateTime.MinValue;
				DateTime tempDate1 = DateTime.MinValue;
				// Only the final word is parsed, and the parsed value is used only for its month
				// and year.
				bool primary = resultsPrimPayer != null ? DateTime.TryParse(resultsPrimPayer[resultsPrimPayer.Length - 1].ToString(), out tempDate) : false;
				bool secondary = resultsSecondPayer != null ? DateTime.TryParse(resultsSecondPayer[resultsSecondPayer.Length - 1].ToString(), out tempDate1) : false;

				// A payer needs a live check when its label is non-empty and not contained in
				// MESSAGE_PATIENT_ELIGIBLE_NO_AUTOCHECK.
				bool showmessagePrim = (tempPrimaryResults != string.Empty ? MESSAGE_PATIENT_ELIGIBLE_NO_AUTOCHECK.Contains(tempPrimaryResults) ? false : true : false);
				bool showmessageSec = (tempSecondaryResults != string.Empty ? MESSAGE_PATIENT_ELIGIBLE_NO_AUTOCHECK.Contains(tempSecondaryResults) ? false : true : false);
				// If the label's date falls in the same month and year as the encounter's
				// ServiceDate, the live check for that payer is skipped.
				if(primary){
					if(tempDate.Month.Equals(Convert.ToDateTime(encounterTableRow["ServiceDate"].ToString()).Month)){
					  if(tempDate.Year.Equals(Convert.ToDateTime(encounterTableRow["ServiceDate"].ToString()).Year)){
					   showmessagePrim = false;
					  }
					}
				}

				if(secondary){
					if(tempDate1.Month.Equals(Convert.ToDateTime(encounterTableRow["ServiceDate"].ToString()).Month)){
					  if(tempDate1.Year.Equals(Convert.ToDateTime(encounterTableRow["ServiceDate"].ToString()).Year)){
					   showmessageSec = false;
					  }
					}
				}
				
				Norvavo.Superbill.BrokerServer.Definition.IPatientBroker broker = Norvavo.Superbill.BrokerServer.Definition.BrokerFactory.GetPatientBroker();
				// Returns one row per policy. The loop below treats the first row as the primary
				// payer and the second row as the secondary payer.
				Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse getEligibilityInputs = broker.GetEligibilitySummaryInputs(Convert.ToInt32(encounterTableRow["PatientCaseId"].ToString()), Convert.ToInt32(encounterTableRow["RenderingProviderId"].ToString()), SystemSettingsController.UserId);
				DataTable eligibilityInputTable = getEligibilityInputs.Data.Tables[0];

				// Needing any live check resets the flag, so only the service results below can
				// raise it again.
				if (showmessagePrim || showmessageSec)
					isEligiblityCheckBypassed = false;

				// cnt counts the rows handled. A payer whose showmessage flag is false is skipped
				// with continue, rows after the second are never read, and fewer than two rows
				// simply means fewer checks.
				int cnt = 0;
				foreach (DataRow row in eligibilityInputTable.Rows)
				{
					if (cnt < 2)
					{
						if (cnt == 0)
						{
							cnt++;
							if (!showmessagePrim)
								continue;
						}
						else if (cnt == 1)
						{
							cnt++;
							if (!showmessageSec)
								continue;
						}
						Norvavo.Superbill.Windows.Tasks.Data.EligibilitySummary eligibilitySummary = new Norvavo.Superbill.Windows.Tasks.Data.EligibilitySummary();
						eligibilitySummary.CustomerID = SystemSettingsController.CustomerId;
						eligibilitySummary.PracticeID = _practiceID;
						eligibilitySummary.PolicyGuid = new Guid(row["InsurancePolicyGuid"].ToString());
						eligibilitySummary.ProviderGuid = new Guid(row["ProviderGuid"].ToString());
						eligibilitySummary.UserGuid = new Guid(row["UserGuid"].ToString());
						eligibilitySummary.ServiceTypeCode = "30"; //Health Benefit Plan Coverage  
						eligibilitySummary.ForceEligibilityCheck = false;
						eligibilitySummary.DateOfService = Convert.ToDateTime(encounterTableRow["ServiceDate"].ToString()).Date;

						Norvavo.Superbill.Windows.Tasks.Data.EligibilitySummary eligibilitySummaryResult = null;

						// A new client is created for each payer checked. The analytics event is
						// recorded only when the service returns a result.
						Norvavo.Superbill.Windows.Tasks.Data.EligibilityServiceClient client = new Data.EligibilityServiceClient();
						eligibilitySummaryResult = client.RequestPerformEligibilityCheck(eligibilitySummary);
						if (eligibilitySummaryResult != null)
							AmplitudeClient.Track(_practiceID, new AmplitudeEvent { EventType = "Billing: Perform Auto Eligibility Check" });


						// Only the undetermined and not-eligible statuses prompt the user. Any
						// other status, or a null result, passes silently.
						if (eligibilitySummaryResult != null && (eligibilitySummaryResult.EligibilityStatus == (int)EligibilityStatus.EligibilityCannotBeDetermined || eligibilitySummaryResult.EligibilityStatus == (int)EligibilityStatus.PatientIsNotEligible))
						{
							// Undetermined sets the flag to false and not eligible sets it to
							// true. When both payers prompt, the secondary payer's value wins.
							isEligiblityCheckBypassed = (eligibilitySummaryResult.EligibilityStatus == (int)EligibilityStatus.EligibilityCannotBeDetermined) ? false : true;
							string date = eligibilitySummary.DateOfService == null ? "" : eligibilitySummary.DateOfService.Value.ToString("MM/dd/yyyy");
							string cation = (eligibilitySummaryResult.EligibilityStatus == (int)EligibilityStatus.EligibilityCannotBeDetermined) ? "Eligibility could not be determined for " + row["PlanName"].ToString() + ". Would you like to continue?" : "Patient is not eligible under " + row["PlanName"].ToString() + " for the visit on " + date + ". Would you like to continue?";
							DialogResult choice = new EligibilitySummaryMessageBox(cation) { StartPosition = FormStartPosition.CenterParent, MaximizeBox = false, FormBorderStyle = FormBorderStyle.FixedSingle }.ShowDialog(Form.ActiveForm);
							// Cancel returns before IssueType is written, so the row keeps its
							// earlier value.
							if (choice == DialogResult.Cancel)
							{
								return false;
							}
						}

					}
					// Stops after the first two rows, counting rows that were skipped by continue.
					if (cnt >= 2)
						break;
				}
				// A second practice-level feature can override the flag computed above, using the
				// label texts.
				if (EncountersArea.PatientEligibilityCheckFeatureEnabledPractices[_practiceID])
				{
					if (!string.IsNullOrEmpty(tempPrimaryResults))
					{
						// Removes the last 11 characters of the label before comparing. This
						// requires labels of at least 11 characters. A matching primary label
						// clears the flag.
						if (MESSAGE_PATIENT_NO_ELIGIBILITY_ISSUEFLAG.Contains(tempPrimaryResults.Substring(0, (tempPrimaryResults.Length-11))))
						{
							isEligiblityCheckBypassed = false;
							if (!string.IsNullOrEmpty(tempSecondaryResults))
							{
								// With a primary match, a non-empty secondary label sets the flag
								// again unless its own prefix also matches.
								isEligiblityCheckBypassed = true;
								if (MESSAGE_PATIENT_NO_ELIGIBILITY_ISSUEFLAG.Contains(tempSecondaryResults.Substring(0, (tempSecondaryResults.Length-11))))
								{ 
									isEligiblityCheckBypassed = false;
								}
							}
						}
					}
					else if (string.IsNullOrEmpty(tempPrimaryResults) && !string.IsNullOrEmpty(_detail._generalView.lblPrimaryInsurance.Text))
					{
						// With no primary result but a primary insurance shown, the stored
						// IssueType is kept as is.
						isEligiblityCheckBypassed = Convert.ToBoolean(_encounterData.Tables[_EncounterTable].Rows[0]["IssueType"]);
					}
				}
				// Writes the final flag into the first encounter row for saving.
				_encounterData.Tables[_EncounterTable].Rows[0]["IssueType"] = isEligiblityCheckBypassed ? true : false;
			}
			return true;
		}

		/// <summary>
		/// Returns false when the primary payer supports attached documents but the case's
		/// condition does not fit its insurance program. Employment-related cases need program code
		/// WC, and auto-accident cases need AM. In every other case it returns true.
		/// </summary>
		private bool ValidateWorkercompInsuranceCaseConditions()
		{
			bool isValidated = true;

			bool isAutoConditionEnabled = (Convert.ToBoolean(_detail._selectedCase["AutoAccidentRelatedFlag"]))
				|| (Convert.ToBoolean(_detail._selectedCase["EmploymentRelatedFlag"]));

			// A DBNull value here counts as not supported, so the condition check is skipped and
			// the result is true.
			if (_detail._selectedCase["IsPrimaryPayerSupportAttachedDocuments"] != DBNull.Value
				&& Convert.ToBoolean(_detail._selectedCase["IsPrimaryPayerSupportAttachedDocuments"]))
			{
				if (isAutoConditionEnabled)
				{
					// Employment-related is tested first, so a case flagged as both
					// employment-related and auto-accident is held to WC only.
					if (Convert.ToBoolean(_detail._selectedCase["EmploymentRelatedFlag"]))
					{
						isValidated = (Convert.ToString(_detail._selectedCase["PrimaryInsuranceProgramCode"]).Trim() == "WC");
					}
					else if (Convert.ToBoolean(_detail._selectedCase["AutoAccidentRelatedFlag"]))
					{
						isValidated = (Convert.ToString(_detail._selectedCase["PrimaryInsuranceProgramCode"]).Trim() == "AM");
					}
				}
			}
			return isValidated;
		}
		/// <summary>
		/// True only when the system setting and the user's encounter option both enable code
		/// checks on approval.
		/// </summary>
		private bool PerformCheckCodeOnApproval()
		{
			//Check if scrubbing is allowed for customer - then user preference will be used to validate
			bool performCheckCode = false;
			if (SystemSettingsController.EOCheckCodesOnApproval() && _encounterOptions.EOCheckCodesOnApproval)
			{
				performCheckCode = true;
			}
			return performCheckCode;
		}

		#endregion

		#region Detail View Event Handlers

		/// <summary>
		/// Unapproval requires both the delete-claim and delete-payment permissions. It also
		/// requires a Yes confirmation and a successful UnapproveEncounter, and only then closes
		/// the task.
		/// </summary>
		private void Detail_Unapprove(object sender, EventArgs e)
		{
			if (!SystemSettingsController.HasPermission(SecurityPermission.DeleteClaim) ||
				!SystemSettingsController.HasPermission(SecurityPermission.DeletePayment))
			{
				MessageBoxHelper.ShowInformation(PROMPT_DELETE_CLAIM_AND_PAYMENT_PERMISSION_REQUIRED);
				return;
			}
			// Any answer other than Yes leaves the encounter unchanged.
			if (DialogResult.Yes != MessageBox.Show(PROMPT_UNAPPROVE_ENCOUNTER, Form.ActiveForm != null ? Form.ActiveForm.Text : Norvavo.Windows.UI.Controllers.AppearanceManager.Strings["application.name"], MessageBoxButtons.YesNo))
			{
				return;
			}
			
			if( !UnapproveEncounter(_encounterID) )
			{
				return;
			}
			
			// Marks the task as having a result and suppresses the closing message, so Close does
			// not prompt.
			_result = true;

            if (ClosingMessage != null)
            {
                ClosingMessage.ShowMessage = false; 
            }
			Close();
		}

		/// <summary>
		/// Validates the data, tidies the EDI notes on each procedure, runs the orphan code prompts
		/// with save wording, then saves the encounter as Rejected and closes. Each step stops the
		/// handler on failure.
		/// </summary>
		private void Detail_Reject(object sender, EventArgs e)
		{
			ArrayList errors;

			if (!ValidateData(out errors))
			{
				DisplayErrors(errors);
				return;
			}
			// Normalizing is skipped when the procedures table is missing or empty.
			if (_encounterData.Tables.Contains(_ProceduresTable) &&
				null != _encounterData.Tables[_ProceduresTable] &&
				0 < _encounterData.Tables[_ProceduresTable].Rows.Count)
			{
				foreach (DataRow row in _encounterData.Tables[_ProceduresTable].Rows)
				{
					if (row.RowState != DataRowState.Deleted)
					{
						// A null, DBNull or blank reference code clears both the code and the
						// note, so no note is saved without a code.
						if (null == row["EDIServiceNoteReferenceCode"] ||
							typeof(DBNull) == row["EDIServiceNoteReferenceCode"].GetType() ||
							(typeof(String) == row["EDIServiceNoteReferenceCode"].GetType() && 1 > ((String)row["EDIServiceNoteReferenceCode"]).Trim().Length))
						{
							row["EDIServiceNoteReferenceCode"] = DBNull.Value;
							row["EDIServiceNote"] = DBNull.Value;
						}
						else
						{
							// When a reference code is present, the note is cast to String and so
							// must hold a string value.
							row["EDIServiceNote"] = ConversionUtil.ParseEDINote((String)row["EDIServiceNote"]);
						}
						// Commits the pending edits on the row before validation and save read it.
						row.EndEdit();
					}
				}
			}

			// false selects the save wording in the prompts. A No answer leaves the encounter
			// unsaved and the task open.
			if (!ValidateOrphanDxCodes(false))
			{
				return;
			}

			// _encounterID is passed by ref, so SaveEncounter can update it.
			if (!SaveEncounter(_encounterData, ref _encounterID, EncounterStatus.Rejected))
			{
				return;
			}
            
            _result = true;
            UpdateEncounterEvent();

            if (ClosingMessage != null)
            {
                ClosingMessage.ShowMessage = false;
            }
			Close();
		}

		/// <summary>
		/// Runs ValidateData with its extra flag, then the code check. The success message is shown
		/// only when both pass.
		/// </summary>
		private void Detail_PerformCodeCheck(object sender, EventArgs e)
		{
			ArrayList errors;

			if (!ValidateData(out errors, true))
			{
				DisplayErrors(errors);
				return;
			}
			if (!PerformCodeCheck(out errors))
			{
				// With no errors the check could not run, and its own message stays shown.
				if (errors.Count > 0)
					DisplayErrors(errors);
				return;
			}
			// Shown in the detail view rather than in a dialog.
			_detail.ErrorMessage = "Code check did not find any errors.";
			_detail.DisplayMessage = true;
		}

		/// <summary>
		/// Opens the claim browser as a new task, pre-filtered to claims whose EncounterID equals
		/// this encounter.
		/// </summary>
		private void Detail_ShowClaims(object sender, EventArgs e)
		{
			SearchCriteria searchCriteria = new SearchCriteria();
			searchCriteria.Query = _encounterID.ToString();
			searchCriteria.QueryDomain = "EncounterID";

			ClaimBrowserTaskParameters taskParameters = new ClaimBrowserTaskParameters();
			taskParameters.Add("SearchCriteria", searchCriteria);

			TaskRequest request = new TaskRequest();
			request.TaskName = "Claim Browser";
			request.RequestMode = RequestMode.NewTask;
			request.Parameters = taskParameters;
			// Shares the procedure selector's result handler. That handler clears Blocked and adds
			// a procedure only for a successful DataRowViewResultObject.
			request.ResultHandler = Detail_ShowProcedureSelector_Result;
			OnSwitchTo(request);
		}

		/// <summary>
		/// Opens the messages task, linked to this encounter by the EncounterGuid from the first
		/// row of the first table.
		/// </summary>
		private void Detail_CreateMessage(object sender, EventArgs e)
		{
			TaskRequest request = new TaskRequest("messages-task");
			request.RequestMode = RequestMode.NewTask;

			Norvavo.Superbill.Windows.Tasks.Domain.GeneralParameters taskParameters = new Norvavo.Superbill.Windows.Tasks.Domain.GeneralParameters();
			taskParameters.Add("MessageEntityReferenceType", Norvavo.Superbill.BrokerServer.Definition.MessageEntityReferenceType.Encounter);
			taskParameters.Add("MessageEntityReferenceGuid", _encounterData.Tables[0].Rows[0]["EncounterGuid"].ToString());
			request.Parameters = taskParameters;
			OnSwitchTo(request);
		}

		/// <summary>
		/// Opens the procedure selector as a modal dialog, seeded with the search text. While it
		/// runs, this task is blocked.
		/// </summary>
		private void Detail_ShowProcedureSelect(string initialSearch)
		{
			TaskRequest request = new TaskRequest();
			request.TaskName = "Procedure Selector";
			request.RequestMode = RequestMode.ModalDialog;
			request.Parameters = new InitialStringSelectorParameters(_practiceID, initialSearch, TaskName, _encounterID);
			request.ResultHandler = new TaskResultHandler(Detail_ShowProcedureSelector_Result);
			bool result = OnSwitchTo(request);

			if (result)
			{
				// Blocking happens only when OnSwitchTo reports the task started.
				// Detail_ShowProcedureSelector_Result clears it.
				Blocked = true;
				BlockReason = "Please close the Select Procedure window first";
				BlockTask = request.RunningTask;
			}

		}

		/// <summary>
		/// Unblocks first, whatever the result is. A procedure is added only when the result is a
		/// successful DataRowViewResultObject.
		/// </summary>
		private void Detail_ShowProcedureSelector_Result(object sender, ResultEventArgs e)
		{
			Blocked = false;
			DataRowViewResultObject resultObject = e.ResultObject as DataRowViewResultObject;

			if (null != resultObject && resultObject.Success)
			{
				_detail.AddProcedure(resultObject.DataRowView);
			}
		}

        /// <summary>
        /// Diagnosis counterpart of Detail_ShowProcedureSelect, with its own block reason and
        /// result handler.
        /// </summary>
        private void Detail_ShowDiagnosisSelect(string initialSearch)
        {
            TaskRequest request = new TaskRequest();
            request.TaskName = "Diagnosis Selector";
            request.RequestMode = RequestMode.ModalDialog;
            request.Parameters = new InitialStringSelectorParameters(_practiceID, initialSearch, TaskName, _encounterID);
            request.ResultHandler = new TaskResultHandler(Detail_ShowDiagnosisSelector_Result);
            bool result = OnSwitchTo(request);

            if (result)
            {
                Blocked = true;
                BlockReason = "Please close the Select Diagnosis window first";
                BlockTask = request.RunningTask;
            }
        }

        /// <summary>
        /// Unblocks, then adds the chosen diagnosis only on a successful DataRowViewResultObject.
        /// </summary>
        private void Detail_ShowDiagnosisSelector_Result(object sender, ResultEventArgs e)
        {
            Blocked = false;
            DataRowViewResultObject resultObject = e.ResultObject as DataRowViewResultObject;

            if (null != resultObject && resultObject.Success)
            {
                _detail.AddDiagnosis(resultObject.DataRowView);
            }
        }

		/// <summary>
		/// Opens the patient detail as a modeless dialog for the patient of the current encounter
		/// row. Nothing opens unless _patientID is positive.
		/// </summary>
		private void Detail_ShowPatientDetail(object sender, EventArgs e)
		{
			DataRowView dataRow = _detail._encounterBM.Current as DataRowView;
			// A direct cast, so PatientID must hold a boxed int. DBNull would throw here.
			PatientID = (int)dataRow["PatientID"];

			if (_patientID > 0)
			{
				TaskRequest request = new TaskRequest();
				request.TaskName = "Patient Detail";
				request.RequestMode = RequestMode.ModelessDialog;
				request.Parameters = new SimpleDetailParameters(_patientID, true);
				request.ResultHandler = Detail_ShowPatientDetail_Result;
				OnSwitchTo(request);
			}
		}

		/// <summary>
		/// On success, updates the patient shown on the encounter and the patient ID, then shows
		/// that patient's alerts. Exceptions go to ExceptionHandler.
		/// </summary>
		private void Detail_ShowPatientDetail_Result(object sender, ResultEventArgs e)
		{
			try
			{
				DataRowViewResultObject result = (DataRowViewResultObject)e.ResultObject;

				if (result.Success)
				{
					_detail.UpdatePatient(result.DataRowView);
					PatientID = Convert.ToInt32(result.DataRowView["PatientID"]);
					DisplayPatientAlerts(_patientID);
				}
			}
			catch(Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				// Runs even on failure, so the next activation focuses the case button.
				_setFocusTo = EncounterDetailControl.FocusedControl.CaseBtn;
			}
		}

		/// <summary>
		/// Applies the pending focus target, defaulting to the appointment button. It then clears
		/// the target so each request is used once.
		/// </summary>
		public override void OnTaskActivated()
		{
			if (EncounterDetailControl.FocusedControl.None == _setFocusTo)
			{
				_setFocusTo = EncounterDetailControl.FocusedControl.AppointmentBtn;
			}
			_detail.SetFocusToControl(_setFocusTo);
			// Reset before base.OnTaskActivated, so a target set during that call is kept for the
			// next activation.
			_setFocusTo = EncounterDetailControl.FocusedControl.None;
			base.OnTaskActivated();

			_detail.DeregisterReregisterEditValueChangedEvent();
		}

		/// <summary>
		/// When a patient is already chosen, the user must confirm a replacement. The wording
		/// differs while editing. The selector then opens as a modal dialog and blocks this task.
		/// </summary>
		private void Detail_ShowPatientSelect(object sender, EventArgs e)
		{
			if (_patientID > 0)
			{
				if (!_editing && !Confirm(PROMPT_SELECT_PATIENT))
				{
					return;
				}
				if (_editing && !Confirm(PROMPT_SELECT_EXISTING_PATIENT))
				{
					return;
				}
			}

			TaskRequest request = new TaskRequest();
			request.TaskName = "Patient Selector";
			request.RequestMode = RequestMode.ModalDialog;
			request.Parameters = new SelectorParameters(TaskName, _encounterID);
			request.ResultHandler = Detail_ShowPatientSelector_Result;

			// Blocks only if the selector actually started. Detail_ShowPatientSelector_Result is
			// the handler for its result.
			if (OnSwitchTo(request))
			{
				Blocked = true;
				BlockTask = request.RunningTask;
				BlockReason = MESSAGE_SELECT_PATIENT;
			}
		}

		#endregion
	}
}
