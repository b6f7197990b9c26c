/*
 * Read-only paging and sorting settings: page size and index, a skip count, a sort column and a
 * direction.
 */
namespace Belvevel.Ops.Models
{
    public interface IPagingInfo
    {
        int PageSize { get; }
        int PageIndex { get; }
        int Skip { get; }
        string SortColumn { get; }
        string SortDirection { get; }
        bool SortByAscending { get; }
    }
}
