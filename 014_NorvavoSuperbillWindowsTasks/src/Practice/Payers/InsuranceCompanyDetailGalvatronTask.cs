using Norvavo.Superbill.Windows.Tasks.Practice.General;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers
{
    /// <summary>
    /// A new insurance company, entered on the web page of the insurance companies (the insurance
    /// company browser's New).
    /// </summary>
    [TaskName(TASK_NAME)]
    public class InsuranceCompanyDetailGalvatronTask : GalvatronHtml5Task
    {
        public const string TASK_NAME = "Insurance Company Detail Galvatron";
        private const string TITLE = "New Insurance Company";

        public InsuranceCompanyDetailGalvatronTask(int practiceId, bool showDevTools)
            : base(practiceId)
        {
            SetTitle(TITLE);
            InitBrowser("/enrollments-ui/#/insurance-company/new", showDevTools);
        }
    }
}
