/*
 * Four requisition states; an unset status reads as Draft, the zero member.
 */
namespace Belvevel.Ops.Models
{
    public enum RequisitionStatus
    {
        Draft,
        Submitted,
        Processing,
        Completed
    }
}
