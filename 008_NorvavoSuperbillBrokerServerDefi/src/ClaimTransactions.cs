using System;
using System.Collections.Generic;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// A transaction posted on the selected claims through IClaimBroker.ProcessClaimTransactions;
    /// the subclass tells the broker what kind of transaction it is.
    /// </summary>
    [Serializable]
    public abstract class ClaimTransaction
    {
        public int PracticeID { get; set; }
        public DateTime PostingDate { get; set; }
        public string Notes { get; set; }

        /// <summary>
        /// Set on a transfer to a lower-ranked policy: the policies ranked above it, comma separated,
        /// and whether the broker checks them.
        /// </summary>
        public string previousInsurancePolicies;
        public bool checkPreviousPolicy;
    }

    [Serializable]
    public class ClaimPaymentTransaction : ClaimTransaction
    {
        public decimal PaymentAmount { get; set; }
        public int PaidUnits { get; set; }
        public int PaymentReferenceID { get; set; }
    }

    [Serializable]
    public class ClaimAdjustmentTransaction : ClaimTransaction
    {
        public decimal AdjustmentAmount { get; set; }
        public int AdjustedUnits { get; set; }
        public string AdjustmentCode { get; set; }
        public string AdjustmentReasonCode { get; set; }
        public int PaymentReferenceID { get; set; }
    }

    [Serializable]
    public class ClaimPRCopayTransferTransaction : ClaimTransaction
    {
        public decimal Amount { get; set; }
        public int PaymentReferenceID { get; set; }
    }

    [Serializable]
    public class ClaimAssignmentTransaction : ClaimTransaction
    {
        public int AssignedInsurancePolicyID { get; set; }
    }

    [Serializable]
    public class ClaimAutoBillTransaction : ClaimTransaction
    {
        public int AssignedInsurancePolicyID { get; set; }
    }

    [Serializable]
    public class ClaimSettleTransaction : ClaimTransaction
    {
        public string SettlementReasonCode { get; set; }
    }

    /// <summary>
    /// With RebillEncounter set, every claim of EncounterIDs is rebilled.
    /// </summary>
    [Serializable]
    public class ClaimRebillTransaction : ClaimTransaction
    {
        public List<int> EncounterIDs { get; set; }
        public bool RebillEncounter { get; set; }
    }

    /// <summary>
    /// With CollectibleEncounter set, every claim of EncounterIDs is marked collectible.
    /// </summary>
    [Serializable]
    public class ClaimCollectibleTransaction : ClaimTransaction
    {
        public string CollectibleReasonCode { get; set; }
        public List<int> EncounterIDs { get; set; }
        public bool CollectibleEncounter { get; set; }
    }

    /// <summary>
    /// With UncollectibleEncounter set, every claim of EncounterIDs is marked uncollectible.
    /// </summary>
    [Serializable]
    public class ClaimUncollectibleTransaction : ClaimTransaction
    {
        public string UncollectibleReasonCode { get; set; }
        public List<int> EncounterIDs { get; set; }
        public bool UncollectibleEncounter { get; set; }
    }

    [Serializable]
    public class ClaimFollowUpTransaction : ClaimTransaction
    {
        public DateTime FollowUpDate { get; set; }
    }

    [Serializable]
    public class ClaimMemoTransaction : ClaimTransaction
    {
    }

    [Serializable]
    public class ClaimReopenTransaction : ClaimTransaction
    {
    }

    [Serializable]
    public class ClaimVoidTransaction : ClaimTransaction
    {
    }
}
