namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Common
{
    using System;
    using Newtonsoft.Json;

    /// <summary>
    ///     Common class for data that is stored in a primary key based storage
    /// </summary>
    [Serializable]
    public class BaseObject
    {
        /// <summary>
        ///     Gets or Sets for id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }
    }
}
