/*
 * Wraps the given model in a CustomFieldListViewModel and shows the PDF button or list footer only
 * when the matching command can run. The click handlers check the same commands again before
 * running them.
 */
using Belvevel.Ops.ViewModels.Forms;
using System;
using Belvevel.Ops.Views.Templates;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomFieldListPage : ContentPage
    {
        public CustomFieldListPage(object model)
        {
            InitializeComponent();
            // With a null model no binding context is set, so both click handlers do nothing.
            if (model != null)
            {
                var viewModel = new CustomFieldListViewModel(model);
                BindingContext = viewModel;
                // Visibility is read once here, so later changes to CanExecute do not update the
                // button.
                viewPdfButton.IsVisible = viewModel.ViewPdfCommand.CanExecute(null);
                if (!viewModel.SaveCommand.CanExecute(null))
                {
                    // Dropping the footer template removes the list footer when saving is not
                    // allowed.
                    listView.FooterTemplate = null;
                }
            }
        }

        private void ViewPdfButtonClicked(object sender, EventArgs e)
        {
            // CanExecute is checked again because the command's state may have changed since the
            // page was built.
            if (BindingContext is CustomFieldListViewModel viewModel && viewModel.ViewPdfCommand.CanExecute(null))
            {
                viewModel.ViewPdfCommand.Execute(null);
            }
        }

        private void SaveButtonClicked(object sender, EventArgs e)
        {
            if (BindingContext is CustomFieldListViewModel viewModel && viewModel.SaveCommand.CanExecute(null))
            {
                viewModel.SaveCommand.Execute(null);
            }
        }
    }
}
