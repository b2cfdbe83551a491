/*
 * Provides the Customers home area, whose single task renders an HTML menu of customer-management
 * sections through an XSLT transform and switches to a section's task when its link is clicked.
 * CustomerHomeArea registers that task and creates it on request. CustomerHomeTask builds the
 * section data, keeps only the sections the user has permission for, and uses the same data to
 * resolve clicks.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer
{
	public class CustomerHomeArea : AreaBase
	{
		public CustomerHomeArea()
		{
			RegisterTask(typeof(CustomerHomeTask));

			SetupShortcuts();
		}
		
		/// <summary>
		/// Only CustomerHomeTask can be started; any other requested type throws TypeLoadException.
		/// The new task's description is stored on the request and in _runningTasks.
		/// </summary>
		protected override TaskDescription StartTask(TaskRequest request)
		{
			TaskDescription retValue = null;
			GenericTaskController newTask = null;

			if (typeof(CustomerHomeTask) == request.Type)
			{
				newTask = Activator.CreateInstance(request.Type)as CustomerHomeTask;
			}
			else
			{
				throw new TypeLoadException("Could not find or launch task type " + request.Type.ToString());
			}
			retValue = base.GetTaskDescription(newTask, request);
			request.RunningTask = retValue;
			_runningTasks.Add(retValue);
			return retValue;
		}

		/// <summary>
		/// Sets up the Control Manager shortcuts.
		/// </summary>
		private void SetupShortcuts()
		{
		}
	}

	[TaskName("Customers Home")]
	public class CustomerHomeTask : GenericTaskController
	{
		private IHtmlControl _htmlControl;

		public CustomerHomeTask()
		{
			// The feature flag decides which HTML control variant CompatibleHtml5Control returns.
			_htmlControl = CompatibleHtml5Control.NewInstance(CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-use-only-html5"));

			_control = (Control)_htmlControl;

			// Attach events

			_htmlControl.LinkClicked += Link_Click;

			// Build XML document
			XmlDocument xslt = LoadDocumentFromResource(GetType(), "CustomerHome.xslt");
			// Rendering happens only when the stylesheet loaded; the title is set either way.
			if (xslt != null)
			{
				XmlDocument data = new XmlDocument();
				// The section DataSet is serialized to XML to serve as the transform input.
				data.LoadXml(GetData().GetXml());

				_htmlControl.TransformSource = xslt;
				_htmlControl.TransformData = data;

				_htmlControl.RenderWithFilter(_htmlControl.GetRenderFilterHandler());
			}

			// Set title
			SetTitle("Customers Home");

		}

		private static XmlDocument LoadDocumentFromResource(Type type, string name)
		{
			System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetCallingAssembly();
			// The resource name is the type's namespace plus ".Data." plus the file name, such as
			// the namespace followed by Data.CustomerHome.xslt. It is read from the assembly that
			// called this method.
			XmlTextReader xml = new XmlTextReader(myAssembly.GetManifestResourceStream(type.Namespace + ".Data." + name));
			XmlDocument document = new XmlDocument();
			document.Load(xml);
			return document;
		}

		private bool Link_Click(string link)
		{
			// see if it's a task link
			if (link.StartsWith("section:"))
			{
				string section = link.Substring("section:".Length);
				// GetData is rebuilt on each click, so a section the user lacks permission for is
				// not found and the click is ignored.
				DataRow row = GetData().Tables["section"].Rows.Find(section);
				if (row != null)
				{
					TaskRequest request = new TaskRequest();
					request.TaskName = row["taskname"].ToString();
					request.RequestMode = RequestMode.Force;
					OnSwitchTo(request);
					return true;
				}
			}
			return false;
		}

		private DataSet GetData()
		{
			DataSet data = new DataSet("sections");

			DataTable section = new DataTable("section");
			section.Columns.Add("id", typeof(string));
			section.Columns.Add("image", typeof(string));
			section.Columns.Add("name", typeof(string));
			section.Columns.Add("description", typeof(string));
			section.Columns.Add("taskname", typeof(string));
			// id is the primary key so Rows.Find can look up a section from a clicked link.
			section.PrimaryKey = new DataColumn[] { section.Columns["id"] };
			data.Tables.Add(section);

			// Each section row is added only when the user holds its permission; the ids used are
			// 1 and 3.
			if (SystemSettingsController.HasPermission(Superbill.BrokerServer.Definition.SecurityPermission.WSID_PracticeManagementCustomers))
			{
				section.Rows.Add("1", "[[image[Admin.Codes.Images.procedures.gif]]]", "Customers", "Manage Customers", "Customer Browser");
			}

			if (SystemSettingsController.HasPermission(Superbill.BrokerServer.Definition.SecurityPermission.WSID_PracticeManagementViewPrices))
			{
				section.Rows.Add("3", "[[image[Admin.Codes.Images.procedures.gif]]]", "Subscription Editions", "Add, edit or delete subscription editions", "Subscription Edition Browser");
			}

			return data;
		}
	}
}
