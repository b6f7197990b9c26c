/*
 * Each sign-in button calls App.LoginManager.Login with its own provider, and only the
 * e-mail/password button passes credentials. The shared Login method uses IsBusy to block
 * overlapping attempts and shows loading during the call. It then turns the returned status into a
 * page change or an alert.
 */
using System;
using System.Threading.Tasks;
using Belvevel.Ops.Models;
using Belvevel.Ops.Properties;
using Belvevel.Ops.Security;
using Belvevel.Views.Ops.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Belvevel.Ops.ViewModels.Login
{
    /// <summary>
    /// Sign-in page model. A successful sign-in replaces the page with the home page, as App does at
    /// start; a social account the server does not know opens the sign-up page.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class LoginPageViewModel : LoginViewModel
    {
        string _password;

        public LoginPageViewModel()
        {
            // Email comes from LoginViewModel. Both values are read when the button is tapped, not
            // when the command is built.
            LoginCommand = new Command(async obj => await Login(LoginProvider.Custom, new UserLoginInfo(Email, Password, LoginType.User)));
            // Provider sign-ins pass no UserLoginInfo, so loginInfo is null for them.
            SocialMediaLoginCommand = new Command(async obj => await Login(LoginProvider.AzureActiveDirectory));
            AppleLoginCommand = new Command(async obj => await Login(LoginProvider.Apple));
            SignUpCommand = new Command(async obj => await Application.Current.MainPage.Navigation.PushAsync(new SignUpPage()));
            ForgotPasswordCommand = new Command(ForgotPasswordClicked);
        }

        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        public string BackgroundImagePath { get; set; }

        public Command LoginCommand { get; set; }
        public Command SocialMediaLoginCommand { get; set; }
        public Command AppleLoginCommand { get; set; }
        public Command SignUpCommand { get; set; }
        public Command ForgotPasswordCommand { get; set; }

        async Task Login(LoginProvider provider, UserLoginInfo loginInfo = null)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            App.ShowLoading(string.Empty, true);
            try
            {
                var status = await App.LoginManager.Login(provider, loginInfo);
                // The overlay is hidden before the switch so no alert or page change appears under
                // it. The catch hides it separately because this line is skipped when Login
                // throws.
                App.HideLoading();
                // A status not listed here leaves the page as it is, with no message.
                switch (status)
                {
                    case LoginActionStatus.Success:
                        // Replacing MainPage takes the sign-in page off the stack, so back cannot
                        // return to it.
                        Application.Current.MainPage = new NavigationPage(new AppLayout.Views.HomePage(App.HomePageTemplate));
                        break;
                    case LoginActionStatus.UserDisabled:
                        await App.DisplayAlert(Resources.Error, Resources.UserDisabled, Resources.OK);
                        break;
                    // This guarded case must come before the plain UserNotRegistered case. That
                    // case is then left with the custom e-mail sign-in.
                    case LoginActionStatus.UserNotRegistered when provider != LoginProvider.Custom:
                        await Application.Current.MainPage.Navigation.PushAsync(new SignUpPage());
                        break;
                    case LoginActionStatus.UserNotRegistered:
                        await App.DisplayAlert(Resources.Error, Resources.UserNotRegistered, Resources.OK);
                        break;
                }
            }
            catch (Exception ex)
            {
                App.HideLoading();
                await App.DisplayAlert(Resources.Error, ex.Message, Resources.OK);
            }
            finally
            {
                // Reset in finally so a failed attempt still lets the user try again.
                IsBusy = false;
            }
        }

        /// <summary>
        /// No service resets a password, so the tapped label is all the command gets.
        /// </summary>
        void ForgotPasswordClicked(object obj)
        {
        }
    }
}
