/*
 * Code-behind for a Xamarin.Forms view whose layout comes from build-compiled XAML.
 */
namespace Belvevel.Ops.Views.Tracking
{
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatusTrackingView : Xamarin.Forms.ContentView
    {
        public StatusTrackingView()
        {
            // Builds the XAML-declared elements; named children stay null until this runs.
            this.InitializeComponent();
        }
    }
}
