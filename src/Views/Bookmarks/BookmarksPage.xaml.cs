/*
 * Code-behind for a XAML content page whose markup is compiled at build time and whose members the
 * linker keeps.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Bookmarks
{
    /// <summary>
    /// Page showing the bookmarked articles.
    /// </summary>
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BookmarksPage : ContentPage
    {
        public BookmarksPage()
        {
            // Builds the page's elements from its compiled XAML, so named elements can only be
            // used after this call returns.
            InitializeComponent();
        }
    }
}
