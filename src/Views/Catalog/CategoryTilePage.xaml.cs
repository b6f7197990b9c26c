using Belvevel.Ops.ViewModels.Catalog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Catalog
{
    /// <summary>
    /// The home screen: a tile per document-template category.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoryTilePage : ContentPage
    {
        public CategoryTilePage()
        {
            InitializeComponent();
            BindingContext = new CategoryTileViewModel();
        }
    }
}
