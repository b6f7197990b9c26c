/*
 * Declares an async sign-in that returns an AppleAccount, and a Callback that takes a URL string
 * and returns a bool.
 */
using System.Threading.Tasks;
using Belvevel.Ops.Security;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Belvevel.Interfaces
{
    public interface IAppleSignInService
    {
        bool Callback(string url);
        Task<AppleAccount> SignInAsync();
    }
}
