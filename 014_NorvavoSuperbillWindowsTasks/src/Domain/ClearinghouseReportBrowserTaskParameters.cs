/*
 * Keys for a clearinghouse report browser task's practice and query area inputs.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    /// <summary>
    /// Summary description for ClearinghouseReportBrowserTaskParameters.
    /// </summary>
    public class ClearinghouseReportBrowserTaskParameters
    {       
        public const string PracticeID = "PracticeID";
        public const string QueryArea = "QueryArea";
    }
}
