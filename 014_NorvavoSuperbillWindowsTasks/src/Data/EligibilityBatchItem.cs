using System;

namespace Norvavo.Superbill.Windows.Tasks.Data
{
	/// <summary>
	/// One provider and patient case within an EligibilityBatch. EligibilityBatchID links the item
	/// back to its batch.
	/// </summary>
	public class EligibilityBatchItem
	{
		/// <summary>
		/// Initializes a new instance of the EligibilityBatchItem class. This class is a model of the Eligibility Batch Item object.
		/// </summary>
		public EligibilityBatchItem()
		{

		}

		/// <summary>
		/// Initializes a new instance of the EligibilityBatchItem class that contains the bare minimum to create an Eligibility Batch Item object.
		/// </summary>
		public EligibilityBatchItem(int doctorID, int patientCaseID)
		{
			DoctorID = doctorID;
			// This constructor leaves the ID, history id, stamps and error message at zero or
			// null.
			PatientCaseID = patientCaseID;
		}

		/// <summary>
		/// Gets or sets the provider id the eligibility batch item is for.
		/// </summary>
		public int DoctorID { get; set; }

		/// <summary>
		/// Gets or sets the patient case the eligibility batch item is for.
		/// </summary>
		public int PatientCaseID { get; set; }

		/// <summary>
		/// Gets or sets the EligibilityBatchItemID number.
		/// </summary>
		public int EligibilityBatchItemID { get; set; }

		/// <summary>
		/// Gets or sets the EligibilityBatchID number.
		/// </summary>
		public int EligibilityBatchID { get; set; }

		/// <summary>
		/// Gets or sets the eligibility history id.
		/// </summary>
		public int EligibilityHistoryID { get; set; }

		/// <summary>
		/// Gets the date this Eligibility Batch Item object was created.
		/// </summary>
		public DateTime? CreateStamp { get; set; }

		/// <summary>
		/// Gets the date this Eligibility Batch Item object was finished processing.
		/// </summary>
		public DateTime? CompleteStamp { get; set; }

		/// <summary>
		/// Gets or sets the error message if the Eligibility Check fails.
		/// </summary>
		public string ErrorMessage { get; set; }
	}
}
