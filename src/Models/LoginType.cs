/*
 * Distinguishes logins as User or Client; User is the zero default.
 */
namespace Belvevel.Ops.Models
{
    public enum LoginType
    {
        User,
        Client
    }
}
