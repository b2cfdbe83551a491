/*
 * Lists a practice's departments through the shared browser base and deletes a chosen one.
 * Captions, messages, search topics and permissions are set in the BrowserValues attribute.
 * Summary rows come from the doctor broker, using the practice ID given to the constructor and the
 * current criteria. Deletion reads the selected row's ID and sends it to the same broker.
 */
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
	/// <summary>
	/// Summary description for DepartmentBrowserTask
	/// </summary>
    [TaskName("Department Browser")]
	[HelpTopicId("172")]
	[BaseBrowserTask.BrowserValues(
		EditTaskName = "Department Detail", 
		NewTaskName = "Department Detail", 
		ShortcutName = "Department", 
		TitleName = "Find Department",
		NewBlock = true,
		EditBlock = true,
		NewBlockReason = "Please close the Add Department window before returning to Practice editing.",
		EditBlockReason = "Please close the Edit Department window before returning to Practice editing.",
		EditIDColumnName = "DepartmentID",
		DeleteFailMessage = "You cannot remove {0} because there are Providers associated with this department.",
		DeleteConfirmMessage = "Are you sure you want to delete {0}?",
		DeleteDataItemColumnName = "Name",
		SearchTopics = typeof( DepartmentSearchQueryDomain ),
		NewSecurityPermission = SecurityPermission.Department_New,
		ReadSecurityPermission = SecurityPermission.Department_Read,
		EditSecurityPermission = SecurityPermission.Department_Edit,
		DeleteSecurityPermission = SecurityPermission.Department_Delete
		)]
	public class DepartmentBrowserTask : BaseBrowserTask
	{
		/// <summary>
		/// Constructor for DepartmentBrowserTask
		/// </summary>
		public DepartmentBrowserTask( int practiceID )
			: base( practiceID )
		{
		}

		/// <summary>
		/// Populate Summary data
		/// </summary>
		/// <returns></returns>
		protected override QueryServiceResponse PopulateSummaryData()
		{
			// Call the service 
			IDoctorBroker broker = BrokerFactory.GetDoctorBroker();
			// The practice ID from the constructor is sent with CurrentCriteria, so one practice's
			// departments are asked for at a time.
			return broker.GetDepartmentSummary(PracticeID, CurrentCriteria);
		}

		/// <summary>
		/// Delete Data
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
		{
			// The ID cell named by EditIDColumnName must hold a boxed int. DBNull or another
			// numeric type makes this unbox cast throw before the broker is called.
			int departmentID = (int) args.Row[EditIDColumnName];
			// Call the service 
			IDoctorBroker broker = BrokerFactory.GetDoctorBroker();
			// The broker's response is returned unchanged. The attribute's DeleteFailMessage
			// covers the case where providers still belong to the department.
			return broker.DeleteDepartment(departmentID);
		}
	}
}
