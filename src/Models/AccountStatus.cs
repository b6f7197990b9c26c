/*
 * Four account states; an unset AccountStatus reads as Pending, the zero member.
 */
namespace Belvevel.Ops.Models
{
    public enum AccountStatus
    {
        Pending,
        Onboarding,
        Approved,
        Disabled
    }
}
