/*
 * Loads the page's compiled XAML layout, then makes its bar opaque on iOS; other platforms keep
 * their default appearance.
 */
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Navigation
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BottomNavigationPage
    {
        public BottomNavigationPage()
        {
            this.InitializeComponent();
            // Opaque stops page content from showing through the iOS bar.
            this.On<iOS>().SetTranslucencyMode(TranslucencyMode.Opaque);
        }
    }
}
