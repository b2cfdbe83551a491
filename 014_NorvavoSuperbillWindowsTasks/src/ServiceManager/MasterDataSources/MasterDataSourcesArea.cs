using System;
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;

using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;
using System.Xml;
using Norvavo.Superbill.Windows.Tasks.Extensions;
using System.Data;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.MasterDataSources
{
	/// <summary>
	/// The Master Data Sources area.
	/// </summary>
	public class MasterDataSourcesArea : AreaBase
	{
		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public MasterDataSourcesArea()
		{
			// This area can start only MasterDataSourcesHomeTask; any other request type throws.
			this.RegisterTask(typeof(MasterDataSourcesHomeTask));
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
			if (typeof(MasterDataSourcesHomeTask) == request.Type)
			{
				task = Activator.CreateInstance(request.Type) as MasterDataSourcesHomeTask;
			}
			else
				throw new TypeLoadException("Could not find or launch task type " + request.Type.ToString());

			ret = base.GetTaskDescription(task, request);
			request.RunningTask = ret;
			_runningTasks.Add(ret);

			return ret;
		}
	}

	/// <summary>
	/// Practice Management Master Data Sources Home Window
	/// </summary>
	[TaskName(@"Master Data Sources Home")]
	public class MasterDataSourcesHomeTask : GenericTaskController
	{
		IHtmlControl _htmlControl;

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public MasterDataSourcesHomeTask()
		{
			_htmlControl = CompatibleHtml5Control.NewInstance(CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-use-only-html5"));
			_control = (Control)_htmlControl;
			_htmlControl.LinkClicked += new LinkClickedHandler(this.Link_Click);

			// The template is read from this assembly's Data resources under the task's namespace.
			XmlDocument templateDocument = LoadDocumentFromResource(this.GetType(), @"MasterDataSourcesHome.xslt");
			if (templateDocument != null)
			{
				XmlDocument sourceDocument = new XmlDocument();
				sourceDocument.LoadXml(this.GetData().GetXml());

				_htmlControl.TransformSource = templateDocument;
				_htmlControl.TransformData = sourceDocument;
				_htmlControl.RenderWithFilter(_htmlControl.GetRenderFilterHandler());
			}

			this.SetTitle(@"Master Data Sources Home");
		}
		
		private static XmlDocument LoadDocumentFromResource(Type type, string name)
		{
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetCallingAssembly();
			XmlTextReader textReader = new XmlTextReader(assembly.GetManifestResourceStream(type.Namespace + ".Data." + name));

			XmlDocument result = new XmlDocument();
			result.Load(textReader);

			return result;
		}

		private bool Link_Click(string link)
		{
			//See if the link came from one of its sections.
			if (link.StartsWith(@"section:"))
			{
				string sectionId = link.Substring(@"section:".Length);
				// Unlike the general home page, a lookup exception here is not caught, and a
				// failed task switch is not caught either.
				DataRow row = GetData().Tables[@"section"].Rows.Find(sectionId);
				if (row != null)
				{
					TaskRequest request = new TaskRequest();
					request.TaskName = row[@"taskname"].ToString();
					request.RequestMode = Norvavo.Windows.Tasks.RequestMode.Workspace;

					// The section's task name is opened as a workspace task.
					this.OnSwitchTo(request);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Event that gets triggered when manage diagnosis is clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void Event_ManageDiagnoses(object sender, EventArgs args)
		{
			TaskRequest request = new TaskRequest();
			request.TaskName = @"Diagnosis Browser";
			request.RequestMode = Norvavo.Windows.Tasks.RequestMode.Workspace;

			this.OnSwitchTo(request);
		}

		/// <summary>
		/// Event that gets triggered when manage procedures is clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void Event_ManageProcedures(object sender, EventArgs args)
		{
			TaskRequest request = new TaskRequest();
			request.TaskName = @"Procedure Browser";
			request.RequestMode = Norvavo.Windows.Tasks.RequestMode.Workspace;

			this.OnSwitchTo(request);
		}

		/// <summary>
		/// Event that gets triggered when manage procedure categories is clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void Event_ManagerProcedureCategories(object sender, EventArgs args)
		{
			TaskRequest request = new TaskRequest();
			request.TaskName = @"Procedure Code Category Browser Task";
			request.RequestMode = Norvavo.Windows.Tasks.RequestMode.Workspace;

			this.OnSwitchTo(request);
		}

		/// <summary>
		/// Event that gets triggered when adjustments is clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void Event_ManageAdjustments(object sender, EventArgs args)
		{
			TaskRequest request = new TaskRequest();
			request.TaskName = @"Adjustment Browser";
			request.RequestMode = Norvavo.Windows.Tasks.RequestMode.Workspace;

			this.OnSwitchTo(request);
		}

		/// <summary>
		/// Event that gets triggered when modifiers is clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void Event_ManageModifiers(object sender, EventArgs args)
		{
			TaskRequest request = new TaskRequest();
			request.TaskName = @"Modifier Browser";
			request.RequestMode = Norvavo.Windows.Tasks.RequestMode.Workspace;

			this.OnSwitchTo(request);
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

			// The ID column is the primary key so Rows.Find can resolve a clicked "section:<id>"
			// link.
			table.PrimaryKey = new DataColumn[] { table.Columns["id"] };

			//Procedures
			if (SystemSettingsController.HasPermission(SecurityPermission.Procedure_View))
				table.Rows.Add(new object[] { "1", @"[[image[Admin.Codes.Images.procedures.gif]]]", @"Procedures", @"Manage Procedure Codes", @"Procedure Browser" });

			//Procedure Modifiers
			if (SystemSettingsController.HasPermission(SecurityPermission.Modifier_View))
				table.Rows.Add(new object[] { "2", @"[[image[Admin.Codes.Images.proceduremodifiers.gif]]]", @"Procedure Modifiers", @"Manage Procedure Modifier Codes", @"Modifier Browser" });

			//Diagnoses
			if (SystemSettingsController.HasPermission(SecurityPermission.Diagnosis_View))
				table.Rows.Add(new object[] { "3", @"[[image[Admin.Codes.Images.diagnoses.gif]]]", @"Diagnoses", @"Manage Diagnosis Codes", @"Diagnosis Browser" });

			//Insurance Plans
			if (SystemSettingsController.HasPermission(SecurityPermission.Payer_View) || SystemSettingsController.HasPermission(SecurityPermission.Payer_Update))
				table.Rows.Add(new object[] { "5", @"[[image[Admin.General.Images.insurance.gif]]]", @"Insurance", @"Manage Insurance Plans", @"Payers Home" });

			set.Tables.Add(table);

			return set;
		}
	}
}
