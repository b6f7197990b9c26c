/*
 * Code-behind for a documents list page whose title bar switches between a title and a search box.
 * The search button hides the title and grows the search box from zero to the title view's width,
 * then focuses the entry. The back action shrinks it again, and only when that ends are the box
 * hidden and the title shown.
 */
namespace Belvevel.Ops.Views.Navigation
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Syncfusion.XForms.Buttons;
    using Syncfusion.XForms.Border;
    using Belvevel.Ops.Controls;
    using Belvevel.Ops.DataService;
    using Syncfusion.ListView.XForms;
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentsListPage : ContentPage
    {
        public DocumentsListPage()
        {
            InitializeComponent();

            // The view model comes from the shared DocumentsListDataService instance rather than
            // being created per page.
            BindingContext = DocumentsListDataService.Instance.DocumentsViewModel;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // True when width exceeds height; only then, and only while search is shown, the box
            // takes the full page width.
            var orientation = width > height;
            if (orientation && Search.IsVisible)
                this.Search.WidthRequest = width;
        }

        void SearchButton_Clicked(object sender, System.EventArgs e)
        {
            SearchButton.IsVisible = false;
            Search.IsVisible = true;
            Title.IsVisible = false;

            if (TitleView != null)
            {
                // Runs once under the name "Expand", in 16 ms steps over 250 ms, and focuses the
                // entry when it finishes.
                new Animation
                (
                    property =>
                    {
                        Search.WidthRequest = property;
                        // Opacity follows the width ratio, e.g. a 300 title view at width 150
                        // gives 0.5.
                        var opacity = property / TitleView.Width;
                        Search.Opacity = opacity;
                    },
                    0,
                    TitleView.Width,
                    Easing.Linear
                ).Commit(Search, "Expand", 16, 250, Easing.Linear, (p, q) => SearchExpandAnimationCompleted(), () => false);
            }
        }

        void BackToTitle_Clicked(object sender, System.EventArgs e)
        {
            // The button returns at once, while the search box stays visible until the shrink
            // ends.
            SearchButton.IsVisible = true;

            if (TitleView != null)
            {
                new Animation
                (
                    property =>
                    {
                        Search.WidthRequest = property;
                        var opacity = property / TitleView.Width;
                        Search.Opacity = opacity;
                    },
                    TitleView.Width,
                    0,
                    Easing.Linear
                ).Commit(Search, "Shrink", 16, 250, Easing.Linear, (p, q) => SearchBoxAnimationCompleted(), () => false);
            }

            // The text is cleared as the shrink starts, not when it finishes.
            SearchEntry.Text = string.Empty;
        }

        void SearchBoxAnimationCompleted()
        {
            // This only runs when the shrink finishes, so the title replaces the collapsed box.
            Search.IsVisible = false;
            Title.IsVisible = true;
        }

        void SearchExpandAnimationCompleted()
        {
            this.SearchEntry.Focus();
        }

    }
}
