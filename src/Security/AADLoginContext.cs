/*
 * Signs staff in with a Microsoft account through the platform's IAuthenticator service and copies
 * the returned account into the fields SocialLoginContext exposes. Logout clears the platform's
 * token for the same authority first, then lets the base class drop the local token and completion
 * flag.
 */
using System.Threading.Tasks;
using Belvevel.Ops.Interfaces;
using Belvevel.Ops.Models;
using Xamarin.Forms;

namespace Belvevel.Ops.Security
{
    /// <summary>
    /// Microsoft (Azure AD) sign-in for staff, through the platform's IAuthenticator.
    /// </summary>
    public class AADLoginContext : SocialLoginContext
    {
        /// <summary>
        /// Authority is passed to both Authenticate and ClearToken, so sign-in and sign-out name
        /// the same authority.
        /// </summary>
        const string Authority = "https://login.microsoftonline.com/common";
        const string Resource = "https://graph.microsoft.com";
        const string ClientId = "belvevel-ops";
        const string ReturnUri = "belvevel.ops://auth";

        public override async Task Login(UserLoginInfo loginInfo = null)
        {
            var response = await DependencyService.Get<IAuthenticator>().Authenticate(Authority, Resource, ClientId, ReturnUri);
            // A null response or an empty UserId leaves IsCompleted false, and the account fields
            // keep their earlier values.
            IsCompleted = response != null && !string.IsNullOrEmpty(response.UserId);
            if (!IsCompleted)
                return;

            SocialId = response.UserId;
            Email = response.Email;
            FirstName = response.FirstName;
            LastName = response.LastName;
            AccessToken = response.AccessToken;
        }

        public override async Task Logout()
        {
            await DependencyService.Get<IAuthenticator>().ClearToken(Authority);
            // The base call runs after the platform token is cleared, resetting AccessToken and
            // IsCompleted.
            await base.Logout();
        }
    }
}
