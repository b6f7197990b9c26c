/*
 * Shows a PDF in a viewer control: the constructor wraps the given model in a view model and hides
 * the toolbar's bookmark and annotation items, and each appearance triggers the document load.
 */
using Belvevel.Ops.ViewModels.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PdfViewerPage : ContentPage
    {
        public PdfViewerPage(object model)
        {
            InitializeComponent();
            // The same instance is the binding source and is kept in a field for OnAppearing.
            BindingContext = viewModel = new PdfViewerViewModel(model);
            pdfViewerControl.Toolbar.SetToolbarItemVisibility("save", true);
            pdfViewerControl.Toolbar.SetToolbarItemVisibility("bookmark", false);
            pdfViewerControl.Toolbar.SetToolbarItemVisibility("annotation", false);
        }

        PdfViewerViewModel viewModel;

        protected override void OnAppearing()
        {
            // This runs before base.OnAppearing.
            viewModel.LoadDocumentCommand.Execute(null);
            base.OnAppearing();
        }
    }
}
