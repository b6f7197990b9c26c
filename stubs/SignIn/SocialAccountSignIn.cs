// Stand-in for the Microsoft (Azure AD) and Apple sign-in services of a phone: they answer for the
// one account the setting BELVEVEL_SOCIAL_ACCOUNT gives ("email,socialId,First,Last"); with no
// setting the sign-in is canceled, as when the user closes the provider's window.
using System;
using System.Threading.Tasks;
using Belvevel.Interfaces;
using Belvevel.Ops.Interfaces;
using Belvevel.Ops.Models.Security;
using Belvevel.Ops.Security;

namespace SignIn
{
    public class SocialAccountSignIn : IAuthenticator, IAppleSignInService
    {
        static string[] Account => Environment.GetEnvironmentVariable("BELVEVEL_SOCIAL_ACCOUNT")?.Split(',');

        public Task<AzureAuthenticateResponse> Authenticate(string authority, string resource, string clientId, string returnUri)
        {
            var a = Account;
            return Task.FromResult(a == null ? null : new AzureAuthenticateResponse
            {
                Email = a[0], UserId = a[1], FirstName = a[2], LastName = a[3], AccessToken = Guid.NewGuid().ToString()
            });
        }

        public Task ClearToken(string authority) => Task.CompletedTask;

        public bool Callback(string url) => false;

        public Task<AppleAccount> SignInAsync()
        {
            var a = Account;
            return Task.FromResult(a == null ? null : new AppleAccount
            {
                Email = a[0], UserId = a[1], FirstName = a[2], LastName = a[3], Token = Guid.NewGuid().ToString()
            });
        }
    }
}
