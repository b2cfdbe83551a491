namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    /// <summary>
    /// Summary description for ClaimBrowserTaskParameters.
    /// </summary>
    public class ClaimBrowserTaskParameters : GeneralParameters
    {
        public const string ClosingDate = "ClosingDate";
        public const string SearchCriteria = "SearchCriteria";
        public const string DashBoardSearchCriteria = "DashboardSearchCriteria";
        /// <summary>
        /// Private key under which the bucket filter ID is stored; only BucketFilterID reads it
        /// back.
        /// </summary>
        private const string BUCKET_FILTER_KEY = "BUCKET_FILTER";
        /// <summary>
        /// With no filter given, the stored filter ID is 0.
        /// </summary>
        public ClaimBrowserTaskParameters()
            : this(0)
        { }
        public ClaimBrowserTaskParameters(int bucketFilterID)
            : this(bucketFilterID, false)
        { }

        public ClaimBrowserTaskParameters(int bucketFilterID, bool shouldAdd)
        {
            // The flag defaults to false through the shorter constructors; pass true only when a
            // dashboard task should be reused.
            Add(BUCKET_FILTER_KEY, bucketFilterID, shouldAdd); // Default should be to not reuse a dashboard, dashboard tasks should pass in true.
        }

        public int BucketFilterID
        {
            // Always present because every constructor adds it; the cast assumes an int was
            // stored.
            get { return (int)this[BUCKET_FILTER_KEY]; }
        }
    }
}
