using Belvevel.Ops.AppLayout.Models;
using Belvevel.Ops.AppLayout.Views;
using Belvevel.Ops.Models;
using Belvevel.Ops.Properties;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Belvevel.Ops.ViewModels.Profile
{
    /// <summary>
    /// The account profile: shows the Account it is given and edits that same instance, so the
    /// host's OK handler sends exactly what the page shows.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class AccountViewModel : BaseViewModel
    {
        private Account _item;

        public AccountViewModel(object model)
        {
            EditCommand = new Command(EditButtonClicked);
            AvailableCommand = new Command(AvailableStatusClicked);
            ContactCommand = new Command(ContactButtonClicked);
            AddressCommand = new Command(AddressButtonClicked);
            SaveCommand = new Command(SaveButtonClicked);
            _item = model as Account;
        }

        public Account Item
        {
            get => _item;
            protected set
            {
                _item = value;
                OnPropertyChanged(nameof(Item));
            }
        }

        public string IsEnabledText => Item?.Enabled == true ? Resources.AccountEnabled : Resources.AccountDisabled;

        public Command AddressCommand { get; set; }
        public Command ContactCommand { get; set; }
        public Command EditCommand { get; set; }
        public Command AvailableCommand { get; set; }
        public Command SaveCommand { get; set; }

        /// <summary>
        /// The address form gets the account's own Address (a new one when it has none), so the
        /// profile's Save sends the edits with the account.
        /// </summary>
        private async void AddressButtonClicked(object obj)
        {
            await OpenForm(obj, "Views.Forms.AddAddressPage", Item.Address = Item.Address ?? new Address());
        }

        private async void SaveButtonClicked(object obj)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            App.ShowLoading("", true);

            try
            {
                await BelvevelRestService.UpdateAccount(_item);
                App.Toast(Resources.UpdatedSuccess, 3000);
            }
            catch (System.Exception ex)
            {
                await App.DisplayAlert(Resources.Error, ex.Message, Resources.OK);
            }
            finally
            {
                IsBusy = false;
                App.HideLoading();
            }
        }

        private async void EditButtonClicked(object obj)
        {
        }

        /// <summary>
        /// Enables or disables the account; the change is saved with the account.
        /// </summary>
        private async void AvailableStatusClicked(object obj)
        {
            await UpdateSelectedItemColor(obj);
            _item.Enabled = !_item.Enabled;
            OnPropertyChanged(nameof(Item));
            OnPropertyChanged(nameof(IsEnabledText));
        }

        /// <summary>
        /// The contact form gets Item itself, so its edits land on this account.
        /// </summary>
        private async void ContactButtonClicked(object obj)
        {
            await OpenForm(obj, "Views.Forms.AddAccountPage", Item);
        }

        private async System.Threading.Tasks.Task OpenForm(object obj, string pageName, object model)
        {
            await UpdateSelectedItemColor(obj);
            var template = new Template
            {
                Name = Item.FullName,
                PageName = pageName,
                Model = model,
                PageBackButtonPressedFunc = async () =>
                {
                    OnPropertyChanged(nameof(Item));
                    return true;
                }
            };
            await Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(template));
        }

        /// <summary>
        /// Flashes the tapped row Gray-100 for 100 ms. obj must be a Grid.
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
