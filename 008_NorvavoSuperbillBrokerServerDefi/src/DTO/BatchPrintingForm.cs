/*
 * Serializable data carrier for one batch printing form, holding its name, description, sort
 * position and claim type id.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO
{
    [Serializable]
    public class BatchPrintingForm
    {
        public int PrintingFormId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int SortOrder { get; set; }
        public int ClaimTypeId { get; set; }
    }
}
