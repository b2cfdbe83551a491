/*
 * Edits one practice group number in a detail control. The constructor wires the control's events,
 * then loads the group number types, attach conditions, insurance scopes, the practice's service
 * locations and the group number record from the server, and binds them. For a new record, a blank
 * row with default attach and scope values is appended to the loaded view. The insurance company
 * and plan pickers switch to selector tasks, and their results are written into row 0 of _data.
 * Save pulls the control's values into the row, validates them in a fixed order, sends the data
 * set to the server and closes with a true result, which OnUnload reports to the caller.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;

using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
	/// <summary>
	/// Task controller for Group Number Detail task
	/// </summary>
    [HelpTopicId("32", HelpTopicIdType.Appointments)]
    [HelpTopicId("51", HelpTopicIdType.ElectronicClaims)]
	[TaskName("Group Number Detail")]
	public class GroupNumberDetailTask : BaseDetailTask
	{
		/// <summary>
		/// Messages shown by ValidateData through the control's DisplayMessage, or asked through
		/// Confirm for the scope question.
		/// </summary>
		private const string _GROUP_NUMBER_NOT_SET = "Sorry, you need to enter the group number before saving this record.";
		private const string _GROUP_NUMBER_ALREADY_IN_LIST = "Sorry, this location, insurance plan and \"attach to\" combination already has a group number assigned.";
		private const string _GROUP_NUMBER_TYPE_NOT_SET = "Sorry, you need to set the type of group number before saving this record.";
		private const string _ATTACH_CONDITIONS_TYPE_NOT_SET = "Sorry, you need to set the \"Attach To\" value before saving this record.";
		private const string _VALID_LOCATION_NOT_SET = "Sorry, you need to select the \"Valid Location\" value before saving this record.";
		private const string _GROUP_NUMBER_TYPE_ERROR = "Sorry, the group number type you've chosen did not select properly.  Please re-select it.";
		private const string _GROUP_NUMBER_SCOPE_QUESTION = "You have linked an insurance-specific group number type to all insurance companies and plans.  This is likely to cause electronic claim rejections.\r\n\r\nAre you sure you want to save this group number?";
		private const string _INSURANCE_COMPANY_NOT_SET = "Sorry, you need to specify the Insurance Company for this group number.";
		private const string _INSURANCE_PLAN_NOT_SET = "Sorry, you need to specify the Insurance Plan for this group number.";

		/// <summary>
		/// Both IDs stay -1 until the constructor stores the caller's values. The group number ID
		/// is sent to the server in both modes; in new mode a blank row is added to whatever view
		/// comes back.
		/// </summary>
		private int _practiceID = -1;
		private int _groupNumberID = -1;
		private GroupNumberDetailControl _detail;
		/// <summary>
		/// _data is the PRACTICEGROUPNUMBERS view bound to the control, and the handlers and
		/// ValidateData treat its row 0 as the record being edited. _groupNumberTypeDV is kept for
		/// the master type lookup in ValidateData.
		/// </summary>
		private DataView _data;
		private DataView _groupNumberTypeDV;
		/// <summary>
		/// Set only in the save callback. OnUnload passes it on, so closing through Cancel reports
		/// false.
		/// </summary>
		private bool _result;

		/// <summary>
		/// Constructor for new Group Number
		/// </summary>
		/// <param name="practiceID">Practice to attach group numbers to</param>
		/// <param name="editing">Whether or not this is an edit</param>
		public GroupNumberDetailTask(int practiceID, int groupNumberID, bool editing)
		{
			_practiceID = practiceID;
			_groupNumberID = groupNumberID;
			_editing = editing;
			// The control must exist and carry the Editing flag before InitDetail subscribes to
			// its events and PopulateDetail binds data to it.
			_control = _detail = new GroupNumberDetailControl();
			_detail.Editing = _editing;
			InitDetail();
			PopulateDetail();
		}

		// On Unload
		protected override void OnUnload()
		{
			OnResult(new ResultObject(_result));
			base.OnUnload();
		}

		#region Initialization Logic

		// Initializes detail etc etc
		private void InitDetail()
		{
			// Set control events
			//
			_detail.Cancel += new EventHandler(Event_Cancel);
			_detail.Save += new EventHandler(Event_Save);
			// Ctrl+S runs the same handler as the Save button.
			RegisterShortcut( new ShortcutEntry( new EventHandler( Event_Save ), Shortcut.CtrlS, typeof(SaveButton) ) );

			_detail.SelectInsurancePlan += new EventHandler(Event_SelectInsurancePlan);
			_detail.ClearInsurancePlan += new EventHandler(Event_ClearInsurancePlan);

			_detail.SelectInsuranceCompany += new EventHandler(Event_SelectInsuranceCompany);
			_detail.ClearInsuranceCompany += new EventHandler(Event_ClearInsuranceCompany);
			
			//
			// Align the UI depending on new or editing
			if (_editing)
			{
				SetTitle("Edit Group Number");
			}
			else
			{
				SetTitle("New Group Number");
			}

		}

		// Performs logic to populate detail for new practice or edit of existing practice
		private void PopulateDetail()
		{
			// Each load goes through GetServerRecords. A null result from any of the three stops
			// population, which leaves the control unbound.
			DataSet typesAndLocations = GetServerRecords(delegate { return BrokerFactory.GetGeneralBroker().GetGroupNumberTypes(); });
			DataSet locations = GetServerRecords(delegate { return BrokerFactory.GetServiceLocationBroker().GetPracticeServiceLocations(_practiceID); });
			DataSet GroupNumberData = GetServerRecords(delegate { return BrokerFactory.GetPracticeBroker().GetPracticeGroupNumber(_groupNumberID); });

			//
			// Bail if data fails to load
			if (typesAndLocations == null || locations == null || GroupNumberData == null)
			{
				return;
			}

			//
			// Set mapping data for display
			_groupNumberTypeDV = typesAndLocations.Tables["GROUPNUMBERTYPES"].DefaultView;
			DataView attachConditionsDV = typesAndLocations.Tables["ATTACHCONDITIONSTYPES"].DefaultView;
			DataView billingNumberInsuranceScopeDV = typesAndLocations.Tables["BillingNumberInsuranceScope"].DefaultView;
			// Real locations get two extra rows before binding (see GetLocationsForBinding).
			DataView locationsDV = GetLocationsForBinding(locations.Tables["SERVICELOCATIONS"]);
			_data = GroupNumberData.Tables["PRACTICEGROUPNUMBERS"].DefaultView;

			// Set data to use
			//
			if (!_editing)
			{
				// Only new records get a blank row. When editing, the row returned by the server
				// is edited in place.
				AddNew(_data);
			}

			//
			// Set the lookups in the detail
			_detail.PerformComplexBinding(GroupNumberDetailControl.LookupLists.BillingNumberInsuranceScope, billingNumberInsuranceScopeDV);
			_detail.PerformComplexBinding(GroupNumberDetailControl.LookupLists.GroupNumberType, _groupNumberTypeDV);
			_detail.PerformComplexBinding(GroupNumberDetailControl.LookupLists.AttachConditions, attachConditionsDV);
			_detail.PerformComplexBinding(GroupNumberDetailControl.LookupLists.ServiceLocations, locationsDV);

			// Set data for detail to display
			//			
			_detail.GroupNumbersDataSource = _data;
		}

		// Adds the "All Locations" and separator rows
		private DataView GetLocationsForBinding(DataTable locations)
		{
			// Works on a copy, so the loaded SERVICELOCATIONS table keeps only real locations.
			DataTable clone = locations.Copy();

			// Add an extra column as well to support new combined rows - "All Locations" and "- locations below have .."
			clone.Columns["PracticeID"].AllowDBNull = true;
			clone.Columns["ServiceLocationID"].AllowDBNull = true;

			// ORDER drives the view's sort: All Locations is 0, the separator is 1 and every real
			// location is 2.
			clone.Columns.Add("ORDER", typeof(int));
			foreach (DataRow dr in clone.Rows)
			{
				dr["ORDER"] = 2;
			}

			DataRow allLocationsRow = clone.NewRow();
			DataRow signatureRow = clone.NewRow();

			allLocationsRow["Name"] = "All Locations";
			allLocationsRow["ServiceLocationID"] = DBNull.Value;
			allLocationsRow["PlaceOfServiceCode"] = 0;
			allLocationsRow["ORDER"] = 0;

			signatureRow["Name"] = "--------------------------";
			// The separator carries ServiceLocationID -1. ValidateData rejects a LocationID of -1,
			// so the separator cannot be saved as a location.
			signatureRow["ServiceLocationID"] = -1;
			signatureRow["PlaceOfServiceCode"] = 0;
			signatureRow["ORDER"] = 1;

			clone.Rows.Add(signatureRow);
			clone.Rows.Add(allLocationsRow);

			DataView dv = new DataView(clone);
			dv.Sort = "ORDER";
			return dv;
		}

		// Adds blank group number as appropriate - doing it this way because of data view complications with readonly columns
		private void AddNew(DataView data)
		{
			DataHelper.SetNotNullableDefaults(data.Table);

			// Presets the practice, the PracticeOrServiceLocation attach-to value and the
			// InsuranceCompany scope. With that scope, ValidateData requires a company unless the
			// user changes the scope. EndEdit commits the row into the table, so it is part of the
			// data set that gets saved.
			DataRowView ndr = data.AddNew();
			ndr["PracticeID"] = _practiceID;
			ndr["AttachConditionsTypeID"] = (int)AttachConditionsType.PracticeOrServiceLocation;
			ndr["BillingNumberInsuranceScopeID"] = (int)BillingNumberInsuranceScopeType.InsuranceCompany;
			ndr.EndEdit();
		}
		#endregion


		#region Detail Events

		private void Event_Save(object sender, EventArgs args)
		{
			// Pulls pending values from the control into the row before ValidateData reads it.
			_detail.SaveGroupNumberDetail();
			if (!ValidateData())
			{
				return;
			}

			// Sends the whole data set that holds _data. The response callback sets _result and
			// closes the task.
			SaveServerRecord(delegate { return BrokerFactory.GetPracticeBroker().UpdatePracticeGroupNumbers(_data.Table.DataSet); },
			 delegate(UpdateServiceResponse response)
			 {
				 _result = true;
				 Close();
			 }
			);
		}

		void Event_Cancel(object sender, EventArgs args)
		{
			Close();
		}

		# endregion

		#region Insurance Lookups Events

		private void Event_SelectInsuranceCompany(object sender, EventArgs e)
		{
			// Switches to the selector task; the chosen row comes back to
			// Event_SelectInsuranceCompany_Result.
			TaskRequest request = new TaskRequest();
			request.TaskName = "Insurance Company Selector";
			request.RequestMode = RequestMode.SwitchTo;
			request.ResultHandler = new TaskResultHandler(Event_SelectInsuranceCompany_Result);
			OnSwitchTo(request);
		}

		private void Event_SelectInsuranceCompany_Result(object sender, ResultEventArgs e)
		{
			// A result that is not a DataRowViewResultObject, or one without a row, leaves the
			// record unchanged.
			DataRowViewResultObject resultObj = e.ResultObject as DataRowViewResultObject;
			if (resultObj == null)
				return;

			DataRowView dataRow = resultObj.DataRowView;
			if (dataRow == null)
				return;

			int id = (int)dataRow["InsuranceCompanyID"];
			string name = (string)dataRow["InsuranceCompanyName"];
			// The values are written into row 0 of _data. Refreshing the CurrencyManager then
			// pushes them to the bound controls.
			_data[0]["InsuranceCompanyID"] = id;
			_data[0]["InsuranceCompanyName"] = name;
			((CurrencyManager)_detail.BindingContext[_data]).Refresh();
		}

		private void Event_SelectInsurancePlan(object sender, EventArgs e)
		{
			TaskRequest request = new TaskRequest();
			request.TaskName = "Insurance Plan Selector";
			request.RequestMode = RequestMode.SwitchTo;
			request.ResultHandler = new TaskResultHandler(Event_SelectInsurancePlan_Result);
			OnSwitchTo(request);
		}

		private void Event_SelectInsurancePlan_Result(object sender, ResultEventArgs e)
		{
			DataRowViewResultObject resultObj = e.ResultObject as DataRowViewResultObject;
			if (resultObj == null)
				return;

			DataRowView dataRow = resultObj.DataRowView;
			if (dataRow == null)
				return;

			// Plan selector rows name their columns InsuranceCompanyPlanID and PlanName. They map
			// here to InsuranceCompanyPlanID and InsuranceCompanyPlanName on the group number row.
			int id = (int)dataRow["InsuranceCompanyPlanID"];
			string name = (string)dataRow["PlanName"];

			_data[0]["InsuranceCompanyPlanID"] = id;
			_data[0]["InsuranceCompanyPlanName"] = name;

			((CurrencyManager)_detail.BindingContext[_data]).Refresh();
		}

		private void Event_ClearInsuranceCompany(object sender, EventArgs e)
		{
			// Clearing works on the CurrencyManager's current row rather than _data[0]. The ID
			// becomes DBNull, which ValidateData treats as not set.
			DataRowView currentRow = ((CurrencyManager)_detail.BindingContext[_data]).Current as DataRowView;

			currentRow["InsuranceCompanyID"] = DBNull.Value;
			currentRow["InsuranceCompanyName"] = "";

			((CurrencyManager)_detail.BindingContext[_data]).Refresh();
		}

		private void Event_ClearInsurancePlan(object sender, EventArgs e)
		{
			DataRowView currentRow = ((CurrencyManager)_detail.BindingContext[_data]).Current as DataRowView;

			currentRow["InsuranceCompanyPlanID"] = DBNull.Value;
			// DataRow column lookup falls back to a case-insensitive match, so this reaches the
			// same InsuranceCompanyPlanName column the plan result writes.
			currentRow["INSURANCECOMPANYPLANNAME"] = "";

			((CurrencyManager)_detail.BindingContext[_data]).Refresh();
		}

		# endregion


		/// <summary>
		/// Checks to make sure everything is in order
		/// </summary>
		/// <returns></returns>
		private bool ValidateData()
		{
			// The checks run in this order and stop at the first failure, whose message appears on
			// the control.
			DataRowView currentRow = _data[0]; // This should be the current row, but the Data is broke and doesn't auto synch the rowview..

			// Check for empty numbers & types
			if (DBNull.Value == currentRow["GroupNumberTypeID"])
			{
				_detail.DisplayMessage = _GROUP_NUMBER_TYPE_NOT_SET;
				return false;
			}
			// A number made only of spaces counts as empty.
			if (DBNull.Value == currentRow["GroupNumber"] || Convert.ToString(currentRow["GroupNumber"]).Trim().Length == 0)
			{
				_detail.DisplayMessage = _GROUP_NUMBER_NOT_SET;
				return false;
			}
			if (DBNull.Value == currentRow["AttachConditionsTypeID"])
			{
				_detail.DisplayMessage = _ATTACH_CONDITIONS_TYPE_NOT_SET;
				return false;
			}
			// -1 is the separator row's ID, so picking the separator fails here. All Locations is
			// DBNull, which does not equal -1, so it passes.
			if (currentRow["LocationID"].Equals(-1))
			{
				_detail.DisplayMessage = _VALID_LOCATION_NOT_SET;
				return false;
			}

			// Only the company and plan scopes require an ID; any other scope, including None,
			// passes this step.
			int billingNumberInsuranceScopeId = (int)currentRow["BillingNumberInsuranceScopeID"];
			switch (billingNumberInsuranceScopeId)
			{
				case (int)BillingNumberInsuranceScopeType.InsuranceCompany:
					if (DBNull.Value == currentRow["InsuranceCompanyID"])
					{
						_detail.DisplayMessage = _INSURANCE_COMPANY_NOT_SET;
						return false;
					}
					break;
				case (int)BillingNumberInsuranceScopeType.InsurancePlan:
					if (DBNull.Value == currentRow["InsuranceCompanyPlanID"])
					{
						_detail.DisplayMessage = _INSURANCE_PLAN_NOT_SET;
						return false;
					}
					break;
			}

			// Check the group number type combo. Show error (should never happen) if groupNumberTypeID doesn't match one found in our group type list (which is a master list.)
			int groupNumberTypeId = (int)currentRow["GroupNumberTypeID"];

			// The type must match exactly one row of the master type table. For example, type 7
			// builds the filter TypeID=7, and zero matches or several matches both fail.
			DataRow[] dataRows = _groupNumberTypeDV.Table.Select(string.Format("TypeID={0}", groupNumberTypeId));
			if (dataRows == null || dataRows.Length != 1)
			{
				_detail.DisplayMessage = _GROUP_NUMBER_TYPE_ERROR;
				return false;
			}

			DataRow groupNumberTypeRow = dataRows[0];

			// Check RestrictInsuranceScope value. Prompt user if their group number type has been restricted, but they chose to link it to no insurance. 
			// Show confirmation
			bool restrictInsuranceScope = (bool)groupNumberTypeRow["RestrictInsuranceScope"];
			// A restricted type linked with scope None is not blocked outright: the user is asked,
			// and answering No cancels the save.
			if (restrictInsuranceScope)
			{
				if ((int)BillingNumberInsuranceScopeType.None == billingNumberInsuranceScopeId)
				{
					if (!_detail.Confirm(_GROUP_NUMBER_SCOPE_QUESTION, BaseDetailControl.ConfirmOptions.YesNo))
					{
						return false;
					}
				}
			}

			return true; // Success
		}
	}
}
