/*
 * Lists document templates whose names match FilterText, sorted by name, one page per
 * LoadMoreItemsCommand. PageIndex and _readCount form the paging state: each load requests the
 * next page and stores the server's total, and loading stops once the next page would start past
 * that total. ResetItems returns the state to the start so the next load fetches page 0. IsBusy
 * keeps two loads from running at once.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Belvevel.Ops.Models;
using Belvevel.Ops.Properties;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Belvevel.Ops.ViewModels.Catalog
{
    /// <summary>
    /// The document templates, a page at a time, whose names contain FilterText.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class DocumentTemplateListViewModel : BaseViewModel
    {
        /// <summary>
        /// Names sort ascending until SortDirection is toggled.
        /// </summary>
        string _sortDirection = "ASC";
        /// <summary>
        /// Zero before the first load, which passes the paging check for page 0.
        /// </summary>
        int _readCount;

        public DocumentTemplateListViewModel()
        {
            LoadMoreItemsCommand = new Command(async obj => await LoadMoreItems());
        }

        /// <summary>
        /// -1 so the pre-increment in the request asks for page 0 first.
        /// </summary>
        public int PageIndex { get; private set; } = -1;

        public string FilterText { get; set; }

        /// <summary>
        /// As on the other lists, any value that differs toggles between "ASC" and "DESC".
        /// </summary>
        public string SortDirection
        {
            get => _sortDirection;
            // With "ASC" stored, setting "DESC" or any other differing text gives "DESC"; setting
            // "ASC" leaves it unchanged.
            set
            {
                if (_sortDirection != value)
                    _sortDirection = _sortDirection == "ASC" ? "DESC" : "ASC";
            }
        }

        public ObservableCollection<DocumentTemplate> Items { get; } = new ObservableCollection<DocumentTemplate>();

        public Command LoadMoreItemsCommand { get; }

        async Task LoadMoreItems()
        {
            // Paging stops once the next page would start past the total the server reported.
            if (IsBusy || (PageIndex + 1) * Settings.DefaultPageSize > _readCount)
                return;

            // Set before the request is awaited, so a repeated command during the load returns at
            // the guard.
            IsBusy = true;
            App.ShowLoading("", true);
            try
            {
                var templates = await BelvevelRestService.GetDocumentTemplates(new TemplateSearch
                {
                    Name = FilterText,
                    SortColumn = "Name",
                    SortDirection = SortDirection,
                    PageIndex = ++PageIndex,
                    PageSize = Settings.DefaultPageSize
                });
                // The server's total across all pages, compared with the next page's start on the
                // following call.
                _readCount = templates.Count;
                templates.Items.ForEach(Items.Add);
            }
            catch (Exception ex)
            {
                await App.DisplayAlert(Resources.Error, ex.Message, Resources.OK);
            }
            finally
            {
                // Released in finally so an error does not block every later load.
                IsBusy = false;
                App.HideLoading();
            }
        }

        /// <summary>
        /// After FilterText or SortDirection changes this must run before loading; otherwise the
        /// next page of the new query is appended to the old rows.
        /// </summary>
        public void ResetItems()
        {
            PageIndex = -1;
            _readCount = 0;
            Items.Clear();
        }
    }
}
