/*
 * Keys for an encounter detail task, covering the command, record IDs, appointment context, batch
 * and a persistent session entry.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>
	/// Summary description for EncounterDetailParameters.
	/// </summary>
	public class EncounterDetailParameters
	{
       /// <summary>
       /// EncounterCommand holds the command value, while the other keys describe the record or
       /// context it acts on.
       /// </summary>
       public const string EncounterCommand = "EncounterCommand";
       public const string PatientID = "PatientID";
       public const string EncounterID = "EncounterID";
       public const string ReadOnly = "ReadOnly";
       public const string PersistentSessionData = "PersistentSessionData";
       public const string AppointmentID = "AppointmentID";
       /// <summary>
       /// AppointmentStartDate, AppointmentEndDate and AppointmentIsRecurring go together to
       /// describe the appointment that an encounter comes from.
       /// </summary>
       public const string AppointmentStartDate = "AppointmentStartDate";
       public const string AppointmentEndDate = "AppointmentEndDate";
       public const string AppointmentIsRecurring = "AppointmentIsRecurring";
       public const string BatchID = "BatchID";
       public const string EncounterGuid = "EncounterGuid";
	}
}
