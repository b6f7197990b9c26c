using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Forms
{
    /// <summary>
    /// Shows the requisition it is given (RequisitionDetailViewModel's DetailsCommand).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequisitionMasterDetailPage : ContentPage
    {
        public RequisitionMasterDetailPage(object model)
        {
            InitializeComponent();
            BindingContext = model;
        }
    }
}
