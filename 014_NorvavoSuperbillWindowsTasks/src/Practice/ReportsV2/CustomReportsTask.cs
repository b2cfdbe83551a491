/*
 * Registers a Custom Reports task that is simply a GenericHTML5Task opened at a fixed help page
 * URL.
 */
using Norvavo.Superbill.Windows.Tasks.Practice.General;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2
{
	[TaskName("Custom Reports")]
	public class CustomReportsTask : GenericHTML5Task
	{
	    public CustomReportsTask()
	        : base("http://www.vendor-help.example/help/practice-management/howto/custom-reports")
	    {
	    }
	}
}
