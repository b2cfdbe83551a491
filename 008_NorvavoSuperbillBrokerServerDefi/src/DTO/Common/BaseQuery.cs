namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Common
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    ///     Query Dto
    /// </summary>
    [Serializable]
    public class BaseQuery
    {
        /// <summary>
        ///     Gets or Sets for entity property name used as a equality filter.
        /// </summary>
        [JsonProperty(PropertyName = "queryField")]
        public string QueryField { get; set; }

        /// <summary>
        ///     Gets or Sets for operator used for filtration.
        /// </summary>
        [JsonProperty(PropertyName = "queryOperator")]
        public string QueryOperator { get; set; }

        /// <summary>
        ///     Gets or Sets List of one or more values to be used with query field and operator.
        /// </summary>
        [JsonProperty(PropertyName = "queryValue")]
        public List<string> QueryValue { get; set; }

        /// <summary>
        ///     Gets or Sets for field name used for ordering.
        /// </summary>
        [JsonProperty(PropertyName = "orderBy")]
        public string OrderBy { get; set; }

        /// <summary>
        ///     Gets or Sets for direction of sorting either ascending or descending.
        /// </summary>
        [JsonProperty(PropertyName = "orderDirection")]
        public string OrderDirection { get; set; }

        /// <summary>
        ///     Gets or Sets for number of records in each page.
        /// </summary>
        [JsonProperty(PropertyName = "pageSize")]
        public int? PageSize { get; set; }

        /// <summary>
        ///     Gets or Sets for current page index starts from zero.
        /// </summary>
        [JsonProperty(PropertyName = "pageIndex")]
        public int? PageIndex { get; set; }

        /// <summary>
        ///     Gets or Sets a list of Ids
        /// </summary>
        [JsonProperty(PropertyName = "ids")]
        public List<long> Ids { get; set; }
    }
}
