/*
 * Starts the service manager home task and renders that task's start page. The area registers only
 * the home task, and a request for any other type throws TypeLoadException. The home task builds a
 * DataSet of sections, with one row for each area the user has permission to see, serializes it to
 * XML and renders it through an XSLT loaded from an embedded resource. A click on a "section:"
 * link looks the id up in a freshly built DataSet and opens the named task in workspace mode.
 */
using System;
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;

using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;
using System.Xml;
using Norvavo.Superbill.Windows.Tasks.Extensions;
using System.Data;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.General
{
	/// <summary>
	/// The general area.
	/// </summary>
	public class GeneralArea : AreaBase
	{
		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public GeneralArea()
		{
			this.RegisterTask(typeof(ServiceManagerHomeTask));
		}

		/// <summary>
		/// Starts a per task workspace.
		/// </summary>
		/// <param name="request"></param>
		protected override TaskDescription StartTask(TaskRequest request)
		{
			TaskDescription ret = null;
			GenericTaskController task = null;

			//Create General Tasks
			if (typeof(ServiceManagerHomeTask) == request.Type)
			{
				// Only this exact type is accepted; the created instance is wrapped in a
				// description and recorded as running.
				task = Activator.CreateInstance(request.Type) as ServiceManagerHomeTask;
			}
			else
				throw new TypeLoadException("Could not find or launch task type " + request.Type.ToString());

			ret = base.GetTaskDescription(task, request);
			// The request gets its running task so the caller can refer to it, for example to
			// block on it.
			request.RunningTask = ret;
			_runningTasks.Add(ret);

			return ret;
		}
	}

	/// <summary>
	/// Practice Management General Home Window
	/// </summary>
	[TaskName(@"Service Manager Home")]
	public class ServiceManagerHomeTask : GenericTaskController
	{
		IHtmlControl _htmlControl;
		
		public ServiceManagerHomeTask()
		{
			// The feature check decides the argument passed to NewInstance when the HTML control
			// is created.
			_htmlControl = CompatibleHtml5Control.NewInstance(CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-use-only-html5"));
			_control = (Control)_htmlControl;
			_htmlControl.LinkClicked += new LinkClickedHandler(this.Link_Click);

			XmlDocument templateDocument = LoadDocumentFromResource(this.GetType(), @"ServiceManagerHome.xslt");
			if (templateDocument != null)
			{
				XmlDocument sourceDocument = new XmlDocument();
				// The DataSet is named "sections" and its table "section", so the XSLT receives,
				// for example, <sections><section><id>1</id>...<taskname>Customers
				// Home</taskname></section></sections>.
				sourceDocument.LoadXml(this.GetData().GetXml());

				_htmlControl.TransformSource = templateDocument;
				_htmlControl.TransformData = sourceDocument;
				_htmlControl.RenderWithFilter(_htmlControl.GetRenderFilterHandler());
			}

			this.SetTitle(TaskName);
			// The home page cannot be closed by the user.
			this.SetCloseable(false);
		}

		~ServiceManagerHomeTask()
		{
			_htmlControl.Dispose();
		}

		/// <summary>
		/// Returns true when the link was handled here and false otherwise. For example,
		/// "section:2" gives id "2", which finds the Security row and opens "Security Home".
		/// </summary>
		private bool Link_Click(string link)
		{
			//See if the link came from one of its sections.
			if (link.StartsWith(@"section:"))
			{
				string sectionId = link.Substring(@"section:".Length);

				//Lookup the section by ID
				DataRow row = null;
				try
				{
					// GetData is rebuilt on each click, so a click is checked against the
					// permissions held at that moment. Any exception from the lookup leaves row
					// null and the click unhandled.
					row = GetData().Tables[@"section"].Rows.Find(sectionId);
				}
				catch (Exception) { }

				if (row != null)
				{
					TaskRequest taskRequest = new TaskRequest();
					taskRequest.TaskName = row[@"taskname"].ToString();
					taskRequest.RequestMode = Norvavo.Windows.Tasks.RequestMode.Workspace;

					try
					{
						this.OnSwitchTo(taskRequest);
					}
					catch (Exception e)
					{
						// A failed switch is passed to the exception handler, and the click still
						// counts as handled.
						ExceptionHandler.HandleException(e);
					}

					return true;
				}
			}

			return false;
		}

		private static XmlDocument LoadDocumentFromResource(Type type, string name)
		{
			// The resource name is the type's namespace plus ".Data." plus the file name, for
			// example ...ServiceManager.General.Data.ServiceManagerHome.xslt.
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetCallingAssembly();
			XmlTextReader textReader = new XmlTextReader(assembly.GetManifestResourceStream(type.Namespace + ".Data." + name));

			XmlDocument result = new XmlDocument();
			result.Load(textReader);

			return result;
		}

		/// <summary>
		/// Retrieve the general home page data.
		/// </summary>
		/// <returns></returns>
		private DataSet GetData()
		{
			DataSet set = new DataSet("sections");
			DataTable table = new DataTable("section");

			table.Columns.Add("id", typeof(string));
			table.Columns.Add("image", typeof(string));
			table.Columns.Add("name", typeof(string));
			table.Columns.Add("description", typeof(string));
			table.Columns.Add("taskname", typeof(string));

			// The id key lets Link_Click find a section with Rows.Find.
			table.PrimaryKey = new DataColumn[] { table.Columns["id"] };

			SecurityPermissions masterDataPermissions = new SecurityPermissions();
			// The master data section appears if the user holds any one of these five permissions.
			masterDataPermissions.Add(SecurityPermission.Payer_View, SecurityPermission.Payer_Update, SecurityPermission.Diagnosis_View, SecurityPermission.Procedure_View, SecurityPermission.Modifier_View);

			// Section ids are fixed strings rather than row positions, so a link keeps pointing at
			// its section even when earlier sections are left out.
			if (SystemSettingsController.HasPermission(SecurityPermission.Customer_View) || SystemSettingsController.HasPermission(SecurityPermission.Customer_Update))
				table.Rows.Add(new object[] { @"1", "", @"Customers", @"Manager Customers and Licensing", @"Customers Home" });

			if (SystemSettingsController.HasPermission(SecurityPermission.Role_View) || SystemSettingsController.HasPermission(SecurityPermission.Role_Insert) || SystemSettingsController.HasPermission(SecurityPermission.Role_Update))
				table.Rows.Add(new object[] { @"2", @"[[image[Admin.General.Images.users.gif]]]", @"Security", @"Manage Security Accounts and Settings", @"Security Home" });

			if (SystemSettingsController.HasAnyPermission(masterDataPermissions))
				table.Rows.Add(new object[] { @"3", "", @"Master Data Sources", @"Manage Master Data Sources", @"Master Data Sources Home" });

			if (SystemSettingsController.HasPermission(SecurityPermission.Clearinghouse_View) || SystemSettingsController.HasPermission(SecurityPermission.Clearinghouse_Update))
				table.Rows.Add(new object[] { @"4", "", @"EDI", @"Manage Clearinghouse", @"Clearinghouse Home Task" });

			set.Tables.Add(table);

			return set;
		}
	}
}
