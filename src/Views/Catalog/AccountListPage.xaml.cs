/*
 * Shows a list of accounts from the page's view model. The list is reloaded by clearing its items
 * and running LoadMoreItemsCommand when the page appears, on pull-to-refresh, on every search text
 * change and on the sort button. As a pick list, the page exposes the list view's current
 * selection and lets a caller send item taps to its own command. A radial menu item closes the
 * menu and awaits account creation on the view model. The title bar swaps between a title and a
 * search box, animating the box's width and opacity both ways.
 */
using System;
using Belvevel.Ops.ViewModels.Catalog;
using Syncfusion.SfRadialMenu.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Catalog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountListPage : ContentPage, IPickList
    {
        public AccountListPage()
        {
            // Must run first so the named elements exist before any use.
            InitializeComponent();
        }

        public object SelectedItem
        {
            get => listView.SelectedItem;
        }

        public void SetPickListModeCommand(Command itemSelectedCommand)
        {
            // Replaces any tap command the list already had, so in pick-list mode taps go to the
            // caller's command.
            listView.TapCommand = itemSelectedCommand;
        }

        protected override void OnAppearing()
        {
            // Loads on every appearance, not only the first, before the base handler runs.
            viewModel.LoadMoreItemsCommand.Execute(null);
            base.OnAppearing();
        }

        async void OnNewClientRadialMenuItemTapped(object sender, Syncfusion.SfRadialMenu.XForms.ItemTappedEventArgs e)
        {
            radialMenu.Close();
            await viewModel.CreateNewAccount();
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
                // Grows the width from 0 to the title bar's width over 250 ms in 16 ms steps.
                // Opacity is width divided by TitleView.Width, so at 150 of a 300-wide bar the box
                // is half opaque.
                var ExpandAnimation = new Animation(property =>
                {
                    Search.WidthRequest = property;

                    var opacity = property / TitleView.Width;
                    Search.Opacity = opacity;

                }, 0, TitleView.Width, Easing.Linear);

                ExpandAnimation.Commit(Search, "Expand", 16, 250, Easing.Linear);
            }

            SearchEntry.Focus();
        }

        void OnBackToTitleClicked(object sender, EventArgs e)
        {
            SearchButton.IsVisible = true;

            if (TitleView != null)
            {
                var ShrinkAnimation = new Animation(property =>
                {
                    Search.WidthRequest = property;
                    var opacity = property / TitleView.Width;
                    Search.Opacity = opacity;
                }, TitleView.Width, 0, Easing.Linear);

                // Hiding the search box and showing the title again happen only in this completion
                // callback.
                ShrinkAnimation.Commit(Search, "Shrink", 16, 250, Easing.Linear, (p, q) =>
                {
                    SearchBoxAnimationCompleted();
                });
            }

            SearchEntry.Text = string.Empty;

        }

        void SearchBoxAnimationCompleted()
        {
            Search.IsVisible = false;
            Title.IsVisible = true;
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
