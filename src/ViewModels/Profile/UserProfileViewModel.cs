/*
 * Backs a user profile screen that works on the user currently logged in. The constructor binds
 * the commands to their handlers and reads the user from App.LoginManager. Most handlers first
 * briefly tint the tapped Grid through UpdateSelectedItemColor. Save sends the user to the REST
 * service under an IsBusy guard. The payment and signature handlers push template host pages whose
 * models come from this same User.
 */
using Belvevel.Ops.AppLayout.Models;
using Belvevel.Ops.AppLayout.Views;
using Belvevel.Ops.Models;
using Belvevel.Ops.Properties;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Belvevel.Ops.ViewModels.Profile
{
    [Preserve(AllMembers = true)]
    public class UserProfileViewModel : BaseViewModel
    {
        private User _user;
        public UserProfileViewModel()
        {
            EditCommand = new Command(EditButtonClicked);
            AvailableCommand = new Command(AvailableStatusClicked);
            PaymentCommand = new Command(PaymentInfoClicked);
            LogoutSocialCommand = new Command(LogoutSocialButtonClicked);
            SignatureCommand = new Command(SignatureOptionClicked);
            SaveCommand = new Command(SaveButtonClicked);
            AddressCommand = new Command(AddressButtonClicked);
            // The user is read once at construction, so later changes to the login manager's
            // current user are not seen here.
            _user = App.LoginManager.CurrentUser;
        }

        public User User
        {
            get => _user;
            // The setter raises a change notification for bindings. The constructor writes the
            // field directly, so no notification fires there.
            protected set
            {
                _user = value;
                OnPropertyChanged(nameof(User));
            }
        }

        public Command AddressCommand { get; set; }
        public Command ContactCommand { get; set; }
        public Command EditCommand { get; set; }
        public Command AvailableCommand { get; set; }
        public Command PaymentCommand { get; set; }
        public Command LogoutSocialCommand { get; set; }
        public Command SignatureCommand { get; set; }
        public Command SaveCommand { get; set; }

        private async void AddressButtonClicked(object obj)
        {
            await UpdateSelectedItemColor(obj);
        }

        private async void SaveButtonClicked(object obj)
        {
            // Taps are ignored while a save is running, so a second UpdateUser call cannot start
            // until the first one finishes.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            App.ShowLoading("", true);

            try
            {
                // This sends the _user object as it is currently held in memory.
                await BelvevelRestService.UpdateUser(_user);
                App.Toast(Resources.UpdatedSuccess, 3000);
            }
            catch (System.Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert(Resources.Error, ex.Message, Resources.OK);
            }
            finally
            {
                // Both steps run in finally, so a failed update still clears the busy flag and
                // removes the loading overlay.
                IsBusy = false;
                App.HideLoading();
            }
        }

        private async void LogoutSocialButtonClicked(object obj)
        {
            await UpdateSelectedItemColor(obj);
        }

        private async void EditButtonClicked(object obj)
        {
        }

        private async void AvailableStatusClicked(object obj)
        {
            await UpdateSelectedItemColor(obj);
        }

        private async void PaymentInfoClicked(object obj)
        {
            await UpdateSelectedItemColor(obj);
            var template = new Template
            {
                Name = Resources.CreditCardPageTitle,
                PageName = "Views.Forms.AddCardPage",
                Model = User.PaymentInfo,
                PageBackButtonPressedFunc = async () =>
                {
                    // Before returning true, the handler re-raises the User change so bindings
                    // read the user again. On Android it first waits 500 ms.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        await System.Threading.Tasks.Task.Delay(500);
                    }
                    OnPropertyChanged(nameof(User));

                    return true;
                }
            };
            await Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(template));
        }

        private async void SignatureOptionClicked(object obj)
        {
            await UpdateSelectedItemColor(obj);
            var template = new Template
            {
                Name = Resources.ESignaturePageTitle,
                PageName = "Views.Forms.SignaturePage",
                Model = User,
                PageBackButtonPressedFunc = async () =>
                {
                    return true;
                }
            };
            await Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(template));
        }

        /// <summary>
        /// Expects the command parameter to be a Grid and tints it with the Gray-100 application
        /// resource for 100 ms, then resets it to transparent. If the parameter is not a Grid, the
        /// cast yields null and setting BackgroundColor throws.
        /// </summary>
        private async System.Threading.Tasks.Task UpdateSelectedItemColor(object obj)
        {
            Application.Current.Resources.TryGetValue("Gray-100", out var color);
            (obj as Grid).BackgroundColor = (Color)color;
            await System.Threading.Tasks.Task.Delay(100);
            (obj as Grid).BackgroundColor = Color.Transparent;
        }
    }
}
