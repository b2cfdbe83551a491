/*
 * When a practice table is passed in, a copy of it is kept. PopulateSummaryData hands that copy
 * back in place of the normal query, so the browser shows just those rows.
 */
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Practices
{
    /// <summary>
    /// The practice browser as a picker (OK and Cancel). Given a "UserPracticeList" table it lists
    /// those practices instead of searching, under the "AltTitle" title when one is given.
    /// </summary>
    [TaskName("Practice Selector")]
    public class PracticeSelectorTask : PracticeBrowserTaskController, ISelectorBrowser
    {
        private const string PRACTICE_LIST = "UserPracticeList";
        private const string SHORTCUT_NAME = "Practice";

        private DataTable _practices;

        public PracticeSelectorTask() : base(null)
        {
        }

        public PracticeSelectorTask(GeneralParameters parameters) : base(null)
        {
            if (parameters.ContainsKey("AltTitle"))
                SetTitle((string)parameters["AltTitle"]);
            if (parameters.ContainsKey(PRACTICE_LIST))
            {
                // Copied so that later changes to the caller's table do not alter the list shown.
                _practices = ((DataTable)parameters[PRACTICE_LIST]).Copy();
                PopulateBrowser();
            }
        }

        protected override void InitBrowser()
        {
            InitBrowser(true);
            AddButtons(BrowserButtons.OK | BrowserButtons.Cancel, SHORTCUT_NAME);
        }

        protected override QueryServiceResponse PopulateSummaryData()
        {
            if (_practices == null)
                return base.PopulateSummaryData();
            var data = new DataSet();
            // Copied again because a DataTable can belong to only one DataSet; adding the kept
            // table itself a second time would throw.
            data.Tables.Add(_practices.Copy());
            return new QueryServiceResponse(data);
        }
    }
}
