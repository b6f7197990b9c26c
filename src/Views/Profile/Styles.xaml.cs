/*
 * A XAML-backed resource dictionary, compiled at build time and preserved whole against linker
 * trimming.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Profile
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Styles : ResourceDictionary
    {
        public Styles()
        {
            // Loads the paired XAML's resources; without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
