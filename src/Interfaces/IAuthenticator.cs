/*
 * Declares async authentication against an authority, resource, client id and return URI, and
 * clearing of the token held for an authority.
 */
using System.Threading.Tasks;
using Belvevel.Ops.Models.Security;

namespace Belvevel.Ops.Interfaces
{
    public interface IAuthenticator
    {
        Task<AzureAuthenticateResponse> Authenticate(string authority, string resource, string clientId, string returnUri);
        Task ClearToken(string authority);
    }
}
