using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Belvevel.Ops.AppLayout.Models;
using Belvevel.Ops.AppLayout.Views;
using Belvevel.Ops.Models;
using Belvevel.Ops.Properties;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Belvevel.Ops.ViewModels.Catalog
{
    /// <summary>
    /// The account list: pages of AccountBase summaries, searched and sorted by company; a tap opens
    /// the full account. All members are preserved, since bindings reach them by reflection.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class AccountListViewModel : BaseViewModel
    {
        ObservableCollection<AccountBase> _accounts;
        string _filterText;
        string _sortDirection;
        int _readCount;
        public int PageIndex { get; private set; } = -1;

        public AccountListViewModel()
        {
            _accounts = new ObservableCollection<AccountBase>();

            LoadMoreItemsCommand = new Command(async e => await LoadMoreAccountItems(e));

            _sortDirection = "ASC";
        }

        public string FilterText
        {
            get => _filterText;
            set
            {
                if (_filterText != value)
                {
                    _filterText = value;
                    OnPropertyChanged();
                }
            }
        }

        public string SortDirection
        {
            get => _sortDirection;
            // Any value that differs from the current one toggles between "ASC" and "DESC"; the
            // value passed in is never stored.
            set
            {
                if (_sortDirection != value)
                    _sortDirection = _sortDirection.Equals("ASC") ? "DESC" : "ASC";
            }
        }

        public int ReadCount
        {
            get => _readCount;
            set
            {
                _readCount = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<AccountBase> AccountItems
        {
            get => _accounts;
            set
            {
                if (_accounts == value)
                    return;

                _accounts = value;
                OnPropertyChanged();
            }
        }

        public Command LoadMoreItemsCommand { get; set; }

        Command itemSelectedCommand;
        public Command ItemSelectedCommand
        {
            get { return itemSelectedCommand ?? (itemSelectedCommand = new Command(async e => await ItemSelected(e))); }
        }

        public async Task LoadMoreAccountItems(object obj = null)
        {
            if (IsBusy)
            {
                return;
            }

            // Paging stops once the next page would start past ReadCount; page 0 always loads.
            if ((PageIndex + 1) * Settings.DefaultPageSize > ReadCount)
            {
                return;
            }

            IsBusy = true;
            App.ShowLoading("", true);

            try
            {
                var accounts = await BelvevelRestService.GetAccounts(new AccountSearch
                {
                    FilterColumn = "CompanyName",
                    FilterValue = FilterText,
                    SortColumn = "CompanyName",
                    SortDirection = SortDirection,
                    PageIndex = ++PageIndex,
                    PageSize = Settings.DefaultPageSize
                });

                ReadCount = accounts.Count;

                foreach (var account in accounts.Items)
                {
                    AccountItems.Add(account);
                }
            }
            catch (Exception ex)
            {
                await App.DisplayAlert(Resources.Error, ex.Message, Resources.OK);
            }
            finally
            {
                IsBusy = false;
                App.HideLoading();
            }
        }

        public async Task CreateNewAccount()
        {
            if (IsBusy)
            {
                return;
            }

            try
            {
                // With a null argument, CreateAccount returns the blank account the form binds to;
                // the same object is sent again when OK is pressed.
                Account account = await BelvevelRestService.CreateAccount(null);

                await Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(new Template()
                {
                    Name = Resources.NewAccountPageTitle,
                    PageName = "Views.Forms.AddAccountPage",
                    Model = account,
                    PageBackButtonPressedFunc = async () =>
                    {
                        return await UserDialogs.Instance.ConfirmAsync(Resources.DiscardChanges);
                    },
                    PageOkButtonPressedFunc = () => SaveAndReload(async () => { await BelvevelRestService.CreateAccount(account); return true; })
                }));
            }
            catch (Exception ex)
            {
                await App.DisplayAlert(Resources.Error, ex.Message, Resources.OK);
            }
        }

        /// <summary>
        /// Saves, then reloads the list from the first page, so the account shows in its sorted
        /// place. An error shows an alert and keeps the page open.
        /// </summary>
        async Task<bool> SaveAndReload(Func<Task<bool>> save)
        {
            App.ShowLoading("", true);
            try
            {
                var success = await save();
                App.Toast(Resources.UpdatedSuccess, 3000);
                ResetItems();
                await LoadMoreAccountItems();
                return success;
            }
            catch (Exception ex)
            {
                await App.DisplayAlert(Resources.Error, ex.Message, Resources.OK);
            }
            finally
            {
                App.HideLoading();
            }
            return false;
        }

        public void ResetItems()
        {
            // -1 makes the next load request page 0; a zero ReadCount passes the paging check.
            PageIndex = -1;
            _readCount = 0;
            AccountItems.Clear();
        }

        async Task ItemSelected(object obj)
        {
            if (IsBusy)
            {
                return;
            }

            try
            {
                // The list holds only summaries, so the full Account is fetched by Id.
                var item = ((Syncfusion.ListView.XForms.ItemTappedEventArgs)obj).ItemData as AccountBase;
                if (item != null)
                {
                    Account account = await BelvevelRestService.GetAccount(item.Id);
                    await Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(new Template()
                    {
                        Name = account.FullName,
                        PageName = "Views.Profile.AccountProfilePage",
                        Model = account,
                        PageBackButtonPressedFunc = async () =>
                        {
                            return await UserDialogs.Instance.ConfirmAsync(Resources.DiscardChanges);
                        },
                        PageOkButtonPressedFunc = () => SaveAndReload(() => BelvevelRestService.UpdateAccount(account))
                    }));
                }
            }
            catch (Exception ex)
            {
                await App.DisplayAlert(Resources.Error, ex.Message, Resources.OK);
            }
        }
    }
}
