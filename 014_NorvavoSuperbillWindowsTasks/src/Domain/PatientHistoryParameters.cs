namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>
	/// Summary description for PatientHistoryParameters.
	/// </summary>
	public class PatientHistoryParameters
	{
		/// <summary>
		/// Keys for the patient history screen.
		/// </summary>
		public const string PracticeID = "PracticeID";
		public const string PatientID = "PatientID";
    }
}
