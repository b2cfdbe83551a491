using System;
using Norvavo.Superbill.Windows.Tasks.Domain;

namespace Norvavo.Superbill.Windows.Tasks.Data
{
	/// <summary>
	/// Summary of one eligibility history request with the benefit amounts read from the response.
	/// Every amount is nullable, so a benefit missing from the response stays distinct from a zero
	/// amount.
	/// </summary>
	public class EligibilitySummary
	{
		#region Constructor

		/// <summary>
		/// The date of service starts as null, meaning no date was given.
		/// </summary>
		private DateTime? dos = null;
		/// <summary>
		/// ForceEligibilityCheck starts as false rather than null. It can still be set to null
		/// later, so readers must handle all three states.
		/// </summary>
		private bool? eligibilityCheck = false;

		public EligibilitySummary()
		{
		}

		#endregion

		/// <summary>
		/// Gets or sets the eligibility history request id.
		/// </summary>
		public int RequestID { get; set; }

		/// <summary>
		/// Gets or sets the customer id.
		/// </summary>
		public int CustomerID { get; set; }

		/// <summary>
		/// Gets or sets the practice id.
		/// </summary>
		public int PracticeID { get; set; }

		/// <summary>
		/// Gets or sets the eligibility policy id.
		/// </summary>
		public Guid PolicyGuid { get; set; }

		/// <summary>
		/// Gets or sets the eligibility provider guid.
		/// </summary>
		public Guid ProviderGuid { get; set; }

		/// <summary>
		/// Gets or sets the eligibility user guid.
		/// </summary>
		public Guid UserGuid { get; set; }

		/// <summary>
		/// Gets or sets the service type code.
		/// </summary>
		public string ServiceTypeCode { get; set; }

		/// <summary>
		/// Gets or sets the request date.
		/// </summary>
		public DateTime RequestDate { get; set; }

		/// <summary>
		/// Gets or sets the formatted report.
		/// </summary>
		public string FormattedReport { get; set; }

		/// <summary>
		/// Gets or sets the eligibility status.
		/// </summary>
		public int EligibilityStatus { get; set; }

		/// <summary>
		/// Gets or sets the individual in-network co-pay.
		/// </summary>
		public float? IndividualInNetworkCoPay { get; set; }

		/// <summary>
		/// Gets or sets the individual out-of-network co-pay.
		/// </summary>
		public float? IndividualOutOfNetworkCoPay { get; set; }

		/// <summary>
		/// Gets or sets the family in-network co-pay.
		/// </summary>
		public float? FamilyInNetworkCoPay { get; set; }

		/// <summary>
		/// Gets or sets the family out-of-network co-pay.
		/// </summary>
		public float? FamilyOutOfNetworkCoPay { get; set; }

		/// <summary>
		/// Gets or sets the individual in-network co-insurance (as a percentage).
		/// </summary>
		public float? IndividualInNetworkCoInsurance { get; set; }

		/// <summary>
		/// Gets or sets the individual out-of-network co-insurance (as a percentage).
		/// </summary>
		public float? IndividualOutOfNetworkCoInsurance { get; set; }

		/// <summary>
		/// Gets or sets the family in-network co-insurance (as a percentage).
		/// </summary>
		public float? FamilyInNetworkCoInsurance { get; set; }

		/// <summary>
		/// Gets or sets the family out-of-network co-insurance (as a percentage).
		/// </summary>
		public float? FamilyOutOfNetworkCoInsurance { get; set; }

		/// <summary>
		/// Gets or sets the individual in-network deductible remaining.
		/// </summary>
		public float? IndividualInNetworkDeductibleRemaining { get; set; }

		/// <summary>
		/// Gets or sets the individual out-of-network deductible remaining.
		/// </summary>
		public float? IndividualOutOfNetworkDeductibleRemaining { get; set; }

		/// <summary>
		/// Gets or sets the family in-network deductible remaining.
		/// </summary>
		public float? FamilyInNetworkDeductibleRemaining { get; set; }

