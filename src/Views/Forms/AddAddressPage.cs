/*
 * Builds a compiled XAML page whose bindings read from an AddAddressViewModel that wraps the model
 * object given to the constructor.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Forms
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class AddAddressPage : ContentPage
    {
        public AddAddressPage (object model)
        {
            InitializeComponent ();

            // The page passes the model on and keeps no reference to it.
            this.BindingContext = new Belvevel.Ops.ViewModels.Forms.AddAddressViewModel (model: model);
        }
    }
}
