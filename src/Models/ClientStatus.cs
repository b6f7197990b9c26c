/*
 * Same four states as AccountStatus, applied to clients; the zero default is Pending.
 */
namespace Belvevel.Ops.Models
{
    public enum ClientStatus
    {
        Pending,
        Onboarding,
        Approved,
        Disabled
    }
}
