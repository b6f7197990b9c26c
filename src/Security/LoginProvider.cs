/*
 * Four sign-in providers, with Facebook as the zero default.
 */
namespace Belvevel.Ops.Security
{
    public enum LoginProvider
    {
        Facebook,
        Apple,
        AzureActiveDirectory,
        Custom
    }
}
