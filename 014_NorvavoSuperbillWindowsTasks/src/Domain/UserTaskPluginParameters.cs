namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>
	/// Summary description for UserTaskPluginParameters.
	/// </summary>
	public class UserTaskPluginParameters
	{
		/// <summary>
		/// Keys for the user task plugin.
		/// </summary>
		public const string RecordType = "RecordType";
		public const string RecordID = "RecordID";
		public const string PracticeID = "PracticeID";
    }
}
