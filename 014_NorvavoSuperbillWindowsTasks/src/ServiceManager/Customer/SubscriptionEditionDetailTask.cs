/*
 * Edits or creates one subscription edition, with its feature settings and its assigned customers,
 * in a detail control bound to a DataSet from the product broker. The constructor reads the
 * parameters first, then wires the control, then binds the data, and only then sets the title,
 * because each step uses state set by the one before. Save commits pending edits, checks that the
 * caption is filled in and sends the whole DataSet back; for a new edition it then stores the ID
 * the server generated. Adding a customer opens a selector dialog and blocks this task until the
 * selector returns a result. On unload the edition row is handed back to the caller together with
 * a success flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using Norvavo.Windows.Tasks;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.Controls;

using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer
{
	/// <summary>
	/// Subscription Edition Detail
	/// </summary>
	[TaskName("Subscription Edition Detail")]
	public class SubscriptionEditionDetailTask : BaseDetailTask
	{
		private const string FeatureGridColumnConfigurationFileName = "Grid_SubscriptionEditionDetail_FeatureMap.xml";
		private const string CustomerGridColumnConfigurationFileName = "PagingGrid_SubscriptionEditionDetail_Customers.xml";

		private const string BlockReasonCustomerSelector = "Sorry, you need to close the Customer Selector before continuing to edit the subscription edition.";

		private const string _ValidationError_EditionTypeCaption = "Please enter a name for this subscription edition on the General tab.";

		/// <summary>
		/// These names must match the table names in the DataSet returned by the broker; each view
		/// below is the DefaultView of one of them.
		/// </summary>
		private const string _SubscriptionEditionTable = "EditionType";
		private const string _SoftwareFeatureMapTable = "EditionTypeSoftwareFeature";
		private const string _SoftwareFeatureUsageTable = "SoftwareFeatureUsage";
		private const string _SoftwareEditionCustomerTable = "EditionTypeCustomer";
		private const string _SoftwareFeatureTable = "SoftwareFeature";

		private SubscriptionEditionDetailControl _detail;
		/// <summary>
		/// Stays -1 for a new edition until a save returns the generated ID. New rows in all three
		/// tables are stamped with this value before then.
		/// </summary>
		private int _subscriptionEditionID = -1;
		/// <summary>
		/// Stays false unless a save completes, so closing through Cancel reports failure to the
		/// caller.
		/// </summary>
		private bool _result;

		private DataSet _data;
		private DataView _subscriptionEditionDV;
		private DataView _softwareFeatureMapDV;
		private DataView _softwareFeatureUsageDV;
		private DataView _subscriptionEditionCustomerDV;

		private const string GeneralParameterSubscriptionEditionID = "EditionTypeID";

		#region Task Lifecycle

		/// <summary>
		/// Initializes a new instance of the <see cref="SubscriptionEditionDetailTask"/> class.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		public SubscriptionEditionDetailTask(GeneralParameters parameters)
		{
			// Must run before InitControls and BindData, because both branch on _editing.
			ReadParameters(parameters);

			_control = _detail = new SubscriptionEditionDetailControl();
			this.InitControls();
			this.BindData();

			// The title reads row 0 of the bound edition view, so BindData must have run first.
			// For example, caption "Gold" with ID 7 gives "Edit Subscription Edition - Gold (7)".
			if (_editing)
				this.SetTitle(string.Format("Edit Subscription Edition - {0} ({1})", Convert.ToString(_subscriptionEditionDV[0][@"EditionTypeCaption"]), Convert.ToString(_subscriptionEditionDV[0][GeneralParameterSubscriptionEditionID])));
			else
				this.SetTitle("New Subscription Edition");
		}

		/// <summary>
		/// Read the input parameters to this edition detail task.
		/// </summary>
		/// <param name="parameters"></param>
		protected void ReadParameters(GeneralParameters parameters)
		{
			// Editing is always required; a missing key throws rather than defaulting to a new
			// edition.
			if (parameters.ContainsKey(GeneralParameterEditing))
				_editing = Convert.ToBoolean(parameters[GeneralParameterEditing]);
			else
				throw new ArgumentException("Editing parameter is required in GeneralParameters");

			if (_editing)
			{
				// An ID is only demanded when editing. A new edition keeps -1.
				if (parameters.ContainsKey(GeneralParameterSubscriptionEditionID))
					_subscriptionEditionID = Convert.ToInt32(parameters[GeneralParameterSubscriptionEditionID]);
				else
					throw new ArgumentException("EditionTypeID parameter is required in GeneralParameters");
			}
		}

		/// <summary>
		/// Initialize controls.
		/// </summary>
		private void InitControls()
		{
			_detail.Editing = _editing;
			_detail.Save += new EventHandler(Event_Save);
			_detail.AddCustomerClicked += new EventHandler(this.Event_AddCustomerClicked);
			_detail.Cancel += new EventHandler(Event_Cancel);

			RegisterShortcut(new ShortcutEntry(Event_Save, Shortcut.CtrlS, typeof(Superbill.Windows.UI.Controls.SaveButton)));

			// The column layouts of both grids come from XML resources and are passed to the
			// control before any data is bound.
			var customerColumnSetup = LoadDocumentFromResource(CustomerGridColumnConfigurationFileName);
			_detail.CustomersGridSetupData = customerColumnSetup;

			var featureColumnSetup = LoadDocumentFromResource(FeatureGridColumnConfigurationFileName);
			_detail.FeatureGridSetupData = featureColumnSetup;
		}

		/// <summary>
		/// Bind the information
		/// </summary>
		private void BindData()
		{
			var productBroker = BrokerFactory.GetSharedGeneralBroker();

			if (_editing)
			{
				_data = this.GetSubscriptionEditionDetail();
				_subscriptionEditionDV = _data.Tables[_SubscriptionEditionTable].DefaultView;
				_softwareFeatureMapDV = _data.Tables[_SoftwareFeatureMapTable].DefaultView;
				_subscriptionEditionCustomerDV = _data.Tables[_SoftwareEditionCustomerTable].DefaultView;
			}
			else
			{
				_data = this.CreateSubscriptionEditionDetail();
				_subscriptionEditionDV = _data.Tables[_SubscriptionEditionTable].DefaultView;
				_softwareFeatureMapDV = _data.Tables[_SoftwareFeatureMapTable].DefaultView;
				_subscriptionEditionCustomerDV = _data.Tables[_SoftwareEditionCustomerTable].DefaultView;

				// Runs before AddNew, so the new row is created only after the helper has adjusted
				// the table.
				DataHelper.SetNotNullableDefaults(_subscriptionEditionDV.Table);

				// The pending row added here is not yet in the table's Rows. It becomes part of
				// the table when Event_Save calls EndCurrentEdit.
				_subscriptionEditionDV.AddNew();
				_subscriptionEditionDV[0][GeneralParameterSubscriptionEditionID] = _subscriptionEditionID;

				var features = GetSoftwareFeatures();
				foreach (DataRow feature in features.Tables[_SoftwareFeatureTable].Rows)
				{
					// A new edition starts with one map row for every feature the server lists.
					// Each row starts with usage ID 1 and is committed by EndEdit before the next
					// row is added.
					DataRowView row = _softwareFeatureMapDV.AddNew();
					row[GeneralParameterSubscriptionEditionID] = _subscriptionEditionID;
					row["SoftwareFeatureID"] = feature["SoftwareFeatureID"];
					row["FeatureName"] = feature["FeatureName"];
					row["FeatureValue"] = feature["FeatureValue"];
					row["Description"] = feature["Description"];
					row["SoftwareFeatureUsageID"] = 1;

					row.EndEdit();
				}
			}

			//we should take care of missing information in the case of the default dataset for older BSs
			if (!_subscriptionEditionCustomerDV.Table.Columns.Contains(@"SortIndex"))
				DataHelper.AddColumn(_subscriptionEditionCustomerDV.Table, @"SortIndex", typeof(int));

			// The lookup list of possible usages comes from its own DataSet, while the per-feature
			// grid is bound to the same view as the feature map.
			_detail.SoftwareFeatureUsagesDataSource = GetSoftwareFeatureUsages().Tables[_SoftwareFeatureUsageTable].DefaultView;
			_softwareFeatureUsageDV = _softwareFeatureMapDV;
			_detail.SoftwareFeatureUsageDataSource = _softwareFeatureUsageDV;
			_detail.SubscriptionEditionCustomersDataSource = _subscriptionEditionCustomerDV;

			_detail.SubscriptionEditionDataSource = _subscriptionEditionDV;
		}

		/// <summary>
		/// Raised when the task wants to unload itself.
		/// </summary>
		protected override void OnUnload()
		{
			// Takes the row the binding context currently points at. On a new edition this is the
			// row added in BindData.
			DataRowView dataRowView = _detail.BindingContext[_subscriptionEditionDV].Current as DataRowView;

			dataRowView.BeginEdit();
			// Writes the final ID into the row so the caller sees the generated ID after a save of
			// a new edition, or -1 if it was cancelled.
			dataRowView[@"EditionTypeID"] = _subscriptionEditionID;
			dataRowView.EndEdit();

			DataRowViewResultObject result = new DataRowViewResultObject(_result, dataRowView);
			this.OnResult(result);

			base.OnUnload();
		}

		#endregion

		#region Public Service Accessors
		private DataSet GetSoftwareFeatures()
		{
			return this.GetServerRecords(() => BrokerFactory.GetSharedGeneralBroker().GetSoftwareFeatures());
		}

		private DataSet GetSoftwareFeatureUsages()
		{
			return this.GetServerRecords(() => BrokerFactory.GetSharedGeneralBroker().GetSoftwareFeatureUsages());
		}

		private DataSet GetSubscriptionEditionDetail()
		{
			return this.GetServerRecords(() => BrokerFactory.GetProductBroker().GetSubscriptionEditionDetail(_subscriptionEditionID));
		}

		private DataSet CreateSubscriptionEditionDetail()
		{
			return this.CreateServerRecord(() => BrokerFactory.GetProductBroker().CreateSubscriptionEditionDetail());
		}

		private void SaveSubscriptionEditionDetail()
		{
			// The callback receives the server's response to the update of the whole DataSet.
			this.SaveServerRecord(() => BrokerFactory.GetProductBroker().UpdateSubscriptionEditionDetail(_data), delegate(UpdateServiceResponse response)
			{
				if (!_editing)
				{
					// Only a new edition takes GeneratedID, and only the edition rows are
					// rewritten with it.
					_subscriptionEditionID = response.GeneratedID;
					foreach (DataRowView faxServicePrefix in _subscriptionEditionDV)
						faxServicePrefix[@"EditionTypeID"] = _subscriptionEditionID;
				}

				// Set before Close, so that if closing unloads the task, OnUnload reports success.
				_result = true;
				this.Close();

			});
		}

		#endregion

		#region Event Handling
		/// <summary>
		/// When the add customer button is clicked.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_AddCustomerClicked(object sender, EventArgs e)
		{
			TaskRequest request = new TaskRequest("Customer Selector");
			request.Parameters = new SelectorParameters(@"Subscription Edition", _subscriptionEditionID);
			request.RequestMode = Norvavo.Windows.Tasks.RequestMode.Dialog;
			// The selector runs as a dialog and sends its result to the handler below.
			request.ResultHandler = this.Event_AddCustomerClicked_Result;

			// Blocking only happens if the switch succeeded, so a failed switch leaves the task
			// usable.
			if (this.OnSwitchTo(request))
			{
				this.Blocked = true;
				this.BlockTask = request.RunningTask;
				this.BlockReason = SubscriptionEditionDetailTask.BlockReasonCustomerSelector;
			}
		}
		private void Event_AddCustomerClicked_Result(object sender, ResultEventArgs e)
		{
			// Unblock
			this.Blocked = false;
			// Unblocking comes first, so every early return below still leaves the task usable.
			this.BlockTask = null;

			if (!e.ResultObject.Success)
				return;

			DataRowViewResultObject result = e.ResultObject as DataRowViewResultObject;
			if (result == null)
				return; //This shouldn't occur;

			// Looks up the chosen CustomerID in all rows of the customer table, so the same
			// customer is never added twice.
			if (_subscriptionEditionCustomerDV.Table.Select(string.Format("CustomerID = {0}", result.DataRowView[@"CustomerID"])).Length > 0)
				return; //This customerID already exists, don't create a duplicate, fail silently, since we don't want to interrupt the add-dups-list-all-dups.

			DataRow row = _subscriptionEditionCustomerDV.Table.NewRow();
			// For a new edition the row carries -1 until the save.
			row[@"EditionTypeID"] = _subscriptionEditionID;
			row[@"CustomerID"] = result.DataRowView[@"CustomerID"];
			row[@"CompanyName"] = result.DataRowView["CompanyName"];
			row.EndEdit();

			_subscriptionEditionCustomerDV.Table.Rows.Add(row);

			// The table changed outside the grid's own editing, so the control is told to refresh
			// its customer list.
			_detail.UpdateCustomerList();
		}
		/// <summary>
		/// Save event handler for the maintenance
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_Save(object sender, EventArgs e)
		{
			// Pushes pending field edits into the edition row so validation sees the current
			// values.
			_detail.BindingContext[_subscriptionEditionDV].EndCurrentEdit();

			List<string> messages = new List<string>();
			// Only the caption is checked; an empty caption adds the General-tab message.
			DataValidation<DataRow> validation = new DataValidation<DataRow>(_data.Tables["EditionType"].Rows[0], new ColumnValidation[]
			{
				new DefaultValidation("EditionTypeCaption", _ValidationError_EditionTypeCaption)
			});

			if (this.ValidateData(messages, validation))
			{
				this.SaveSubscriptionEditionDetail();
			}
			else
			{
				// Each message ends in a newline, so a single failure shows "Please enter a name
				// ...\n".
				string messageString = "";
				foreach (string message in messages)
					messageString += message + "\n";

				_detail.DisplayMessage = messageString;
			}
		}

		/// <summary>
		/// Cancel event handler for the maintenance.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_Cancel(object sender, EventArgs e)
		{
			this.Close();
		}

		#endregion
	}
}
