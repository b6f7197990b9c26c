using System;
using Belvevel.Ops.Helpers;
using Belvevel.Ops.Interfaces;
using Belvevel.Ops.Services;
using Belvevel.Ops.ViewModels.Catalog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Catalog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentTemplateListPage : ContentPage,IPickList
    {
        public DocumentTemplateListPage()
        {
            // Builds the page, including the list whose taps run its TapCommand; it must run
            // before the page is used.
            InitializeComponent();
        }

        public object SelectedItem => listView.SelectedItem;

        /// <summary>
        /// In pick-list mode a tap runs the caller's command, which reads the chosen template from
        /// SelectedItem.
        /// </summary>
        public void SetPickListModeCommand(Command itemSelectedCommand)
        {
            listView.TapCommand = itemSelectedCommand;
        }

        protected override void OnAppearing()
        {
            // The templates load each time the page appears; paging stops a second load.
            viewModel.LoadMoreItemsCommand.Execute(null);
            base.OnAppearing();
        }

        void PullToRefreshRefreshing(object sender, EventArgs e)
        {
            pullToRefresh.IsRefreshing = true;
            viewModel.ResetItems();
            viewModel.LoadMoreItemsCommand.Execute(null);
            pullToRefresh.IsRefreshing = false;
        }

        #region SortAndSearch

        void OnSearchButtonClicked(object sender, EventArgs e)
        {
            SearchButton.IsVisible = false;
            Search.IsVisible = true;
            Title.IsVisible = false;

            if (TitleView != null)
            {
                // The box widens to the title view's width while fading in.
                new Animation(property =>
                {
                    Search.WidthRequest = property;
                    Search.Opacity = property / TitleView.Width;
                }, 0, TitleView.Width, Easing.Linear).Commit(Search, "Expand", 16, 250, Easing.Linear);
            }

            SearchEntry.Focus();
        }

        void OnBackToTitleClicked(object sender, EventArgs e)
        {
            SearchButton.IsVisible = true;

            if (TitleView != null)
            {
                // The box is hidden and the title shown only once the shrink has finished.
                new Animation(property =>
                {
                    Search.WidthRequest = property;
                    Search.Opacity = property / TitleView.Width;
                }, TitleView.Width, 0, Easing.Linear).Commit(Search, "Shrink", 16, 250, Easing.Linear, (p, q) =>
                {
                    Search.IsVisible = false;
                    Title.IsVisible = true;
                });
            }

            SearchEntry.Text = string.Empty;
        }

        void OnSearchEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            viewModel.ResetItems();
            viewModel.LoadMoreItemsCommand.Execute(null);
        }

        void OnSortButtonClicked(object sender, EventArgs e)
        {
            viewModel.SortDirection = String.Empty;
            viewModel.ResetItems();
            viewModel.LoadMoreItemsCommand.Execute(null);
        }

        #endregion
    }
}
