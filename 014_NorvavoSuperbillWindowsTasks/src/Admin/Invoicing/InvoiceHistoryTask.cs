/*
 * Shows invoice history for one practice by pointing the inherited HTML5 browser at a fixed
 * relative path, with saved downloads limited to PDF files.
 */
namespace Norvavo.Superbill.Windows.Tasks.Admin.Invoicing
{
    using Norvavo.Windows.Tasks;
    using Norvavo.Windows.UI.Controls.Tasks;
    using Norvavo.Superbill.Windows.Tasks.Practice.General;

    [TaskName("invoice-history-ui")]
    public class InvoiceHistoryTask : GalvatronHtml5Task
    {
        public const string TASK_NAME = "invoice-history-ui";        
        private const string TITLE = "Invoice History";

        public InvoiceHistoryTask(int practiceId) : base(practiceId)
        {
            base.SetTitle(TITLE);

            string fullPath = "/invoice-history-ui/";

            InitBrowser(fullPath, false);                        
            // Uses the description|pattern syntax, offering PDF as the only choice.
            _detail.Browser.SaveDownloadFileFilter = "PDF Files|*.pdf";          
                   
        }
    }
}
