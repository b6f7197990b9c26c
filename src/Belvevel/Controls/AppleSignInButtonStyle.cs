/*
 * Lists the three visual variants a sign-in button can take.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
namespace Belvevel.Controls
{
    public enum AppleSignInButtonStyle
    {
        Black,
        White,
        WhiteOutline
    }
}
