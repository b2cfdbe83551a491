/*
 * Event payload that carries refreshed views of claim transactions and payers for one claim and
 * encounter, together with an error flag and message. Every value is required by the single
 * constructor, which routes each argument through the public setters, so handlers get exactly what
 * the raiser passed and may replace it.
 */
using System;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment
{
    public class ClaimTransactionsUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// The views are stored as given; nothing here checks them for null, even when Error is
        /// set.
        /// </summary>
        private System.Data.DataView _claimTransactions;
        private System.Data.DataView _payers;
        private int _claimID;
        private int _encounterID;
        /// <summary>
        /// Error and ErrorMessage are independent: nothing forces a message when Error is true or
        /// clears it when false.
        /// </summary>
        private bool _error;
        private string _errorMessage;

        public System.Data.DataView ClaimTransactions
        {
            get { return _claimTransactions; }
            set { _claimTransactions = value; }
        }

        public System.Data.DataView Payers
        {
            get { return _payers; }
            set { _payers = value; }
        }

        public int ClaimID
        {
            get { return _claimID; }
            set { _claimID = value; }
        }

        public int EncounterID
        {
            get { return _encounterID; }
            set { _encounterID = value; }
        }

        public bool Error
        {
            get { return _error; }
            set { _error = value; }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }

        /// <summary>
        /// There is no parameterless constructor; claimID comes before encounterID, and since both
        /// are ints a swapped call still compiles.
        /// </summary>
        public ClaimTransactionsUpdatedEventArgs(System.Data.DataView claimTransactions, 
                                                 System.Data.DataView payers, 
                                                 int claimID, 
                                                 int encounterID, 
                                                 bool error, 
                                                 string errorMessage)
        {
            this.ClaimTransactions = claimTransactions;
            this.Payers = payers;
            this.ClaimID = claimID;
            this.EncounterID = encounterID;
            this.Error = error;
            this.ErrorMessage = errorMessage;
        }
    }
}
