/*
 * Xamarin.Forms page whose content comes entirely from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Profile
{
    public partial class HealthProfilePage : ContentPage

    {
        public HealthProfilePage()
        {
            // Builds the XAML-defined controls; named elements stay null until this runs.
            InitializeComponent();           
        }
    }
}
