/*
 * On each appearance, swaps appleButton for msButton on Android and, when a client exists after a
 * successful login, replaces this page with the home page.
 */
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Login
{
    public partial class LoginPage : ContentPage
    {
        protected override void OnAppearing()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                appleButton.IsVisible = false;
                msButton.IsVisible = true;
            }

            if (App.LoginManager.CurrentClient != null && App.LoginManager.LastActionStatus == Security.LoginActionStatus.Success)
            {
                // Inserting the home page below this page and then popping leaves home in login's
                // stack position, so going back does not return to login.
                Navigation.InsertPageBefore(new AppLayout.Views.HomePage(App.HomePageTemplate), this);
                Navigation.PopAsync();
            }

            base.OnAppearing();
        }
    }
}