		/// <summary>
		/// Gets or sets the family out-of-network deductible remaining.
		/// </summary>
		public float? FamilyOutOfNetworkDeductibleRemaining { get; set; }

		/// <summary>
		/// Gets or sets the individual in-network deductible total.
		/// </summary>
		public float? IndividualInNetworkDeductibleTotal { get; set; }

		/// <summary>
		/// Gets or sets the individual out-of-network deductible total.
		/// </summary>
		public float? IndividualOutOfNetworkDeductibleTotal { get; set; }

		/// <summary>
		/// Gets or sets the family in-network deductible total.
		/// </summary>
		public float? FamilyInNetworkDeductibleTotal { get; set; }

		/// <summary>
		/// Gets or sets the family out-of-network deductible total.
		/// </summary>
		public float? FamilyOutOfNetworkDeductibleTotal { get; set; }

		/// <summary>
		/// Gets or sets the individual in-network out-of-pocket remaining.
		/// </summary>
		public float? IndividualInNetworkOutOfPocketRemaining { get; set; }

		/// <summary>
		/// Gets or sets the individual out-of-network out-of-pocket remaining.
		/// </summary>
		public float? IndividualOutOfNetworkOutOfPocketRemaining { get; set; }

		/// <summary>
		/// Gets or sets the family in-network out-of-pocket remaining.
		/// </summary>
		public float? FamilyInNetworkOutOfPocketRemaining { get; set; }

		/// <summary>
		/// Gets or sets the family out-of-network out-of-pocket remaining.
		/// </summary>
		public float? FamilyOutOfNetworkOutOfPocketRemaining { get; set; }

		/// <summary>
		/// Gets or sets the individual in-network out-of-pocket total.
		/// </summary>
		public float? IndividualInNetworkOutOfPocketTotal { get; set; }

		/// <summary>
		/// Gets or sets the individual out-of-network out-of-pocket total.
		/// </summary>
		public float? IndividualOutOfNetworkOutOfPocketTotal { get; set; }

		/// <summary>
		/// Gets or sets the family in-network out-of-pocket total.
		/// </summary>
		public float? FamilyInNetworkOutOfPocketTotal { get; set; }

		/// <summary>
		/// Gets or sets the family out-of-network out-of-pocket total.
		/// </summary>
		public float? FamilyOutOfNetworkOutOfPocketTotal { get; set; }

		/// <summary>
		/// Gets or sets if the OccupationalTherapyAD benefit is available.
		/// </summary>
		public bool IsOccupationalTherapyADAvailable { get; set; }

		/// <summary>
		/// Gets or sets the OccupationalTherapyAD amount used.
		/// </summary>
		public float? OccupationTherapyADAmountUsed { get; set; }

		/// <summary>
		/// Gets or sets if the PhysicalOrSpeechTherapyAE benefit is available.
		/// </summary>
		public bool IsPhysicalOrSpeechTherapyAEAvailable { get; set; }

		/// <summary>
		/// Gets or sets the PhysicalOrSpeechTherapyAE amount used.
		/// </summary>
		public float? PhysicalOrSpeechTherapyAEAmountUsed { get; set; }

		/// <summary>
		/// Gets or sets the Maximum Allowed Therapy Cap Amount
		/// </summary>
		public float? MaxAllowedTherapyCapAmount { get; set; }

		/// <summary>
		/// Gets or sets the insurance type code.
		/// </summary>
		public string InsuranceTypeCode { get; set; }

		/// <summary>
		/// Gets or sets the date of service.
		/// </summary>
		public DateTime? DateOfService
		{
			get { return dos; }
			set { dos = value; }
		}

		/// <summary>
		/// Gets or sets if we should force the eligibility check.
		/// </summary>
		public bool? ForceEligibilityCheck
		{
			get { return eligibilityCheck; }
			set { eligibilityCheck = value; }
		}
	}
}
