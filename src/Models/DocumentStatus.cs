/*
 * Four document states; an unset status reads as New, the zero member.
 */
namespace Belvevel.Ops.Models
{
    public enum DocumentStatus
    {
        New,
        Signed,
        Approved,
        Completed
    }
}
