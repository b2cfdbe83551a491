/*
 * Shows the plan rows passed in as a grid, with an editable detail panel bound to the current row,
 * and merges all of those plans into the selected one. The constructor builds the browser and
 * panel and hooks up the company link events. OnLoadTask reads the useSharedData setting, adds the
 * buttons, then binds the grid and every panel field to the same view through one CurrencyManager.
 * OK commits the panel edit, loads the selected plan's full detail record, lays the edited row
 * over it, and validates it. It then has the shared or the plain broker update that detail and
 * merge every listed plan ID into the selected one, and on unload reports whether that succeeded.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Practice;
using Norvavo.Superbill.Windows.Tasks.Practice.Payers;
using Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.BrokerServer.Definition;


namespace Norvavo.Superbill.Windows.Tasks.Admin.Payers
{
	[TaskName("Insurance Plan Merge Detail Admin")]
	public class PlanMergeDetailTaskAdmin : GenericTaskController
	{
	
		private NonSearchableBrowserControl _browser;
		private PlanMergeDetailControlAdmin _detail;
		private Button _saveButton;
		private Button _cancelButton;
		private Button _removeButton;
		/// <summary>
		/// Rows being merged; Remove deletes from this view's own table, which belongs to the
		/// caller.
		/// </summary>
		private DataView _planDV;
		/// <summary>
		/// Position manager shared by grid and panel; null until PopulateControls runs, and
		/// GetSelectedRow returns null while it is.
		/// </summary>
		private CurrencyManager _planCM;
		/// <summary>
		/// Reported to the caller on unload; becomes true only after both broker calls in Save or
		/// SaveShared succeed.
		/// </summary>
		private bool _result;
		/// <summary>
		/// Picks the shared or plain broker for both the detail load and the save; false when the
		/// setting is missing or not "true"/"false".
		/// </summary>
		private bool _useSharedData;

		public PlanMergeDetailTaskAdmin(DataView data)
		{
			// The reference is kept as given, so edits and removals here act on the caller's rows.
			_planDV = data;
			_result = false;

			//--_control is generic GenericTaskController
			_control = _browser = new NonSearchableBrowserControl();
			_browser.BottomControl = _detail = new PlanMergeDetailControlAdmin();
			_detail.Width = _control.Width;
			_detail.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			// These handlers act through GetSelectedRow, so clicks that arrive before
			// PopulateControls sets _planCM do nothing.
			_detail._general.SelectInsuranceCompany += new EventHandler(Detail_SelectInsuranceCompany);
			_detail._general.ShowInsuranceCompany += new EventHandler(Detail_ShowInsuranceCompany);
			_detail._general.DeleteInsuranceCompany += new EventHandler(Detail_DeleteInsuranceCompany);

			this.SetTitle("Merge Insurance Plan Details");
		}

		#region inherited GenericTaskController

		public override void OnLoadTask()
		{	
			try
			{
				// bool.Parse throws on null or other text; the catch turns any failure here into
				// false.
				_useSharedData = bool.Parse(ConfigurationHelper.getBehaviorText(getConfiguration(), "useSharedData"));
			}	
			catch
			{
				_useSharedData = false;
			}
			InitControls();
			PopulateControls();
		}

		protected override void OnUnload()
		{
			OnResult(new ResultObject(_result));
			base.OnUnload();	
		}

		#endregion

		#region set up

		private void InitControls()
		{
			this._browser.Grid.PagerVisible = false;

			_saveButton = new Button();
			_saveButton.Text = "OK";
			_saveButton.Click += new EventHandler(Event_Save);
			_browser.AddButton(_saveButton);
			
			_cancelButton = new Button();
			_cancelButton.Text = "Cancel";
			_cancelButton.Click += new EventHandler(Event_Cancel);
			_browser.AddButton(_cancelButton);

			_removeButton = new Button();
			_removeButton.Text = "Remove";
			_removeButton.Click += new EventHandler(Event_Remove);
			_browser.AddButton(_removeButton);

		}

		private void PopulateControls()
		{
			//columns
			_browser.Grid.DataSource = _planDV;
			_browser.Grid.Columns = GetColumnData("Insurance Plan Merge Browser Admin");
			// Taking the manager from the grid's context for this view gives the same object the
			// grid moves when a row is clicked.
			_planCM = (CurrencyManager) _browser.Grid.BindingContext[_planDV];
			//panel
			_detail.BindingContext = _browser.Grid.BindingContext;
			// Lookup rows have Code "" or "R"; ReviewCode is bound to SelectedValue further down,
			// so stored codes must match one of these.
			_detail._general.ReviewCombo.DataSource = GetReviewCodeData();
			_detail._general.ReviewCombo.DisplayMember = "Name";
			_detail._general.ReviewCombo.ValueMember = "Code";
			_detail._general.NameBox.DataBindings.Add(new Binding("Text", _planDV, "PlanName"));
			_detail._general.AddressControl.DataBindings.Add(new Binding("AddressStreetLine1", _planDV, "AddressLine1"));
			_detail._general.AddressControl.DataBindings.Add(new Binding("AddressStreetLine2", _planDV, "AddressLine2"));
			_detail._general.AddressControl.DataBindings.Add(new Binding("AddressCity", _planDV, "City"));
			_detail._general.AddressControl.DataBindings.Add(new Binding("AddressState", _planDV, "State"));
			Binding zipBinding = new Binding("AddressZipCode", _planDV, "ZipCode");
			
			// Format converts the stored value for display and Parse converts the typed text back
			// before it is written to the row.
			zipBinding.Format += new ConvertEventHandler(ConversionUtil.FormatZipCode);
			zipBinding.Parse += new ConvertEventHandler(ConversionUtil.ParseZipCode);
			_detail._general.AddressControl.DataBindings.Add(zipBinding);

			_detail._general.AddressControl.DataBindings.Add(new Binding("AddressCountry", _planDV, "Country"));
			_detail._general.ContactName.DataBindings.Add(new Binding("Prefix", _planDV, "ContactPrefix"));
			_detail._general.ContactName.DataBindings.Add(new Binding("FirstName", _planDV, "ContactFirstName"));
			_detail._general.ContactName.DataBindings.Add(new Binding("MiddleName", _planDV, "ContactMiddleName"));
			_detail._general.ContactName.DataBindings.Add(new Binding("LastName", _planDV, "ContactLastName"));
			_detail._general.ContactName.DataBindings.Add(new Binding("Suffix", _planDV, "ContactSuffix"));
			Binding phoneBinding = new Binding("Text", _planDV, "Phone");
			
			phoneBinding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
			phoneBinding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
			
			_detail._general.ContactPhone.DataBindings.Add(phoneBinding);

			_detail._general.ContactPhoneExt.DataBindings.Add(new Binding("Text", _planDV, "PhoneExt"));
			Binding faxBinding = new Binding("Text", _planDV, "Fax");
		
			// Fax uses the same phone converters as the Phone binding above.
			faxBinding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
			faxBinding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
			_detail._general.ContactFax.DataBindings.Add(faxBinding);

			_detail._general.ContactFaxExt.DataBindings.Add(new Binding("Text", _planDV, "FaxExt"));

			_detail._general.NotesBox.DataBindings.Add(new Binding("Text", _planDV, "Notes"));
			_detail._general.ReviewCombo.DataBindings.Add(new Binding("SelectedValue", _planDV, "ReviewCode"));
			_detail._general.CreatedBy.DataBindings.Add(new Binding("Text", _planDV, "CreatorPractice"));
			_detail._general.InsuranceCompanyLinkEdit.DataBindings.Add(new Binding("Text", _planDV, "InsuranceCompanyName"));

		}


		#endregion

		#region local events

		private void Event_Remove(object sender, EventArgs args)
		{
			DataRow selected = GetSelectedRow();
			if (selected == null) return;

			// Rows.Remove takes the row out of the table entirely, so it also drops out of the ID
			// list built on OK.
			this._planDV.Table.Rows.Remove(selected);
		}


		private void Event_Save(object sender, EventArgs args)
		{
			// Commits text still pending in the panel to the current row; without it the last edit
			// would be missing from the detail copy.
			_planCM.EndCurrentEdit();
			DataRow summaryRow = GetSelectedRow(); 
			if (summaryRow == null) return;
			// The current row is the plan the others merge into.
			int selectedId = (int) summaryRow["InsuranceCompanyPlanID"];

			IList selectedIds = new ArrayList();
			// Every remaining row, including the selected one, goes into the merge list.
			foreach (DataRowView currentRow in _planDV)
			{
				selectedIds.Add(currentRow["InsuranceCompanyPlanID"]);
			}

			DataSet details;
			try
			{
				details = GetDetailFromSummaryRow(summaryRow); //fills out the columns that are missing from the merge results
			}
			catch (Exception e)
			{
				ExceptionHandler.HandleException(e);
				return;
			}
			ArrayList results;
			// Validation runs on the filled-out detail record, not on the grid row.
			if (!ValidateData(details, out results))
			{
				DisplayErrors(results);
				return;
			}
			if (_useSharedData)
			{
				SaveShared(details, selectedId, selectedIds);
			}
			else
			{
				Save(details, selectedId, selectedIds);
			}
		}

		#endregion

		#region Details

		private void Detail_SelectInsuranceCompany(object sender, EventArgs e)
		{
			DataRow row = GetSelectedRow();
			if (row == null) return;
			int id = (int)row["InsuranceCompanyPlanID"];

			TaskRequest request = new TaskRequest();
			request.TaskName = "Insurance Company Selector";
			request.RequestMode = RequestMode.Select;
			// The selector is given this task's name and the current plan ID.
			request.Parameters = new SelectorParameters(TaskName, id);
			request.ResultHandler = new TaskResultHandler(Detail_SelectInsuranceCompany_Result);

			// The task is blocked only when the switch succeeds; the result handler clears the
			// block.
			bool success = OnSwitchTo(request);
			if (success)
			{
				Blocked = true;
				BlockReason = "Please finish selecting an insurance company";
				BlockTask = request.RunningTask;
			}
		}

		private void Detail_SelectInsuranceCompany_Result(object sender, ResultEventArgs args)
		{
			// Unblocked first so the task is usable again even when the selection was cancelled or
			// failed.
			Blocked = false;
			DataRowViewResultObject result = args.ResultObject as DataRowViewResultObject;
			if (result == null || !result.Success) return;

			DataRowView view = result.DataRowView;
			DataRow row = GetSelectedRow();
			if (row == null) return;

			// Both the ID and the name are copied, so the saved ID and the shown link text refer
			// to the same company.
			row["InsuranceCompanyID"] = view["InsuranceCompanyID"];
			row["InsuranceCompanyName"] = view["InsuranceCompanyName"];

		}

		private void Detail_ShowInsuranceCompany(object sender, EventArgs e)
		{
			DataRow row = GetSelectedRow();
			// A row with no linked company has nothing to show, and the check also keeps the int
			// cast below from failing on DBNull.
			if (row == null || DBNull.Value == row["InsuranceCompanyID"]) return;
			int id = (int) row["InsuranceCompanyID"];

			TaskRequest request = new TaskRequest();
			request.TaskName = "Insurance Company Detail";
			request.RequestMode = RequestMode.Browse;
			request.ResultHandler = new TaskResultHandler(Detail_ShowInsuranceCompany_Result);
			request.Parameters = new SimpleDetailParameters(id, true);

			bool success = OnSwitchTo(request);
			if (success)
			{
				Blocked = true;
				BlockReason = "Please close the Insurance Company Detail window first.";
				BlockTask = request.RunningTask;
			}
		}

		private void Detail_ShowInsuranceCompany_Result(object sender, ResultEventArgs args)
		{
			Blocked = false;
			DataRowViewResultObject result = args.ResultObject as DataRowViewResultObject;
			if (result == null || !result.Success) return;


			DataRowView view = result.DataRowView;
			DataRow row = GetSelectedRow();
			if (row == null) return;

			// Only the name is taken back; the ID is unchanged. Refresh repaints the bound
			// controls with the new value.
			row["InsuranceCompanyName"] = view["InsuranceCompanyName"];
			_planCM.Refresh();
		}

		private void Detail_DeleteInsuranceCompany(object sender, EventArgs e)
		{
			DataRow row = GetSelectedRow();
			if (row == null) return;

			// Once this DBNull is copied into the detail record, it fails the int check in
			// ValidateData, so OK is refused until another company is chosen.
			row["InsuranceCompanyID"] = DBNull.Value;
			row["InsuranceCompanyName"] = "";

			_planCM.Refresh();
		}

		#endregion

		#region Save

		/// <summary>
		/// Order: the selected plan's detail is updated first, then the plans are merged. A failed
		/// update stops before the merge. A failed merge returns after the update has already gone
		/// through. The finally block restores the cursor on every exit, including early returns.
		/// </summary>
		private void Save(DataSet data, int selectedID, IList selections)
		{
			//--save to database
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				IInsurancePlanBroker broker = BrokerFactory.GetInsurancePlanBroker();

				//first update the Insurance Plan with all of the data from the child plans
				UpdateServiceResponse response = broker.UpdateInsurancePlanDetail(data);
				if(!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response, "", false);
					return;
				} 

				//merge the plans into the selected plan 
				response = broker.MergeInsurancePlans(selectedID, selections);
				if(!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response, "", false);
					return;
				} 

				// Close only after both calls succeed; on any failure the task stays open so the
				// user can retry.
				_result = true;
				Close();
			}
			catch (Exception e)
			{
				ExceptionHandler.HandleException(e);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

		}

		/// <summary>
		/// Same two-step sequence as Save, against the shared broker.
		/// </summary>
		private void SaveShared(DataSet data, int selectedID, IList selections)
		{
			//--save to database
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				ISharedInsurancePlanBroker broker = BrokerFactory.GetSharedInsurancePlanBroker();

				//first update the Insurance Plan with all of the data from the child plans
				UpdateServiceResponse response = broker.UpdateInsurancePlanDetail(data);
				if(!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response, "", false);
					return;
				} 

				//merge the plans into the selected plan 
				response = broker.MergeInsurancePlans(selectedID, selections);
				if(!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response, "", false);
					return;
				} 

				_result = true;
				Close();
			}
			catch (Exception e)
			{
				ExceptionHandler.HandleException(e);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

		}


		#endregion

		#region Event handlers

		private void Event_Cancel(object sender, EventArgs args)
		{
			// Drops the pending panel edit on the current row only; removed rows and edits already
			// committed to other rows stay in the caller's view.
			_planCM.CancelCurrentEdit();
			Close();
		}

		#endregion

		#region utils


		private DataRow GetSelectedRow()
		{
			// Position is -1 when the view is empty, so an empty grid gives null like an unloaded
			// one.
			if (_planCM == null || _planCM.Position < 0) return null;
			DataRowView view = _planCM.Current as DataRowView;
			if (view == null) return null;
			return view.Row;
		}

		/// <summary>
		/// Loads the plan's full detail record by ID and throws when the query fails, leaving the
		/// report to Event_Save.
		/// </summary>
		private DataSet GetDetailFromSummaryRow(DataRow row)
		{
			int id = (int) row["InsuranceCompanyPlanID"];

			DataSet result = null;
			QueryServiceResponse query = null;

			if (_useSharedData)
			{
				ISharedInsurancePlanBroker insPlanBroker = BrokerFactory.GetSharedInsurancePlanBroker();
				query = insPlanBroker.GetInsurancePlanDetail(id);
				if (!query.Success)
				{
					// Event_Save catches it and reports it, like the save methods do.
					throw new Exception("Error creating merge detail");
				}
			}
			else
			{
				IInsurancePlanBroker insPlanBroker = BrokerFactory.GetInsurancePlanBroker();
				query = insPlanBroker.GetInsurancePlanDetail(id);
				if (!query.Success)
				{
					throw new Exception("Error creating merge detail");
				}
			}

			result = query.Data;
			//copy columns into set
			DataTable detailTable = result.Tables["INSURANCEPLAN"];
			// Takes the first detail row; an empty table throws here, and Event_Save catches that
			// too.
			DataRow detail = detailTable.Rows[0];

			// Each summary column that also exists in the detail table and is writable overwrites
			// the stored value, so panel edits win. For example, a PlanName edited from "A" to "B"
			// is saved as "B". Columns only in the summary are skipped.
			foreach (DataColumn column in row.Table.Columns)
			{
				DataColumn detailCol = detail.Table.Columns[column.ColumnName];
				if (detailCol == null || detailCol.ReadOnly) continue;
				detail[column.ColumnName] = row[column.ColumnName];
			}

			//& return it
			return result;
		}

		/// <summary>
		/// Collects every failure instead of stopping at the first. For example, a DBNull company
		/// ID plus an empty plan name yields two messages, and the method returns false.
		/// </summary>
		private bool ValidateData(DataSet data, out ArrayList errorMessages)
		{
			ArrayList error = new ArrayList();

			if (data == null || !data.Tables.Contains("INSURANCEPLAN") || data.Tables["INSURANCEPLAN"].Rows.Count < 1)
			{
				error.Add("Invalid data");
			}
			else
			{
				DataRow detail = data.Tables["INSURANCEPLAN"].Rows[0];
				object temp;

				temp = detail["InsuranceCompanyID"];
				// DBNull.Value is not null, so this type test is what rejects an unset ID.
				if (temp == null || typeof (int) != temp.GetType())
				{
					error.Add("Sorry, you must select an Insurance Company to continue.");
				}

				temp = detail["PlanName"];
				if (temp == null || typeof (string) != temp.GetType() || ((string) temp).Length < 1)
				{
					error.Add("Sorry, the Insurance plan name is required.");
				}

				// Address completeness is judged by PlanDetailTask's shared rule.
				if (!PlanDetailTask.ValidateInsurancePlanAddress(detail))
				{
					error.Add("Sorry, you must enter a complete address");
				}

			}

			errorMessages = error;
			if (error.Count > 0) return false;
			return true;
		}

	 	private void DisplayErrors(ArrayList errorMessages)
		{
			// Messages are joined one per line into a single box, titled with the active form's
			// text or "Administrator" when no form is active.
			string allMessages = "";
			foreach (string message in errorMessages)
			{
				allMessages += message + "\n";
			}
			MessageBox.Show(allMessages, System.Windows.Forms.Form.ActiveForm != null ? System.Windows.Forms.Form.ActiveForm.Text : "Administrator");
		}

		private object GetProxymedResponseLevelData()
		{
			DataTable result = new DataTable();
			// Columns.Add with only a name makes string columns, so the int codes below are stored
			// as text, e.g. "0".
			result.Columns.Add("Code");
			result.Columns.Add("Name");
			result.Rows.Add(new object[] {0, "" });
			result.Rows.Add(new object[] { 1, "ProxyMed Acknowledgement" });
			result.Rows.Add(new object[] { 2, "Payer Acknowledgement" });
			result.Rows.Add(new object[] { 3, "Payer Claim Status" });
			return result;
		}
		private object GetProxymedPayerTypeData()
		{
			DataTable result = new DataTable();
			result.Columns.Add("Code");
			result.Columns.Add("Name");
			result.Rows.Add(new object[] { 0, "Commercial" });
			result.Rows.Add(new object[] { 1, "Government" });
			return result;
		
		}

		private object GetProxymedStateScopeData()
		{
			DataTable result = new DataTable();
			result.Columns.Add("Code");
			result.Columns.Add("Name");
			// The first row, with a null code, stands for every state; broker rows with an empty
			// code are skipped.
			result.Rows.Add(new object[] { null, "All states" });
			try
			{
				IGeneralBroker generalBroker = BrokerFactory.GetGeneralBroker();
				QueryServiceResponse response = generalBroker.GetStateCodes();
				// If the query fails or throws, the list holds only the "All states" row;
				// exceptions are reported, not rethrown.
				if (response.Success)
				{
					DataSet data = response.Data;
					foreach (DataRow row in data.Tables[0].Rows)
					{
						string code = (string) row["Code"];
						string name = (string) row["LongName"];
						if (code != null && code.Length > 0) result.Rows.Add(new object[] { code, name });
					}
				}
			}
			catch (Exception thrown)
			{
				ExceptionHandler.HandleException(thrown);
			}
			return result;
		}


		
		private object GetReviewCodeData()
		{
			DataTable result = new DataTable();
			result.Columns.Add("Code");
			result.Columns.Add("Name");
			// The empty code is what a plan without approval stores in ReviewCode.
			result.Rows.Add(new object[] { "", "Not Approved" }); //no code for these items
			result.Rows.Add(new object[] { "R", "Approved" });
			return result;
		}

		#endregion

		#region old utils

		private DataSet GetColumnData(string key)
		{
			DataSet result = new DataSet();
			// Column layout comes from XML in a named resource and is read into a DataSet that the
			// grid uses as its column definitions.
			string xml = (string) this.LoadNamedResource(key, "ColumnDefinitions");
			result.ReadXml(new System.IO.StringReader(xml));
			return result;
		}

		private DataView GetDataViewWithNullValueItem(DataTable source)
		{
			// Works on a copy, so the source table is left unchanged; it needs TypeID and TypeName
			// columns.
			DataTable table = source.Copy();
			table.Columns["TypeID"].AllowDBNull = true;
			table.Columns.Add("ORDER", typeof (int));
			// Existing rows get ORDER 0 and the added "None" row gets 1, so sorting ORDER DESC
			// puts "None" first.
			table.Columns["ORDER"].DefaultValue = 0;
			DataRow row = table.NewRow();
			row["TypeName"] = "None";
			row["TypeID"] = DBNull.Value;
			row["ORDER"] = 1;
			table.Rows.Add(row);
			return new DataView(table) {Sort = "ORDER DESC"};
		}

		#endregion

	}
}
