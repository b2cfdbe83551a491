/*
 * Holds two task controllers for editing practice records. PracticeDetailTask loads either an
 * existing practice's detail or a blank data set with one new row, and hands the PRACTICE view to
 * its control when the task loads. On save it pulls the control's values, validates the practice
 * row and sends the data set to the server, closing with a true result only on success.
 * PracticeElectronicClaimsOptionsTaskController fetches an abridged practice record merged with
 * e-claims enrollment statuses, binds it in its constructor and saves it back through the same
 * practice update call. Server errors and exceptions go to ExceptionHandler and leave the task
 * open.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Xml;

using Norvavo.Windows.Tasks;
using Norvavo.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;
using Norvavo.Superbill.Windows.Tasks.Domain;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
	/// <summary>
	/// Practice Information detail
	/// </summary>
	[TaskName("Practice Detail")]
	[HelpTopicId("232")]
	public class PracticeDetailTask : BaseDetailTask
	{
		/// <summary>
		/// Messages for the NPI and EIN checks in ValidateData.
		/// </summary>
		private const string _ValidationError_NPIIncorrectLength = "The NPI you provided is not the correct length. NPIs must have 10 digits.";
		private const string _ValidationError_NPIInvalid = "The NPI you provided is invalid (the check digit does not match).";
		private const string _ValidationError_EINIncorrectLength = "The EIN you provided is not the correct length. EINs must have 9 digits.";

		private PracticeDetailControl _detail;
		/// <summary>
		/// For a new practice, this is replaced by the PracticeID held in the freshly added row.
		/// </summary>
		private int _practiceID;
		private bool _result;
		private BindingContext _bindingContext;
		/// <summary>
		/// _data is the whole data set sent on save. _generalDV is the view of its PRACTICE table,
		/// handed to the control in OnLoadTask.
		/// </summary>
		private DataSet _data;
		private DataView _generalDV;

		/// <summary>
		/// Constructor
		/// </summary>
		public PracticeDetailTask(int practiceID, bool editing)
		{
			_practiceID = practiceID;
			_editing = editing;
			// The control must exist before InitDetail wires its events. PopulateDetail then fills
			// _data, which stays null if loading fails.
			_control = _detail = new PracticeDetailControl();
			_detail.Editing = _editing;
			InitDetail();
			PopulateDetail();
			_bindingContext = _detail.BindingContext;

			SetTitle("Practice Information");
		}

		public override void OnLoadTask()
		{
			// Faxing stays off unless the task's section is a PracticeController whose software
			// features allow FaxInMailBox.
			_detail._configuration = getConfiguration();
			bool allowFaxing = false;
			var practiceController = Section as PracticeController;
			if (practiceController != null)
			{
				allowFaxing = practiceController.SoftwareFeatures.AllowFeature(SoftwareFeature.FaxInMailBox);
			}
			_detail.AllowFaxing = allowFaxing;
			// The view and flags are set before the control's own OnLoadTask runs, and the base
			// task loads last.
			_detail.GeneralDataView = _generalDV;
			_detail.OnLoadTask();
			base.OnLoadTask();
		}

		// On Unload
		protected override void OnUnload()
		{
			// Reports whether a save succeeded; closing through Cancel leaves it false.
			OnResult(new ResultObject(_result));
			base.OnUnload();
		}


		#region Initialization
		private void InitDetail()
		{
			_detail.Save += new EventHandler(Event_Save);
			RegisterShortcut( new ShortcutEntry( new EventHandler( Event_Save ), Shortcut.CtrlS, typeof(SaveButton) ) );
			_detail.Cancel += new EventHandler(Event_Cancel);
		}
		#endregion


		#region Populate Logic
		private void PopulateDetail()
		{
			try
			{
				// The wait cursor is reset in finally, whether loading succeeds, fails or throws.
				Cursor.Current = Cursors.WaitCursor;
				var broker = BrokerFactory.GetPracticeBroker();
				if (_editing)
				{
					var response = broker.GetPracticeDetail(_practiceID);
					if (response.Success)
					{
						_data = response.Data;
						_generalDV = _data.Tables["PRACTICE"].DefaultView;
					}
					else
					{
						ExceptionHandler.HandleServiceResponseError(response);
					}
				}
				else
				{
					// A new practice starts from the server's blank data set, with one row added
					// locally.
					var response = broker.CreatePracticeDetail();
					if (response.Success)
					{
						// Set base PracticeData in dataset (we'll modify it below as appropriate)
						_data = response.BlankData;
						_generalDV = _data.Tables["PRACTICE"].DefaultView;

						DataHelper.SetNotNullableDefaults(_generalDV.Table);
						DataRow drProp = _generalDV.Table.NewRow();
						_generalDV.Table.Rows.Add(drProp);
						// The new row's PracticeID becomes the task's ID; it is read from the row
						// as created, before any server save.
						_practiceID = (int)drProp["PracticeID"];

					}
					else
					{
						ExceptionHandler.HandleServiceResponseError(response);
					}
				}
			}
			catch (Exception ex)
			{
				// Exceptions are reported and swallowed, so the constructor still finishes,
				// possibly with _data null. ValidateData then reports no data on save.
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		// Helper code to load column data
		private DataSet GetColumnData(string key)
		{
			DataSet ds = new DataSet();
			// Reads the named resource entry for key and ColumnDefinitions as a string, and parses
			// it as XML into a new DataSet.
			string columnDefinitions = (string)LoadNamedResource(key, "ColumnDefinitions");
			ds.ReadXml(new StringReader(columnDefinitions));
			return ds;
		}

		// Filters locations, but not needed anymore
		private DataTable FilterLocationsData(DataTable table)
		{
			// Set the address column
			table.Columns.Add("Address", typeof(string), DataHelper.AddressExpression);
			return table;
		}

		// Filters doctors, but not needed anymore
		private DataTable FilterDoctorsData(DataTable table)
		{
			// Set the name column
			table.Columns.Add("Name", typeof(string), DataHelper.DoctorNameExpression);
			return table;
		}

		// Filters referrers, but not needed anymore
		private DataTable FilterReferrersData(DataTable table)
		{
			// Set the name column
			table.Columns.Add("Name", typeof(string), DataHelper.DoctorNameExpression);
			return table;
		}
		#endregion


		#region Detail Events
		private void Event_Save(object sender, EventArgs args)
		{
			// Force a call to detail, cause if we set the "bills from clearinghouse" column, it won't populate before savebutton gets raised
			_detail.SavePracticeDetail();

			// A failed check shows its own message and keeps the task open for correction.
			if (!ValidateData(_data))
			{
				return;
			}
			
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				var broker = BrokerFactory.GetPracticeBroker();
				// Sends the whole data set. Only a successful response marks the result and closes
				// the task.
				var result = broker.UpdatePracticeDetail(_data);
				if (result.Success)
				{
					_result = true;
					Close();
				}
				else
				{
					ExceptionHandler.HandleServiceResponseError(result);
				}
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

		void Event_Cancel(object sender, EventArgs args)
		{
			Close();
		}
		#endregion


		/// <summary>
		/// Check for valid data in various fields
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		private bool ValidateData(DataSet data)
		{
			// A missing data set, a missing PRACTICE table or an empty table stops the save with a
			// no-data error. Only row 0 is checked after this.
			if ((null == data) || !(data.Tables.Contains("PRACTICE")) || (data.Tables["PRACTICE"].Rows.Count < 1) )
			{
				ExceptionHandler.HandleNoDataError();
				return false;
			}

			DataRow drPractice = data.Tables["PRACTICE"].Rows[0];
			
			object name = drPractice["Name"];
			// DBNull is not a string, so an unset name fails as well as an empty one; a name made
			// of spaces passes.
			if ((null == name) || (typeof(string) != name.GetType()) || (((string)name).Length < 1) )
			{
				ExceptionHandler.HandleValidationError("Practice Name cannot be blank.");
				return false;
			}

			ArrayList formErrors = new ArrayList();
			// The helper collects address errors into formErrors, and only the first one is shown.
			HelperPractice.validateAddressFields(drPractice, formErrors, null, null, null, false);

			if (formErrors.Count > 0)
			{
				// Every period becomes a space so the suffix reads on. For example, "City is
				// required." becomes "City is required under Contact Infomation."
				string err = ((string)formErrors[0]).Replace(".", " ");
				string errdOut = err + "under Contact Infomation.";
				ExceptionHandler.HandleValidationError(errdOut);
				return false;
			}

			// An empty or DBNull NPI skips the check. A present one must have exactly 10
			// characters and then pass NPI.IsValid.
			if (!drPractice["NPI"].Equals(DBNull.Value) && String.Format("{0}", drPractice["NPI"]) != String.Empty)
			{
				string value = String.Format("{0}", drPractice["NPI"]);
				if (value.Length != 10) {
					ExceptionHandler.HandleValidationError(_ValidationError_NPIIncorrectLength);
					return false;
				}
				if (!NPI.IsValid(value)) {
					ExceptionHandler.HandleValidationError(_ValidationError_NPIInvalid);
					return false;
				}
			}
			// DBNull becomes an empty EIN, which is allowed. Any other value must be exactly 9
			// characters long.
			var ein = (drPractice["EIN"] != DBNull.Value) ? drPractice["EIN"].ToString() : "";
			if (!string.IsNullOrEmpty(ein) && ein.Length != 9)
			{
				ExceptionHandler.HandleValidationError(_ValidationError_EINIncorrectLength);
				return false;
			}

			// Email Addresses
			if (!drPractice["EmailAddress"].Equals(DBNull.Value) && String.Format("{0}", drPractice["EmailAddress"]) != String.Empty)
			{
				// Each of the three email fields is checked only when set, and each failure has
				// its own message naming the field.
				string email = String.Format("{0}", drPractice["EmailAddress"]);
				EmailAddress e = new EmailAddress(email);
				if (!e.IsValid)
				{
					ExceptionHandler.HandleValidationError("Please provide an email address in the form xxx@yyy.zzz for Contact Email.");
					return false;
				}
			}
			if (!drPractice["AdministrativeContactEmailAddress"].Equals(DBNull.Value) && String.Format("{0}", drPractice["AdministrativeContactEmailAddress"]) != String.Empty)
			{
				string email = String.Format("{0}", drPractice["AdministrativeContactEmailAddress"]);
				EmailAddress e = new EmailAddress(email);
				if (!e.IsValid)
				{
					ExceptionHandler.HandleValidationError("Please provide an email address in the form xxx@yyy.zzz for Administrator Email.");
					return false;
				}
			}
			if (!drPractice["BillingEmailAddress"].Equals(DBNull.Value) && String.Format("{0}", drPractice["BillingEmailAddress"]) != String.Empty)
			{
				string email = String.Format("{0}", drPractice["BillingEmailAddress"]);
				EmailAddress e = new EmailAddress(email);
				if (!e.IsValid)
				{
					ExceptionHandler.HandleValidationError("Please provide an email address in the form xxx@yyy.zzz for Billing Email.");
					return false;
				}
			}

			// In the United States (no country, the country list's "USA", or its long name), the
			// ZIP+4 check on the detail control must pass.
			if (AddressHelper.IsDomestic(drPractice["Country"].ToString()) && !_detail.ValidateZip4())
			{
				ExceptionHandler.HandleValidationError(AddressHelper.ToFourDigitExtensionError("practice", false));
				return false;
			}

			return true; // Success
		}
	}

	/// <summary>
	/// Task controller for Practice Electronic Claims Options
	/// </summary>
	[TaskName("Electronic Claims Options Browser")]
	[Superbill.Windows.Tasks.Controllers.SoftwareFeatureRestriction(Superbill.BrokerServer.Definition.SoftwareFeature.CreateClaims)]
	[HelpTopicId("84")]
	public class PracticeElectronicClaimsOptionsTaskController : GenericTaskController
	{
		private const string _PracticeTable = "PRACTICE";
		private const string _automaticClaimSubmissionFeatureKey = "automatic-claim-submission";
		private ElectronicClaimsOptionsDetailControl _detail;
		private int _practiceId;
		/// <summary>
		/// Loaded once in the constructor and shared by binding, validation and save.
		/// </summary>
		private DataSet _practiceData;

		/// <summary>
		/// Constructor
		/// </summary>
		public PracticeElectronicClaimsOptionsTaskController(int practiceId)
		{
			_practiceId = practiceId;
			// Fetched before the control is built, so BindData gets the loaded set. A failed fetch
			// still returns a data set, possibly empty.
			_practiceData = FetchPracticeData();

			_control = _detail = new ElectronicClaimsOptionsDetailControl(practiceId);
			_detail.Cancel += new EventHandler(Detail_Cancel);
			_detail.Save += new EventHandler(Detail_Save);
			RegisterShortcut( new ShortcutEntry( new EventHandler( Detail_Save ), Shortcut.CtrlS, typeof(SaveButton) ) );

			_detail.BindData(_practiceData);

			SetTitle("Edit Electronic Claims Options");

			// The automatic claim submission checkbox is shown only when the PracticeController
			// flag is on.
			ConfigureAutomaticClaimSubmission();
		}

		#region Event Handlers
		void Detail_Cancel(object sender, EventArgs e)
		{
			Close();
		}

		private void ConfigureAutomaticClaimSubmission()
		{
			if (PracticeController.AutomaticClaimSubmissionPracticeUIFeatureEnabled)
			{
				_detail.showAutomaticClaimsSubmissionCheckbox();
			}
		}

		private void Detail_Save(object sender, EventArgs e)
		{
			// Force a call to detail, cause if we set the "bills from clearinghouse" column, it won't populate before savebutton gets raised
			_detail.SaveElectronicClaimsOptionsDetail();
			// The control's values are pulled first. The task closes only after ValidateData and
			// SaveData both return true.
			if (!ValidateData(_practiceData))
			{
				return;
			}

			if (!SaveData(_practiceData))
			{
				return;
			}
			Close();
		}
		#endregion

		#region Private Helper Methods
		/// <summary>
		/// Saves the data in the given Data Set to the server 
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		private bool SaveData(DataSet data)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
				// Failure responses and exceptions are reported and return false, so Detail_Save
				// keeps the task open. The cursor resets in finally either way.
				UpdateServiceResponse updateResponse = broker.UpdatePracticeDetail(data);
				if (!updateResponse.Success)
				{
					ExceptionHandler.HandleServiceResponseError(updateResponse);
					return false;
				}
			}
			catch (Exception exception)
			{
				ExceptionHandler.HandleException(exception);
				return false;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			return true;
		}

		/// <summary>
		/// Checks to make sure the data in the given Data Set
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		private bool ValidateData(DataSet data)
		{
			return true;
		}

		/// <summary>
		/// Returns a dataset containing loaded Practice data
		/// </summary>
		/// <returns></returns>
		private DataSet FetchPracticeData()
		{
			// Starts as an empty set, so the method never returns null. If the practice query
			// fails, the statuses are merged into the empty set; if an exception is thrown,
			// whatever was loaded before it is returned.
			DataSet practiceData = new DataSet();
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
				QueryServiceResponse response = broker.GetPracticeAbridgedDetail(_practiceId);
				if (response.Success)
				{
					practiceData = response.Data;
				}
				else
				{
					ExceptionHandler.HandleServiceResponseError(response);
				}

				IGeneralBroker gBroker = BrokerFactory.GetGeneralBroker();
				response = gBroker.GetEClaimsEnrollmentStatuses();
				if (response.Success)
				{
					// Merge adds the ECLAIMSENROLLMENTSTATUSES table to the practice data, so
					// BindData receives both in one set.
					practiceData.Merge(response.Data.Tables["ECLAIMSENROLLMENTSTATUSES"]);
				}
				else
				{
					ExceptionHandler.HandleServiceResponseError(response);
				}
			}
			catch (Exception exception)
			{
				ExceptionHandler.HandleException(exception);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			return practiceData;
		}

		/// <summary>
		/// Returns an XML document loaded from the given embedded resource name
		/// </summary>
		/// <param name="type"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		private static XmlDocument LoadDocumentFromResource(Type type, string name)
		{
			// GetCallingAssembly gives the assembly of the method that called this one. The
			// resource name is the type's namespace plus ".Data." plus name; for example,
			// namespace A.B and x.xml give A.B.Data.x.xml.
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetCallingAssembly();
			XmlTextReader reader = new XmlTextReader(assembly.GetManifestResourceStream(type.Namespace + ".Data." + name));
			XmlDocument doc = new XmlDocument();
			doc.Load(reader);
			return doc;
		}
		#endregion
	}
}
