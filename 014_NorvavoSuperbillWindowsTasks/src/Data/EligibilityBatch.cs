using System;
using System.Collections.Generic;

namespace Norvavo.Superbill.Windows.Tasks.Data
{
	/// <summary>
	/// Model of one batch eligibility run. It holds the practice, service type and date of service
	/// shared by every item, with one item per provider and patient case.
	/// </summary>
	public sealed class EligibilityBatch
	{
		/// <summary>
		/// Initializes a new instance of the EligibilityBatch class. This class is a model of the Eligibility Batch object.
		/// </summary>
		public EligibilityBatch()
		{
			// Both constructors start with an empty item list, so callers can add items without a
			// null check.
			EligibilityBatchItems = new List<EligibilityBatchItem>();
		}

		/// <summary>
		/// Initializes a new instance of the EligibilityBatch class that contains the bare minimum to create an Eligibility Batch object.
		/// </summary>
		public EligibilityBatch(int customerID, int practiceID, string serviceTypeCode, string dateOfService)
		{
			EligibilityBatchItems = new List<EligibilityBatchItem>();
			CustomerID = customerID;
			PracticeID = practiceID;
			ServiceTypeCode = serviceTypeCode;
			// DateOfService is kept as a string, so its format is whatever the caller passes. The
			// ID and stamp fields are left at zero or null here.
			DateOfService = dateOfService;
		}

		/// <summary>
		/// Gets or sets the Norvavo customer id number.
		/// </summary>
		public int CustomerID { get; set; }

		/// <summary>
		/// Gets or sets the Norvavo practice id number.
		/// </summary>
		public int PracticeID { get; set; }

		/// <summary>
		/// Gets or sets the x12 service type code.
		/// </summary>
		public string ServiceTypeCode { get; set; }

		/// <summary>
		/// Gets or sets the date of service.
		/// </summary>
		public string DateOfService { get; set; }

		/// <summary>
		/// Gets or sets the list of Eligibility Batch Items.
		/// </summary>
		public List<EligibilityBatchItem> EligibilityBatchItems { get; set; }

		/// <summary>
		/// Gets or sets the EligibilityBatchID number.
		/// </summary>
		public int EligibilityBatchID { get; set; }

		/// <summary>
		/// Gets the date this Eligibility Batch object was created.
		/// </summary>
		public DateTime? CreateStamp { get; set; }

		/// <summary>
		/// Gets the date this Eligibility Batch object was finished processing.
		/// </summary>
		public DateTime? CompleteStamp { get; set; }

		/// <summary>
		/// Gets or sets if the Service is Disabled for the claim.
		/// </summary>
		public bool ServiceDisabled { get; set; }
	}
}
