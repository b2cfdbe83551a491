/*
 * Serializable summary of a billing form: its type and name, a printing form id, and the maximum
 * procedure and diagnosis counts.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO
{
    [Serializable]
    public class BillingFormSummary
    {
        public int BillingFormId { get; set; }
        public string FormType { get; set; }
        public string FormName { get; set; }
        public int PrintingFormId { get; set; }
        public int MaxProcedures { get; set; }
        public int MaxDiagnosis { get; set; }
    }
}
