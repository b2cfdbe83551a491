using System;
using System.Windows;
using System.Windows.Forms;
using System.Data;
using System.Collections.Specialized;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Web;
using System.Xml.Schema;

using Norvavo.Windows.Tasks;

using Norvavo.Windows.UI.Controls.Tasks;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Extensions; 

namespace Norvavo.Superbill.Windows.Tasks.Practice.General
{
	/// <summary>Select Practices settings task.</summary>
	[TaskName( "Business Office Select Practice Dashboard" )]
	public class SelectPracticeDashboardTask : GenericTaskController
	{
		// TaskTitle
		public override string Title
		{
			get { return "Select Practice to Open"; }
		}

		#region Private fields

		private const string _PracticeTable = "Practices";
		private string _username = "";
		private IHtmlControl _htmlControl;
		private DataSet _practiceSelectionData;
		private XmlDocument _templateDoc;
		private bool _activated = false;
		private IStartPractice _practiceStarter;

		#endregion Private fields

		#region Constructor

		public SelectPracticeDashboardTask( string username, DataSet practiceSelectionData, IStartPractice practiceStarter )
		{
			_practiceStarter = practiceStarter;
			
			// The dashboard stays open until a practice is started, and PracticeStarted closes it
			// then.
			this.SetCloseable( false ); // never allow the task to close
			_username = username;

			// Load the practice data.
			_practiceSelectionData = practiceSelectionData;

			// Create the HTML control
            _htmlControl = CompatibleHtml5Control.NewInstance(CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-use-only-html5"));
			// The same object is kept both as the HTML interface and as the task's hosted control,
			// so the finalizer's dispose also disposes the displayed control.
			_control = (System.Windows.Forms.Control)_htmlControl;

            // Load the template    
		    _templateDoc = LoadDocumentFromResource( this.GetType(), "SelectPracticeDashboard.xslt" );

 			// Update the list of practices.
            UpdatePracticeList( false );

			// Attach to task creation
			_practiceStarter.PracticeStarted += new EventHandler<EventArgs<int>>( PracticeStarted );
		}
		#endregion Constructor

		#region Destructor

		~SelectPracticeDashboardTask()
		{
			_htmlControl.Dispose();
		}

		#endregion Destructor

		#region Event Handlers

		public void PracticeStarted( object sender, EventArgs<int> e )
		{
			Close();
		}

		/// <summary>
		/// The first activation follows construction, which already rendered the list, so only
		/// later activations fetch fresh data from the broker.
		/// </summary>
		public override void OnTaskActivated()
		{
			base.OnTaskActivated();
			if ( _activated )
			{
				UpdatePracticeList( true );
			}
			else
			{
				_activated = true;
			}
		}
		#endregion Event Handlers

		#region Helper Methods

		protected override void OnUnload()
		{
			_htmlControl.LinkClicked -= new LinkClickedHandler( HTML_LinkClicked );
			base.OnUnload();
		}

		/// <summary>
		/// The resource is looked up as the type's namespace plus ".Data." plus the name, in the
		/// assembly that called this method, so the XSLT must be embedded under that exact path.
		/// </summary>
		private static XmlDocument LoadDocumentFromResource( Type type, string name )
		{
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetCallingAssembly();
			XmlTextReader reader = new XmlTextReader( assembly.GetManifestResourceStream( type.Namespace + ".Data." + name ) );
			XmlDocument doc = new XmlDocument();
			doc.Load( reader );
			return doc;
		}

		/// <summary>
		/// Returns without rendering when there is no template or no data, so the previous page
		/// stays on screen.
		/// </summary>
		private void UpdatePracticeList( bool refreshData )
		{
			if ( _templateDoc != null )
			{
				XmlDocument data = new XmlDocument();

				// Get the list of practices to the user
				DataSet contentData = GetData( refreshData );
				if ( null == contentData )
				{
					return;
				}

				// Transform the data
				data = TransformData( contentData );
				// The handler is detached while rendering and attached again afterwards, so a link
				// fired during loading is not handled, and repeated refreshes never stack
				// duplicate handlers.
				_htmlControl.LinkClicked -= new LinkClickedHandler( HTML_LinkClicked );
				_htmlControl.TransformSource = _templateDoc;
				_htmlControl.TransformData = data;
                if (!_htmlControl.IsHtml5)
                {
                    _htmlControl.RenderWithFilter(_htmlControl.GetRenderFilterHandler());
                }
                else
                {
                    // For the HTML5 case, we don't need to call RenderWithFilter() in MVC mode, but we could if we
                    // wanted to. We don't need it because the practice list links will do a HTML_LinkClicked event
                    // as the page is loading. As soon as the first one is returned, the page loading terminates.
                    // The content of the HTML pages is not visible on the screen.
                    // We use an exception for the case where only one practice is in the list (and hence the loading
                    // does not result in any HTML_LinkClicked events; in this case, we want to make sure that we
                    // don't move forward loading the page. (to load the one practice)
                    if (contentData.Tables.Contains("PRACTICES") && contentData.Tables["PRACTICES"].Rows.Count != 1)
                    {
                        _htmlControl.RenderWithFilter(_htmlControl.GetRenderFilterHandler());
                    }
                }
                _htmlControl.LinkClicked += new LinkClickedHandler( HTML_LinkClicked );
			}
		}

		/// <summary>
		/// Actual start practice 
		/// </summary>
		/// <param name="id"></param>
		/// <param name="taskName"></param>
		/// <param name="paramObj"></param>
		private void StartPractice( int id, string taskName, ParametersObject paramObj )
		{
			Cursor.Current = Cursors.WaitCursor;

			_practiceStarter.StartPractice( id, taskName, paramObj );
		}

		/// <summary>
		/// Event handler from the Transformed HTML control. It is called when some link is clicked.
		/// </summary>
		/// <param name="link"></param>
		/// <returns></returns>
		private bool HTML_LinkClicked( string link )
		{
			if ( link.StartsWith( "practice:" ) )
			{
				Uri myUri = new Uri( link );
				string host = myUri.Host;
				int num = Int32.Parse( host );
				string section = System.Web.HttpUtility.UrlDecode( myUri.AbsolutePath.TrimStart( new char[] { '/' } ) );

				// Determine if task parameters are needed
				NameValueCollection qs = System.Web.HttpUtility.ParseQueryString( myUri.Query );
				ParametersObject paramObj = null;
				// A filter turns into claim browser parameters, and an unknown filter value
				// becomes status 0. The filter takes priority over onlinetab when both are
				// present.
				if ( Array.IndexOf( qs.AllKeys, "filter" ) > -1 )
				{
					string filter = qs["filter"];
					int assignedClaimStatus = 0;
					switch ( filter.ToUpper() )
					{
						case "REJECTIONS":
							assignedClaimStatus = (int)SuperbillEnumerations.AssignedClaimStatus.Rejected;
							break;

						case "DENIED":
							assignedClaimStatus = (int)SuperbillEnumerations.AssignedClaimStatus.Denied;
							break;

						case "NORESPONSE":
							assignedClaimStatus = (int)SuperbillEnumerations.AssignedClaimStatus.NoResponse;
							break;

						default:
							assignedClaimStatus = 0;
							break;
					}
					paramObj = new ClaimBrowserTaskParameters( assignedClaimStatus );
				}
				else if ( Array.IndexOf( qs.AllKeys, "onlinetab" ) > -1 )
				{
					paramObj = new PaymentBrowserTaskParameters( num, true );
				}

				// Only starting the practice is guarded; a malformed URI throws before this point.
				try
				{
					StartPractice( num, section, paramObj );
				}
				catch ( Exception e )
				{
					ExceptionHandler.HandleException( e );
				}

				return true;
			}
			else if ( link.StartsWith( "newpractice:" ) )
			{
				_practiceStarter.NewPractice();
				return true;
			}
			else if ( link.StartsWith( "edituseraccount:" ) )
			{
				Uri myUri = new Uri( link );
				string host = myUri.Host;
				int num = Int32.Parse( host );
				// Start the edit user account dialog
				StartTask( "User Detail", new SimpleDetailParameters( num, true ), true, "Please close the edit User Detail window first" );

				return true;
			}
			else if ( link.StartsWith( "companysettings" ) )
			{
				// Switch to the settings dashboard
				TaskRequest request = new TaskRequest();
				request.TaskName = "Settings Home";
				request.RequestMode = RequestMode.SwitchTo;
				OnSwitchTo( request );

				return true;
			}
			else if ( link.StartsWith( "wizard" ) ) // install wizard
			{
				Uri myUri = new Uri( link );
				string host = myUri.Host;
				int num = Int32.Parse( host );
				// An empty task name starts the practice without opening a particular task.
				StartPractice( num, "", null );
				return true;
			}

			return false;
		}

		/// <summary>
		/// Utility function used in the HTML_LinkClicked event handler to start a task. 
		/// </summary>
		/// <param name="taskName"></param>
		/// <param name="paramObj"></param>
		/// <param name="block"></param>
		/// <param name="blockMessage"></param>
		private void StartTask( string taskName, ParametersObject paramObj, bool block, string blockMessage )
		{
			TaskRequest request = new TaskRequest();
			request.TaskName = taskName;
			request.RequestMode = RequestMode.Start;
			request.Parameters = paramObj;
			bool switched = OnSwitchTo( request );
			if ( switched )
			{
				if ( block )
				{
					Blocked = true;
					BlockReason = blockMessage;
					BlockTask = request.RunningTask;
				}
			}
		}

		/// <summary>
		/// Adds a "security" element with one True/False attribute per read permission and a
		/// "features" list built from the edition feature table, for the template to test.
		/// </summary>
		private XmlDocument TransformData( DataSet data )
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml( data.GetXml() );
			XmlElement elem = doc.CreateElement( "security" );
			doc.DocumentElement.AppendChild( elem );
			bool allowPatient = SystemSettingsController.HasPermission( SecurityPermission.PatientRead );
			bool allowDoctor = SystemSettingsController.HasPermission( SecurityPermission.DoctorRead );
			bool allowClaim = SystemSettingsController.HasPermission( SecurityPermission.AssignedClaimRead );
			bool allowPayment = SystemSettingsController.HasPermission( SecurityPermission.PaymentRead );
			bool allowEncounter = SystemSettingsController.HasPermission( SecurityPermission.EncounterRead );
			bool allowERA = SystemSettingsController.HasPermission( SecurityPermission.EraRead );
            bool allowDocument = SystemSettingsController.HasPermission(SecurityPermission.DocumentRead);
            bool allowTask = SystemSettingsController.HasPermission(SecurityPermission.TaskRead);

			elem.SetAttribute( "patient", allowPatient.ToString() );
			elem.SetAttribute( "doctor", allowDoctor.ToString() );
			elem.SetAttribute( "claim", allowClaim.ToString() );
			elem.SetAttribute( "payment", allowPayment.ToString() );
			elem.SetAttribute( "encounter", allowEncounter.ToString() );
			elem.SetAttribute( "era", allowERA.ToString() );
            elem.SetAttribute("document", allowDocument.ToString());
            elem.SetAttribute("task", allowTask.ToString());

			// Add features by edition here
			XmlElement featurebyedition = doc.CreateElement( "features" );
			doc.DocumentElement.AppendChild( featurebyedition );

			if ( data.Tables.Contains( "EditionTypeSoftwareFeature" ) )
			{
				foreach ( DataRow row in data.Tables["EditionTypeSoftwareFeature"].Rows )
				{
					XmlElement softwareFeatureByEdition = doc.CreateElement( "feature" );
					softwareFeatureByEdition.SetAttribute( "edition", row["EditionTypeID"].ToString() );
					softwareFeatureByEdition.SetAttribute( "feature-value", row["FeatureValue"].ToString() );
					// SoftwareFeatureUsageID must hold a boxed value that can be cast to
					// ActionType, or the cast throws.
					SoftwareFeatureAction.ActionType sfUsageID = (SoftwareFeatureAction.ActionType)row["SoftwareFeatureUsageID"];
					softwareFeatureByEdition.SetAttribute( "usage", sfUsageID.ToString() );
					featurebyedition.AppendChild( softwareFeatureByEdition );
				}
			}
			return doc;
		}

		/// <summary>
		/// Returns null after reporting any failure, and callers treat null as "render nothing".
		/// </summary>
		private DataSet GetData( bool refreshData )
		{
			try
			{
				if ( null != _practiceSelectionData && !refreshData )
				{
					return _practiceSelectionData;
				}

				IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
				QueryServiceResponse response = broker.GetPracticeSummary( _username );
				if ( !response.Success )
				{
					ExceptionHandler.HandleServiceResponseError( response, "", false );
					return null;
				}

				return response.Data;
			}
			catch ( Exception e )
			{
				ExceptionHandler.HandleException( e );
				return null;
			}
		}
		#endregion Helper Methods
	}
}
