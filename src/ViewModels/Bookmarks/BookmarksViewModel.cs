using System;
using System.Collections.ObjectModel;
using Belvevel.Ops.Models;
using Belvevel.Ops.Properties;
using Xamarin.Forms.Internals;

namespace Belvevel.Ops.ViewModels.Bookmarks
{
    /// <summary>
    /// The latest requisitions, newest first: one page of them, loaded when the page builds this
    /// model. A tapped row opens its requisition, as on the requisition lists.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class BookmarksViewModel : Catalog.ArticleListViewModel
    {
        public BookmarksViewModel()
        {
            LoadLatestStories();
        }

        public ObservableCollection<RequisitionSearchResult> LatestStories { get; } = new ObservableCollection<RequisitionSearchResult>();

        private async void LoadLatestStories()
        {
            try
            {
                var result = await BelvevelRestService.GetRequisitions(new RequisitionSearch { ShowAll = Settings.ShowAllRequisitions, SortColumn = "CreatedDate", SortDirection = "DESC", PageSize = Settings.DefaultPageSize });
                foreach (var requisition in result.Items)
                {
                    LatestStories.Add(requisition);
                }
            }
            catch (Exception ex)
            {
                await App.DisplayAlert(Resources.Error, ex.Message, Resources.OK);
            }
        }
    }
}
