using Belvevel.Ops.Helpers;
using Belvevel.Ops.Interfaces;
using Belvevel.Ops.Models.CatalogModel;
using Belvevel.Ops.Services;
using Belvevel.Ops.Services.CatalogServices;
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
            // Builds the compiled XAML tree, including the list whose ItemTapped event is wired to
            // OnItemTapped; it must run before the page is used.
            InitializeComponent();
        }
    }
}
