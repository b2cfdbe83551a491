/*
 * Keys for report tasks. Several of the values are prefixed with Report.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>
	/// Summary description for ReportParameters.
	/// </summary>
	public class ReportParameters
	{
		/// <summary>
		/// Title, Name, Path, Parameters and OverrideParameters store ReportTitle, ReportName,
		/// ReportPath, ReportParameters and ReportOverrideParameters.
		/// </summary>
		public const string Title = "ReportTitle";
		public const string Name = "ReportName";
		public const string ReportId = "ReportId";
		public const string ReportConfigID = "ReportConfigID";
		public const string ReportPartitionID = "ReportPartitionID";
		public const string Path = "ReportPath";
		public const string Parameters = "ReportParameters";
		public const string OverrideParameters = "ReportOverrideParameters";
		public const string UniqueIdentifier = "UniqueIdentifier";
	}
}
