/*
 * Pairs one ClaimTransaction with a single-character assignment indicator, both settable after
 * construction. The constructor sets only the transaction, so the indicator stays '\0' until it is
 * assigned.
 */
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    /// <summary>
    /// Records for extracting the transactions from base classes.
    /// </summary>
    public class ClaimTransactionData
    {
        private ClaimTransaction _trans;
        private char _assignmentIndicator;

        public ClaimTransactionData( ClaimTransaction trans )
        {
            _trans = trans;
        }

        public ClaimTransaction Trasaction { get { return _trans; } set { _trans = value; } }
        public char AssignmentIndicator { get { return _assignmentIndicator; } set { _assignmentIndicator = value; } }
    }
}
