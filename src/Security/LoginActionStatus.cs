/*
 * Outcomes of a login attempt; the zero default is Canceled, not Success.
 */
using System.Net.Http;

namespace Belvevel.Ops.Security
{
    public enum LoginActionStatus
    {
        Canceled,
        UserNotRegistered,
        UserDisabled,
        Success,
        Error,
        Pending
    }
}
