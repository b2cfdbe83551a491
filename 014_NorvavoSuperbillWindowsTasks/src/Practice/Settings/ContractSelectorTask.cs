/*
 * Contract browser used as a selector, limited to the practice whose id is read from the
 * PracticeID parameter and cast to int.
 */
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    [TaskName("Contract Selector")]
    public class ContractSelectorTask : ContractBrowserTask, ISelectorBrowser
	{
		public ContractSelectorTask(GeneralParameters param) : base((int)param["PracticeID"])
		{
		}
    }
}
