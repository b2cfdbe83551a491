/*
 * Parameter object for a payment browser task, built on GeneralParameters. The constructor stores
 * the practice and online-tab values, and the other constants are extra keys callers can use.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    /// <summary>
    /// Summary description for PaymentBrowserTaskParameters.
    /// </summary>
    public class PaymentBrowserTaskParameters : GeneralParameters
    {
        public const string Topic = "Topic";
        public const string Query = "Query";
        public const string QueryDomain = "QueryDomain";
        public const string OnlineTab = "OnlineTab";
        public const string DisplayAllPayments = "DisplayAllPayments";
        public const string DisplayPatientPayments = "DisplayPatientPayments";

        /// <summary>
        /// Stores practiceID under the inherited PracticeID key and online under OnlineTab, passing
        /// false as the third argument to Add both times.
        /// </summary>
        public PaymentBrowserTaskParameters(int practiceID, bool online)
        {
            Add(PracticeID, practiceID, false);
            Add(OnlineTab, online, false);
        }
    }
}
