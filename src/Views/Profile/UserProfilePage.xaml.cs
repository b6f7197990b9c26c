/*
 * Code-behind for a page whose XAML is compiled at build time, with members kept from linker
 * removal.
 */
using Syncfusion.XForms.Border;
using Belvevel.Ops.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public partial class UserProfilePage : ContentPage
    {
        public UserProfilePage()
        {
            // Builds the XAML-declared elements; run before touching them.
            InitializeComponent();
        }
    }
}
