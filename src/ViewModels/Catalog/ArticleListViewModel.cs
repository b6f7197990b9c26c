/*
 * Loads requisitions for one filtered status tab a page at a time, newest number first, and opens
 * the tapped one's detail page or the template list for a new one. PageIndex and ReadCount hold
 * the paging state: each load asks for the next page and records the server's total, and
 * ResetItems returns both to the start. A settings change arriving through MessagingCenter also
 * calls ResetItems, so the next load starts over with the new ShowAll value. IsBusy guards both
 * loading and item selection against overlapping calls.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Belvevel.Ops.AppLayout.Models;
using Belvevel.Ops.AppLayout.Views;
using Belvevel.Ops.Models;
using Belvevel.Ops.Properties;
using Belvevel.Ops.ViewModels.Navigation;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Belvevel.Ops.ViewModels.Catalog
{
    /// <summary>
    /// One status tab of the requisition lists: the page gives the filter, the rows load a page at
    /// a time like the client list, and IsVisible is the empty-list flag.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ArticleListViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts at -1 so the first load, which pre-increments it, requests page 0.
        /// </summary>
        public int PageIndex { get; private set; } = -1;
        /// <summary>
        /// The total row count the server last reported; zero lets the first page load.
        /// </summary>
        public int ReadCount { get; private set; }

        public ArticleListViewModel()
        {
            // Shown as empty until a load finds rows.
            IsVisible = true;
            LoadMoreItemsCommand = new Command(async e => await LoadMoreRequisitionItems(e));
            ItemSelectedCommand = new Command(async e => await ItemSelected(e));
            CreateNewItemCommand = new Command(async e => await CreateNewItem());
            // The other users' records come or go with the setting, so the next appearing loads again.
            MessagingCenter.Subscribe<SettingsViewModel>(this, nameof(SettingsViewModel.ShowAllRequisitions), s => ResetItems());
        }

        public string FilterText { get; set; }
        public string FilterColumn { get; set; }

        public ObservableCollection<RequisitionSearchResult> RequisitionItems { get; } = new ObservableCollection<RequisitionSearchResult>();

        public Command LoadMoreItemsCommand { get; }
        public Command ItemSelectedCommand { get; }
        public Command CreateNewItemCommand { get; }
        /// <summary>
        /// These three commands do nothing when executed.
        /// </summary>
        public Command MakeVoiceCallCommand { get; } = new Command(() => { });
        public Command MakeVideoCallCommand { get; } = new Command(() => { });
        public Command ShowSettingsCommand { get; } = new Command(() => { });

        /// <summary>
        /// Clears the rows and paging state without loading; the next LoadMoreRequisitionItems call
        /// fetches page 0.
        /// </summary>
        public void ResetItems()
        {
            PageIndex = -1;
            ReadCount = 0;
            RequisitionItems.Clear();
        }

        /// <summary>
        /// With DefaultPageSize 10 and a reported total of 25, pages 0, 1 and 2 load, then
        /// PageIndex 2 gives 30 &gt; 25 and loading stops.
        /// </summary>
        public async Task LoadMoreRequisitionItems(object obj = null)
        {
            // Paging stops once the next page would start past the total the server last gave.
            if (IsBusy || (PageIndex + 1) * Settings.DefaultPageSize > ReadCount)
                return;
            // Set before the first await, so a second scroll trigger during the request returns at
            // the guard.
            IsBusy = true;
            App.ShowLoading("", true);
            try
            {
                var result = await BelvevelRestService.GetRequisitions(new RequisitionSearch
                {
                    FilterColumn = FilterColumn,
                    FilterValue = FilterText,
                    ShowAll = Settings.ShowAllRequisitions,
                    SortColumn = "Number",
                    SortDirection = "DESC",
                    PageIndex = ++PageIndex,
                    PageSize = Settings.DefaultPageSize
                });
                // Count is the total across all pages, not the size of this page.
                ReadCount = result.Count;
                result.Items.ForEach(RequisitionItems.Add);
                // True only when no rows have loaded, so the empty-list view shows.
                IsVisible = RequisitionItems.Count <= 0;
            }
            catch (Exception ex)
            {
                await App.DisplayAlert(Resources.Error, ex.Message, Resources.OK);
            }
            finally
            {
                // In finally so a failed request still releases the guard and hides the loading
                // indicator.
                IsBusy = false;
                App.HideLoading();
            }
        }

        async Task ItemSelected(object obj)
        {
            // The list's tap passes ItemTappedEventArgs, the row template's own tap the item itself.
            var item = (obj as ItemTappedEventArgs)?.ItemData as RequisitionSearchResult ?? obj as RequisitionSearchResult;
            // Taps are ignored while a page is loading or when the argument is neither form.
            if (IsBusy || item == null)
                return;
            try
            {
                // The list holds search results only, so the full requisition is fetched by Id
                // before the detail page opens.
                var requisition = await BelvevelRestService.GetRequisition(item.Id);
                await Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(new Template
                {
                    Name = requisition.Number,
                    PageName = "Views.Detail.RequisitionDetailPage",
                    Model = new RequisitionViewDataModel { Requisition = requisition }
                }));
            }
            catch (Exception ex)
            {
                await App.DisplayAlert(Resources.Error, ex.Message, Resources.OK);
            }
        }

        // The radial menu's "Add": every document template, to start a new requisition from.
        async Task CreateNewItem()
        {
            try
            {
                // An empty search applies no category or name filter.
                var templates = await BelvevelRestService.GetDocumentTemplates(new TemplateSearch());
                await Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(new Template
                {
                    Name = "Document Templates",
                    PageName = "Views.Navigation.SuggestionPage",
                    Model = templates.Items
                }));
            }
            catch (Exception ex)
            {
                await App.DisplayAlert(Resources.Error, ex.Message, Resources.OK);
            }
        }
    }
}
