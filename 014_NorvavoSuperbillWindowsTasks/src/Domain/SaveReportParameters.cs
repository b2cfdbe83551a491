namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>Encapsulates the data needed to save a report execution.</summary>
	/// <remarks>
	/// This data is passed to Ssrs Report Display forms when the report has been rendered
	/// and the ui in the form "Save Report" option is used. Not all parameters will be used
	/// depending on the type of report and the type of report service.
	/// </remarks>
	public class SaveReportParameters
	{
		/// <summary>Id in internal Report System, -1 for sql reports.</summary>
		public const string ReportId = "ReportId";
		/// <summary>Time frame that data is to be reported (YTD, etc.), -1 and -1 for sql reports.</summary>
        public const string Timeframe = "TimeFrame";
		/// <summary>Report execution parameters.</summary>
        public const string ReportParameters = "ReportParameters";
		/// <summary>Id in internal Report System, -1 for sql reports.</summary>
        public const string ReportCustomizationId = "ReportCustomizationId";
		/// <summary>Constructor (no need to document it).</summary>
		public SaveReportParameters()
		{
		}
	}
}
