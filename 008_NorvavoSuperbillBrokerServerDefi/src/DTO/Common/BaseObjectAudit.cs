namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Common
{
    using System;
    using Newtonsoft.Json;

    /// <summary>
    ///     Common class for data that is stored in a primary key based storage and also track it's audit information.
    /// </summary>
    [Serializable]
    public class BaseObjectAudit : BaseObject
    {
        /// <summary>
        ///     Gets or Sets CreatedDate
        /// </summary>
        [JsonProperty(PropertyName = "createdDate")]
        public long? CreatedDate { get; set; }

        /// <summary>
        ///     Gets or Sets CreatedUserId
        /// </summary>
        [JsonProperty(PropertyName = "createdUserId")]
        public long? CreatedUserId { get; set; }

        /// <summary>
        ///     Gets or Sets ModifiedDate
        /// </summary>
        [JsonProperty(PropertyName = "modifiedDate")]
        public long? ModifiedDate { get; set; }

        /// <summary>
        ///     Gets or Sets ModifiedUserId
        /// </summary>
        [JsonProperty(PropertyName = "modifiedUserId")]
        public long? ModifiedUserId { get; set; }
    }
}
