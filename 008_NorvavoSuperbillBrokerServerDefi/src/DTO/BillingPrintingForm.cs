/*
 * Sealed serializable pairing of a billing form id with a printing form and a form name.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO
{
    [Serializable]
    public sealed class BillingPrintingForm
    {
        public int BillingFormId { get; set; }
        public string PrintingForm { get; set; }
        public string FormName { get; set; }
    }
}
