/*
 * Pairs a feature key with its state, both strings, and pins them to the JSON keys key and state.
 */
using Newtonsoft.Json;
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Provider
{
    [Serializable]
    public class ProviderMarketingFeature
    {
        [JsonProperty("key")]
        public string key { get; set; }

        [JsonProperty("state")]
        public string state { get; set; }
    }
}
