/*
 * Names four status bar appearances: default, dark text, white text and hidden.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Controls
{
    public enum StatusBarStyle
    {
        Default,
        DarkText,
        WhiteText,
        Hidden
    }
}
