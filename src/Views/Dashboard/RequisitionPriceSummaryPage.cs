/*
 * Displays a requisition price summary page whose compiled XAML binds to a view model built from
 * the constructor's argument.
 */
using Cyrelin.ExpenseTrack.ViewModels.Dashboard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Dashboard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequisitionPriceSummaryPage : ContentPage
    {
        public RequisitionPriceSummaryPage(object model)
        {

            InitializeComponent();
            // Each page instance gets its own new view model, built from the untyped model object.
            BindingContext = new RequisitionPriceSummaryViewModel(model);
        }
    }
}
