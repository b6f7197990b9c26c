using Belvevel.Ops.ViewModels.Catalog;
using Syncfusion.SfRadialMenu.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Catalog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClientListPage : ContentPage, IPickList
    {
        public object SelectedItem => listView.SelectedItem;

        public ClientListPage()
        {
            InitializeComponent();
        }

        public void SetPickListModeCommand(Command itemSelectedCommand)
        {
            // In pick-list mode a tap runs the caller's command, which can read the chosen client
            // from SelectedItem.
            listView.TapCommand = itemSelectedCommand;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            //manually layout the search box
            if (width > height && Search.IsVisible)
            {
                // In landscape the visible search box takes the full page width instead of the
                // width set by the animation.
                Search.WidthRequest = width;
            }
        }

        protected override void OnAppearing()
        {
            // Loading starts each time the page appears, including when returning from another
            // page.
            viewModel.LoadMoreItemsCommand.Execute(null);
            base.OnAppearing();
        }

        private async void OnNewClientRadialMenuItemTapped(object sender, Syncfusion.SfRadialMenu.XForms.ItemTappedEventArgs e)
        {
            // The menu is closed before the await so it does not stay open while the client is
            // created.
            radialMenu.Close();
            await viewModel.CreateNewClient();
        }

        // Handles the pull to refresh
        private void PullToRefreshRefreshing(object sender, EventArgs e)
        {
            pullToRefresh.IsRefreshing = true;

            // reset everything
            viewModel.ResetItems();

            // automatically call the loading operation on the list
            viewModel.LoadMoreItemsCommand.Execute(null);
            pullToRefresh.IsRefreshing = false;
        }

        #region Search

        private void OnSearchButtonClicked(object sender, EventArgs e)
        {
            SearchButton.IsVisible = false;
            Search.IsVisible = true;
            Title.IsVisible = false;

            // the 'if' guard is to prevent NRE coming from AnimationExtension
            if (TitleView != null)
            {
                // expansion animation
                new Animation((double property) =>
                {
                    // property = current width of the Search stack layout
                    // expand from 0 to TitleView.Width
                    Search.WidthRequest = property;

                    // Once width >= TitleView.Width, Opacity is 1.0.  <== fully displayed
                    double opacity = property / TitleView.Width;

                    // With TitleView.Width 300, a width of 150 gives opacity 0.5, and full width
                    // gives 1.0.
                    Search.Opacity = opacity;
                }, 0, TitleView.Width, Easing.Linear).Commit(Search, "Expand", length: 250);
            }

            // Focus is requested at once, while the expansion is still running.
            SearchEntry.Focus();
        }

        private void OnBackToTitleClicked(object sender, EventArgs e)
        {
            SearchButton.IsVisible = true;

            // the 'if' guard is to prevent NRE coming from AnimationExtension
            if (TitleView != null)
            {
                // shrink animation
                new Animation((double property) =>
                {
                    // property = current width of the Search stack layout
                    // collapse from TitleView.Width to 0
                    Search.WidthRequest = property;

                    // Opacity fades out along with the width
                    double opacity = property / TitleView.Width;

                    // Hiding the box and showing the title wait for the shrink to finish, so the
                    // box stays on screen while it fades out.
                    Search.Opacity = opacity;
                }, TitleView.Width, 0, Easing.Linear).Commit(Search, "Shrink", length: 250, finished: (p, q) => SearchBoxAnimationCompleted());
            }

            // clear out the search entry
            SearchEntry.Text = string.Empty;
        }

        private void SearchBoxAnimationCompleted()
        {
            Search.IsVisible = false;
            Title.IsVisible = true;
        }

        private void OnSearchEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            // Every keystroke clears the list and loads again from the start with the new text.
            viewModel.ResetItems();

            // automatically call the loading operation on the list
            viewModel.LoadMoreItemsCommand.Execute(null);
        }

        #endregion

        #region Sort

        // clear the sort direction
        // then send a request to reload the client list with the new sorting information
        private void OnSortButtonClicked(object sender, EventArgs e)
        {
            viewModel.SortDirection = String.Empty;
            // The reset comes before the load, the same order as refresh and search.
            viewModel.ResetItems();
            viewModel.LoadMoreItemsCommand.Execute(null);
        }

        #endregion
    }
}
