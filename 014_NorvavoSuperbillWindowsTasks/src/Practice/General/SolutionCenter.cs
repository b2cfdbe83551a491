/*
 * Opens the solution center web UI in an HTML5 task tab, loading its relative path when the task
 * is constructed.
 */
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.General
{
    /// <summary>
    /// Starts Solution Center tab.
    /// </summary>
    [TaskName(TASK_NAME)]
    public class SolutionCenter : GalvatronHtml5Task
    {
        /// <summary>
        /// TASK_NAME and TITLE hold the same text. The attribute registers the task under
        /// TASK_NAME, and SetTitle shows TITLE on the tab.
        /// </summary>
        public const string TASK_NAME = "Solution Center";
        private const string TITLE = "Solution Center";

       
        public SolutionCenter(int practiceId) : base(practiceId)
        {
            SetTitle(TITLE);
            var url = @"/solution-center-ui/";
            InitBrowser(url);
        }
    }
}
