using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HealthProfilePage : ContentPage

    {
        public HealthProfilePage()
        {
            // Builds the XAML-declared layout; named controls are null until this runs.
            InitializeComponent();           
        }
    }
}
