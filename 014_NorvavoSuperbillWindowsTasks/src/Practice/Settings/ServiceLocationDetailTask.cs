using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
//
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
	/// <summary>
	/// Screen for adding or editing one service location; only row 0 of the SERVICELOCATIONS table
	/// is read, validated and saved.
	/// </summary>
	[TaskName("Service Location Detail")]
	[HelpTopicId("24")]
	[HelpTopicId("65", HelpTopicIdType.TopicWithinBook)]
	public class ServiceLocationDetailTask : GenericDetailTaskController
	{
		private const string ADD_LOCATION_TITLE = "New Service Location";
		private const string EDIT_LOCATION_TITLE = "Edit Service Location";

		private const string _Validation_DOBInvalid = "Date of Birth cannot be greater than current date";
		private const string _Validation_AddressLine = "Address cannot be P.O. Box";
		private const string _Validation_PhoneNumber = "Phone number must be 7 or 10 digits";
		private const string _ValidationError_InvalidData = "Invalid data";
		private const string _ValidationError_LocationName = "Please provide a location name.";
		private const string _ValidationError_LocationBillingName = "Please provide a location billing name.";
		private const string _ValidationError_NPIIncorrectLength = "The NPI you provided is not the correct length. NPIs must have 10 digits.";
		private const string _ValidationError_NPIInvalid = "The NPI you provided is invalid (the check digit does not match).";
		private const string _ValidationError_EINIncorrectLength = "The EIN you provided is not the correct length. EINs must have 9 digits.";

		private ServiceLocationDetailControl _detail;
		private DataSet _data;
		private DataView _locationDV;
		private DataView _posDV;
		private DataView _FacilityIDTypeDV;

		private int _practiceID;
		private int _serviceLocationID;

		private bool _result;

		public ServiceLocationDetailTask(int practiceID, int serviceLocationID, bool editing)
		{
			_practiceID = practiceID;
			_serviceLocationID = serviceLocationID;
			_editing = editing;

			// The same instance is held as the generic control and as the typed detail, so both
			// refer to one control.
			_control = _detail = new ServiceLocationDetailControl();
			_detail.Editing = _editing;

			// Handlers and title must exist before PopulateDetail binds data, so this order
			// matters.
			InitDetail();
			PopulateDetail();
		}

		public override void OnLoadTask()
		{
			// show invalid fields ("what fields are missing?")
			if (_editing)
			{
				// When editing, existing invalid fields are shown as soon as the screen loads,
				// before any save attempt.
				ArrayList errors = new ArrayList();
				ValidateData(ref errors);
				if (errors.Count > 0)
				{
					string strErrorMessage = "";
					foreach (string strError in errors)
						strErrorMessage += strError + "\n";

					_detail.ErrorMessage = strErrorMessage;
					_detail.DisplayMessage = true;
				}
			}

			base.OnLoadTask();
		}

		protected override void OnUnload()
		{
			// Clear IEncounterBroker proxy cache because it might be connected to an
			// earlier version of the database.
			BrokerFactory.ClearBrokerProxyCache(typeof(IEncounterBroker));

			// Reports false unless a save succeeded, so closing by Cancel or by a failed load
			// reports no change.
			OnResult(new ResultObject(_result));
			base.OnUnload();
		}

		/// <summary>
		/// The goal of this procedure is to initialize data binding between the UI and the underlying data.
		/// This involves the following:
		///	1.	Connecting the event handlers
		///	2.	Connecting the drop-down combo boxes
		///	3.	Setting up the shortcut keys
		///	4.	Setting the detail title
		/// </summary>
		private void InitDetail()
		{
			_detail.Cancel += new EventHandler(Event_Cancel);
			_detail.Save += new EventHandler(Event_Save);

			RegisterShortcut(new ShortcutEntry(new EventHandler(Event_Save), Shortcut.CtrlS, typeof(SaveButton)));

			// Non-short-circuit AND; both settings are always read, and the section shows only
			// when both are true.
			_detail.InstitutionalSettingsVisible = CustomerSettingsController.Instance.InstitutionalBillingEnabled &
											CustomerSettingsController.Instance.IsNewMode;
			SetTitle(_editing ? EDIT_LOCATION_TITLE : ADD_LOCATION_TITLE);
		}

		/// <summary>
		/// The purpose of this procedure is limited to the following:
		///	1.	Retrieving the data from the server
		///	2.	Setting up the corresponding data views
		///	3.	Initializing the empty dataset (containing the defaulted data)
		///	4.	Passing the retrieved data and information to the UI.
		/// </summary>
		private void PopulateDetail()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				IServiceLocationBroker broker = BrokerFactory.GetServiceLocationBroker();

				if (_editing)
				{
            // This case is the editing case

					QueryServiceResponse response = broker.GetServiceLocationDetail(_serviceLocationID);
					// Each failed call returns early and leaves the fields set so far as they are;
					// data sources are bound only after every required lookup succeeds.
					if (!response.Success) { ExceptionHandler.HandleServiceResponseError(response); return; }
          
          // Passes editable data
					_data = response.Data;
          // Passes a data view to the data containing the information to populate the currently existing location
          _locationDV = response.Data.Tables["SERVICELOCATIONS"].DefaultView;
				}
				else
				{
            // This case is the new mode case

					CreateServiceResponse response = broker.CreateServiceLocationDetail();
					if (!response.Success) { ExceptionHandler.HandleServiceResponseError(response); return; }
          
          // Passes the blank data to the "_data", which actually performs the edit/save
					_data = response.BlankData;
          // Passes a data view (from the blank data, with defaults already set) containing the select defaults for a new location
          _locationDV = response.BlankData.Tables["SERVICELOCATIONS"].DefaultView;
				}

				IGeneralBroker gBroker = BrokerFactory.GetGeneralBroker();
        // Passes a dataviews containing places of service
				QueryServiceResponse pos = gBroker.GetPlacesOfService();
				if (!pos.Success) { ExceptionHandler.HandleServiceResponseError(pos); return; }
				_posDV = pos.Data.Tables["PLACESOFSERVICE"].DefaultView;
        // Passes a dataviews containing facility ID types (e.g., facility ID, AHA number, tax ID etc..)
        QueryServiceResponse response1 = gBroker.GetGroupNumberTypes();
        if (!response1.Success) { ExceptionHandler.HandleServiceResponseError(response1); return; }
				_FacilityIDTypeDV = response1.Data.Tables["GROUPNUMBERTYPES"].DefaultView;

				// Special case for new or for building in the "fake" data, totally new practices won't have this data
				if (!_editing)
					AddNew(_data);
        
        // Passes "bindable data" to the UI elements, in this case these are combo boxes.
				_detail.PlaceOfServiceDataSource = _posDV;
        _detail.FacilityIDTypeDataSource = _FacilityIDTypeDV;
				// Bound last, after the new row exists, so the control binds to a table that
				// already holds row 0.
				_detail.LocationDataSource = _locationDV;

				QueryServiceResponse timeZonesResponse = gBroker.GetTimeZones();
				// Time zones and bill types are optional; a failure here leaves their lists unset
				// without stopping the load.
				if (timeZonesResponse.Success)
					_detail.TimeZonesDataSource = timeZonesResponse.Data.Tables["TimeZone"].DefaultView;

        // Passes data to bill types, which includes codes and descriptions
				QueryServiceResponse encounterBillTypes = BrokerFactory.GetEncounterBroker().GetBillTypes();
				if (encounterBillTypes.Success)
				{
					// Adds a display column, e.g. code "0131" and name "Clinic" show as "0131 -
					// Clinic".
					DataHelper.AddExpressionColumn(encounterBillTypes.Data.Tables[0], "FullName", typeof(string), "Code+' - '+Name");
					_detail.BillTypeDataSource = encounterBillTypes.Data.Tables[0].DefaultView;
				}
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

		private void AddNew(DataSet data)
		{
			// Defaults are set before NewRow so the new row picks up values for non-nullable
			// columns.
			DataHelper.SetNotNullableDefaults(data.Tables["SERVICELOCATIONS"]);

			DataRow newLocation = data.Tables["SERVICELOCATIONS"].NewRow();
			newLocation["PracticeID"] = _practiceID;
            // Starts with the override off, so Event_Save clears EIN unless the user turns it on.
            newLocation["EinOverride"] = 0;
			data.Tables["SERVICELOCATIONS"].Rows.Add(newLocation);
		}

		private void Event_Save(object sender, EventArgs args)
		{
			if (_data == null || !_data.Tables.Contains("SERVICELOCATIONS") || _data.Tables["SERVICELOCATIONS"].Rows.Count < 1)
			{
				ExceptionHandler.HandleNoDataError();
				return;
			}

			DataRow newLocation = _data.Tables["SERVICELOCATIONS"].Rows[0];

			// Moves edits from the UI into the row; this happens before the override flag is
			// read, so the flag reflects the form.
			_detail.SaveServiceLocationDetail();

			// An EIN is kept only when the override flag is set; otherwise it is cleared before
			// validation and save.
			if ((int)newLocation["EINOverride"] == 0)
			{
				// if checkbox not checked set ein to null
				newLocation["EIN"] = DBNull.Value;
			}

			ArrayList errors = new ArrayList();

			// Check if ein is valid.
			string ein = newLocation["EIN"] != DBNull.Value ? newLocation["EIN"].ToString() : "";
			if (!string.IsNullOrEmpty(ein))
			{
				// Only length is checked here; an empty or null EIN passes.
				if (ein.Length != 9)
					errors.Add(_ValidationError_EINIncorrectLength);
			}

			// EIN errors collected above are already in the list, so any of them makes
			// ValidateData return false.
			if (ValidateData(ref errors))
			{
				try
				{
					Cursor.Current = Cursors.WaitCursor;

					IServiceLocationBroker broker = BrokerFactory.GetServiceLocationBroker();
					UpdateServiceResponse response = broker.UpdateServiceLocationDetail(_data);
					if (response.Success)
					{
						_result = true;
						// Closing only after a successful save keeps the form open with its data
						// after a server error.
						Close();
					}
					else
					{
						ExceptionHandler.HandleServiceResponseError(response);
					}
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
			else
			{
                string strErrorMessage = "";
                foreach (string strError in errors)
                    strErrorMessage += strError + "\n";

                _detail.ErrorMessage = strErrorMessage;
                _detail.DisplayMessage = true;

            }
    }

    private bool ValidateData(ref ArrayList errorMessages)
		{
			// Missing data counts as a single error and stops all further checks.
			if (_data == null || !_data.Tables.Contains("SERVICELOCATIONS") || _data.Tables["SERVICELOCATIONS"].Rows.Count < 1)
			{
				ExceptionHandler.HandleNoDataError();
				errorMessages.Add(_ValidationError_InvalidData);
				return false;
			}

			DataRow location = _data.Tables["SERVICELOCATIONS"].Rows[0];

			// A missing time zone returns at once, so no other fields are checked until it is set.
			if (_data.Tables["ServiceLocations"].Rows[0]["TimeZoneID"] == DBNull.Value)
			{
				errorMessages.Add("Please specify Time Zone.");
				return false;
			}

			object obj = location["Name"];
			if (null == obj || typeof(string) != obj.GetType() || ((string)obj).Length < 1)
			{
				errorMessages.Add(_ValidationError_LocationName);
			}

			obj = location["BillingName"];
			if (null == obj || typeof(string) != obj.GetType() || ((string)obj).Length < 1)
			{
				errorMessages.Add(_ValidationError_LocationBillingName);
			}

      // Reached even when BillingName is missing; a DBNull here gives an empty string.
      string billingName = obj.ToString();
      if (SpecialCharactersHelper.HasInvalidCharacters(billingName))
      {
        errorMessages.Add(SpecialCharactersHelper.ToErrorMessage("Billing Name", false));
      }

      obj = location["PayToName"];
			if (SpecialCharactersHelper.HasInvalidCharacters(obj.ToString()))
			{
        errorMessages.Add(SpecialCharactersHelper.ToErrorMessage("Pay To Name", false));
			}

			// Pay-to parts are joined with no separator, only to scan them in one call for bad
			// characters.
			string physicianAddress = location["PayToAddressLine1"].ToString()
										+ location["PayToAddressLine2"]
										+ location["PayToCity"]
										+ location["PayToState"]
										+ location["PayToCountry"]
										+ location["PayToZipCode"];

			if (SpecialCharactersHelper.HasInvalidCharactersForAddress(physicianAddress))
				errorMessages.Add(SpecialCharactersHelper.ToErrorMessage("Pay To Address", false));

            HelperPractice.validateAddressFields(location, errorMessages, null, null, null, false);   // validating Billing Location address

			string address = location["AddressLine1"].ToString()
										+ location["AddressLine2"]
										+ location["City"]
										+ location["State"]
										+ location["ZipCode"];

			if (SpecialCharactersHelper.HasInvalidCharactersForAddress(address))
				errorMessages.Add(SpecialCharactersHelper.ToErrorMessage("Billing Location", false));

			if (System.DBNull.Value != location["NPI"] && System.Convert.ToString(location["NPI"]) != String.Empty)
			{
				var NPI = System.Convert.ToString(location["NPI"]);
				// Length is checked first; the check digit is only tested on a 10-digit value.
				if (NPI.Length != 10)
				{
					errorMessages.Add(_ValidationError_NPIIncorrectLength);
				}
				else if (!Norvavo.Superbill.Windows.Tasks.Domain.NPI.IsValid(NPI))
				{
					errorMessages.Add(_ValidationError_NPIInvalid);
				}
			}


			#region Form Specific Validations (Zip4)

			// ZIP+4 checks apply only outside Canada; the three branches pick one combined message
			// so at most one ZIP+4 error is added.
			if (!AddressHelper.IsCountry(location, Country.Canada, "country"))
			{
				// Non Canadian address validation
				bool isProfessionalZip4Valid = _detail.ValidateZip4("PROFESSIONAL");
				bool isInstitutionalZip4Valid = _detail.ValidateZip4("INSTITUTIONAL");

				if (!isProfessionalZip4Valid && isInstitutionalZip4Valid)
				{
					errorMessages.Add(AddressHelper.ToFourDigitExtensionError("billing", false));
				}
				else if (!isProfessionalZip4Valid && !isInstitutionalZip4Valid)
				{
					errorMessages.Add(AddressHelper.ToFourDigitExtensionError("billing and institutional claims pay-to", true));
				}
				else if (isProfessionalZip4Valid && !isInstitutionalZip4Valid)
				{
					errorMessages.Add(AddressHelper.ToFourDigitExtensionError("institutional claims pay-to", false));
				}
			}

			#endregion
			#region Address P.O. Box Validation 
			string strAddress1 = location["AddressLine1"].ToString().Trim();
			string strAddress2 = location["AddressLine2"].ToString().Trim();

			// Blank lines are skipped; either line matching is enough to reject the address.
			if ((strAddress1 != string.Empty && IsDropBoxOrPOAddress(strAddress1)) ||
				(strAddress2 != string.Empty && IsDropBoxOrPOAddress(strAddress2)))
			{
				errorMessages.Add(_Validation_AddressLine);
			}



			#endregion

			#region Phone Number Validation


			//Reading all the PhoneNumber and Fax fields

			string phone = location["Phone"].ToString().Trim();
			string fax = location["FaxPhone"].ToString().Trim();
			string payToPhone = location["PayToPhone"].ToString().Trim();
			string payToFax = location["PayToFax"].ToString().Trim();

			// One message covers all four numbers, whichever of them fails.
			if (!PhoneIs7Or10digit(new string[] { phone, fax, payToPhone, payToFax }))
				errorMessages.Add(_Validation_PhoneNumber);

			#endregion

			// False when any message exists, including ones the caller added before this call.
			if (errorMessages.Count != 0)
				return false;

			return true;
		}

		#region Validation Methods


		private Boolean PhoneIs7Or10digit(string[] phone)
		{

			Boolean isValid = true;

			foreach (string numbers in phone)
			{
				//Removing all nonedigit character from the string
				string p = System.Text.RegularExpressions.Regex.Replace(numbers, @"[\D]", "");

				//if fields are blank then treat it as valid else check for the lenght condition

				if (p.Trim() != string.Empty && (p.Length != 7 && p.Length != 10))
				{
					isValid = false;
					break;
				}
			}

			return isValid;
		}

		private bool IsDropBoxOrPOAddress(string address)
		{
			bool isDropOrPOAdress = false;

			// Spaces and dots are removed, so "P.O. Box 12" becomes "POBOX12" and matches; the
			// match is by substring anywhere in the line.
			address = address.Replace(" ", "").Replace(".", "").ToUpper();

			if (address.Contains(@"POBOX") || address.Contains(@"DROPBOX"))
				isDropOrPOAdress = true;

			return isDropOrPOAdress;
		}



		private void Event_Cancel(object sender, EventArgs args)
		{
			Close();
		}

		#endregion
	}
}
