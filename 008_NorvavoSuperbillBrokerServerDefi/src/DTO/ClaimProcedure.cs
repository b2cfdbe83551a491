/*
 * Serializable pairing of a claim id with one procedure code.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO
{
    [Serializable]
    public class ClaimProcedure
    {
        public int ClaimId { get; set; }
        public string ProcedureCode { get; set; }
    }
}
