/*
 * Serializable flag record that ties a feature key to a practice id, with an exclude switch.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO
{
    [Serializable]
    public class PracticeFeature
    {
        public string featureKey { get; set; }
        public long practiceId { get; set; }
        public bool exclude { get; set; }
    }
}
