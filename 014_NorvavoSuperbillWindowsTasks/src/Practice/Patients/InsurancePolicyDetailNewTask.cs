/*
 * Adds a new insurance policy to an existing patient case. The constructor reads the required
 * PracticeID and PatientCaseID, fetches the case DataSet through the patient broker and adds
 * display columns to it. It then appends a new row to the INSURANCEPOLICIES view with the next
 * precedence and binds the policy, patient and guarantor views to a shared detail control. On
 * first activation in add mode it opens the modal Insurance Plan Selector. Eligibility checks run
 * as modal tasks that block this one until their result handler appends a history row. Saving
 * validates the form, sends the whole DataSet back, closes the task, and reports the success flag
 * and the new row from OnUnload.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;

using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients
{
	[TaskName("Insurance Policy Detail New")]
	public class InsurancePolicyDetailNewTask : InsurancePolicyDetailBaseTask
	{
		/// <summary>
		/// Private binding context that BindData hands to the detail control, so the Position set
		/// in the constructor decides which policy row the control edits, and the eligibility
		/// completion handler reads Current from this same context.
		/// </summary>
		private BindingContext _bindingContext = new BindingContext();
		/// <summary>
		/// Both IDs stay -1 only until ReadParameters, which throws if either is missing;
		/// _patientCaseID is later replaced by the ID the save returns.
		/// </summary>
		private int _practiceID = -1;
		private int _patientCaseID = -1;
		private DataSet _patientCaseData;
		private DataView _insuranceData;
		private DataView _patientData;
		private DataView _guarantorData;
		/// <summary>
		/// The row created by AddNew for the policy being added; the eligibility check task,
		/// eligibility history rows and the unload result all read it.
		/// </summary>
		private DataRowView _newRow;
		private DataView _eligibilityData;
		/// <summary>
		/// Stays false until SavePatientCaseData succeeds; OnUnload reports it to the caller.
		/// </summary>
		private bool _result;
		/// <summary>
		/// Lets OnTaskActivated open the plan selector only on the first activation.
		/// </summary>
		private bool _firstTimeActivate = true;

		#region Constants
		private const string _ValidationError_Insurance = "Please select an Insurance Company.";
		private const string _ValidationError_PolicyNumber = "Please provide a Policy Number. Claims can not be processed without a valid policy number.";
		private const string _ValidationError_InsuredPanel = "All of the Insured information needs to be filled out.";
		private const string _ValidationError_EffectiveStart = "Warning: Please provide Effective Start date.";
		private const string _ValidationError_EffectiveEnd = "Warning: Please provide Effective End date.";
		private const string _ValidationError_SSNIncorrectLength = "The SSN you provided is not the correct length. SSNs must have 9 digits.";
		/// <summary>
		/// These parameter names also serve as column names when the constructor fills the new row.
		/// </summary>
		public const string ParameterPracticeID = "PracticeID";
		public const string ParameterPatientCaseID = "PatientCaseID";
		public const string ParameterGuid = "Guid";
		#endregion Constants

		public InsurancePolicyDetailNewTask(GeneralParameters parameters)
		{
			// The same instance is kept as both the generic _control and the typed _detail;
			// Editing false puts the control in add mode.
			_control = _detail = new InsurancePolicyDetailControl(true, false);
			_detail.Editing = false;
			_detail.Cancel += new EventHandler(this.Detail_Cancel);
			_detail.Save += new EventHandler(this.Detail_Save);
			// Ctrl+S goes through the same Detail_Save path, so keyboard saves get the same
			// validation.
			this.RegisterShortcut(new ShortcutEntry(new EventHandler(Detail_Save), Shortcut.CtrlS, typeof(Norvavo.Superbill.Windows.UI.Controls.SaveButton)));

			_detail.EligibilityTabSelected += new EventHandler(Detail_ElegibilityTabSelected);
			_detail.DoEligibilityCheck += new EventHandler(Detail_DoEligibilityCheck);
			_detail.SaveAndAddAnother += new EventHandler(Detail_SaveAndAddAnother);
			_detail.SelectInsurancePlan += new EventHandler(Detail_SelectInsurancePlan);
			_detail.ViewEligibilityCheck += new EventHandler(Detail_ViewEligibilityCheck);
			_detail.ShowInsurancePlan += new EventHandler(Detail_ShowInsurancePlan);

			// Must run before the fetch, because it sets the _patientCaseID that the fetch uses.
			ReadParameters(parameters);

			_patientCaseData = FetchPatientCaseData(_patientCaseID);
			_insuranceData = _patientCaseData.Tables["INSURANCEPOLICIES"].DefaultView;
			_patientData = _patientCaseData.Tables["PATIENT"].DefaultView;
			_guarantorData = _patientCaseData.Tables["PATIENTGUARANTOR"].DefaultView;
			_eligibilityData = _patientCaseData.Tables["ELIGIBILITYCHECKHISTORY"].DefaultView;
			
			//Insert a new row

			_newRow = _insuranceData.AddNew();
				
			// Find if there is already an insurance in place and which its precedence is

			int maxPrecedenceValue = 1;
			
			// Takes the highest existing precedence among rows the view's filter admits; the row
			// from AddNew is still pending and has no precedence yet. Example: existing
			// precedences 1 and 2 give 2, so the new policy gets 3; with no policies Compute
			// returns DBNull and the default 1 stays.
			object obj = _insuranceData.Table.Compute("MAX(PRECEDENCE)", _insuranceData.RowFilter);

			if (obj != System.DBNull.Value)
			{
				maxPrecedenceValue = (int)obj + 1;
			}
			
			_newRow[ParameterPracticeID] = _practiceID;
			_newRow[ParameterPatientCaseID] = _patientCaseID;
			_newRow["Precedence"] = maxPrecedenceValue;
			_newRow["Active"] = true;
			_newRow["Deletable"] = true;

			// The view lists the pending new row last, so Count - 1 selects it for editing.
			_bindingContext[_insuranceData].Position = _insuranceData.Count - 1;

			BindGeneral();
			BindData();

			// Ignore the error messages for newly created Policies since it is empty.
			ValidateInsurancePolicyData(true);

			// if we are not editing then hide the detail panel
			if (!_editing) _detail.Visible = false;
		}

		/// <summary>
		/// Eligibility is offered only when the owning section is a PracticeController whose
		/// software features allow eligibility requests; in every other case it is disabled.
		/// </summary>
		public override void OnLoadTask()
		{
			bool eligibilityFeature = false;
			PracticeController pc = this.Section as PracticeController;

			if (pc!=null)
				eligibilityFeature = pc.SoftwareFeatures.AllowFeature(SoftwareFeature.EligibilityRequestProcessing);

			_detail.AllowEligibility = eligibilityFeature;
			base.OnLoadTask ();
		}

		//
		// Event Handler: Detail VIEW ELIGIBILITY CHECK Selected
		//
		private void Detail_ViewEligibilityCheck(object sender, EventArgs e)
		{
			TaskRequest request = new TaskRequest();
			request.TaskName = "Eligibility Report View Task";

			// Passes the history row currently selected in the eligibility grid to the report
			// view.
			DataRowView currentRow = _detail.EligibilityCurrentRow;
			request.Parameters = new GeneralParameters("Data", currentRow);
			((GeneralParameters)request.Parameters).Add("Unique", Guid.NewGuid(), true);
			this.OnSwitchTo (request);
		}

		/// <summary>
		/// Re-enables the check button and restores the cursor before recording the result, then
		/// adds a history row for the policy at the binding context's current position directly to
		/// the table.
		/// </summary>
		private void _eligibilityCheckAsync_RunWorkerCompleted (object sender, RunWorkerCompletedEventArgs e)
		{
			_detail.EnableDoCheck(true);
			_detail.Cursor = Cursors.Default;

			EligibilityHelper.EligibilityCheckResult result = (EligibilityHelper.EligibilityCheckResult)e.Result;
				
			DataRowView insuranceData = (_bindingContext[_insuranceData].Current as DataRowView);

			DataRow newRow = _eligibilityData.Table.NewRow();
			newRow["RequestDate"] = DateTime.Now;
			newRow["PayerName"] = insuranceData["InsuranceCompanyName"];
			newRow["InsurancePolicyID"] = insuranceData["InsurancePolicyID"];
			newRow["EligibilityStatus"] = (int)result.EligibilityStatus;
			if (result.XML != null) newRow["Response"] = result.XML;
			_eligibilityData.Table.Rows.Add(newRow);

		}

		//
		// Event Handler: Detail DO ELIGIBILITY CHECK Selected
		//
		private void Detail_DoEligibilityCheck (object sender, EventArgs e)
		{
			TaskRequest request = new TaskRequest();
			request.TaskName = "Eligibility Check Task";

			// The check task gets the new policy row and the history view, so it can prefill its
			// request.
			request.Parameters = new GeneralParameters();
			((GeneralParameters)request.Parameters).Add("Prepopulated", true );
			((GeneralParameters)request.Parameters).Add("Data", _newRow);
			((GeneralParameters)request.Parameters).Add("EligibilityCheckResult", _eligibilityData);
			request.RequestMode = RequestMode.Modal;
			request.ResultHandler = new TaskResultHandler(Eligibility_Check_Task_Result);

			// Start the task. Return value indicates whether the task has started successfully
			if (this.OnSwitchTo (request) == true)
			{
				this.Blocked = true;
				this.BlockReason = "Please close the Eligibility Check window before returning to Insurance Policy editing";
				this.BlockTask = request.RunningTask;
			}
		}

		private void Eligibility_Check_Task_Result (object sender, ResultEventArgs e)
		{
			// Unblocking comes before the success test, so a failed or cancelled check still
			// releases this task.
			this.Blocked = false;
			this.BlockTask = null;
			// Process the result

			if (!e.ResultObject.Success) return; // An error occurred

			// Process the result

			EligibilityHelper.EligibilityCheckResult eligibilityCheckResult = (EligibilityHelper.EligibilityCheckResult)((HashtableResultObject) e.ResultObject).Hashtable["CheckResult"];

			// AddNew followed by EndEdit commits the history row to the table; reassigning the
			// data source afterwards makes the grid show it.
			DataRowView newRecordView = _eligibilityData.AddNew();
			// The payer name is read from _newRow, the policy being added.
			newRecordView["PayerName"] = _newRow["InsuranceCompanyName"];
			newRecordView["RequestDate"] = DateTime.Now;
			newRecordView["EligibilityStatus"] = (int)eligibilityCheckResult.EligibilityStatus;
			if (eligibilityCheckResult.XML!=null) newRecordView["Response"] = eligibilityCheckResult.XML;

			newRecordView.EndEdit();
			_detail.EligibilityDataSource = _eligibilityData;
		}


		//
		// Event Handler: Detail ELIGIBILITY TAB Selected
		//

		private void Detail_ElegibilityTabSelected(object sender, EventArgs e)
		{
			_detail.EligibilityDataSource = _eligibilityData; 
			// Column definitions are reloaded from the named resource each time the tab is
			// selected.
			_detail.EligibilityColumns    = EligibilityHelper.FetchColumnData((string)LoadNamedResource("Eligibility History View", "ColumnDefinitions"));
		}

		// Reading DEFAULTS from Parameters
		protected void ReadParameters (GeneralParameters parameters)
		{
			// Required parameters

			if (parameters.ContainsKey (ParameterPatientCaseID))
				_patientCaseID = Convert.ToInt32(parameters[ParameterPatientCaseID]);
			else
				throw new ApplicationException ("Invalid task parameters. PatientCaseID is required.");

			// PatientCaseID is checked first, so when both are missing only the PatientCaseID
			// error is raised.
			if (parameters.ContainsKey (ParameterPracticeID))
				_practiceID = Convert.ToInt32(parameters[ParameterPracticeID]);
			else
				throw new ApplicationException ("Invalid task parameters. PracticeID is required.");		

			// All other parameters are optional

		}	

		protected void StartInsurancePlanSelectorTask ()
		{
			//Start the Insurance Plan Selector
			int insurancePolicyID = -1;
			
			TaskRequest selectorTask = new TaskRequest("Insurance Plan Selector");
			selectorTask.RequestMode = RequestMode.Modal;
			// The selector starts with -1 as the selected ID, and its result goes to
			// Detail_SelectInsurancePlan_Result.
			selectorTask.Parameters = new SelectorParameters(TaskName, insurancePolicyID, "Insurance Policy");
			selectorTask.ResultHandler = new TaskResultHandler(Detail_SelectInsurancePlan_Result);
			
			bool switching = this.OnSwitchTo(selectorTask);
			if(switching)
			{
				this.Blocked = true;
				this.BlockReason = "Please close the Select Insurance Plan window first";

				// While the modal selector runs, this task stays blocked with the reason shown
				// above.
				this.BlockTask = selectorTask.RunningTask;
			}
		}

		protected void StartInsurancePolicyTask ()
		{
			//Start a new Insurance Policy task

			GeneralParameters parameters = new GeneralParameters();
			parameters.Add (ParameterPatientCaseID, _patientCaseID);
			parameters.Add (ParameterPracticeID, _practiceID);
			// The new task reuses this case and practice; after a save, _patientCaseID already
			// holds the ID the server returned.
			parameters.Add (ParameterGuid, Guid.NewGuid().GetHashCode(), true);

			TaskRequest newTask = new TaskRequest("Insurance Policy Detail New");
			newTask.RequestMode = RequestMode.NonModal;
			newTask.Parameters = parameters;
			this.OnSwitchTo (newTask);
		}		

		private void Detail_Cancel (object sender,EventArgs e)
		{
			this.Close();
		}

		private void Detail_Save (object sender,EventArgs e)
		{			
			// Validate before saving
			if (ValidateInsurancePolicyData(false))
			{
				// Save the data
				_result = SavePatientCaseData(_patientCaseData);

				// Close the form
				if (_result) this.Close();
			}
		}

		/// <summary>
		/// The next task is started while this one is still open, and this task closes only
		/// afterwards; neither step happens if the save fails.
		/// </summary>
		private void Detail_SaveAndAddAnother(object sender, EventArgs e)
		{			
			// Validate before saving
			if (ValidateInsurancePolicyData(false))
			{
				// Save the data
				_result = SavePatientCaseData(_patientCaseData);

				// Start the next PolicT task. That is, call "Insurance Policy New Task" again. 
				// This is essentially the same as clicking on "Add Secondary Insurance" button from the previous screen
				if (_result) StartInsurancePolicyTask();

				// Close the form
				if (_result) this.Close();
			}
		}
		
		/// <summary>
		/// With loadingData true, the first failing check returns true at once and leaves
		/// DisplayMessage untouched. With it false, every failing check adds its own line, and a
		/// valid form writes an empty message that clears earlier errors.
		/// </summary>
		private bool ValidateInsurancePolicyData(bool loadingData)
		{
			string errorMessage = "";
			bool isValid = true;

			//The insurance name is a require field by the uDataSet schema.
			if (_detail.Insurance.Text.Trim().Length < 1)
			{
				if (loadingData)
				{
					// No need to worry for empty data
					return true;
				}

				errorMessage += _ValidationError_Insurance + "\n";
				isValid = false;
			}

			// SSN is checked by length only: empty passes, "12345678" fails with 8 characters, and
			// any 9 characters pass.
			if (!string.IsNullOrEmpty(_detail.SSN) && _detail.SSN.Length != 9)
			{
				if (loadingData)
				{
					return true;
				}

				errorMessage += _ValidationError_SSNIncorrectLength + "\n";
				isValid = false;
			}

			_detail.DisplayMessage = errorMessage;

			return isValid;
		}

		private void Detail_SelectInsurancePlan (object sender, EventArgs e)
		{
			StartInsurancePlanSelectorTask();
		}
		
		private void BindData ()
		{
			try
			{
				_detail.BindingContext = _bindingContext;
				_detail.Data = _insuranceData;
				_detail.PatientData = _patientData;
				_detail.GuarantorData = _guarantorData;
				
				// Builds "First Last <ID>" from the first PATIENT row, dropping null names and
				// showing the ID only when it is non-null and not 0; for example "Ann Lee <42>".
				// With no names and ID 0 the result trims to empty and the title is just "Add
				// Insurance Policy". A missing patient row throws and ends in the message box
				// below.
				string patientName = string.Format("{0} {1} {2}",
					_patientData.Table.Rows[0].IsNull("FirstName")? "" : _patientData.Table.Rows[0]["FirstName"],
					_patientData.Table.Rows[0].IsNull("LastName")? "" : _patientData.Table.Rows[0]["LastName"],
					_patientData.Table.Rows[0].IsNull("PatientID")||Convert.ToInt32(_patientData.Table.Rows[0]["PatientID"])==0? "" : "<" + _patientData.Table.Rows[0]["PatientID"] + ">");

				this.HelpTopicId = _editing? "" : newHelpTopicID;

				SetTitle((_editing ? "Edit " : "Add ") + "Insurance Policy" + (patientName.Trim().Length == 0 ? "" : " for " + patientName.Trim()));
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// Focus is moved to the policy only once. The selector launches only on the first
		/// activation in add mode; the flag is cleared either way, so returning from the selector
		/// does not reopen it.
		/// </summary>
		public override void OnTaskActivated()
		{
			if (_setInsurancePolicyFocus)
			{
				_setInsurancePolicyFocus = false;
				_detail.InsurancePolicyFocus();
			}

			if (_firstTimeActivate && !_editing)
				StartInsurancePlanSelectorTask();
			_firstTimeActivate = false;

			base.OnTaskActivated();
		}

		protected override void OnUnload()
		{
			// The policy being added is the row created by AddNew.
			DataRowView newRowView = _newRow;

			// The caller receives the new row even when the save failed, with _result false in
			// that case.
			DataRowViewResultObject resultObject = new DataRowViewResultObject(_result,newRowView);
			
			OnResult(resultObject);
			
			base.OnUnload();
		}

		// Data retrieval and updates
		private DataSet FetchPatientCaseData (int patientCaseID)
		{
			// Returns null when the service reports failure or an exception is caught; the finally
			// block restores the cursor on every path.
			DataSet retVal = null;

			try
			{
				// Show wait cursor
				Cursor.Current = Cursors.WaitCursor;

				// Retrieve the patient details
				QueryServiceResponse response;

				IPatientBroker broker = BrokerFactory.GetPatientBroker();
				response = broker.GetPatientCaseDetail(patientCaseID);

				// Check for success
				if (!response.Success)
				{					
					ExceptionHandler.HandleServiceResponseError(response, "", false);
					return null;
				}
				
				// Update local data set
				retVal = response.Data;

				// Add expressions
				AddExpressions(retVal);
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			return retVal;
		}

		/// <summary>
		/// Sends the whole case DataSet, including the new policy row and any eligibility rows
		/// added here. Failures are reported through ExceptionHandler and return false; success
		/// stores the generated ID.
		/// </summary>
		private bool SavePatientCaseData (DataSet data)
		{			
			try
			{
				// Show wait cursor
				Cursor.Current = Cursors.WaitCursor;

				// Update Patient Case Info
				UpdateServiceResponse response;

				IPatientBroker broker = BrokerFactory.GetPatientBroker();
				response = broker.UpdatePatientCaseDetail(data);

				// Check for success
				if (!response.Success)
				{					
					ExceptionHandler.HandleServiceResponseError(response, "", false);
					return false;
				}

				// Remember the id
				_patientCaseID = response.GeneratedID;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
				return false;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			return true;
		}

		/// <summary>
		/// Must run on a freshly fetched DataSet before binding, since the control reads these
		/// columns. DisplayedPrecedence is a plain string column; the others are computed
		/// expressions. TypeName maps 'A' to Applicant and every other type to Defense, and
		/// InsuranceCompanyDisplayName shows 'n/a' for a null company name.
		/// </summary>
		private void AddExpressions (DataSet data)
		{
			// Add expressions
			data.Tables["INSURANCEPOLICIES"].Columns.Add("DisplayedPrecedence", typeof(string));
			data.Tables["INSURANCEPOLICIES"].Columns.Add("PrecedenceName", typeof(string),
				Norvavo.Superbill.Windows.Tasks.Controllers.DataHelper.GetInsurancePolicyPrecedenceExpression());
			data.Tables["INSURANCEPOLICIES"].Columns.Add("DisplayName", typeof(string), 
				Norvavo.Superbill.Windows.Tasks.Controllers.DataHelper.GetInsurancePolicyDisplayExpression());
			data.Tables["INSURANCEPOLICIES"].Columns.Add("FullPhoneNumber", typeof(string), 
				Norvavo.Superbill.Windows.Tasks.Controllers.DataHelper.PhoneExpression);
			data.Tables["INSURANCEPOLICIES"].Columns.Add("Address", typeof(string),
				Norvavo.Superbill.Windows.Tasks.Controllers.DataHelper.AddressExpression);
			data.Tables["ATTORNEYDETAILS"].Columns.Add("TypeName", typeof(string),
				"IIF(Type = 'A', 'Applicant', 'Defense')");
			data.Tables["ATTORNEYDETAILS"].Columns.Add("DisplayName", typeof(string), 
				Norvavo.Superbill.Windows.Tasks.Controllers.DataHelper.NameExpression);
			data.Tables["ATTORNEYDETAILS"].Columns.Add("Address", typeof(string),
				Norvavo.Superbill.Windows.Tasks.Controllers.DataHelper.AddressExpression);
			data.Tables["ATTORNEYDETAILS"].Columns.Add("FullPhoneNumber", typeof(string), 
				Norvavo.Superbill.Windows.Tasks.Controllers.DataHelper.PrefixedPhoneExpression("Work"));
			data.Tables["ATTORNEYDETAILS"].Columns.Add("InsuranceCompanyDisplayName", typeof(string), 
				"ISNULL(InsuranceCompanyName, 'n/a')");
		}
	}
}
