using Belvevel.Ops.ViewModels.ErrorAndEmpty;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.ErrorandEmpty
{
    /// <summary>
    /// The empty state of a list: it keeps its own context, so the texts come from
    /// NoTasksPageViewModel and not from the list's view model.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoTasksView : ContentView
    {
        public NoTasksView()
        {
            InitializeComponent();
            BindingContext = new NoTasksPageViewModel();
        }
    }
}
