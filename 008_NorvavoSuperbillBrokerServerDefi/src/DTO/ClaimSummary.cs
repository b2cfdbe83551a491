/*
 * Serializable set of claim identifiers. PatientId and EncounterProcedureId are nullable, so
 * either one can be absent.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO
{
    [Serializable]
    public class ClaimSummary
    {
        public int ClaimId { get; set; }
        public int PracticeId { get; set; }
        public int? PatientId { get; set; }
        public int? EncounterProcedureId { get; set; }
        public int BillId { get; set; }
    }
}
