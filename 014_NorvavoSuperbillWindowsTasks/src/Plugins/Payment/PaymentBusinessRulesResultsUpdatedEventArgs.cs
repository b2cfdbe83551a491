/*
 * Event payload that reports the outcome of payment rules for one claim. It holds the EOB data,
 * the per-transaction values, the next payer action with its reason, a precedence, the insurance
 * policy and plan, three case flags and a table of payment claims. The single constructor assigns
 * every backing field directly, and each property is a plain get and set, so handlers see the
 * values as passed and can overwrite them.
 */
using System;
using System.Data;
using System.Collections.Generic;

using Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment
{
    public class PaymentBusinessRulesResultsUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// These initial values of 0, "", null and false are all replaced by the constructor, so
        /// callers see only what was passed in.
        /// </summary>
        private int _claimID = 0;
        private EOBInfo _eob = null;
        /// <summary>
        /// The list and the DataTable are held by reference, so changes a handler makes to their
        /// contents are visible to the raiser and to other handlers.
        /// </summary>
        private List<PaymentClaimTransactionValues> _claimTransactions = null;
        private string _nextPayerAction = "";
        private string _nextPayerActionReason = "";
        private int _precedence = 0;
        private int _insurancePolicyID = 0;
        private string _insurancePlanName = "";
        private DataTable _paymentClaims = null;
        /// <summary>
        /// Reversing, Crossover and Denial are separate booleans; nothing here stops more than one
        /// from being true at once.
        /// </summary>
        private bool _reversing = false;
        private bool _crossover = false;
        private bool _denial = false;

        public int ClaimID
        {
            get { return _claimID; }
            set { _claimID = value; }
        }

        public EOBInfo EOB
        {
            get { return _eob; }
            set { _eob = value; }
        }

        public List<PaymentClaimTransactionValues> ClaimTransactions
        {
            get { return _claimTransactions; }
            set { _claimTransactions = value; }
        }

        /// <summary>
        /// The next payer action and its reason are free strings and are not checked against any
        /// set of values.
        /// </summary>
        public string NextPayerAction
        {
            get { return _nextPayerAction; }
            set { _nextPayerAction = value; }
        }

        public string NextPayerActionReason
        {
            get { return _nextPayerActionReason; }
            set { _nextPayerActionReason = value; }
        }

        public int Precedence
        {
            get { return _precedence; }
            set { _precedence = value; }
        }

        public int InsurancePolicyID
        {
            get { return _insurancePolicyID; }
            set { _insurancePolicyID = value; }
        }

        public string InsurancePlanName
        {
            get { return _insurancePlanName; }
            set { _insurancePlanName = value; }
        }

        public bool Reversing
        {
            get { return _reversing; }
            set { _reversing = value; }
        }

        public bool Crossover
        {
            get { return _crossover; }
            set { _crossover = value; }
        }

        public bool Denial
        {
            get { return _denial; }
            set { _denial = value; }
        }

        public DataTable PaymentClaims
        {
            get { return _paymentClaims; }
            set { _paymentClaims = value; }
        }

        /// <summary>
        /// Positional callers must follow this parameter order: paymentClaims comes last, and the
        /// three adjacent booleans can be swapped without a compile error.
        /// </summary>
        public PaymentBusinessRulesResultsUpdatedEventArgs(int claimID, 
                                                           EOBInfo eob, 
                                                           List<PaymentClaimTransactionValues> claimTransactions, 
                                                           string nextPayerAction, 
                                                           string nextPayerActionReason, 
                                                           int precedence, 
                                                           int insurancePolicyID, 
                                                           string insurancePlanName, 
                                                           bool reversing, 
                                                           bool crossover, 
                                                           bool denial,
                                                           DataTable paymentClaims)
        {
            // Fields are assigned directly rather than through the properties; the effect is the
            // same because the setters do nothing else.
            _claimID = claimID;
            _eob = eob;
            _claimTransactions = claimTransactions;
            _nextPayerAction = nextPayerAction;
            _nextPayerActionReason = nextPayerActionReason;
            _precedence = precedence;
            _insurancePolicyID = insurancePolicyID;
            _insurancePlanName = insurancePlanName;
            _reversing = reversing;
            _crossover = crossover;
            _denial = denial;
            _paymentClaims = paymentClaims;
        }
    }
}
