/*
 * Xamarin.Forms view code-behind whose layout comes from XAML, compiled ahead of time by the
 * attribute.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.ProgressBar;

namespace Belvevel.Ops.Views.Tracking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequisitionStatusTrackingView : ContentView
    {
        public RequisitionStatusTrackingView()
        {
            // Builds the XAML-declared children; without this call the view stays empty.
            InitializeComponent ();
        }
    }
}
