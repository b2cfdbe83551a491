/*
 * Describes one unit of measure. JsonProperty attributes read and write its properties under the
 * lowercase keys code, name and order.
 */
using Newtonsoft.Json;
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Procedures
{
    [Serializable]
    public class UnitOfMeasure
    {
        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "order")]
        public int Order { get; set; }
    }
}
