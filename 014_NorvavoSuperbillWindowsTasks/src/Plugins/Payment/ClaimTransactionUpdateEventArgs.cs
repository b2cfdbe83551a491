using System;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment
{
    /// <summary>
    /// Class describing change event on claim transaction tables. Bigger suite of transaction windows including payment window can subscribe to surface changes.
    /// </summary>
    public class ClaimTransactionUpdateEventArgs : EventArgs
    {
        /// <summary> 
        /// iD of claim on which the changed was made
        /// </summary>
        private int _claimID = -1;

        /// <summary>
        /// total amount of unposted payments
        /// </summary>
        private decimal _totalUnpostedPaymentAmount = 0.00M;

        /// <summary>
        /// total amount of unposted adjustments
        /// </summary>
        private decimal _totalUnpostedAdjustmentAmount = 0.00M;

        /// <summary>
        /// patient balance amount
        /// </summary>
        private decimal _patientResponsibilityBalanceAmount = 0.00M;

        #region public methods

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="claimID">iD of claim that was changed.</param>
        /// <param name="totalUnpostedPaymentAmount">current amount of unposted payments.</param>
        /// <param name="totalUnpostedAdjustmentAmount">total amount of unposted adjustments.</param>
        /// <param name="patientResponsibilityBalanceAmount">patient balance amount.</param>
        public ClaimTransactionUpdateEventArgs(int claimID,
                                                decimal totalUnpostedPaymentAmount,
                                                decimal totalUnpostedAdjustmentAmount,
                                                decimal patientResponsibilityBalanceAmount)
		{
            // The only constructor sets every field from its arguments, so the -1 and 0.00M
            // initializers above never survive. Values are stored as given, with no check for a
            // negative ID or for zero or negative amounts.
            this._claimID = claimID;
            this._totalUnpostedPaymentAmount = totalUnpostedPaymentAmount;
            this._totalUnpostedAdjustmentAmount = totalUnpostedAdjustmentAmount;
            this._patientResponsibilityBalanceAmount = patientResponsibilityBalanceAmount;
		}

        #endregion public methods

        #region properties

        /// <summary>
        /// ID of claim on which the changed was made
        /// 
        /// value from database that represents iD of claim that was changed
        /// </summary>
        public int ClaimID
        {
            // There is no setter, and the field is only written in the constructor, so every
            // subscriber handling the same event sees the same claim.
            get { return this._claimID; }
        }//ClaimID}}

        /// <summary>
        /// total amount of unposted payments
        /// 
        /// total amount of unposted payments
        /// </summary>
        public decimal TotalUnpostedPaymentAmount
        {
            // Returned exactly as the raiser passed it. This class never adds up or recomputes
            // payments.
            get { return this._totalUnpostedPaymentAmount; }
        }//TotalUnpostedPaymentAmount}}

        /// <summary>
        /// total amount of unposted adjustments
        /// 
        /// total amount of unposted adjustments
        /// </summary>
        public decimal TotalUnpostedAdjustmentAmount
        {
            // Kept apart from the payment total. Nothing here combines the two.
            get { return this._totalUnpostedAdjustmentAmount; }
        }//TotalUnpostedAdjustmentAmount}}

        /// <summary>
        /// patient balance amount
        /// 
        /// patient balance amount
        /// </summary>
        public decimal PatientResponsibilityBalanceAmount
        {
            // Returned as given, whatever its sign. It is not derived from the unposted totals.
            get { return this._patientResponsibilityBalanceAmount; }
        }//PatientResponsibilityBalanceAmount}}

        #endregion properties
    }//end of class ClaimTransactionUpdateEventArgs
}//end of namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment
