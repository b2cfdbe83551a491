/*
 * Runs a dialog task that either activates a new provider or practice or reactivates an existing
 * one; an id of zero or less means activation, anything higher means reactivation. The constructor
 * reads the caller's parameters, and OnLoadTask then builds the detail control from an XML text
 * resource, wires its events, sets the title and prepares the practice sub-control. For
 * reactivations, OnLoadTask also asks the broker whether enough time has passed since
 * deactivation. A table of named requirements keeps the Activate button disabled while any entry
 * is unmet. Event_Activate validates the input, gathers the results into a hashtable and closes,
 * and OnUnload reports either that hashtable or a plain boolean result.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Xml;

using GenericTaskController = Norvavo.Windows.Tasks.GenericTaskController;
using GenericDetailTaskController = Norvavo.Windows.Tasks.GenericDetailTaskController;
using TaskName = Norvavo.Windows.Tasks.TaskNameAttribute;

using BrokerFactory = Norvavo.Superbill.BrokerServer.Definition.BrokerFactory;
using IDoctorBroker = Norvavo.Superbill.BrokerServer.Definition.IDoctorBroker;
using IAccountManagementBroker = Norvavo.Superbill.BrokerServer.Definition.IAccountManagementBroker;

using QueryServiceResponse = Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse;

using DoctorFilterType = Norvavo.Superbill.BrokerServer.Definition.DoctorFilterType;
using ActiveFilterType = Norvavo.Superbill.BrokerServer.Definition.ActiveFilterType;

using SecurityPermission = Norvavo.Superbill.BrokerServer.Definition.SecurityPermission;

using HashtableResultObject = Norvavo.Superbill.Windows.Tasks.Domain.HashtableResultObject;
using GeneralParameters = Norvavo.Superbill.Windows.Tasks.Domain.GeneralParameters;
using MessageBoxHelper = Norvavo.Superbill.Windows.Tasks.Controllers.MessageBoxHelper;
using ExceptionHandler = Norvavo.Superbill.Windows.Tasks.ExceptionHandler;

using ResultObject = Norvavo.Windows.Tasks.ResultObject;
using SystemSettingsController = Norvavo.Superbill.Windows.Tasks.Controllers.SystemSettingsController;
using GenericResponse = Norvavo.Superbill.BrokerServer.Definition.GenericResponse;
using ServiceResponse = Norvavo.Superbill.BrokerServer.Definition.ServiceResponse;
using AppearanceManager = Norvavo.Windows.UI.Controllers.AppearanceManager;
using ActivateDetailControl = Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement.Controls.ActivateDetailControl;
using PracticeActivationDetailControl = Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement.Controls.PracticeActivationDetailControl;
using PracticeReactivationDetailControl = Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement.Controls.PracticeReactivationDetailControl;
using NpiLookupResponse = Norvavo.Superbill.BrokerServer.Definition.NpiLookupResponse;

namespace Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement
{
	/// <summary>
	/// Task responsible for activating or reactivating a provider or practice.
	/// </summary>
	[TaskName("Activate Detail")]
	public class ActivateDetailTask : GenericDetailTaskController
	{
		/// <summary>
		/// Keys read from the GeneralParameters passed to the constructor.
		/// </summary>
		public const string TopicType				= "TopicType";
		public const string IdToActivate			= "IdToActivate";

		/// <summary>
		/// Values that _topicType is compared against to choose between the provider and practice
		/// paths.
		/// </summary>
		public const string Provider				= "Provider";
		public const string Practice				= "Practice";

		public const string ActivateLabel			= "ActivateLabel";
		public const string ActivateProviderLastName = "ActivateProviderLastName";
		public const string ActivatePractice		= "ActivatePractice";

		/// <summary>
		/// The current mode is one of these two values, which is also used in titles and in
		/// resource names such as "ActivateInfo" or "ReactivateInfo".
		/// </summary>
		public const string ReactivateTask			= "Reactivate";
		public const string ActivateTask			= "Activate";

		/// <summary>
		/// Keys of the results hashtable that is returned after a successful activation.
		/// </summary>
		public const string ActivatePracticeSubscription = "ActivatePracticeSubscription";
		public const string ActivateProviderNPI = "ActivateProviderNPI";
		public const string ReactivatePracticeProvider = "ReactivatePracticeProvider";

		private const string _ValidationError_CName = "Validation Error";

		private ActivateDetailControl _detail;

		/// <summary>
		/// Filled by ParseActivationInfo. The discount bullets are filled only for provider
		/// activation and stay null otherwise.
		/// </summary>
		private string[]		_policyBullets;
		private string[]		_discountPolicyBullets;

		/// <summary>
		/// _result stays false unless activation succeeds. _resultObject is non-null only after the
		/// success path in Event_Activate.
		/// </summary>
		private bool				_result;
		private HashtableResultObject		_resultObject;

		#region Task Atributes
		/// <summary>
		/// The default of -1 counts as an activation if the constructor fails before assigning this
		/// field.
		/// </summary>
		private int				_idToActivate			= -1;
		private string			_topicType				= "";
		private string			_activateLabel			= "";

		/// <summary>
		/// Examples: an id of 0 or -1 gives activation, while an id of 42 gives reactivation.
		/// </summary>
		private bool IsActivation
		{
			get { return _idToActivate <= 0; }
		}

		private string			_activationType			= "";

		/// <summary>
		/// Read from the XML resource only for reactivations and shown by VerifyDeactivationDate.
		/// </summary>
		private string			_recentDeactivationError= "";

		private string			_introText				= "";
		private string			_policyText				= "";
		private string			_discountPolicyText		= "";

		/// <summary>
		/// Maps a requirement name to whether it is met. SetRequirement derives the Activate button
		/// state from this table.
		/// </summary>
		private System.Collections.Hashtable _activateRequirements		= new System.Collections.Hashtable();

		private GeneralParameters _parameters;

		#endregion

		#region Constructors

		/// <summary>
		/// A missing or wrongly typed id or topic makes a cast throw. The catch reports a generic
		/// error, leaves the fields at their defaults and leaves _parameters unset.
		/// </summary>
		public ActivateDetailTask( GeneralParameters parameters ) : base()
		{
			try
			{
				_idToActivate		= (int) parameters[IdToActivate];
				_topicType			= (string) parameters[TopicType];

				// With label "Smith" and id 42 on a reactivation, the label becomes "Smith (42)".
				// With no label it becomes "(42)". On an activation, a given label is kept as it
				// is.
				if ( parameters.ContainsKey( ActivateLabel ) )
				{
					_activateLabel = (string) parameters[ActivateLabel] ;

					if ( !IsActivation )
					{
						_activateLabel += string.Format( " ({0})", _idToActivate.ToString() );
					}
				}
				else
				{
					_activateLabel		= string.Format( "({0})", _idToActivate.ToString() );
				}

				_parameters = parameters;

				if ( IsActivation )
				{
					_activationType = ActivateTask;
				}
				else
				{
					_activationType = ReactivateTask;
				}

			}
			catch ( Exception )
			{
				ExceptionHandler.HandleException( "Error Initializing Activate Detail Task" );
			}
		}
		#endregion

		#region ITask API

		/// <summary>
		/// ParseActivationInfo must run first, because the control constructors take the parsed
		/// texts. SetRequirement can only run after _detail exists, because it touches the
		/// control's Activate button.
		/// </summary>
		public override void OnLoadTask()
		{
			ParseActivationInfo();

			if ( IsActivation && _topicType == Provider )
			{
				_control = _detail = new ActivateDetailControl( _activationType, _topicType, _introText, _policyText, _policyBullets,
																_discountPolicyText, _discountPolicyBullets, false );

				// Provider activation needs an ActivateProviderNPI parameter. If that parameter is
				// missing, ToString is called on null and throws.
				_detail.LastEnteredNPI = _parameters[ActivateProviderNPI].ToString();
			}
			else
			{
				_control = _detail = new ActivateDetailControl( _activationType, _topicType, _introText, _policyText, _policyBullets );
				
				// Recording one met requirement also sets the button's enabled state from the
				// table for the non-discount control.
				SetRequirement( "Default", true );
			}

			_detail.Activate							+= new EventHandler( Event_Activate );
			_detail.Cancel								+= new EventHandler( Event_Cancel );

			switch( _topicType )
			{
				case Practice:
					
					SetTitle( string.Format( "{0} Practice - {1}", _activationType, _activateLabel ) );

					if ( IsActivation )
					{
						InitActivatePracticeControl();
					}
					else
					{
						InitReactivatePracticeControl();
					}

					break;

				case Provider:

					SetTitle( string.Format( "{0} Provider - {1}", _activationType, _activateLabel ) );
					break;

				// An unknown topic is reported, but loading continues with the control already
				// built.
				default:

					ExceptionHandler.HandleException( string.Format( "Error Trying to {0} {1}", _activationType, _topicType ) );
					break;
			}

			// This runs after the practice setup, so a blocked reactivation adds its unmet
			// requirement alongside any others.
			if ( !IsActivation )
			{
				VerifyDeactivationDate();
			}
		}

		#endregion ITask API

		#region Reactivate Practice Support

		/// <summary>
		/// Cast of the control's type-specific child. It is valid only when a practice reactivation
		/// control was built.
		/// </summary>
		private PracticeReactivationDetailControl _practiceReactivationControl
		{
			get
			{
				return (PracticeReactivationDetailControl) _detail.ActivationTypeControl;
			}
		}

		/// <summary>
		/// Loads the doctors for the practice, using the Anyone filter and the Active filter, into
		/// the provider picker. If no rows come back, the picker is hidden and no provider choice
		/// is demanded. Users with the admin account-management permission are never forced to pick
		/// a provider. Other users start with an unmet requirement that Reactivate_Provider_Changed
		/// clears.
		/// </summary>
		private void InitReactivatePracticeControl()
		{
			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

				IDoctorBroker facade = BrokerFactory.GetDoctorBroker();

				QueryServiceResponse response = facade.GetDoctorSummary( _idToActivate,
																	new Superbill.BrokerServer.Definition.SearchCriteria(),
																	DoctorFilterType.Anyone.ToString(),
																	ActiveFilterType.Active.ToString() );
				if ( !response.Success )
				{
					ExceptionHandler.HandleServiceResponseError( response, "", false );
				}

				if ( response.Data.Tables[0].Rows.Count == 0 )
				{
					_practiceReactivationControl.Visible = false;
					reactivateProviderRequired = false;
				}
				else
				{
					if ( NorvavoAdminAccountManagement )
					{
						reactivateProviderRequired = false;
					}
					else
					{
						reactivateProviderRequired = true;

						SetRequirement( "ReactivateProviderRequired", false );
					}

					_practiceReactivationControl.LookupChanged += new EventHandler( Reactivate_Provider_Changed );
					_practiceReactivationControl.DoctorDataSource = response.Data.Tables[0].DefaultView;
				}
			}
			catch ( Exception ex )
			{
				ExceptionHandler.HandleException( ex );
			}
			finally
			{
				// The wait cursor is restored whether the load succeeded or threw.
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// The requirement is met once a row is selected (index 0 or higher) or whenever a provider
		/// choice is not required.
		/// </summary>
		private void Reactivate_Provider_Changed( object sender, EventArgs e)
		{
			if ( _practiceReactivationControl.SelectedIndex >= 0 || !reactivateProviderRequired )
			{
				SetRequirement( "ReactivateProviderRequired", true );
			}
			else
			{
				SetRequirement( "ReactivateProviderRequired", false );
			}
		}

		#endregion	Reactivate Practice Support

		#region Activate Practice Support

		private PracticeActivationDetailControl _practiceActivationControl
		{
			get
			{
				return (PracticeActivationDetailControl) _detail.ActivationTypeControl;
			}
		}

		/// <summary>
		/// GetSignupEdition must run before the visibility check, because it fills
		/// OriginalSubscriptionEditionDatasource. The sub-control is hidden only when the customer
		/// has zero active practices and the first signup-settings row holds a non-null
		/// SignupEdition. If loading the signup settings failed, the datasource stays unset and the
		/// sub-control remains visible.
		/// </summary>
		private void InitActivatePracticeControl()
		{
			IAccountManagementBroker facade = BrokerFactory.GetAccountManagementBroker();

			Superbill.BrokerServer.Definition.GenericResponse<int> activeResponse = facade.GetActivePracticesForCustomer();

			System.Data.DataView subscriptions = (System.Data.DataView)_parameters[ActivatePractice];

			_practiceActivationControl.SubscriptionEditionsDatasource = subscriptions;
			_practiceActivationControl.SubscriptionEditionChanged += new EventHandler( SubscriptionEdition_Changed );

			GetSignupEdition();

			if ( activeResponse.Response == 0 && _practiceActivationControl.OriginalSubscriptionEditionDatasource != null
				&& _practiceActivationControl.OriginalSubscriptionEditionDatasource[0]["SignupEdition"] != System.DBNull.Value )
			{
				_practiceActivationControl.Visible = false;
			}
		}

		/// <summary>
		/// Copies the first table of the signup settings into a view for the activation
		/// sub-control. On a failed response it reports the error and leaves the datasource
		/// untouched.
		/// </summary>
		private void GetSignupEdition()
		{
			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

				Superbill.BrokerServer.Definition.ICustomerBroker facade = BrokerFactory.GetCustomerBroker();
				Superbill.BrokerServer.Definition.QueryServiceResponse response = facade.GetSignupSettings();

				if ( !response.Success )
				{
					ExceptionHandler.HandleServiceResponseError( response, "", false );
					return;
				}

				System.Data.DataView signup = new System.Data.DataView( response.Data.Tables[0] );
				_practiceActivationControl.OriginalSubscriptionEditionDatasource = signup;
			}
			catch ( Exception ex )
			{
				ExceptionHandler.HandleException( ex );
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// A plan counts as chosen when the selected value is not null.
		/// </summary>
		private void SubscriptionEdition_Changed( object sender, EventArgs args )
		{
			if ( _practiceActivationControl._subscriptionPlan.SelectedValue == null )
			{
				SetRequirement( "SubscriptionEdition", false );
			}
			else
			{
				SetRequirement( "SubscriptionEdition", true );
			}
		}

		#endregion	Activate Practice Support

		#region Meeting Requirements

		/// <summary>
		/// Overwrites any earlier value for the key, so a requirement can flip between met and
		/// unmet. The button is enabled only when no entry is false. For example, {Default: true,
		/// DeactivationDate: false} disables it.
		/// </summary>
		void SetRequirement( string key, bool requirementMet )
		{
			_activateRequirements[key] = requirementMet;

			_detail._activateButton.Enabled = !_activateRequirements.ContainsValue( false );
		}
		#endregion Meeting Requirements

		#region ActivationLogic

		/// <summary>
		/// Reads the resource named by the topic and the mode plus "Info", for example Practice and
		/// "ReactivateInfo". Carriage returns and line feeds are stripped before rebranding and
		/// parsing, so texts lose their line breaks. IntroText and Policy are expected to exist.
		/// RecentDeactivationError is read only for reactivations.
		/// </summary>
		private void ParseActivationInfo()
		{
			string response = (string) LoadNamedResource( _topicType, _activationType + "Info" );

			response = response.Replace( "\r", "" ).Replace( "\n", "" );

			response = AppearanceManager.RebrandString( response );

			XmlDocument xml = new System.Xml.XmlDocument();
			xml.LoadXml( response );

			_introText = xml.SelectSingleNode( "//IntroText" ).InnerText;

			if ( _idToActivate > 0 )
			{
				_recentDeactivationError = xml.SelectSingleNode( "//RecentDeactivationError" ).InnerText;
			}

			XmlNode policy = xml.SelectSingleNode( "//Policy" );
			// The Text attribute on Policy is optional. Without it, _policyText keeps its empty
			// default.
			if ( policy.Attributes[ "Text" ] != null )
			{
				_policyText = policy.Attributes[ "Text" ].Value;
			}

			XmlNodeList policyBullets = xml.SelectNodes( "//Policy/Bullet" );
			// The array is sized to the number of Bullet nodes found, so it is empty when the
			// policy has no bullets.
			_policyBullets = new string[ policyBullets.Count ];
			for( int i=0; i<policyBullets.Count; i++ )
			{
				_policyBullets[i] = policyBullets[ i ].InnerText;
			}

			// Only provider activation reads DiscountPolicy, matching the eight-argument control
			// constructor in OnLoadTask.
			if ( IsActivation && _topicType == Provider )
			{
				XmlNode discount = xml.SelectSingleNode( "//DiscountPolicy" );
				if ( discount.Attributes[ "Text" ] != null )
				{
					_discountPolicyText = discount.Attributes[ "Text" ].Value;
				}

				XmlNodeList discountBullets = xml.SelectNodes( "//DiscountPolicy/Bullet" );
				_discountPolicyBullets = new string[ discountBullets.Count ];
				for ( int i = 0; i < discountBullets.Count; i++ )
				{
					_discountPolicyBullets[ i ] = discountBullets[ i ].InnerText;
				}
			}
		}

		/// <summary>
		/// After a successful activation, the result carries the results hashtable. Otherwise a
		/// plain ResultObject carries _result, which is false after a cancel. The base unload runs
		/// after the result is reported.
		/// </summary>
		protected override void OnUnload()
		{
			if ( _resultObject == null )
			{
				OnResult( new ResultObject( _result ) );
			}
			else
			{
				OnResult( _resultObject );
			}

			base.OnUnload();
		}
		#endregion ActivationLogic

		#region Validation

		/// <summary>
		/// The permission is queried anew on every read, not cached.
		/// </summary>
		private bool NorvavoAdminAccountManagement
		{
			get
			{
				return SystemSettingsController.HasPermission( SecurityPermission.NorvavoAdminAccessAccountManagement );
			}
		}

		/// <summary>
		/// Asks the broker whether the provider or practice may be reactivated yet. Any other topic
		/// returns without a check. When reactivation is not allowed, the control shows the error
		/// text. Users without the admin permission also get an unmet DeactivationDate requirement
		/// that keeps the Activate button disabled, while admins see the warning but may proceed.
		/// </summary>
		private void VerifyDeactivationDate()
		{
			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

				IAccountManagementBroker facade = BrokerFactory.GetAccountManagementBroker();

				GenericResponse response;

				if ( _topicType == Provider )
				{
					response = facade.IsDoctorReactivationAllowed( _idToActivate );
				}
				else if ( _topicType == Practice )
				{
					response = facade.IsPracticeReactivationAllowed( _idToActivate );
				}
				else
				{
					return;
				}

				if ( !response.Success )
				{
					ExceptionHandler.HandleServiceResponseError( response, "", false );
					return;
				}

				// The returned response is cast to its boolean form. If it were of another type,
				// the cast would throw into the catch below.
				Superbill.BrokerServer.Definition.GenericResponse<bool> isValid = (Superbill.BrokerServer.Definition.GenericResponse<bool>) response;

				if ( !isValid.Response )
				{
					_detail.RecentDeactivation( _recentDeactivationError, NorvavoAdminAccountManagement );

					if ( !NorvavoAdminAccountManagement )
					{
						SetRequirement( "DeactivationDate", false );
					}
				}
			}
			catch( Exception ex )
			{
				ExceptionHandler.HandleException( ex );
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// Set by InitReactivatePracticeControl and read by Reactivate_Provider_Changed. It stays
		/// false when that setup never ran.
		/// </summary>
		private bool reactivateProviderRequired;

		/// <summary>
		/// Every early return leaves the task open and skips Close, so the user can press Activate
		/// again. Clearing CheckNpi makes the next attempt skip the NPI lookup and activate without
		/// the discount.
		/// </summary>
		private void Event_Activate( object sender, EventArgs e )
		{
			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

				IAccountManagementBroker facade = BrokerFactory.GetAccountManagementBroker();

				// Cleared first so that an aborted attempt cannot leave a stale result for
				// OnUnload.
				_resultObject = null;

				System.Collections.Hashtable results = new System.Collections.Hashtable();

				Superbill.BrokerServer.Definition.GenericResponse<NpiLookupResponse> response;
				DialogResult dr;
				DialogResult drLastName;

				//Validations for Practice and Provider types
				switch (_topicType)
				{
					//Verification of NPI number for midlevel providers.
					case Provider:
						// The NPI lookup runs only when the control asks for it. Otherwise the
						// provider activates with no NPI entry in the results.
						if (_detail.CheckNpi)
						{
							//Retrieve information from the NPI lookup for validations
							response = facade.VerifyMidlevelDiscount(_detail.LastEnteredNPI);

							//Service response error
							if (response.Response.Error != null)
							{
								MessageBoxHelper.ShowMessage(AppearanceManager.RebrandString("There was an error accessing the NPI registry, please try again later or create a case."),
															MessageBoxIcon.Exclamation, MessageBoxButtons.OK);

								// A registry error turns off the discount check for the next
								// attempt.
								_detail.CheckNpi = false;
								return;
							}

							//NPI match is false
							if (response.Response.NPIMatch == false)
							{
								dr = MessageBoxHelper.ShowMessage(
									AppearanceManager.RebrandString(
										"Sorry, Contoso cannot determine if the provider is non-physician, please create a case for manual verification. Please include the account name, name of provider and the practice that the provider is being added to."),
									MessageBoxIcon.Question, MessageBoxButtons.YesNo);

								//if user selects yes stay on the task
								if (dr == DialogResult.Yes)
								{
									// Answering Yes keeps CheckNpi set, so the next Activate
									// repeats the lookup.
									return;
								}

								//if user select no then return
								MessageBoxHelper.Show(
									AppearanceManager.RebrandString(
										"Sorry, Contoso cannot check to see if this provider qualifies for a discount without a valid NPI.  If you would like further assistance, please create a case."));

								_detail.CheckNpi = false;
								return;
							}

							//Mismatch on lastName and NPI match is true
							if (response.Response.NPIMatch && response.Response.ProviderLastName.ToLower() != _parameters[ActivateProviderLastName].ToString().ToLower())
							{
								drLastName = MessageBoxHelper.ShowMessage(
									AppearanceManager.RebrandString(
										"Sorry, Contoso cannot check to see if this provider qualifies for a discount because the official NPI registry shows a different last name than the last name that you entered for this provider.\r\n\r\nWould you like to re-enter the NPI now?"),
									MessageBoxIcon.Question, MessageBoxButtons.YesNo);

								//if user selects yes stay on the task to re-enter the NPI
								if (drLastName == DialogResult.Yes)
								{
									return;
								}

								//if user select no then return
								MessageBoxHelper.Show(
									AppearanceManager.RebrandString(
										"Sorry, Contoso cannot check to see if this provider qualifies for a discount without a valid NPI.\r\n\r\nIf you would like further assistance, please create a case."));

								_detail.CheckNpi = false;
								return;
							}

							//NPI match is true
							if (response.Response.NPIMatch && response.Response.IsMidlevelProvider)
							{
								// This is the only NPI outcome that reaches the success path with
								// the NPI stored in the results.
								results.Add(ActivateProviderNPI, _detail.LastEnteredNPI);
								break;
							}

							//if NPI match is true, but provider is not a midlevelProvider
							if (response.Response.NPIMatch && (response.Response.IsMidlevelProvider == false))
							{
								MessageBoxHelper.Show(
									AppearanceManager.RebrandString(
										"Sorry, this provider does not seem to qualify for the discount based on the information contained in the official NPI registry.\r\n\r\nIf you believe this provider should qualify for the discount, and you would like to receive further assistance from a Contoso representative, please create a case."));

								_detail.CheckNpi = false;
								return;
							}
						}
						break;
					//practice type activation or reactivation
					case Practice:
						//Save practice subscription type
						if (IsActivation)
						{
							// The selected plan value is stored as it is, without a null check
							// here. The SubscriptionEdition requirement is what keeps the button
							// disabled while no plan is selected.
							results.Add(ActivatePracticeSubscription, _practiceActivationControl._subscriptionPlan.SelectedValue);
						}
						//reactivating account
						else if (_practiceReactivationControl.DoctorDataSource != null &&
						         _practiceReactivationControl.SelectedIndex >= 0)
						{
							// A reactivation stores the chosen DoctorID, parsed to an int, only
							// when the picker has data and a selection.
							results.Add(ReactivatePracticeProvider, int.Parse(_practiceReactivationControl.DoctorDataRowView["DoctorID"].ToString()));
						}
						break;
					default:
						// An unknown topic reports an error and keeps the task open.
						ExceptionHandler.HandleException(string.Format("Error Trying to {0} {1}", _activationType, _topicType));
						return;
				}

				// On success the results are stored and _result is set to true before Close is
				// called.
				_resultObject = new HashtableResultObject( true, results );

				_result = true;

				Close();
			}
			catch ( Exception ex)
			{
				ExceptionHandler.HandleException( ex );
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// _resultObject is not set here, so OnUnload reports a plain false result unless an
		/// earlier activation already succeeded.
		/// </summary>
		private void Event_Cancel( object sender, EventArgs e )
		{
			_result = false;

			Close();
		}
		#endregion Validation

	}
}
