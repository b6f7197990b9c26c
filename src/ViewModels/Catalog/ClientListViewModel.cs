/*
 * Backs a paged, searchable list of clients. LoadMoreClientItems fetches one page at a time from
 * BelvevelRestService into ClientItems, and uses PageIndex and the count in ReadCount to decide
 * whether another page exists. Deleting, creating and editing all finish by calling ResetItems and
 * then LoadMoreClientItems, so the list is rebuilt from the first page. Creating and editing push
 * a TemplateHostPage: its OK callback saves the client, and its back callback asks the user to
 * confirm discarding changes. IsBusy is checked by loading, creating and item selection so that a
 * second tap while work is running returns at once.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Security;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Belvevel.Ops.AppLayout.Models;
using Belvevel.Ops.AppLayout.Views;
using Belvevel.Ops.Models;
using Belvevel.Ops.Properties;
using Belvevel.Ops.Views.Catalog;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;


namespace Belvevel.Ops.ViewModels.Catalog
{
    [Preserve(AllMembers = true)]
    public class ClientListViewModel : BaseViewModel
    {
        ObservableCollection<ClientSearchResult> _clients;
        string _filterText;
        bool _isVisible;
        string _sortDirection;
        /// <summary>
        /// Holds the Count from the last GetClients response. The paging guard in
        /// LoadMoreClientItems treats it as the total number of matches, not the number of rows
        /// shown.
        /// </summary>
        int _readCount;
        /// <summary>
        /// Index of the last page requested. -1 means none yet, so the next load asks for page 0.
        /// Only ResetItems and the increment inside LoadMoreClientItems change it.
        /// </summary>
        public int PageIndex { get; private set; } = -1;
        public  ClientListViewModel()
        {
            _clients = new ObservableCollection<ClientSearchResult>();

            // The command parameter is passed through, but LoadMoreClientItems does not use it.
            LoadMoreItemsCommand = new Command(async e => await LoadMoreClientItems(e));

            CreateNewClientCommand = new Command(async () => await CreateNewClient());

            DeleteItemCommand = new Command(async e => await DeleteClient(e));

            _isVisible = true;

            // The SortDirection setter calls Equals on this field, so it must not be null. It
            // starts at ascending.
            _sortDirection = "ASC";

            MakeVoiceCallCommand = new Command(VoiceCallClicked);

            MakeVideoCallCommand = new Command(VideoCallClicked);

            ShowSettingsCommand = new Command(SettingsClicked);

            MenuCommand = new Command(MenuClicked);

            ProfileImageCommand = new Command(ProfileImageClicked);

        }


        /// <summary>
        /// Hides a base-class member of the same name. LoadMoreClientItems sets it to true exactly
        /// when ClientItems is empty after a load.
        /// </summary>
        public new bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                _isVisible = value;
                OnPropertyChanged();
            }
        }

        public string FilterText
        {
            get
            {
                return _filterText;
            }
            set
            {
                // Setting the same text raises no notification. A new value does not reload the
                // list by itself.
                if (_filterText != value)
                {
                    _filterText = value;
                    OnPropertyChanged();
                }
            }
        }
        public string FilterColumn { get; set; }

        public string SortDirection
        {
            get
            {
                return _sortDirection;
            }
            set
            {
                // Any value different from the current one flips between "ASC" and "DESC" instead
                // of storing the value passed. No change notification is raised.
                if (_sortDirection != value)
                {
                    if (_sortDirection.Equals("ASC"))
                        _sortDirection = "DESC";
                    else
                        _sortDirection = "ASC";

                }
            }
        }

        public int ReadCount
        {
            get
            {
                return _readCount;
            }
            set
            {
                _readCount = value;
                OnPropertyChanged();
            }
        }
        public ObservableCollection<ClientSearchResult> ClientItems
        {
            get
            {
                return _clients;
            }
            set
            {
                // Assigning the same instance is ignored, so bindings are not refreshed for
                // nothing.
                if (_clients == value)
                    return;

                _clients = value;
                OnPropertyChanged();
            }
        }

        public Command LoadMoreItemsCommand { get; set; }

        public Command LoadClientCommand { get; set; }

        public Command CreateNewClientCommand { get; set; }

        public Command DeleteItemCommand { get; set; }

        public Command MakeVoiceCallCommand { get; set; }

        public Command MakeVideoCallCommand { get; set; }

        public Command ShowSettingsCommand { get; set; }

        public Command MenuCommand { get; set; }

        Command itemSelectedCommand;
        public Command ItemSelectedCommand
        {
            // The command is created on first read and reused afterwards.
            get { return itemSelectedCommand ?? (itemSelectedCommand = new Command(async e => await ItemSelected(e))); }
        }

        public Command ProfileImageCommand { get; set; }
        public async Task DeleteClient(object obj = null)
        {
            // The swipe buttons pass the row's ClientSearchResult. The client is deleted on the
            // server, then the list reloads from the first page without it.
            App.ShowLoading("", true);

            try
            {
                // A null or non-ClientSearchResult argument makes this cast throw, and the catch
                // below reports it in an alert.
                await BelvevelRestService.DeleteClient(((ClientSearchResult)obj).Id);
                // ResetItems sets PageIndex to -1 and the count to 0, which lets the paging guard
                // in LoadMoreClientItems pass for page 0.
                ResetItems();
                await LoadMoreClientItems();
            }
            catch (Exception ex)
            {

                await App.DisplayAlert(Belvevel.Ops.Properties.Resources.Error, ex.Message, Belvevel.Ops.Properties.Resources.OK);
            }
            finally
            {

                App.HideLoading();
            }
        }

        public async Task LoadMoreClientItems(object obj = null)
        {

            if (IsBusy)
            {
                return;
            }

            // Stops once the pages already requested cover the server's count. Example with a page
            // size of 20 and a count of 45: after page 0, 1*20=20 is not above 45, so page 1
            // loads; after page 1, 40 is not above 45, so page 2 loads; after page 2, 60 is above
            // 45 and the method returns. On the first call PageIndex is -1 and ReadCount is 0, so
            // 0 > 0 is false and the load goes ahead.
            if ((PageIndex + 1) * Settings.DefaultPageSize > ReadCount)
            {
                return;
            }

            IsBusy = true;

            App.ShowLoading("", true);

            try
            {
                // The query always filters and sorts on the name, passing FilterText both as
                // FilterValue and as Name. PageIndex is advanced while the request is built,
                // before the call returns, so it stays advanced if the call throws.
                var clients = await BelvevelRestService.GetClients(new ClientSearch
                {
                    FilterColumn = "Name",
                    FilterValue = FilterText,
                    Name = FilterText,
                    SortColumn = "Name",
                    SortDirection = SortDirection,
                    PageIndex = ++PageIndex,
                    PageSize = Settings.DefaultPageSize
                    
                });

                ReadCount = clients.Count;

                // Rows are appended, not replaced. Callers that want a fresh list call ResetItems
                // first.
                foreach (var client in clients.Items)
                {

                    ClientItems.Add(client);
                }

                IsVisible = ClientItems.Count <= 0;

            }
            catch (SecurityException ex)
            {

                await App.DisplayAlert(Belvevel.Ops.Properties.Resources.Error, ex.Message, Belvevel.Ops.Properties.Resources.OK);
            }
            catch (Exception ex)
            {

                await App.DisplayAlert(Belvevel.Ops.Properties.Resources.Error, ex.Message, Belvevel.Ops.Properties.Resources.OK);
            }
            finally
            {
                IsBusy = false;

                App.HideLoading();
            }

        }

        public async Task CreateNewClient()
        {

            // Returns at once while a load or a selection is running. This method does not set
            // IsBusy itself.
            if (IsBusy)
            {
                return;
            }

            try
            {
                // The object returned for a null argument becomes the form's model. The page edits
                // it in place, and the same instance is sent back on OK.
                Client selClient = await BelvevelRestService.CreateClient(null);

                await Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(new Template()
                {
                    Name = Resources.NewClientPageTitle,
                    PageName = "Views.Profile.ChatProfilePage",
                    Model = selClient,
                    PageBackButtonPressedFunc = async () =>
                    {
                        // Resolves to true only if the user confirms discarding changes.
                        return await UserDialogs.Instance.ConfirmAsync(Belvevel.Ops.Properties.Resources.DiscardChanges);
                    },
                    PageOkButtonPressedFunc = async () =>
                    {
                        App.ShowLoading("", true);

                        try
                        {
                            // The user name is taken from the email before the client is saved.
                            selClient.UserName = selClient.Email;
                            await BelvevelRestService.CreateClient(selClient);
                            App.Toast(Resources.UpdatedSuccess,3000);

                            // The list is rebuilt from page 0 so the new client shows up in sort
                            // order.
                            ResetItems();
                            await LoadMoreClientItems();

                            return true;
                        }
                        catch (Exception ex)
                        {

                            await App.DisplayAlert(Belvevel.Ops.Properties.Resources.Error, ex.Message, Belvevel.Ops.Properties.Resources.OK);
                        }
                        finally
                        {
                            IsBusy = false;

                            App.HideLoading();
                        }
                        // Reached only after an error alert, telling the host page the save did
                        // not succeed.
                        return false;
                    }
                }));

            }
            catch (SecurityException ex)
            {

                await App.DisplayAlert(Belvevel.Ops.Properties.Resources.Error, ex.Message, Belvevel.Ops.Properties.Resources.OK);
            }
            catch (Exception ex)
            {

                await App.DisplayAlert(Belvevel.Ops.Properties.Resources.Error, ex.Message, Belvevel.Ops.Properties.Resources.OK);
            }
            finally
            {

                App.HideLoading();
            }
        }

        public void ResetItems()
        {
            // Resets paging so the next LoadMoreClientItems starts at page 0. _readCount is set
            // through the field, so no ReadCount change notification is raised.
            PageIndex = -1;
            _readCount = 0;
            ClientItems.Clear();
        }
        async Task ItemSelected(object obj)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            try
            {
                // Expects the tap arguments of the Syncfusion list. Any other argument type
                // throws, and the catch shows it as an alert.
                var itemTapped = (Syncfusion.ListView.XForms.ItemTappedEventArgs)obj;
                ClientSearchResult item = itemTapped.ItemData as ClientSearchResult;

                // Taps on rows whose data is not a ClientSearchResult do nothing.
                if (item != null)
                {
                    // The row's Id is used to fetch the full Client that the profile page edits.
                    Client selClient = await BelvevelRestService.GetClient(item.Id);
                    await Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(new Template()
                    {
                        Name = selClient.Name,
                        PageName = "Views.Profile.ChatProfilePage",
                        Model = selClient,
                        PageBackButtonPressedFunc = async () =>
                        {
                            return await UserDialogs.Instance.ConfirmAsync(Belvevel.Ops.Properties.Resources.DiscardChanges);
                        },
                        PageOkButtonPressedFunc = async () =>
                        {
                            App.ShowLoading("", true);

                            try
                            {
                                // The service's result is returned to the host page. If an
                                // exception is thrown, false is returned instead.
                                var success = await BelvevelRestService.UpdateClient(selClient);
                                App.Toast(Resources.UpdatedSuccess, 3000);

                                ResetItems();
                                await LoadMoreClientItems();

                                return success;
                            }
                            catch (Exception ex)
                            {

                                await App.DisplayAlert(Belvevel.Ops.Properties.Resources.Error, ex.Message, Belvevel.Ops.Properties.Resources.OK);
                            }
                            finally
                            {

                                App.HideLoading();
                            }
                            return false;
                        }
                    }));
                }
            }
            catch (SecurityException ex)
            {

                await App.DisplayAlert(Belvevel.Ops.Properties.Resources.Error, ex.Message, Belvevel.Ops.Properties.Resources.OK);
            }
            catch (Exception ex)
            {

                await App.DisplayAlert(Belvevel.Ops.Properties.Resources.Error, ex.Message, Belvevel.Ops.Properties.Resources.OK);
            }
            finally
            {
                // IsBusy covers only fetching and pushing the page. The OK callback runs later,
                // when IsBusy is already false, so its reload is not blocked by the guard.
                IsBusy = false;

                App.HideLoading();
            }

            return;
        }

        void ProfileImageClicked(object obj)
        {

        }

        void VoiceCallClicked(object obj)
        {


        }

        void VideoCallClicked(object obj)
        {


        }

        void SettingsClicked(object obj)
        {


        }

        void MenuClicked(object obj)
        {


        }
    }
}
