using System;
using System.Collections;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// A browser query: the text, the field (domain) it is matched on, and the page of records.
    /// </summary>
    [Serializable]
    public class SearchCriteria
    {
        public string Query { get; set; }
        public string QueryDomain { get; set; }
        public bool ExactMatch { get; set; }
        public int StartRecord { get; set; }
        public int MaxRecords { get; set; }
    }

    /// <summary>
    /// SearchCriteria addressed by a 1-based page index and a page size.
    /// </summary>
    [Serializable]
    public class PagedSearchCriteria : SearchCriteria
    {
        private int _pageIndex;
        private int _pageSize;

        public PagedSearchCriteria(int pageIndex, int pageSize)
        {
            _pageSize = pageSize;
            PageIndex = pageIndex;
        }

        public int PageIndex
        {
            get { return _pageIndex; }
            set
            {
                _pageIndex = value;
                StartRecord = (_pageIndex - 1) * _pageSize;
                MaxRecords = _pageSize;
            }
        }

        public int PageSize
        {
            get { return _pageSize; }
        }
    }

    /// <summary>
    /// Paging plus named query values, for queries that need more than one field.
    /// </summary>
    [Serializable]
    public class ParameterizedSearchCriteria
    {
        private Hashtable _queryParameters = new Hashtable();

        public int StartRecord { get; set; }
        public int MaxRecords { get; set; }

        public Hashtable QueryParameters
        {
            get { return _queryParameters; }
        }
    }

    [Serializable]
    public class ReportCriteria
    {
    }
}
