/*
 * Builds the page's compiled XAML layout, then binds it to a SuggestionViewModel created from the
 * model the caller passes.
 */
using Xamarin.Forms.Xaml;
using Belvevel.Ops.ViewModels.Navigation;

namespace Belvevel.Ops.Views.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SuggestionPage
    {
        public SuggestionPage(object model)
        {
            InitializeComponent();
            BindingContext = new SuggestionViewModel(model);
        }
    }
}
