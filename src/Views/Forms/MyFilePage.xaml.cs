/*
 * Code-behind for a page that wraps the given model in a MyFileViewModel as its binding context,
 * hides the list footer when saving isn't allowed, reloads status tracking each time the page
 * appears, and passes button and radial-menu taps on to view-model commands.
 */
using System;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Belvevel.Ops.ViewModels.Forms;
using Syncfusion.SfRadialMenu.XForms;

namespace Belvevel.Ops.Views.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyFilePage : ContentPage
    {
        protected MyFileViewModel _viewModel;

        public MyFilePage(object model)
        {
            InitializeComponent();

            // A null model leaves both the field and BindingContext null, so the null-conditional
            // call in OnAppearing does nothing.
            BindingContext = _viewModel = model != null ? new MyFileViewModel(model) : null;

            // Checked once at construction, so the footer stays removed even if saving becomes
            // allowed later. With no model there is no view model, and the footer stays.
            if (_viewModel != null && !_viewModel.SaveCommand.CanExecute(null))
            {
                listView.FooterTemplate = null;
            }
        }

        void ViewPdfButtonClicked(object sender, EventArgs e)
        {
            // Acts only when BindingContext is a CustomFieldListViewModel and the command's
            // CanExecute returns true; otherwise the tap is ignored.
            var viewModel = BindingContext as CustomFieldListViewModel;
            if (viewModel != null && viewModel.ViewPdfCommand.CanExecute(null))
            {
                viewModel.ViewPdfCommand.Execute(null);
            }
        }

        void SaveButtonClicked(object sender, EventArgs e)
        {
            // Same guard as the PDF handler: the save runs only if the cast succeeds and
            // CanExecute returns true.
            var viewModel = BindingContext as CustomFieldListViewModel;
            if (viewModel != null && viewModel.SaveCommand.CanExecute(null))
            {
                viewModel.SaveCommand.Execute(null);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including a return from another page, not only the first.
            _viewModel?.ReloadStatusTrackingCommand.Execute(null);
        }

        void OnApproveMyFileRadialMenuItemTapped(object sender, Syncfusion.SfRadialMenu.XForms.ItemTappedEventArgs e)
        {
            // The menu is closed before the approve command runs, and the command is executed
            // without a CanExecute check.
            radialMenu.Close();
            _viewModel.ApproveMyFileCommand.Execute(null);
        }
    }
}
