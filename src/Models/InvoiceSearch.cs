/*
 * Adds a RequisitionId value to the paging fields inherited from PagingInfo.
 */
namespace Belvevel.Ops.Models
{
    public class InvoiceSearch : PagingInfo
    {
        public string RequisitionId { get; set; }

        public InvoiceSearch()
        {
        }
    }
}
