/*
 * Sealed serializable description of a printing form, including a stored procedure name and a
 * recipient-specific flag.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO
{
    [Serializable]
    public sealed class PrintingForm
    {
        public int PrintingFormId { get; set; } 
        public string Name { get; set; }
        public string Description { get; set; }
        public string StoredProcedureName { get; set; }
        public bool RecipientSpecific { get; set; }
    }
}
