namespace Norvavo.Superbill.Windows.Tasks.Admin.Payers
{
	using System;
	using System.Data;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Xml;
	using Norvavo.Superbill.BrokerServer.Definition;
	using Norvavo.Superbill.Windows.Tasks.Controllers;
	using Norvavo.Superbill.Windows.Tasks.Extensions;
	using Norvavo.Windows.Tasks;
	using Norvavo.Windows.UI.Controls.Tasks;

	/// <summary>
	/// Provides UI Logic for the Admin Payers Home.
	/// </summary>
	[TaskName("Payers Home")]
	public class PayersHomeTask : GenericTaskController
	{
		/// <summary>
		/// The html container.
		/// </summary>
		private IHtmlControl _htmlControl;

		/// <summary>
		/// A flag to determine if the Shared Insurance Plan feature is enabled.
		/// </summary>
		private bool _showSharedInsurancePlan;

		/// <summary>
		/// Initializes an instance of PayersHomeTask.
		/// </summary>
		public PayersHomeTask()
		{
			// The HTML5 flag is read once, so the control type chosen here stays for the life of
			// this task.
			_htmlControl = CompatibleHtml5Control.NewInstance(CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-use-only-html5"));
			_control = (Control)_htmlControl;
			_htmlControl.LinkClicked += new LinkClickedHandler(this.Link_Click);
			_htmlControl.PreviewKeyDown += new PreviewKeyDownEventHandler(this.HtmlControl_PreviewKeyDown);
		}

		/// <summary>
		/// Loads the task.
		/// </summary>
		public override void OnLoadTask()
		{
			//// Check to see if we should show the shared Insurance Plan.
			_showSharedInsurancePlan = Boolean.Parse(ConfigurationHelper.getBehaviorText(getConfiguration(), "showSharedInsurancePlan"));

			XmlDocument template = LoadXslTemplate(TaskName, "XSLTemplates");
			// With no template found nothing is rendered, but the title is still set.
			if (template != null)
			{
				XmlDocument xml = new XmlDocument();
				xml.LoadXml(GetData().GetXml());
				_htmlControl.TransformSource = template;
				_htmlControl.TransformData = xml;
				_htmlControl.RenderWithFilter(_htmlControl.GetRenderFilterHandler());
			}

			SetTitle("Insurance Home");
		}

		/// <summary>
		/// Handles a click on HTML links.
		/// </summary>
		/// <param name="link">The link that was clicked.</param>
		/// <returns>True if the link was handled here, false otherwise.</returns>
		private bool Link_Click(string link)
		{
			// Links of the form "section:<id>" are looked up by the section table's primary key;
			// unknown ids fall through and return false so the control can handle them.
			if (link.StartsWith("section:"))
			{
				string id = link.Substring("section:".Length);
				// GetData rebuilds the table on each click, so the rows reflect the user's current
				// permissions rather than those at load time.
				DataRow sectionRow = GetData().Tables["section"].Rows.Find(id);
				if (sectionRow != null)
				{
					TaskRequest request = new TaskRequest();
					request.TaskName = sectionRow["taskname"].ToString();
					// PrependHistory keeps this home page in history so the user can return to it.
					request.RequestMode = RequestMode.PrependHistory;
					OnSwitchTo(request);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Handles preview keydowns against the HTML control to look for escape.
		/// </summary>
		/// <param name="sender">The sender of the keydown request.</param>
		/// <param name="e">The arguments of the keydown event.</param>
		private void HtmlControl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if (e.KeyData == Keys.Escape)
			{
				Close();
			}
		}

		/// <summary>
		/// Event handler to view Plans.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="args">The event arguments.</param>
		private void Event_ViewPlans(object sender, EventArgs args)
		{
			TaskRequest request = new TaskRequest();
			request.TaskName = "Plan Browser Admin";
			request.RequestMode = RequestMode.PrependHistory;
			OnSwitchTo(request);
		}

		/// <summary>
		/// Event handler to merge Plans.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="args">The event arguments.</param>
		private void Event_MergePlans(object sender, EventArgs args)
		{
			TaskRequest request = new TaskRequest();
			request.TaskName = "Insurance Plan Merge Browser Admin";
			request.RequestMode = RequestMode.PrependHistory;
			OnSwitchTo(request);
		}

		/// <summary>
		/// Build an xml document to contain the section information for the Payer home page.
		/// </summary>
		/// <returns>
		/// The xml document to contain the section information for the Payer home page.
		/// </returns>
		private DataSet GetData()
		{
			DataSet doc = new DataSet("sections");
			DataTable dt = new DataTable("section");
			dt.Columns.Add("id", typeof(string));
			dt.Columns.Add("image", typeof(string));
			dt.Columns.Add("name", typeof(string));
			dt.Columns.Add("description", typeof(string));
			dt.Columns.Add("taskname", typeof(string));
			// The primary key on id is what lets Rows.Find look up a section by the id taken from
			// a clicked link.
			dt.PrimaryKey = new DataColumn[] { dt.Columns["id"] };

			// Determine if the shared Insurance Plan is enabled.
			if (_showSharedInsurancePlan)
			{
				if (SystemSettingsController.HasPermission(SecurityPermission.CreateMasterInsuranceData))
				{
					dt.Rows.Add("1", "[[image[Admin.Payers.Images.InsuranceCompany.gif]]]", "Insurance Companies", "Setup and maintain the name, contact information, paper claim settings, and electronic claim settings for insurance companies.", "Insurance Company Browser");
					dt.Rows.Add("2", "[[image[Admin.Payers.Images.insurance.gif]]]", "Insurance Plans", "Setup and maintain the name, claim remittance address, contact information, and patient responsibility information for insurance plans.", "Insurance Plan Browser");
				}

				if (SystemSettingsController.HasPermission(SecurityPermission.MergeMasterInsuranceData))
				{
					dt.Rows.Add("3", "[[image[Admin.Payers.Images.InsuranceCompany_Merge.gif]]]", "Merge Insurance Companies", "Merge one or more insurance companies and update all corresponding links to other records.", "Insurance Company Merge Browser Admin");
					dt.Rows.Add("4", "[[image[Admin.Payers.Images.insurance_merge.gif]]]", "Merge Insurance Plans", "Merge one or more insurance plans and update all corresponding links to other records.", "Insurance Plan Merge Browser Admin");
				}
			}
			else
			{
				if (SystemSettingsController.HasPermission(SecurityPermission.InsurancePlanAccess))
				{
					dt.Rows.Add("1", "[[image[Admin.Payers.Images.InsuranceCompany.gif]]]", "Insurance Companies", "Setup and maintain the name, contact information, paper claim settings, and electronic claim settings for insurance companies.", "Insurance Company Browser");
					dt.Rows.Add("2", "[[image[Admin.Payers.Images.insurance.gif]]]", "Insurance Plans", "Setup and maintain the name, claim remittance address, contact information, and patient responsibility information for insurance plans.", "Insurance Plan Browser");
				}

				if (SystemSettingsController.HasPermission(SecurityPermission.InsurancePlanMerge))
				{
					dt.Rows.Add("3", "[[image[Admin.Payers.Images.InsuranceCompany_Merge.gif]]]", "Merge Insurance Companies", "Merge one or more insurance companies and update all corresponding links to other records.", "Insurance Company Merge Browser Admin");
					dt.Rows.Add("4", "[[image[Admin.Payers.Images.insurance_merge.gif]]]", "Merge Insurance Plans", "Merge one or more insurance plans and update all corresponding links to other records.", "Insurance Plan Merge Browser Admin");
				}
			}

			doc.Tables.Add(dt);

			return doc;
		}
	}
}
