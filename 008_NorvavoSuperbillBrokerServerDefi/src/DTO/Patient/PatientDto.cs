using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Patient
{
    /// <summary>
    /// The patient nested in an AppointmentDto.
    /// </summary>
    [Serializable]
    public class PatientDto
    {
    }
}
