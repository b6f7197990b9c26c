using System.Threading.Tasks;
using Belvevel.Ops.Models;

namespace Belvevel.Ops.Security
{
    /// <summary>
    /// Facebook sign-in for clients. The app holds no platform service for it, so the attempt ends
    /// uncompleted and the sign-in reports Canceled.
    /// </summary>
    public class FacebookLoginContext : SocialLoginContext
    {
        public override Task Login(UserLoginInfo loginInfo = null)
        {
            IsCompleted = false;
            return Task.CompletedTask;
        }
    }
}
