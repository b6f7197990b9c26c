using System;
using System.Collections.Generic;

namespace Belvevel.Ops.Models
{
    /// <summary>
    /// Paging, sorting and filtering sent with every search. PageIndex is 0-based; a PageSize of 0
    /// asks for all matches. SortDirection is "ASC" or "DESC".
    /// </summary>
    public class PagingInfo : IPagingInfo
    {
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
        public int Skip => PageSize * PageIndex;
        public string SortColumn { get; set; }
        public string SortDirection { get; set; }
        public bool SortByAscending => !string.Equals(SortDirection, "DESC", StringComparison.OrdinalIgnoreCase);
        public string FilterColumn { get; set; }
        public string FilterValue { get; set; }
    }

    /// <summary>
    /// One page of a search: Count is the total number of matches, Items the page.
    /// </summary>
    public class SearchResult<T>
    {
        public int Count { get; set; }
        public List<T> Items { get; set; } = new List<T>();
    }

    public class RequisitionSearch : PagingInfo
    {
        /// <summary>
        /// True asks for every user's requisitions, false only the signed-in user's.
        /// </summary>
        public bool ShowAll { get; set; }
    }

    public class UserSearch : PagingInfo { }

    public class ClientSearch : PagingInfo
    {
        public string Name { get; set; }
        public string SocialId { get; set; }
    }

    public class MyFileSearch : PagingInfo
    {
        public string SourceId { get; set; }
    }

    public class TemplateSearch : PagingInfo
    {
        public string Name { get; set; }
        public string CategoryId { get; set; }
    }

    public class AccountSearch : PagingInfo { }

    public class PaymentSearch : PagingInfo
    {
        public string SourceId { get; set; }
    }

    public class AccessInviteSearch : PagingInfo { }
}
