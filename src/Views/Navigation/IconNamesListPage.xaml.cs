/*
 * Swaps the page's title bar between a title and a search box, with data bound to a view model
 * held by a shared data service. Tapping search hides the title and grows the search box from zero
 * to the title view's width while fading it in, then focuses the entry. Going back runs the
 * reverse animation and clears the text. The title returns only once that shrink completes.
 */
using Belvevel.Ops.DataService;
using Syncfusion.XForms.Buttons;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Navigation
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IconNamesListPage : ContentPage
    {
        public IconNamesListPage()
        {
            InitializeComponent();
            BindingContext = IconNamesListDataService.Instance.IconNamesListViewModel;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Only in landscape is a visible search box widened to the full page width.
            if (width > height)
            {
                if (Search.IsVisible)
                {
                    Search.WidthRequest = width;
                }
            }
        }

        private void SearchButton_Clicked(object sender, EventArgs e)
        {
            SearchButton.IsVisible = false;
            Search.IsVisible = true;
            Title.IsVisible = false;
            if (TitleView != null)
            {
                new Animation(property =>
                {
                    Search.WidthRequest = property;
                    // Opacity tracks width as a fraction of the title view, so a 300 wide title
                    // view at width 150 gives 0.5.
                    double opacity = property / TitleView.Width;
                    Search.Opacity = opacity;
                }, 0, TitleView.Width, Easing.Linear).Commit(Search, "Expand", 16, 250, Easing.Linear);
            }
            SearchEntry.Focus();
        }

        private void BackToTitle_Clicked(object sender, EventArgs e)
        {

            SearchButton.IsVisible = true;
            if (TitleView != null)
            {
                new Animation(property =>
                {
                    Search.WidthRequest = property;
                    double opacity = property / TitleView.Width;
                    Search.Opacity = opacity;
                }, TitleView.Width, 0, Easing.Linear).Commit(Search, "Shrink", 16, 250, Easing.Linear, (p, q) => SearchBoxAnimationCompleted());
            }
            SearchEntry.Text = string.Empty;
        }

        private void SearchBoxAnimationCompleted()
        {
            Search.IsVisible = false;
            Title.IsVisible = true;
        }
    }
}
