/*
 * Builds a compiled-XAML page and binds it to an AddAccountViewModel built from the given model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddAccountPage : ContentPage
    {
        public AddAccountPage(object model)
        {
            InitializeComponent();

            // Set after InitializeComponent, so the bindings attach to controls that already
            // exist.
            BindingContext = new ViewModels.Forms.AddAccountViewModel(model);
        }
    }
}
