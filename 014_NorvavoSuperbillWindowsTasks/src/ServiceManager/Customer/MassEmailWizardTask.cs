using System;
using System.Net;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Xml;
using System.Xml.Xsl;
using System.Windows.Forms;
using System.Resources;
using System.IO;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls;
using Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.Controls;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer
{
	/// <summary>
	/// This is the main Presenter for the mass email wizard.
	/// </summary>
	[TaskName("Mass Email Wizard")]
	public class MassEmailWizardTask : BaseWizardTaskController
	{
		#region Fields

		/// <summary>
		/// LoadDocumentFromResource looks this name up under this type's namespace plus ".Data.",
		/// so the XML must be embedded in that folder.
		/// </summary>
		private const string _UserGridColumnResourceName = "Grid_MassEmailWizard_Users.xml";

		// For MassEmailWizardTask
		private const string _MESSAGE_NO_USERS = "Sorry, there aren't any users meeting your criteria.";
		private const string _MESSAGE_HINT_LIST = "Uncheck the box next to any user that should not receive an email";
		private const string _MESSAGE_WAIT_PREPARING_LIST = "Please wait while the list of users is being prepared...";
		private const string _MESSAGE_WAIT_EMAIL_SEND = "Please wait while the emails are being sent...";
		private const string _MESSAGE_CONFIRM_EMAILS_SENT = "The emails have been sent.";
		private const string DEFAULT_NO_ITEMS_IN_LIST_MESSAGE = "There are no items to show in this view.";
		//Static
		private const string style = @"
				<style>
					BODY
					{
						background: #E7ECF3;
					}

					.pagetext
					{
						color: #000000;
						font-family: arial, tahoma, trebuchet, verdana;
						font-size: 10pt;
						text-decoration: none;
						line-height : 21px; 
						padding-left: 20px;
					}

				</style>";
		/// <summary>
		/// {0} takes the style block above, so the page keeps the wizard background and the
		/// pagetext class.
		/// </summary>
		private const string _step7HtmlFormat = "<html><head>{0}</head><body><div class=\"pagetext\"> The test email was successfully sent.<br/><br/> Please confirm that it got received and click <b>Continue</b>, or click <b>Back</b> if there was a problem with the format.</div></body></html>";
		/// <summary>
		/// {0} takes the style block and {1} the number of emails sent.
		/// </summary>
		private const string _step9HtmlFormat = "<html><head>{0}</head><body><div class=\"pagetext\"> The <b>{1}</b> emails were successfully sent to users.<br/><br/> Click <b>Finish</b> to close this task. </div></body></html>";

		private string _noItemsInListMessage = DEFAULT_NO_ITEMS_IN_LIST_MESSAGE;

		private string _columnDefinitionsName = "";

		// Miscellaneous
		private bool _cancelled = false;

		//Buttons
		private Button _backButton;
		private Button _nextButton;

		// Panels
		private PanelSwitchable _panels;
		private Panel _step1Panel;
		private Panel _step2Panel;
		private Panel _step3Panel;
		private Panel _step4Panel;
		private Panel _step5Panel;
		private Panel _step6Panel;
		private Panel _step7Panel;
		private Panel _step8Panel;
		private Panel _step9Panel;

		//Controls
		private MassEmailWizardPickQuery _step1;
		private WizardStepWait _step2;
		private MassEmailWizardPickUsers _step3;
		private MassEmailWizardPrepareEmail _step4;
		private MassEmailWizardTestEmail _step5;
		private WizardStepWait _step6;
		private WizardStepSplash _step7;
		private WizardStepWait _step8;
		private WizardStepSplash _step9;

		// Data
		private DataTable _userData;
		protected BindingManagerBase _bindingManager;

		// Progress counters
		private int _currentEmailProgress = 0;

		#endregion

		#region Properties

		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		public string NoItemsInListMessage
		{
			get { return _noItemsInListMessage; }
			set { _noItemsInListMessage = value; }
		}

		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		public override string Title
		{
			// This reads _step, so _step has to be updated before UpdateTitle is called.
			get { return "Send Mass Email - Step " + _step; }
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public MassEmailWizardTask()
		{
			// Column definitions are keyed by the TaskName attribute value, "Mass Email Wizard".
			_columnDefinitionsName = this.TaskName;

			_panels = new PanelSwitchable();
			_panels.Dock = DockStyle.Fill;
			_wizard.CenterControl = _panels;

			// Tabs are selected by index (step - 1), so the AddTab order below must match the step
			// numbers one to one.
			_step1Panel = new Panel();
			_step1Panel.Dock = DockStyle.Fill;
			_panels.AddTab("Step 1", _step1Panel);

			_step2Panel = new Panel();
			_step2Panel.Dock = DockStyle.Fill;
			_panels.AddTab("Step 2", _step2Panel);

			_step3Panel = new Panel();
			_step3Panel.Dock = DockStyle.Fill;
			_panels.AddTab("Step 3", _step3Panel);

			_step4Panel = new Panel();
			_step4Panel.Dock = DockStyle.Fill;
			_panels.AddTab("Step 4", _step4Panel);

			_step5Panel = new Panel();
			_step5Panel.Dock = DockStyle.Fill;
			_panels.AddTab("Step 5", _step5Panel);

			_step6Panel = new Panel();
			_step6Panel.Dock = DockStyle.Fill;
			_panels.AddTab("Step 6", _step6Panel);

			_step7Panel = new Panel();
			_step7Panel.Dock = DockStyle.Fill;
			_panels.AddTab("Step 7", _step7Panel);

			_step8Panel = new Panel();
			_step8Panel.Dock = DockStyle.Fill;
			_panels.AddTab("Step 8", _step8Panel);

			_step9Panel = new Panel();
			_step9Panel.Dock = DockStyle.Fill;
			_panels.AddTab("Step 9", _step9Panel);

			// This must run after the panels exist, because each step control is added to its
			// panel.
			InitControls();

			_nextButton = new Button();
			// The text is set by each stateToStepN method, since the same button reads "List
			// Users", "Compose Email" and so on.
			_nextButton.Text = "";
			_nextButton.Click += new EventHandler(Event_NextButtonClicked);

			_backButton = new Button();
			_backButton.Text = "Back";
			_backButton.Click += new EventHandler(Event_BackButtonClicked);

			AddButtons(WizardButtons.Cancel);
			_wizard.AddButton(_backButton);
			_wizard.AddButton(_nextButton);

			// stateToStep1 removes all buttons and adds back only Cancel and Next, so Back is
			// hidden on the first step.
			stateToStep1();
		}

		#endregion

		#region Logic functions

		private void InitControls()
		{
			_step1 = new MassEmailWizardPickQuery();
			_step1.Dock = DockStyle.Fill;
			_step1Panel.Controls.Add(_step1);

			_step2 = new WizardStepWait();
			_step2.Dock = DockStyle.Fill;
			_step2.MessageLabel = _MESSAGE_WAIT_PREPARING_LIST;
			_step2Panel.Controls.Add(_step2);

			_step3 = new MassEmailWizardPickUsers();
			_step3.Dock = DockStyle.Fill;
			_step3Panel.Controls.Add(_step3);

			_step4 = new MassEmailWizardPrepareEmail();
			_step4.Dock = DockStyle.Fill;
			_step4Panel.Controls.Add(_step4);
			_step4.LoadSource.Click += new EventHandler(LoadSource_Click);
			_step4.LoadResources.Click += new EventHandler(LoadResources_Click);

			_step5 = new MassEmailWizardTestEmail();
			_step5.Dock = DockStyle.Fill;
			_step5Panel.Controls.Add(_step5);

			_step6 = new WizardStepWait();
			_step6.Dock = DockStyle.Fill;
			_step6.MessageLabel = _MESSAGE_WAIT_EMAIL_SEND;
			_step6Panel.Controls.Add(_step6);

			_step7 = new WizardStepSplash();
			_step7.Dock = DockStyle.Fill;
			_step7Panel.Controls.Add(_step7);

			_step8 = new WizardStepWait();
			_step8.Dock = DockStyle.Fill;
			_step8.MessageLabel = _MESSAGE_WAIT_EMAIL_SEND;
			_step8Panel.Controls.Add(_step8);

			_step9 = new WizardStepSplash();
			_step9.Dock = DockStyle.Fill;
			_step9Panel.Controls.Add(_step9);
		}

		#region Task functions

		/// <summary>
		/// This function fills the browser on the 'select criterias' step.
		/// </summary>
		protected bool PopulateStep3Browser()
		{
			bool rc = false;
			// A null response returns false without closing; an unsuccessful one reports the error
			// and closes the task.
			QueryServiceResponse response = GetUserData();

			if (response != null)
			{
				if (!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response);
					this.Close();
					return false;
				}

				// FilterData adds the "Active" column to the server's table itself, so dataItems
				// and response.Data share that table.
				DataTable dataItems = FilterData(response.Data);

				//use the filtered datatable to just get the emails but don't remove any of the data from the datatable
				if (dataItems.Rows.Count == 0)
				{
					_userData = null;
					return false;
				}
				else
				{
					_userData = dataItems;
				}

				MassEmailWizardPickUsers controls = _step3;
				// The grid layout comes from the embedded column XML and is assigned before the
				// data source is bound.
				controls.GridSetupData = LoadDocumentFromResource(this.GetType(), _UserGridColumnResourceName);
				controls.Grid.DataSource = dataItems;

				controls.Grid.ColumnValueChanged += new ColumnEventHandler(Grid_ColumnValueChanged);
				// This binding manager tracks the current row of the table just bound.
				_bindingManager = controls.Grid.BindingContext[controls.Grid.DataSource];

				rc = true;
			}

			return rc;
		}
		#endregion

		#region Browser functions

		private void Grid_ColumnValueChanged(object sender, Windows.UI.Controls.ColumnEventArgs args)
		{
			// For some reason, the change wasn't propogating to the DataTable. So, I'm explicitly
			// setting the value in that DataRow.
			DataRowView rowView = (_step3.GridBindingManager.Current as DataRowView);
			if (rowView == null)
				throw new ApplicationException("Current data row not valid when column value changed");

			// This assumes the changed column holds a bool; any other value makes the cast throw
			// InvalidCastException.
			bool val = (bool)args.Value;

			rowView.Row[args.ColumnData.Field] = val;
			// EndEdit commits the pending edit so the table holds the new tick state.
			rowView.Row.EndEdit();
		}
		#endregion

		#region Query functions

		/// <summary>
		/// Gets all the emails possible for the senders groups from the server.
		/// </summary>
		protected QueryServiceResponse GetUserData()
		{
			IAuthenticationBroker broker = BrokerFactory.GetAuthenticationBroker();
			SearchCriteria criteria = new SearchCriteria();
			// Zero for MaxRecords and StartRecord, with an empty query, requests the whole
			// AllCustomerUsers domain.
			criteria.MaxRecords = 0;
			criteria.StartRecord = 0;
			criteria.Query = "";
			criteria.QueryDomain = UserSearchQueryDomain.AllCustomerUsers.ToString();

			return broker.GetSharedUserSummary(criteria);
		}

		#endregion

		#region Email Functions

		private bool SendEmailToUsers()
		{
			_step8.MessageLabel = _MESSAGE_WAIT_EMAIL_SEND;
			// The maximum is every row, including users whose box was unticked.
			_step8.ProgressMaximum = _userData.Rows.Count;
			_step8.ProgressVisible = true;
			_step8.Refresh();

			MethodInvoker sendEmailDelegate = new MethodInvoker(UpdateTrueEmailSending);
			return true;
		}

		private bool SendTestEmail(string emailAddress)
		{
			_step8.MessageLabel = _MESSAGE_WAIT_EMAIL_SEND;
			_step8.ProgressMaximum = _userData.Rows.Count;
			_step8.ProgressVisible = true;
			_step8.Refresh();
			//  Keep it here for testing
			System.Threading.Thread.Sleep(1000);
			return true;
		}

		private void UpdateTrueEmailSending()
		{
			_step8.Progress = _currentEmailProgress;
		}

		#endregion

		#region Utility functions

		/// <summary>
		/// This function is used to interpret and do calculations on the data coming from the server
		/// manipulation and additional <see cref="DataTable">DataTables</see> and orginal <see cref="DataTable">DataTable</see>
		/// The original <see cref="DataTable">DataTable</see> can't be altered
		/// </summary>
		/// <param name="data">The <see cref="DataTable">DataTable</see> that the query produced on the server</param>
		/// <returns><see cref="DataTable">DataTable</see> The manipulated data</returns>
		protected virtual DataTable FilterData(DataSet data)
		{
			DataTable tableEmails = data.Tables[0];
			// Columns.Add throws DuplicateNameException if the table already has an "Active"
			// column.
			tableEmails.Columns.Add("Active", typeof(bool));
			tableEmails.Columns["Active"].DefaultValue = true;
			return tableEmails;
		}

		/// <summary>
		/// This function is used to return the <see cref="DataSet">DataSet</see> 
		/// containing the xml for a particular column order from an xml file stored 
		/// locally on the users computer name as key 
		/// </summary>
		/// <returns><see cref="DataSet">DataSet</see> containing the xml column definitions</returns>
		protected virtual DataSet GetColumnData(string key)
		{
			DataSet ds = new DataSet();
			// The resource must be a string of XML; ReadXml throws on malformed content.
			string xmlColumnDef = (string)LoadNamedResource(key, "ColumnDefinitions");
			ds.ReadXml(new StringReader(xmlColumnDef));

			return ds;
		}

		/// <summary>
		/// Updates the tab control to selected the new step for step.
		/// Then, it redraws the wizard.
		/// </summary>
		/// <param name="newStep">New step number to select on the tab control</param>
		private void UpdateUIForStep(int newStep)
		{
			// Step numbers are 1-based and tab indexes 0-based, so step 3 selects tab 2. _step is
			// set before UpdateTitle because Title reads it.
			_panels.SelectedIndex = newStep - 1;
			_step = newStep;
			UpdateTitle(Title);
			_wizard.Refresh();
		}

		#endregion

		#region State transition functions

		private void stateToStep1()
		{
			// Every state rebuilds the button bar from scratch so no button from the previous step
			// lingers.
			RemoveAllButtons();
			AddButtons(WizardButtons.Cancel);
			_wizard.AddButton(_nextButton);
			_nextButton.Text = "List Users";
			UpdateUIForStep(1);
		}

		private void stateToStep2()
		{
			RemoveAllButtons();
			AddButtons(WizardButtons.Cancel);
			_wizard.AddButton(_backButton);
			UpdateUIForStep(2);

			_step2.StartAnimation();
			// The user list is fetched on the UI thread, so the wait panel stays up until the
			// broker call returns.
			if (PopulateStep3Browser())
			{
				stateToStep3();//is there users to send too. if not then cannot continue
			}
			else
			{
				this.StopAnimation();
				// When no form is active, the caption falls back to the application name.
				MessageBox.Show(_MESSAGE_NO_USERS, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"]);
				this.Close();
			}
		}

		private void stateToStep3()//user check box
		{
			// StopAnimation chooses what to stop from _step, so it must run while _step is still
			// 2, before UpdateUIForStep.
			this.StopAnimation();
			RemoveAllButtons();
			AddButtons(WizardButtons.Cancel);
			_wizard.AddButton(_backButton);
			_wizard.AddButton(_nextButton);
			_nextButton.Text = "Compose Email";
			UpdateUIForStep(3);
		}

		private void stateToStep4()//email message
		{
			RemoveAllButtons();
			AddButtons(WizardButtons.Cancel);
			_wizard.AddButton(_backButton);
			_wizard.AddButton(_nextButton);
			_nextButton.Text = "Send Test Message";
			UpdateUIForStep(4);
		}

		private void stateToStep5()//send test
		{
		}

		private void stateToStep6()
		{

		}

		private void stateToStep7()
		{
		}

		private void stateToStep8()
		{
		}

		private void stateToStep9()
		{
		}

		private void stateToFinish()
		{
			OnFinishClicked();
		}

		#endregion

		#endregion

		#region Utility Functions
		///<summary>
		///	Loads a resource as defined by type and name. The Data namespace is automatically be assumed.
		///</summary>
		private static XmlDocument LoadDocumentFromResource(Type type, string name)
		{
			// Example resource name: "<namespace>.Data.Grid_MassEmailWizard_Users.xml".
			// GetManifestResourceStream returns null when no resource has that name.
			Assembly a = Assembly.GetCallingAssembly();
			XmlTextReader x = new XmlTextReader(a.GetManifestResourceStream(type.Namespace + ".Data." + name));
			XmlDocument doc = new XmlDocument();
			doc.Load(x);
			return doc;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Executes when user click on the cancel button
		/// </summary>
		protected override void OnCancelClicked()
		{
			// This is set before the base call so that later UpdateTitle calls no longer change
			// the title.
			_cancelled = true;
			this.StopAnimation();
			base.OnCancelClicked();
		}

		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		private void StopAnimation()
		{
			// Only the wait steps 2, 6 and 8 have an animation to stop; any other step is a no-op.
			switch (_step)
			{
				case 2:
					_step2.StopAnimation();
					break;
				case 4:
					break;
				case 6:
					_step6.StopAnimation(); break;
				case 8:
					_step8.StopAnimation(); break;
			}
		}

		#endregion

		#region Events
		/// <summary>
		/// Handles the event when the 'Next' or 'Continue' button was clicked
		/// </summary>
		private void Event_NextButtonClicked(Object sender, EventArgs e)
		{
			switch (_step)
			{
				case 1: stateToStep2(); break;
				case 2:
					stateToStep3();
					break;
				case 3: stateToStep4(); break;

				case 4:
					stateToStep5();
					break;
				case 5:
					stateToStep6();
					break;
				case 6:
					stateToStep7();
					break;
				case 7:
					stateToStep8();
					break;
				case 8:
					stateToStep9();
					break;
				case 9:
					stateToFinish();
					break;
			}
		}

		/// <summary>
		/// Handles the event when the 'Back' button was clicked
		/// </summary>
		private void Event_BackButtonClicked(Object sender, EventArgs e)
		{
			// Back from 8 or 9 returns to 7, and back from 6 or 7 returns to 5, skipping the
			// intermediate wait and splash steps.
			switch (_step)
			{
				case 2:
				case 3:
					stateToStep1(); break;
				case 4:
					stateToStep3(); break;
				case 5:
					stateToStep4(); break;
				case 6:
				case 7:
					stateToStep5(); break;
				case 8:
				case 9:
					stateToStep7(); break;
			}
		}

		/// <summary>
		/// Handles the cleanup of the task when the form is unloaded
		/// </summary>
		protected override void OnUnload()
		{
			_cancelled = true;
			this.StopAnimation();
			base.OnUnload();
		}

		/// <summary>
		/// This updates the title of the window
		/// Executes after each transition with the current step title
		/// </summary>
		private void UpdateTitle(string title)
		{
			// After cancel or unload the title is left as it was.
			if (!_cancelled)
				this.SetTitle(title);
		}

		private void LoadSource_Click(object sender, System.EventArgs e)
		{
			String sourceUrl = _step4.Source.Text;
			// An empty or relative address makes the Uri constructor throw UriFormatException.
			Uri sourceUri = new Uri(sourceUrl);
			System.Net.HttpWebRequest httpRequest = System.Net.WebRequest.Create(sourceUri) as System.Net.HttpWebRequest;
			System.Net.HttpWebResponse httpResponse = httpRequest.GetResponse() as System.Net.HttpWebResponse;

			XmlDocument doc = new XmlDocument();
			// With no resolver, DTDs and external entities are not fetched. The page must still be
			// well-formed XML or Load throws XmlException.
			doc.XmlResolver = null;
			doc.Load(httpResponse.GetResponseStream());

			// The body is replaced with the re-serialized XML, not the raw response text.
			_step4.Body.Text = doc.OuterXml;

			// Image URLs are appended to ResourceList, so loading twice lists them twice.
			LoadReferencedResources(doc, sourceUrl);
		}

		private void LoadReferencedResources(XmlDocument doc, string retrievalUrl)
		{
			XmlNamespaceManager manager = new XmlNamespaceManager(doc.NameTable);
			// Only elements in the XHTML namespace match the queries below; plain HTML without
			// that namespace yields no base tag and no images.
			manager.AddNamespace("x", "http://www.w3.org/1999/xhtml");

			// This fallback applies only when no retrieval URL is given, that is, when the body
			// was typed or pasted.
			Uri resourceBase = new Uri("http://localhost");
			if (retrievalUrl.Length > 0)
			{
				resourceBase = new Uri(retrievalUrl);
			}

			#region Build static resource URL's
			XmlElement baseTag = doc.SelectSingleNode("//x:html/x:head/x:base", manager) as XmlElement;
			if (baseTag != null)
			{
				// A <base> href overrides the retrieval URL and must be absolute, or the Uri
				// constructor throws.
				resourceBase = new Uri(baseTag.GetAttribute("href"));
			}

			foreach (XmlElement imgTag in doc.SelectNodes("//x:img[string-length(@src)>0]", manager))
			{
				// A relative src resolves against the base. For example, "img/logo.png" in a page
				// under "/news/" becomes "/news/img/logo.png" on the same host.
				Uri imgUrl = new Uri(resourceBase, imgTag.GetAttribute("src"));
				_step4.ResourceList.Items.Add(imgUrl.ToString());
				Console.WriteLine(imgUrl.ToString());
			}
			#endregion
		}

		private void LoadResources_Click(object sender, System.EventArgs e)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(_step4.Body.Text);
			// With no retrieval URL, relative images resolve against localhost unless the body has
			// a <base> tag.
			LoadReferencedResources(doc, string.Empty);
		}

		#endregion
	}
}
