namespace Norvavo.Superbill.Windows.Tasks.Admin.Payers
{
	using System;
	using System.Data;
	using System.Windows.Forms;
	using Norvavo.Superbill.BrokerServer.Definition;
	using Norvavo.Superbill.Windows.Tasks.Controllers;
	using Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls;
	using Norvavo.Windows.Tasks;
	using Norvavo.Windows.UI.Controllers;

	/// <summary>
	/// Provides a way to search and merge insurance plans.
	/// </summary>
	[TaskName("Insurance Plan Merge Browser Admin")]
	[HelpTopicId("224")]
	public class PlanMergeBrowserTaskAdmin : BaseInsuranceMergeBrowser
	{
		#region Fields

		private const string _TitleName = "Merge Insurance Plans";
		private const string _EditIdColumnName = "InsuranceCompanyPlanID";
		private const string _NorvavoOwnedID = "NorvavoInsuranceCompanyPlanID";
		private const string _MergeDetailTask = "Insurance Plan Merge Detail Admin";

		/// <summary>
		/// A control to find a Plan
		/// </summary>
		private PlanFindControl _findControl;

		/// <summary>
		/// The practice ID
		/// </summary>
		private int _practiceId = -1;

		/// <summary>
		/// The message displayed when a user attempts to merge plans owned by Norvavo
		/// </summary>
		private readonly string _NorvavoOwnedRecord = AppearanceManager.RebrandString("Sorry you can't merge Insurance Plans owned by Norvavo.");

		#endregion Fields

		/// <summary>
		/// Initializes a new instance of the <see cref="PlanMergeBrowserTaskAdmin"/> class.
		/// </summary>
		/// <param name="practiceID">The id of the practice</param>
		public PlanMergeBrowserTaskAdmin(int practiceID)
			: base(_TitleName)
		{
			this.EditIDColumnName = _EditIdColumnName;
			this.NorvavoOwnedRecordMessage = _NorvavoOwnedRecord;
			this.NorvavoOwnedID = _NorvavoOwnedID;
			this.MergeDetailTask = _MergeDetailTask;

			_practiceId = practiceID;
		}

		/// <summary>
		/// Initializes the browser.
		/// </summary>
		protected override void InitBrowser()
		{
			_findControl = new PlanFindControl();
			_findControl.SimpleMode = true;
			SetSearchTopics(typeof(InsurancePlanSearchQueryDomain));

			base.InitBrowser();
		}

		/// <summary>
		/// Populate the summary data.
		/// </summary>
		/// <returns>The Service response from populating the summary data.</returns>
		protected override QueryServiceResponse PopulateSummaryData()
		{
			QueryServiceResponse response = null;

			// Shared data is queried without a practice id; practice data is queried with the id
			// passed to the constructor.
			if (_useSharedData)
			{
				ISharedInsurancePlanBroker broker = BrokerFactory.GetSharedInsurancePlanBroker();
				response = broker.GetInsurancePlanSummary(_currentReviewCode, _currentShowCode, CurrentCriteria);
			}
			else
			{
				IInsurancePlanBroker broker = BrokerFactory.GetInsurancePlanBroker();
				response = broker.GetInsurancePlanSummary(_practiceId, _currentReviewCode, _currentShowCode, CurrentCriteria);
			}

			_browserDT = response.Data.Tables["INSURANCEPLANS"];
			_browserCM = (CurrencyManager)_bindingContext[_browserDT];

			AddAddressColumn(_browserDT);
			AddPhoneColumn(_browserDT);

			return response;
		}

		/// <summary>
		/// Populates the selection grid.
		/// </summary>
		protected override void PopulateSelectionGrid()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				QueryServiceResponse response = null;
				SearchCriteria searchCriteria = new SearchCriteria();
				// A start record of int.MaxValue with zero max records asks for no rows, giving an
				// empty table with the grid's column layout that the user then fills.
				searchCriteria.StartRecord = int.MaxValue;
				searchCriteria.MaxRecords = 0;
				searchCriteria.Query = "XXXSAAL";
				searchCriteria.QueryDomain = InsurancePlanSearchQueryDomain.Name.ToString();

				if (_useSharedData)
				{
					ISharedInsurancePlanBroker broker = BrokerFactory.GetSharedInsurancePlanBroker();
					response = broker.GetInsurancePlanSummary(searchCriteria);
				}
				else
				{
					IInsurancePlanBroker broker = BrokerFactory.GetInsurancePlanBroker();
					response = broker.GetInsurancePlanSummary(searchCriteria);
				}

				// On failure the error is reported and the existing selection table and grid are
				// left unchanged.
				if (response.Success == false)
				{
					ExceptionHandler.HandleServiceResponseError(response, "", false);
					return;
				}

				_selectionDT = response.Data.Tables["INSURANCEPLANS"];
				_selectionCM = (CurrencyManager)_bindingContext[_selectionDT];

				AddAddressColumn(_selectionDT);
				AddPhoneColumn(_selectionDT);

				//Primary key for delete, archive, etc
				_selectionDT.PrimaryKey = new DataColumn[] { _selectionDT.Columns[this.EditIDColumnName] };
				_selectionGrid.Columns = GetColumnData(TaskName);
				_selectionGrid.DataSource = _selectionDT;
			}
			catch (Exception exception)
			{
				ExceptionHandler.HandleException(exception);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
		#region Transaction and Merge Processing

		/// <summary>
		/// Filter out non Insurance Plans from a dataset.
		/// </summary>
		/// <param name="data">The dataset to filter.</param>
		/// <returns>The filtered dataset.</returns>
		protected override DataTable FilterData(DataSet data)
		{
			// Address and phone columns are created on the incoming table so its shape matches the
			// grids that received AddAddressColumn and AddPhoneColumn.
			DataTable planTable = data.Tables["INSURANCEPLANS"];

			CreateAddressColumn(planTable);
			CreatePhoneNumberColumn(planTable);

			return planTable;
		}
		#endregion
	}
}
