/*
 * Page that loads its compiled XAML layout, then binds it to an AccountViewModel built from the
 * model passed in.
 */
using Belvevel.Ops.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountProfilePage : ContentPage
    {
        public AccountProfilePage(object model)
        {
            InitializeComponent();

            BindingContext = new AccountViewModel(model);
        }
    }
}
