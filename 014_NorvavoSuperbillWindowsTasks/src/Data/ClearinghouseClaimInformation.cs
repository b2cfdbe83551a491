using System.Collections.Generic;

namespace Norvavo.Superbill.Windows.Tasks.Data
{
    /// <summary>
    /// Request and response shape for the ClearinghouseClaimInformation endpoint. Messages the
    /// clearinghouse reports for the claim come back in ClaimMessages.
    /// </summary>
    public class ClearinghouseClaimInformation
    {
        /// <summary>
        /// Initializes a new instance of the ClearinghouseClaimInformation class. This class is a model of the clearinghouse claim information object.
        /// </summary>
        public ClearinghouseClaimInformation()
        {
            // Both constructors start with an empty message list, so it is not null after
            // construction.
            ClaimMessages = new List<ClaimMessage>();
        }

        /// <summary>
        /// Initializes a new instance of the ClearinghouseClaimInformation class that contains the bare minimum to create a clearinghouse claim information object.
        /// </summary>
        public ClearinghouseClaimInformation(int customerID, int practiceID, int clearinghouseID, int claimID, string clearinghouseTrackingID)
        {
            ClaimMessages = new List<ClaimMessage>();
            CustomerID = customerID;
            PracticeID = practiceID;
            ClearinghouseID = clearinghouseID;
            // The claimID parameter is stored as NorvavoClaimID, apart from the clearinghouse's
            // own tracking id.
            NorvavoClaimID = claimID;
            ClearinghouseTrackingID = clearinghouseTrackingID;
        }

        /// <summary>
        /// Gets or sets the customer id.
        /// </summary>
        public int CustomerID { get; set; }

        /// <summary>
        /// Gets or sets the practice id.
        /// </summary>
        public int PracticeID { get; set; }

        /// <summary>
        /// Gets or sets the clearinghouse id.
        /// </summary>
        public int ClearinghouseID { get; set; }

        /// <summary>
        /// Gets or sets the Norvavo claim id.
        /// </summary>
        public int NorvavoClaimID { get; set; }

        /// <summary>
        /// Gets or sets the clearinghouse tracking id.
        /// </summary>
        public string ClearinghouseTrackingID { get; set; }

        /// <summary>
        /// Gets or sets the clearinghouse claim file name.
        /// </summary>
        public string ClearinghouseClaimFileName { get; set; }

        /// <summary>
        /// Gets or sets the clearinghouse claim message list.
        /// </summary>
        public List<ClaimMessage> ClaimMessages { get; set; }

        /// <summary>
        /// Gets or sets if the clearinghouse is enabled
        /// </summary>
        public bool ClearinghouseEnabled { get; set; }
    }
}
