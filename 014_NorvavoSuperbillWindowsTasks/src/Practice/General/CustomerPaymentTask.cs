/*
 * Opens the customer payment web UI in an HTML5 task tab titled Customer Payment, registered under
 * the task name customer-payment.
 */
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.General
{
    /// <summary>
    /// Starts customer payment tab.
    /// </summary>
    [TaskName(TASK_NAME)]
    public class CustomerPaymentTask : GalvatronHtml5Task
    {
        public const string TASK_NAME = "customer-payment";
        private const string TITLE = "Customer Payment";

        /// <summary>
        /// Initializes <see cref="CustomerPaymentTask"/>.
        /// </summary>
        public CustomerPaymentTask(int practiceId) : base(practiceId)
        {
            SetTitle(TITLE);
            // The title is set first, then the relative UI path is passed to InitBrowser.
            var url = @"/customer-payment-ui/";
            InitBrowser(url);
        }
    }
}
