/*
 * Keys naming the practice, template and appointment for an encounter form report.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>
	/// Summary description for EncounterFormReportParameters.
	/// </summary>
	public class EncounterFormReportParameters
	{
		public const string PracticeID = "PracticeID";
		public const string EncounterTemplateID = "EncounterTemplateID";
		public const string AppointmentID = "AppointmentID";
    }
}
