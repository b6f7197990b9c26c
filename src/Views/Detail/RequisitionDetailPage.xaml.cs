/*
 * Code-behind for a detail page: it attaches code-built templates to the payment list, hands
 * itself to a requisition view-data model when given one, and binds a view model built from the
 * passed object before starting its payment-history and file loads.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Belvevel.Ops.Models;
using Belvevel.Ops.ViewModels.Detail;
using Syncfusion.SfRadialMenu.XForms;
using Syncfusion.ListView.XForms;
using Belvevel.Ops.Controls;
using Belvevel.Ops.Interfaces;
using Belvevel.Ops.ViewModels;
using Belvevel.Ops.Views;
using Syncfusion.XForms;
using Syncfusion.SfNavigationDrawer.XForms;
using Syncfusion.DataSource;

namespace Belvevel.Ops.Views.Detail
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RequisitionDetailPage : ContentPage
	{
        private RequisitionDetailViewModel _viewModel;

		public RequisitionDetailPage(object model)
		{
			InitializeComponent();
            // The payment history's rows and their refund swipe view are built in code.
            paymentList.ItemTemplate = new DataTemplate(LoadPaymentTemplate);
            paymentList.RightSwipeTemplate = new DataTemplate(LoadRefundSwipeTemplate);

            // Only this model type gets a reference back to the page; other model types go
            // straight to the view model.
            if (model is RequisitionViewDataModel)
            {
                (model as RequisitionViewDataModel).View = this;
            }

			this.BindingContext = _viewModel = new RequisitionDetailViewModel(model);
            // The loads run after BindingContext is set, so the page is already bound to the view
            // model they fill.
            _viewModel.LoadPaymentHistoryCommand.Execute(null);
            _viewModel.LoadMyFilesCommand.Execute(null);
		}

        /// <summary>
        /// Gives outside code access to the radial menu declared in XAML.
        /// </summary>
        public SfRadialMenu RadialMenu { get { return radialMenu; } }
	}
}
