/*
 * Edits an existing customer or creates a new one in a form bound to data fetched from the broker
 * services. The constructor wires the form's events and calls BindData, which loads the customer
 * dataset, the lookup tables, the edition types and the partners, and adds a row of defaults for a
 * new customer. Save runs ValidateData and then SaveCustomerDetail. For an existing customer that
 * sends the dataset back. For a new one it obtains a server-assigned ID, copies the entered fields
 * onto that record, initializes its database and shows a generated password. ClaimSettingVisible
 * is held inverted while on screen.
 */
using System;
using System.IO;
using System.Data;
using System.Resources;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.Controls;
using Norvavo.Superbill.Windows.Tasks.Extensions;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer
{
	[TaskName("Customer Detail")]
	public class CustomerDetailTask: GenericTaskController
	{
		/// <summary>
		/// Event_Save joins these messages into the form's error text, one per line; the email
		/// message is only checked for new customers.
		/// </summary>
		private	const	string _ValidationError_Name = "Company Name needs to be filled out on General tab.";
		private	const	string _ValidationError_Type = "Customer Type needs to be selected on Account tab.";
		private	const	string _ValidationError_Password = "Passwords entered do not match on Account tab.";
		private	const	string _ValidationError_ContactEmail = "Contact email address needs to be filled out on the General tab, in the format xxx@yyy.zzz.";

		/// <summary>
		/// Table names looked up in the dataset from GetCustomerDetail; only the clearinghouse
		/// table is tested with Contains before use.
		/// </summary>
		private	const	string	_CustomerTable                        = "CustomerTable";
		private	const	string	_DemographicAnnualCompanyRevenueTable = "DemographicAnnualCompanyRevenueTable";
		private	const	string	_DemographicNumOfPhysiciansTable      = "DemographicNumOfPhysiciansTable";
		private	const	string	_DemographicNumOfEmployeesTable       = "DemographicNumOfEmployeesTable";
		private	const	string	_DemographicMarketingSourceTable      = "DemographicMarketingSourceTable";
		private	const	string	_DemographicNumOfUsersTable			  = "DemographicNumOfUsersTable";
		private	const	string  _ClearinghouseConnectionTable         = "ClearinghouseConnectionTable";
		private    const    string  _SupportTypeSourceTable               = "SupportTypeSourceTable";
		/// <summary>
		/// Support type preselected on a new customer row.
		/// </summary>
		private    const    int     _DefaultSupportTypeID                 = 4; // Partner Support

		CustomerDetailControl	_detail = null;						// the custom control where the fields will be filled
		/// <summary>
		/// Sent to GetCustomerDetail to load the record; a new customer's real ID comes from
		/// GetNextCustomerID at save time instead.
		/// </summary>
		int						_customerID = -1;
		/// <summary>
		/// Chooses between the create and update paths in BindData, ValidateData and
		/// SaveCustomerDetail.
		/// </summary>
		bool					_editing = false;
		/// <summary>
		/// Set only after a save completes; OnUnload reports it and SaveCustomerDetail uses it to
		/// decide whether to undo the ClaimSettingVisible inversion.
		/// </summary>
		bool					_result = false;					// on unload with positive result it should be true;
		DataSet					_data = null;						// holds all the required source data
		DataView				_customerDV = null;					// contains datarow for the customer being altered (or new Customer_DV)
		DataView				_referralSourceDV = null;			// contains a data row for the customer referral source
		DataView				_employeesDV = null;				// contains countable list  
		DataView				_usersDV = null;					// id
		DataView				_revenuesDV = null;					// and description table for the customer		
		DataView				_physiciansDV = null;				// id and description table for the customer		
		DataView				_clearinghouseConnectionDV = null;	// from customerData
		DataView				_editionTypesDV = null;				// from subscriptionData
		DataView				_partnersDV = null;					// from customerData

		public CustomerDetailTask(int customerID, bool editing)
		{
			_customerID = customerID;
			_editing = editing;

			// The same control is kept as the task's control and as the typed _detail used for
			// binding.
			_control = _detail = new CustomerDetailControl();
			_detail.Save += new EventHandler(Event_Save);
			_detail.Editing = editing;
			_detail.Cancel += new System.EventHandler(Event_Cancel);

			// Handlers are attached before BindData, so the form is wired even when loading fails
			// and binding is skipped.
			_detail.SelectClearinghouseConnection += new System.EventHandler(Event_ClearinghouseConnection);
			_detail.DeleteClearinghouseConnection += new System.EventHandler(Event_DeleteClearinghouseConnection);

			BindData();
			// _customerDV stays null when BindData returned early, so a failed load falls back to
			// the New Customer title. Example: company Acme with ID 42 gives "Edit Customer -
			// Acme(42)".
			if (_editing && _customerDV != null)
			{
				SetTitle(string.Format("Edit Customer - {0}({1})", Convert.ToString(_customerDV[0]["CompanyName"]), Convert.ToString(_customerDV[0]["CustomerID"])));
			}
			else
			{
				SetTitle("New Customer");
			}
		}

		private void BindData()
		{
			// A null dataset leaves every view null and the control unbound; Event_Save then does
			// nothing because _customerDV is null.
			_data = GetCustomerDetail();
			if (_data == null)
			{
				return;
			}

			_customerDV = _data.Tables[_CustomerTable].DefaultView;
			// Edition types and partners are optional: on failure the error is reported and the
			// matching data source stays null.
			DataSet editionTypes = GetEditionTypes();
			if (editionTypes != null)
			{
				_editionTypesDV = editionTypes.Tables[0].DefaultView;
			}
			DataSet partners = GetPartners();
			if (partners != null)
			{
				_partnersDV = partners.Tables[0].DefaultView;
			}
			// For a new customer a blank row is added through the view and filled with defaults;
			// ValidateData and SaveCustomerDetail read it at index 0.
			if (!_editing)
			{
				_customerDV.AddNew();
				// The saved record gets its ID from GetNextCustomerID, and FillCustomerRow does
				// not copy CustomerID, so this value never reaches the server.
				_customerDV[0]["CustomerID"] = -1;
				_customerDV[0]["ClearinghouseConnectionID"] = -1;
				_customerDV[0]["CustomerType"] = "";
				_customerDV[0]["CompanyName"] = "";
				_customerDV[0]["AccountLocked"] = false;
				_customerDV[0]["Metrics"] = true;
				_customerDV[0]["CreatedDate"] = DateTime.Now;
				_customerDV[0]["MarketingSourceID"] = 0;
				_customerDV[0]["NumOfEmployeesID"] = 0;
				_customerDV[0]["NumOfUsersID"] = 0;
				_customerDV[0]["AnnualCompanyRevenueID"] = 0;
				_customerDV[0]["NumOfPhysiciansID"] = 0;
				_customerDV[0]["Prepopulated"] = 0;
				_customerDV[0]["SendNewsletter"] = 0;
				// Example: a customer created now gets an expiration 30 days out, the same 30 used
				// for the last warning offset below.
				_customerDV[0]["SubscriptionExpirationDate"] = DateTime.Now.AddDays(30);
				_customerDV[0]["SubscriptionNextCheckDate"] = DateTime.Now;
				// These later assignments leave Prepopulated and SendNewsletter false;
				// Prepopulated is passed to GetNextCustomerID at save.
				_customerDV[0]["Prepopulated"] = false;
				_customerDV[0]["SendNewsletter"] = false;
				_customerDV[0]["SubscriptionExpirationLastWarningOffset"] = 30;
				_customerDV[0]["SupportTypeID"] = _DefaultSupportTypeID;
				_customerDV[0]["ClaimSettingEdition"] = 2;
				// Held in its on-screen, inverted form; SaveCustomerDetail flips it before
				// sending, so 1 (shown as true) is persisted as false.
				_customerDV[0]["ClaimSettingVisible"] = 1;
				_customerDV[0]["InstitutionalBillingEnabled"] = true;
				_customerDV[0]["PracticeFusionAutoLinkID"] = DBNull.Value;
				_customerDV[0]["SignupEdition"] = DBNull.Value;
				_customerDV[0]["PartnerID"] = 1;
				_customerDV[0]["EncounterApprovedCaseSelectorEnabled"] = false;
				_customerDV[0]["PreventOverReversalsEnabled"] = true;
				_customerDV[0]["AutoLocksWhenPastDue"] = true;
				_customerDV[0]["LockedForPastDuePayment"] = false;
				_customerDV[0]["UseUpdatedSecondaryERALogic"] = false;
			}

			// The demographic lookup tables are required here; only the clearinghouse table is
			// optional.
			_referralSourceDV = _data.Tables[_DemographicMarketingSourceTable].DefaultView;
			_employeesDV = _data.Tables[_DemographicNumOfEmployeesTable].DefaultView;
			_usersDV = _data.Tables[_DemographicNumOfUsersTable].DefaultView;
			_revenuesDV = _data.Tables[_DemographicAnnualCompanyRevenueTable].DefaultView;
			_physiciansDV = _data.Tables[_DemographicNumOfPhysiciansTable].DefaultView;

			if (_data.Tables.Contains(_ClearinghouseConnectionTable))
			{
				_clearinghouseConnectionDV = _data.Tables[_ClearinghouseConnectionTable].DefaultView;
			}

			// Data sources are handed over after the defaults above, so a new customer's form
			// shows those defaults.
			_detail.CustomerDataSource = _customerDV;
			_detail.ReferralDataSource = _referralSourceDV;
			_detail.EmployeesDataSource = _employeesDV;
			_detail.UsersDataSource = _usersDV;
			_detail.RevenuesDataSource = _revenuesDV;
			_detail.PhysiciansDataSource = _physiciansDV;
			_detail.EditionTypesDataSource = _editionTypesDV;
			_detail.PartnerDataSource = _partnersDV;
			_detail.SupportTypeDataSource = GetSupportType().Tables["SUPPORTTYPE"].DefaultView;

			// The cancellation-reasons table from the same dataset feeds the history view.
			_detail.CustomerHistoryDataSource = _data.Tables["CustomerCancellationReasons"].DefaultView;
		}

		/// <summary>
		/// Reads the XML string resource named key from the ColumnDefinitions set and parses it
		/// into a new DataSet.
		/// </summary>
		private DataSet FetchColumnData(string key) {
			string xml = (string)LoadNamedResource(key, "ColumnDefinitions");
			StringReader strReader=new StringReader(xml);
			DataSet dsSchema=new DataSet();
			dsSchema.ReadXml(strReader);
			return dsSchema;
		}

		protected override void OnUnload()
		{
			// Reports whether the task closed after a successful save; Cancel and failed saves
			// report false.
			OnResult(new ResultObject( _result ));
			base.OnUnload ();
		}

		/// <summary>
		/// Validates data currently entered on the control (it's in the _customerDV table)
		/// note: it does not modify the DataView itself
		/// </summary>
		/// <param name="errorMessages"></param>
		/// <returns></returns>
		private bool ValidateData(out ArrayList errorMessages)
		{
			ArrayList	markedFields = new ArrayList();

			// All checks run, so every problem is listed at once rather than stopping at the
			// first.
			if (Convert.ToString(_customerDV[0]["CompanyName"]) == "")
			{
				markedFields.Add(_ValidationError_Name);
			}
			if (Convert.ToString(_customerDV[0]["CustomerType"]) == "")
			{
				markedFields.Add(_ValidationError_Type);
			}

			// Convert.ToString turns DBNull into an empty string, so an unset stored password
			// matches an empty confirmation.
			if (Convert.ToString(_customerDV[0]["DatabasePassword"]) != _detail.ConfirmPassword)
			{
				markedFields.Add(_ValidationError_Password);
			}

			//We only want to verify email for new customers.
			if (!_editing)
			{
				// Whitespace-only email counts as missing and gets the same message as a malformed
				// one; EmailAddress.IsValid judges the format.
				string contactEMail = Convert.ToString(_customerDV[0]["ContactEmail"]).Trim();
				if ("" == contactEMail)
				{
					markedFields.Add(_ValidationError_ContactEmail);
				}
				else
				{
					EmailAddress emailAddress = new EmailAddress(contactEMail);
					if (!emailAddress.IsValid)
					{
						markedFields.Add(_ValidationError_ContactEmail);
					}
				}
			}

			// The list is always assigned, empty on success, so callers can iterate it either way.
			errorMessages = markedFields;
			if (markedFields.Count > 0) return false;
			else return true;
		}

		private DataSet GetSupportType()
		{
			return ServerCallHelper.GetQueryData(delegate
			{
				return BrokerFactory.GetSharedGeneralBroker().GetSupportType();
			});
		}
        
		private DataSet GetCustomerDetail()
		{
			try
			{
				// The wait cursor is reset in finally whether the call succeeds, fails or throws.
				Cursor.Current = Cursors.WaitCursor;
				ICustomerBroker customer = BrokerFactory.GetCustomerBroker();
				QueryServiceResponse response = customer.GetCustomerDetail(_customerID);
				if (!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response);
					return null;
				}

				// The flag is inverted on load so the form shows the opposite of the stored value;
				// SaveCustomerDetail inverts it back. With no row there is nothing to invert.
				if (response.Data.Tables[_CustomerTable].Rows.Count > 0)
				{
					response.Data.Tables[_CustomerTable].Rows[0]["ClaimSettingVisible"] = !(bool)response.Data.Tables[_CustomerTable].Rows[0]["ClaimSettingVisible"];
				}
				//Allow customer id's to be set when creating a new customer
				response.Data.Tables[_CustomerTable].Columns["CustomerID"].ReadOnly = false;

				return response.Data;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			// Reached only after an exception; callers then get null and BindData leaves the
			// control unbound.
			return null;
		}

		private DataSet GetEditionTypes()
		{
			IProductBroker product = BrokerFactory.GetProductBroker();
			SearchCriteria criteria = new SearchCriteria();
			// int.MaxValue is set so the summary is not cut short by a record limit.
			criteria.MaxRecords = int.MaxValue;
			QueryServiceResponse response = product.GetSubscriptionEditionSummary(criteria);

			if (!response.Success)
			{
				ExceptionHandler.HandleServiceResponseError(response);
				return null;
			}

			return response.Data;
		}

		private DataSet GetPartners()
		{
			ICustomerBroker customer = BrokerFactory.GetCustomerBroker();
			QueryServiceResponse response = customer.GetPartners();

			if (!response.Success)
			{
				ExceptionHandler.HandleServiceResponseError(response);
				return null;
			}

			return response.Data;
		}

		/// <summary>
		/// Copies the user-editable fields from the on-screen row onto the server-created row;
		/// CustomerID, CreatedDate, DatabasePassword and the subscription dates are not copied, so
		/// the server row keeps its own.
		/// </summary>
		private void FillCustomerRow(DataRow fromRow, DataRow toRow)
		{
			toRow["CompanyName"] = fromRow["CompanyName"];
			toRow["AddressLine1"] = fromRow["AddressLine1"];
			toRow["AddressLine2"] = fromRow["AddressLine2"];
			toRow["City"] = fromRow["City"];
			toRow["State"] = fromRow["State"];
			toRow["Zip"] = fromRow["Zip"];
			toRow["NumOfEmployeesID"] = fromRow["NumOfEmployeesID"];
			toRow["NumOfUsersID"] = fromRow["NumOfUsersID"];
			toRow["NumOfPhysiciansID"] = fromRow["NumOfPhysiciansID"];
			toRow["AnnualCompanyRevenueID"] = fromRow["AnnualCompanyRevenueID"];
			toRow["ContactPrefix"] = fromRow["ContactPrefix"];
			toRow["ContactFirstName"] = fromRow["ContactFirstName"];
			toRow["ContactMiddleName"] = fromRow["ContactMiddleName"];
			toRow["ContactLastName"] = fromRow["ContactLastName"];
			toRow["ContactSuffix"] = fromRow["ContactSuffix"];
			toRow["ContactTitle"] = fromRow["ContactTitle"];
			toRow["ContactPhone"] = fromRow["ContactPhone"];
			toRow["ContactPhoneExt"] = fromRow["ContactPhoneExt"];
			toRow["ContactEmail"] = fromRow["ContactEmail"];
			toRow["MarketingSourceID"] = fromRow["MarketingSourceID"];
			toRow["CustomerType"] = fromRow["CustomerType"];
			toRow["AccountLocked"] = fromRow["AccountLocked"];
			toRow["Notes"] = fromRow["Notes"];
			toRow["SendNewsletter"] = fromRow["SendNewsletter"];
			toRow["SupportTypeID"] = fromRow["SupportTypeID"];
			toRow["ClaimSettingEdition"] = fromRow["ClaimSettingEdition"];
			toRow["ClaimSettingVisible"] = fromRow["ClaimSettingVisible"];
			toRow["InstitutionalBillingEnabled"] = fromRow["InstitutionalBillingEnabled"];
			toRow["PracticeFusionAutoLinkID"] = fromRow["PracticeFusionAutoLinkID"];
			toRow["SignupEdition"] = fromRow["SignupEdition"];
			toRow["CompanyTypeID"] = fromRow["CompanyTypeID"];
			toRow["Cancelled"] = fromRow["Cancelled"];
			toRow["EncounterApprovedCaseSelectorEnabled"] = fromRow["EncounterApprovedCaseSelectorEnabled"];
			toRow["EnforceTimeZone"] = fromRow["EnforceTimeZone"];
			toRow["PartnerID"] = fromRow["PartnerID"];
			toRow["PromoID"] = fromRow["PromoID"];
			toRow["PromoStartDate"] = fromRow["PromoStartDate"];
			toRow["BillingStartDate"] = fromRow["BillingStartDate"];
			toRow["ClearinghouseConnectionID"] = fromRow["ClearinghouseConnectionID"];
			toRow["PreventOverReversalsEnabled"] = fromRow["PreventOverReversalsEnabled"];
			toRow["AutoLocksWhenPastDue"] = fromRow["AutoLocksWhenPastDue"];
			toRow["LockedForPastDuePayment"] = fromRow["LockedForPastDuePayment"];
			toRow["UseUpdatedSecondaryERALogic"] = fromRow["UseUpdatedSecondaryERALogic"];
		}

		/// <summary>
		/// Returns a value in [minValue, maxValue) from four random bytes read as an unsigned int,
		/// taken modulo the width. Example: min 65, max 90 gives width 25, so results run 65 to 89.
		/// </summary>
		private static int NextRandom(RandomNumberGenerator rng, int minValue, int maxValue)
		{
			byte[] bytes = new byte[4];
			rng.GetBytes(bytes);
			uint value = BitConverter.ToUInt32(bytes, 0);
			return minValue + (int)(value % (uint)(maxValue - minValue));
		}

		private void SaveCustomerDetail()
		{
			// Tracks whether ClaimSettingVisible was flipped so finally can restore it if the save
			// does not finish.
			bool inverted = false;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				ICustomerBroker customer = BrokerFactory.GetCustomerBroker();

				//Set the correct value before server persistent
				_customerDV.Table.Rows[0]["ClaimSettingVisible"] = !(bool)_customerDV.Table.Rows[0]["ClaimSettingVisible"];
				// Set right after the flip, so an exception before it leaves the row untouched and
				// nothing is restored.
				inverted = true;

				// New customer: reserve an ID, fetch that record, copy the entered fields into it,
				// save it, then initialize its database.
				if (!_editing)
				{
					bool prePopulated = (bool)_customerDV.Table.Rows[0]["Prepopulated"];
					GenericResponse<int> result = customer.GetNextCustomerID(prePopulated);

					if (!result.Success)
					{
						ExceptionHandler.HandleServiceResponseError(result);
						return;
					}

					int newCustomerId = result.Response;
					QueryServiceResponse response = customer.GetCustomerDetail(newCustomerId);

					if (!response.Success)
					{
						ExceptionHandler.HandleServiceResponseError(response);
						return;
					}

					// The form's own row is not sent; only this server row, filled from it, is
					// updated.
					DataRow fillRow = response.Data.Tables[0].Rows[0];
					FillCustomerRow(_customerDV.Table.Rows[0], fillRow);

					UpdateServiceResponse sr = customer.UpdateCustomerDetail(response.Data);
					if (!sr.Success)
					{
						ExceptionHandler.HandleServiceResponseError(sr);
						return;
					}

					#region Gen Password
					// Builds an 8-letter password. Each character is uppercase when the 0 to 99
					// draw exceeds 50 (49 of 100 values) and lowercase otherwise, in both cases
					// from codes 65 to 89 or 97 to 121.
					string password = string.Empty;
					using (RandomNumberGenerator rnd = RandomNumberGenerator.Create())
					{
						for(int i=0;i<8;i++)
						{
							password += (char)(NextRandom(rnd, 0, 100)>50?NextRandom(rnd, 65,90):NextRandom(rnd, 97,122)) ;
						}
					}

					// Only the result of LoginController.GetSHA1Hash is sent to the server; the
					// plain password appears once in the message box below.
					string hashedPassword = LoginController.GetSHA1Hash(password);
					#endregion

					UpdateServiceResponse createdbSR = customer.InitializeCustomerDatabase(newCustomerId, hashedPassword);

					if (!createdbSR.Success)
					{
						ExceptionHandler.HandleServiceResponseError(createdbSR);
						return;
					}

					// Going by the messages, a positive GeneratedID means a new contact user got
					// the generated password; otherwise an existing user was linked and no
					// password is shown.
					if (createdbSR.GeneratedID > 0)
					{
						MessageBox.Show("The customer database has been created.\nThe temporary password for the contact user is : " + password + "\r\n\r\nThe CustomerID is: " + newCustomerId.ToString());
					}
					else
					{
						MessageBox.Show("The customer database has been created.\nThe existing user is associated with this customer.\r\n\r\nThe CustomerID is: " + newCustomerId.ToString());
					}

				}
				else
				{
					// Editing: the whole dataset behind the view, with the flag already flipped,
					// is sent.
					UpdateServiceResponse sr = customer.UpdateCustomerDetail(_customerDV.Table.DataSet);
					if (!sr.Success)
					{
						ExceptionHandler.HandleServiceResponseError(sr);
						return;
					}
				}

				// Any early return or exception skips this, leaving _result false so the task
				// stays open and finally restores the flag.
				_result = true;
				Close();
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				// Restores the on-screen form of ClaimSettingVisible after a failed save, so a
				// retry flips it from the same starting value.
				if (inverted && !_result)
				{
					_customerDV.Table.Rows[0]["ClaimSettingVisible"] = !(bool)_customerDV.Table.Rows[0]["ClaimSettingVisible"];
				}
				Cursor.Current = Cursors.Default;
			}
		}

		private void Event_Save(object sender, EventArgs e)
		{
			ArrayList errorMessages;

			// Nothing to save when BindData could not load the customer.
			if (_customerDV == null) return;
			if (ValidateData(out errorMessages))
			{
				SaveCustomerDetail();
			}
			else
			{
				// Example: missing name and type give two messages, each followed by a newline.
				string errStr = "";
				foreach (string err in errorMessages)
				{
					errStr = errStr + err + "\n"; 
				}
				_detail.ErrorMessage = errStr;
				_detail.DisplayMessage = true;
			}
		}

		private void Event_Cancel(object sender, EventArgs e)
		{
			Close();
		}

		private void Event_ClearinghouseConnection(object sender, EventArgs e)
		{
			// 0 is passed as the ID parameter of the selector request.
			int id = 0;

			// Create the request object...
            TaskRequest request = new TaskRequest();
            request.TaskName = "Clearinghouse Connection Selector"; //Faciltates a shortcut with the Control Manager as an additional way to reach this Task (and pass it a parameter if require) with out needing to build additional functionality into the Control Manager for each count on piggybacking off the [task name].
            // LaunchOnly starts the selector; its choice comes back through
            // Event_ClearinghouseConnectionSelectorTaskResult.
            request.RequestMode = RequestMode.LaunchOnly;

            GeneralParameters parameters = new GeneralParameters();
			parameters.Add("TaskName", "ClearinghouseConnection", true);
			parameters.Add("ID", id, true);
			request.Parameters = parameters;
			// Attach the result handler...
			request.ResultHandler += new TaskResultHandler(Event_ClearinghouseConnectionSelectorTaskResult);
			// Switch to the task
			bool retValue = OnSwitchTo(request);
			// Handle a block condition.
			if (retValue)
			{
				// When the switch returns true this task stays blocked on the selector until its
				// result handler clears Blocked.
				Blocked = true;
				BlockReason = "Please close the Clearinghouse Connections window first.";
				BlockTask = request.RunningTask;
			}
		}

		private void Event_DeleteClearinghouseConnection(object sender, EventArgs e)
		{
			if (_data == null) return;
			// Works on the row the binding context currently points at rather than on
			// _customerDV[0].
			DataView customerDV = _data.Tables[_CustomerTable].DefaultView;
			CurrencyManager customerCM = ((CurrencyManager)_detail.BindingContext[customerDV]);
			DataRowView customerView = customerCM.Current as DataRowView;
			// The ID is cleared to DBNull and the name emptied so the form shows no connection.
			customerView["ClearinghouseConnectionID"] = DBNull.Value;
			customerView["ClearinghouseConnectionName"] = "";
			// EndEdit commits the change and Refresh makes the bound controls redisplay it.
			customerView.EndEdit();
			customerCM.Refresh();
		}

		private void Event_ClearinghouseConnectionSelectorTaskResult(object sender, ResultEventArgs args)
		{
				// Unblocks first, so the task is usable again even when the result is cancelled or
				// missing.
				Blocked = false;
			try
			{
				DataRowViewResultObject resultObject = args.ResultObject as DataRowViewResultObject;

				// Cancelled or non-row results leave the customer's connection unchanged.
				if ((resultObject == null) || (!args.ResultObject.Success))
				{
					return;
				}

				DataRowView view = resultObject.DataRowView;

				if (view == null)
				{
					return;
				}

				// The cast expects an int ID in the selected row; any exception is reported by the
				// catch below.
				int receiverId = (int)view["ClearinghouseConnectionID"];

				DataView customerView = _data.Tables[_CustomerTable].DefaultView;
				customerView[0]["ClearinghouseConnectionID"] = receiverId;
				customerView[0]["ClearinghouseConnectionName"] = Convert.ToString(view["ClearinghouseConnectionName"]);

				// EndEdit commits the values, then the binding manager for _customerDV is
				// refreshed so the form shows the new connection.
				customerView[0].EndEdit();

				((CurrencyManager)_detail.BindingContext[_customerDV]).Refresh();
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
		}
	}
}
