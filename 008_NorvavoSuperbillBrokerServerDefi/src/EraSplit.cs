using System;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// ERA splitting setting of a practice: whether it is on and the claim count that splits an ERA.
    /// </summary>
    [Serializable]
    public class EraSplit
    {
        public int PracticeID { get; set; }
        public int CustomerID { get; set; }
        public bool CheckEnabled { get; set; }
        public int EraSplitThreshold { get; set; }
    }
}
