/*
 * Serializable claim type holding a caption, a sort position, and ids for a printing form and an
 * encounter layout type.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO
{
    [Serializable]
    public class ClaimTypeDto
    {
        public int ClaimTypeId { get; set; }
        public string Caption { get; set; }
        public int PrintingFormId { get; set; }
        public int SortOrder { get; set; }
        public int EncounterLayoutTypeId { get; set; }
    }
}
