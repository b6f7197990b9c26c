/*
 * Signs in with Apple through the platform's IAppleSignInService and copies the returned account
 * into the shared SocialLoginContext fields.
 */
using System.Threading.Tasks;
using Belvevel.Interfaces;
using Belvevel.Ops.Models;
using Xamarin.Forms;

namespace Belvevel.Ops.Security
{
    /// <summary>
    /// Sign in with Apple, through the platform's IAppleSignInService.
    /// </summary>
    public class AppleLoginContext : SocialLoginContext
    {
        public override async Task Login(UserLoginInfo loginInfo = null)
        {
            var account = await DependencyService.Get<IAppleSignInService>().SignInAsync();
            // A null account or an empty UserId ends the attempt uncompleted, leaving the earlier
            // account fields as they were.
            IsCompleted = account != null && !string.IsNullOrEmpty(account.UserId);
            if (!IsCompleted)
                return;

            SocialId = account.UserId;
            Email = account.Email;
            FirstName = account.FirstName;
            LastName = account.LastName;
            // The Apple token becomes AccessToken, which GetAccessToken returns.
            AccessToken = account.Token;
        }
    }
}
