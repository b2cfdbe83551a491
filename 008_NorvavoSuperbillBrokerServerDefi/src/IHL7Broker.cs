#region Using

#endregion

using Norvavo.Superbill.BrokerServer.Definition.DTO.HL7Shard;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// Builds HL7 ADT patient messages and SIU appointment messages, and writes processing log
    /// entries. The message type is part of each method name.
    /// </summary>
    public interface IHL7Broker
    {
        /// <summary>
        /// Get HL7 ADT_A28 Message
        /// </summary>
        QueryServiceResponse GetADT_A28_PatientAdd_Message(int patientID);

        /// <summary>
        /// Get HL7 ADT_A29 Message
        /// </summary>
        QueryServiceResponse GetADT_A29_PatientDelete_Message(int patientID);

        /// <summary>
        /// Get HL7 ADT_A31 Message
        /// </summary>
        QueryServiceResponse GetADT_A31_PatientUpdate_Message(int patientID);

        /// <summary>
        /// Get HL7 ADT_A39 Message
        /// </summary>
        QueryServiceResponse GetADT_A39_PatientMerge_Message(int fromPatientID, int toPatientID);

        /// <summary>
        /// Get HL7 SIU_S12 Message
        /// </summary>
        QueryServiceResponse GetSIU_S12_AppointmentAdd_Message(int appointmentID);

        /// <summary>
        /// Get HL7 SIU_S14 Message
        /// </summary>
        QueryServiceResponse GetSIU_S14_AppointmentUpdate_Message(int appointmentID);

        /// <summary>
        /// Get HL7 SIU_S15 Message
        /// </summary>
        QueryServiceResponse GetSIU_S15_AppointmentCancel_Message(int appointmentID);

        /// <summary>
        /// Get HL7 SIU_S17 Message
        /// </summary>
        QueryServiceResponse GetSIU_S17_AppointmentDelete_Message(int appointmentID);

        /// <summary>
        /// Create Log Entry
        /// </summary>
        CreateServiceResponse CreateProcessingLogEntry(HL7ProcessingLogEntryDto logEntry);
    }
}
