namespace Norvavo.Superbill.Windows.Tasks.Domain
{

	/// <summary>
	/// Summary description for PatientParameters.
	/// </summary>
	public class PatientParameters
	{
		/// <summary>
		/// Keys for opening a patient screen.
		/// </summary>
		public const string DefaultTab = "DefaultTab";
		public const string PatientGuid = "PatientGuid";

	}
}
