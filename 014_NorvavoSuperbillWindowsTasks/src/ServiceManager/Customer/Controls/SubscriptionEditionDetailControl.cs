/*
 * Shows one subscription edition in two tabs: a General tab bound to the edition row and its
 * feature-usage views, and a Customers tab that pages the edition's customer rows twenty at a
 * time. Callers push DataViews and XML grid layouts through write-only properties, and each
 * non-null view setter gets a CurrencyManager from the BindingContext before binding. Paging works
 * by writing a running SortIndex into every customer row and then narrowing the view's RowFilter
 * to the current page's index range. Adding a customer is left to AddCustomerClicked listeners,
 * and the public UpdateCustomerList renumbers and refilters after the list changes.
 */
namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.Controls
{
	public class SubscriptionEditionDetailControl : UI.Controls.BaseTabbedDetailControl
	{
		#region Public Events

		/// <summary>
		/// Raised when the Customers tab's Add button is clicked; the control adds no row itself.
		/// </summary>
		public event System.EventHandler AddCustomerClicked;

		#endregion

		#region Public Properties

		public System.Xml.XmlDocument CustomersGridSetupData
		{
			get { return _customersGridSetupData; }
			set
			{
				_customersGridSetupData = value;
				// The customer grid columns are rebuilt as soon as a layout is assigned.
				SetupCustomerGridData();
			}
		}
		public System.Xml.XmlDocument FeatureGridSetupData
		{
			get { return _featureGridSetupData; }
			set { 
				_featureGridSetupData = value;
				// Expects a non-null document, since its root element is passed straight to the
				// General tab as column configuration.
				_general.ColumnConfiguration = _featureGridSetupData.DocumentElement;
			}
		}
	
		public System.Data.DataView SubscriptionEditionDataSource
		{
			set
			{
				_subscriptionEditionDV = value;
				if (_subscriptionEditionDV != null)
				{
					_subscriptionEditionCM = (System.Windows.Forms.CurrencyManager)this.BindingContext[_subscriptionEditionDV];
					BindSubscriptionEditionData();
				}
			}
		}

		public System.Data.DataView SoftwareFeatureUsagesDataSource
		{
			set
			{
				_softwareFeatureUsagesDV = value;
				_general.SoftwareFeatureUsages = _softwareFeatureUsagesDV;
			}
		}

		public System.Data.DataView SoftwareFeatureUsageDataSource
		{
			set
			{
				_softwareFeatureUsageDV = value;
				if (_softwareFeatureUsageDV != null)
				{
					_softwareFeatureUsageCM = (System.Windows.Forms.CurrencyManager)this.BindingContext[_softwareFeatureUsageDV]; 
					BindSoftwareFeatureUsage();
				}
			}
		}
		

		public System.Data.DataView SubscriptionEditionCustomersDataSource
		{
			set
			{
				_subscriptionEditionCustomersDV = value;
				if (_subscriptionEditionCustomersDV != null)
				{
					_subscriptionEditionCustomersCM = (System.Windows.Forms.CurrencyManager)this.BindingContext[_subscriptionEditionCustomersDV];
					BindCustomersData();
				}
			}
		}

		#endregion

		#region Member Variables
		
		private SubscriptionEditionDetailGeneral _general;
		private UI.Controls.TabContent.PagedMemberList _customers;
		private System.Data.DataView _subscriptionEditionDV;
		private System.Data.DataView _softwareFeatureUsageDV;
		private System.Data.DataView _subscriptionEditionCustomersDV;
		private System.Data.DataView _softwareFeatureUsagesDV;
		/// <summary>
		/// Zero-based page of the customer list; each page covers 20 rows.
		/// </summary>
		private int _customersPage;
		/// <summary>
		/// Stays -1 until an edition row is bound, then holds that row's EditionTypeID.
		/// </summary>
		private int _subscriptionEditionID = -1;
		private System.Xml.XmlDocument _customersGridSetupData;
		private System.Xml.XmlDocument _featureGridSetupData;

		private System.Windows.Forms.CurrencyManager _subscriptionEditionCM;
		private System.Windows.Forms.CurrencyManager _subscriptionEditionCustomersCM;
		private System.Windows.Forms.CurrencyManager _softwareFeatureUsageCM;

		#endregion

		#region Constructor

		public SubscriptionEditionDetailControl()
		{
			InitControls();
		}

		#endregion

		#region Private Methods

		private void InitControls()
		{
			_general = new SubscriptionEditionDetailGeneral();
			this.AddTab("General", _general);

			_customers = new UI.Controls.TabContent.PagedMemberList();
			this.AddTab("Customers", _customers);
			this.SetTabVisible("Customers", true);
			

			_customers.MemberGrid.NextClicked += new System.EventHandler(Customers_MemberGrid_NextClicked);
			_customers.MemberGrid.PreviousClicked += new System.EventHandler(Customers_MemberGrid_PreviousClicked);
			_customers.Add.Click += new System.EventHandler(Customers_Add_Click);
			_customers.Remove.Click += new System.EventHandler(Customers_Remove_Click);

			// The Customers tab is hidden while the edition is shown to all customers, because a
			// per-customer list does not apply then.
			_general.ShowToAllCustomers.CheckedChanged += (o, e) => {
				this.SetTabVisible("Customers", !_general.ShowToAllCustomers.Checked);
			};
		}

		private void SetupCustomerGridData()
		{
			//set up grid setup for the customers grid
			if (_customersGridSetupData == null)
				return;

			System.Data.DataSet dsGridSetup = new System.Data.DataSet();
			// The XML is read into a DataSet because the member grid takes its column setup as a
			// DataSet.
			dsGridSetup.ReadXml(new System.IO.StringReader(_customersGridSetupData.OuterXml));
			_customers.MemberGrid.Columns = dsGridSetup;
		}

		private void BindSubscriptionEditionData()
		{
			_subscriptionEditionID = (int)_subscriptionEditionDV[_subscriptionEditionCM.Position]["EditionTypeID"];
			AddBinding(_general.EditionTypeCaption, "Text", _subscriptionEditionDV, "EditionTypeCaption");
			AddBinding(_general.Description, "Text", _subscriptionEditionDV, "Description");
			AddBinding(_general.Active, "Checked", _subscriptionEditionDV, "Active");
			AddBinding(_general.ShowToAllCustomers, "Checked", _subscriptionEditionDV, "ShowToAllCustomers");
		}

		private void BindSoftwareFeatureUsage()
		{
			_general.Data = _softwareFeatureUsageDV;
		}

		private void BindCustomersData()
		{
			if (_subscriptionEditionCustomersDV == null)
				return;

			// Sorting by CompanyName before numbering makes SortIndex follow alphabetical order,
			// so each page is an alphabetical slice.
			_subscriptionEditionCustomersDV.Sort = "CompanyName";
			int sortIndex = 0;
			foreach (System.Data.DataRowView drvCustomer in _subscriptionEditionCustomersDV)
			{
				drvCustomer["SortIndex"] = sortIndex++;
				// Commits each assignment so the row leaves edit mode before the next one is
				// changed.
				drvCustomer.EndEdit();
			}

			UpdateCustomerListDisplayFilter();
			_customers.MemberGrid.DataSource = _subscriptionEditionCustomersDV;
		}

		private void UpdateCustomerListDisplayFilter()
		{
			// Counts non-deleted rows of the whole table, because the view itself is already
			// narrowed to one page.
			int totalCount = 0; //we need to recompute the count since everything is in the same table

			foreach (System.Data.DataRow dataRow in _subscriptionEditionCustomersDV.Table.Rows)
			{
				if (dataRow.RowState != System.Data.DataRowState.Deleted)
					totalCount++;
			}
			// With 45 rows on page 1, startIndex is 20 and 40 < 45, so endIndex is 39; on page 2,
			// startIndex is 40 and 60 >= 45, so endIndex is 44 and the grid shows 41 to 45 of 45.
			int startIndex = _customersPage * 20;
			int endIndex = ((startIndex + 20) < (totalCount))
							? (startIndex + 20 - 1)
							: totalCount - 1;

			_customers.MemberGrid.TotalCount = totalCount;
			_customers.MemberGrid.EndIndex = endIndex + 1;
			_customers.MemberGrid.StartIndex = startIndex + 1;
			// Both bounds are inclusive and use the zero-based SortIndex values.
			_subscriptionEditionCustomersDV.RowFilter = string.Format("SortIndex >= {0} AND SortIndex <= {1}", startIndex, endIndex);
		}

		public void UpdateCustomerList()
		{
			UpdateCustomerListIndex();
			UpdateCustomerListDisplayFilter();
		}

		private void UpdateCustomerListIndex()
		{
			int sortIndex = 0;
			// The filter is cleared first so every current row is renumbered, not just the visible
			// page; deleted rows are left out of the view by default and receive no index.
			_subscriptionEditionCustomersDV.RowFilter = "";
			foreach (System.Data.DataRowView drvRow in _subscriptionEditionCustomersDV)
			{
				drvRow["SortIndex"] = sortIndex++;
				drvRow.EndEdit();
			}

			if (_subscriptionEditionCustomersDV.Count > 0)
				_customers.Remove.Enabled = true;
			else
				_customers.Remove.Enabled = false;

			// Steps back until the page start falls within the count; removing the 41st of 41 rows
			// on page 2 leaves 40, so the page drops to 1.
			while (_customersPage * 20 >= _subscriptionEditionCustomersDV.Count && _customersPage > 0)
				_customersPage--;
		}
		#endregion

		#region Event handlers

		private void Customers_Add_Click(object sender, System.EventArgs e)
		{
			if (AddCustomerClicked != null)
				AddCustomerClicked(this, System.EventArgs.Empty);
		}

		private void Customers_Remove_Click(object sender, System.EventArgs e)
		{
			// Takes the customers view's current item from its CurrencyManager; nothing happens
			// when there is none.
			System.Data.DataRowView drvCustomer = _subscriptionEditionCustomersCM.Current as System.Data.DataRowView;
			if (drvCustomer != null)
			{
				drvCustomer.Delete();
				drvCustomer.EndEdit();
				// Makes controls bound to the view re-read the list after the deletion.
				_subscriptionEditionCustomersCM.Refresh();

				UpdateCustomerList();
			}
		}

		private void Customers_MemberGrid_NextClicked(object sender, System.EventArgs e)
		{
			// Moves forward one page; the totals and the filter are recomputed in
			// UpdateCustomerListDisplayFilter.
			_customersPage++;
			UpdateCustomerListDisplayFilter();
		}

		private void Customers_MemberGrid_PreviousClicked(object sender, System.EventArgs e)
		{
			_customersPage--;
			UpdateCustomerListDisplayFilter();
		}

		#endregion
	}
}
