/*
 * Two requisition kinds, TPS and Other, with TPS as the zero default.
 */
namespace Belvevel.Ops.Models
{
    public enum RequisitionType
    {
        TPS,
        Other
    }
}
