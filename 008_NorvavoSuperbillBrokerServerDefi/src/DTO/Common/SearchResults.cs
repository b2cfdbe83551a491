namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Common
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    ///     Search Result DTO used for pagination.
    /// </summary>
    [Serializable]
    public class SearchResults<T>
    {
        /// <summary>
        ///     Gets or Sets Data
        /// </summary>
        public IEnumerable<T> Data { get; set; }

        /// <summary>
        ///     Gets or Sets TotalResults
        /// </summary>
        public int TotalResults { get; set; }

        /// <summary>
        ///     Gets or Sets ResultsPerPage
        /// </summary>
        public long ResultsPerPage { get; set; }

        /// <summary>
        ///     Gets or Sets CurrentPage
        /// </summary>
        public long CurrentPage { get; set; }

        /// <summary>
        ///     Gets or Sets TotalPages
        /// </summary>
        public long TotalPages { get; set; }

        /// <summary>
        ///     Gets or Sets HasNextPage
        /// </summary>
        public bool HasNextPage { get; set; }

        /// <summary>
        ///     Gets or Sets HasPreviousPage
        /// </summary>
        public bool HasPreviousPage { get; set; }
    }
}
