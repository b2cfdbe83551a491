/*
 * Copies the results of a rule run from the runtime's "Output" bag into read-only properties.
 * Initialize reads each known key only when it is present, so a missing key leaves its default:
 * false flags, an empty error message and a null transaction list.
 */
using System.Collections.Generic;

using Norvavo.BusinessRule.Engine;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper
{
    internal class RuleResults
    {
        #region Public Properties
        public bool ClaimInError
        {
            get { return _claimInError; }
        }

        public string ClaimErrorMessage
        {
            get { return _claimErrorMessage; }
        }

        public bool ReversePayment
        {
            get { return _reversePayment; }
        }

        public bool ClaimDenied
        {
            get { return _claimDenied; }
        }

        public bool ReopenClaim
        {
            get { return _reopenClaim; }
        }

        public bool Crossover
        {
            get { return _crossover; }
        }

        public List<PaymentClaimTransactionValues> Transactions
        {
            get { return _transactions; }
        }
        #endregion
        /// <summary>
        /// Initialize the RuleResults based on the Output bag in rulecontext
        /// </summary>
        /// <param name="runtime"></param>
        public void Initialize(RuleRuntime runtime)
        {
            // Without an Output bag nothing changes. Calling Initialize again does not reset
            // earlier values, so keys missing from the second run keep what the first run set.
            if (runtime.ContainsBag(_OutputBag))
            {
                // The message is read only when ClaimInError is present and true; a false flag
                // leaves the message empty even if the bag has one.
                if (runtime.ContainsData(_OutputBag, "ClaimInError") && runtime.GetData<bool>(_OutputBag, "ClaimInError"))
                {
                    _claimInError = true;
                    _claimErrorMessage = runtime.GetData<string>(_OutputBag, "ClaimErrorMessage");
                }
                // The bag key ReverseSP sets ReversePayment and ShouldCrossover sets Crossover;
                // every other key matches its property name.
                if (runtime.ContainsData(_OutputBag, "ReverseSP"))
                {
                    _reversePayment = runtime.GetData<bool>(_OutputBag, "ReverseSP");
                }
                if (runtime.ContainsData(_OutputBag, "ClaimDenied"))
                {
                    _claimDenied = runtime.GetData<bool>(_OutputBag, "ClaimDenied");
                }
                if (runtime.ContainsData(_OutputBag, "ReopenClaim"))
                {
                    _reopenClaim = runtime.GetData<bool>(_OutputBag, "ReopenClaim");
                }
                if (runtime.ContainsData(_OutputBag, "ShouldCrossover"))
                {
                    _crossover = runtime.GetData<bool>(_OutputBag, "ShouldCrossover");
                }
                // Transactions stays null unless this key is present, so callers must check for
                // null before iterating.
                if (runtime.ContainsData(_OutputBag, "Transactions"))
                {
                    _transactions = runtime.GetData<List<PaymentClaimTransactionValues>>(_OutputBag, "Transactions");
                }
            }
        }
        #region Private Class Fields
        private const string _OutputBag = "Output";

        private bool _claimInError = false;
        private string _claimErrorMessage = "";

        private bool _reversePayment = false;
        private bool _claimDenied = false;
        private bool _reopenClaim = false;
        private bool _crossover = false;

        private List<PaymentClaimTransactionValues> _transactions;

        #endregion

    }
}
