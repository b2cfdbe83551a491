/*
 * Shared base for the insurance policy detail tasks, driving the InsurancePolicyDetailControl held
 * in _detail. BindGeneral fills the gender, relationship, country and release-of-information
 * lists. A plan chosen through the select-plan handler is copied into the control, its program
 * types are reloaded and the eligibility check button is toggled. Opening the plan starts an
 * Insurance Plan Detail task and blocks this window until that task's result handler unblocks it
 * and refreshes the plan. _detail is never assigned here, so it must be set before these methods
 * run.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Data;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Exceptions;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients
{
    public abstract class InsurancePolicyDetailBaseTask : GenericDetailTaskController
    {
        #region Instance variables

        protected const string newHelpTopicID = "31";
        protected const string editHelpTopicID = "";
        protected const string auditType = "11";

        protected InsurancePolicyDetailControl _detail;
        /// <summary>
        /// Set true once a plan is chosen successfully. It is not read in this class.
        /// </summary>
        protected bool _setInsurancePolicyFocus;

        #endregion
        #region Private Methods
        /// <summary>
        /// Rebuilds the program-type list for the plan's InsuranceProgramCode. A null record, or a
        /// null or DBNull code, clears the list, while a failed broker response leaves the existing
        /// list in place.
        /// </summary>
        protected void UpdateInsuranceProgramType(DataRowView insurancePlanRecord)
        {
            try
            {
                if (insurancePlanRecord == null)
                {
                    _detail.InsuranceProgramType = null;
                    return;
                }
                object insuranceProgramCode = insurancePlanRecord["InsuranceProgramCode"];
                if (DBNull.Value == insuranceProgramCode || insuranceProgramCode == null)
                {
                    _detail.InsuranceProgramType = null;
                    return;
                }
                IGeneralBroker broker = BrokerFactory.GetGeneralBroker();
                QueryServiceResponse response = broker.GetInsuranceProgramTypes(insuranceProgramCode.ToString());
                if (response.Success)
                {
                    // DisplayName joins code and name, so type code A with name B shows as "A -
                    // B".
                    DataHelper.AddExpressionColumn(response.Data.Tables[0], "DisplayName", typeof(string),
                                                   "InsuranceProgramTypeCode+' - '+TypeName");

                    IDictionary<int, string> dict = new Dictionary<int, string>();

                    foreach (DataRowView row in response.Data.Tables[0].DefaultView)
                    {
                        // Add throws on a repeated InsuranceProgramTypeID. The catch below then
                        // reports it, and the control keeps its previous list.
                        dict.Add((int)row["InsuranceProgramTypeID"], Convert.ToString(row["DisplayName"]));
                    }

                    DataTable dict_Datatable = DataHelper.CreateReferenceDataTable<int>("InsuranceProgramTypes",
                                                                                       "InsuranceProgramTypeID",
                                                                                       "DisplayName", dict);
                    _detail.InsuranceProgramType = DataHelper.AddNoneRecord(dict_Datatable, "DisplayName",
                                                                            "InsuranceProgramTypeID",
                                                                            "None");
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
        }

        protected void BindGeneral()
        {
            try
            {
                // The wait cursor is restored in finally even when a broker call throws. Any list
                // whose response fails keeps its previous value.
                Cursor.Current = Cursors.WaitCursor;

                IGeneralBroker broker = BrokerFactory.GetGeneralBroker();

                // bind the Gender Pull Down
                QueryServiceResponse response = broker.GetGenderCodes();
                if (response.Success)
                    _detail.Genders = response.Data;

                // bind the Relationships Pull Down
                response = broker.GetRelationshipCodes();
                if (response.Success)
                    _detail.Relations = response.Data;

                // bind the Country Pull Down
                response = broker.GetCountryCodes();
                if (response.Success)
                    _detail.Countries = new DataView(response.Data.Tables["COUNTRIES"]);

                // PATIENTRECORDRELEASEDESCRIPTION
                IDictionary<char, string> dict = new Dictionary<char, string>();

                dict.Add('I', "I - Informed Consent to Release Medical Information for Conditions or Diagnoses Regulated by Federal Statutes");
                dict.Add('Y', "Y - Yes, Provider has a signed Statement Permitting Release of Medical Billing Data Related to a Claim");

                // These options are built locally, keyed by their one-letter code. AddNoneRecord
                // is given an empty display text here, unlike the "None" text used for program
                // types.
                DataTable dict_Datatable = DataHelper.CreateReferenceDataTable<char>("ReleaseOfInformationOptions", "ReleaseOfInformation", "ReleaseOfInformationDescription", dict);

                _detail.ReleaseOfInformation = DataHelper.AddNoneRecord(dict_Datatable, "ReleaseOfInformationDescription", "ReleaseOfInformation", String.Empty);
               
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

        protected void Detail_SelectInsurancePlan_Result(object sender, ResultEventArgs e)
        {
            // Clears the block whatever the picker returned.
            this.Blocked = false;

            DataRowViewResultObject result = e.ResultObject as DataRowViewResultObject;

            if (result != null && e.ResultObject.Success)
            {
                _detail.UpdateInsurancePlan(result.DataRowView);
                UpdateInsuranceProgramType(result.DataRowView);
                _setInsurancePolicyFocus = true;
            }
            // This runs whether or not the selection succeeded. With no result or no row, -1 goes
            // to the broker as the plan ID, and a failed result that still carries a row uses that
            // row's plan.
            _detail.EnableDoCheck(EligibilityHelper.GetSupportEligibilityCheckFlag(result == null || result.DataRowView == null ? -1 : Convert.ToInt32(result.DataRowView["InsuranceCompanyPlanID"])));
			if(!_detail.Visible)
				_detail.Visible = true;

			_detail.InsuranceProgramTypeValueChanged();
        }

        protected void Detail_ShowInsurancePlan(object sender, EventArgs e)
        {
            // Only a positive plan ID opens the plan window. Otherwise nothing happens.
            if (_detail.InsurancePlanID > 0)
            {
                TaskRequest task = new TaskRequest();
                task.TaskName = "Insurance Plan Detail";
                task.RequestMode = RequestMode.Detail;
                task.Parameters = new SimpleDetailParameters(_detail.InsurancePlanID, true);
                task.ResultHandler = Detail_ShowInsurancePlan_Result;

                // The block is set only when OnSwitchTo reports the task started. BlockTask ties
                // it to that running task, and Detail_ShowInsurancePlan_Result lifts it.
                bool done = OnSwitchTo(task);
                if (done)
                {
                    Blocked = true;
                    BlockReason = "Please close the Edit Insurance Plan window before returning to the Insurance Policy window";
                    BlockTask = task.RunningTask;
                }
            }
        }

        private void Detail_ShowInsurancePlan_Result(object sender, ResultEventArgs e)
        {
            // Unblocks before checking the result, so this window is released whatever the plan
            // window returned.
            this.Blocked = false;

            DataRowViewResultObject result = e.ResultObject as DataRowViewResultObject;

            if (result == null || result.Success == false)
                return;
            // Passes false as the second argument, unlike the select-plan handler, which calls the
            // one-argument overload.
            _detail.UpdateInsurancePlan(result.DataRowView, false);
        }

        #endregion

    }
}
