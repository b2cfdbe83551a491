/*
 * Keys for a provider browser task. It adds practice, filter and title keys to SearchCriteria,
 * which it inherits from BrowserDetailParameters.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    /// <summary>
    /// Summary description for ProviderBrowserParameters.
    /// </summary>
    public class ProviderBrowserParameters : BrowserDetailParameters
    {
        public const string PracticeID = "PracticeID";
        public const string DoctorFilterType = "DoctorFilterType";
        public const string TaskTitle = "TaskTitle";
        public const string ActiveFilterType = "ActiveFilterType";
    }
}
