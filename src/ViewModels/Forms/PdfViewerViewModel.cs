/*
 * Holds the PDF stream handed over as the page model and exposes it for binding with change
 * notification. Only a MemoryStream model is taken; any other model leaves the stream null. The
 * load command wraps LoadDocument in an async lambda.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace Belvevel.Ops.ViewModels.Forms
{
    public class PdfViewerViewModel : BaseViewModel
    {
        Stream _pdfDocumentStream;

        public PdfViewerViewModel(object model)
        {
            if (model is MemoryStream)
            {
                // Assigned through the setter, so a change notification is raised during
                // construction.
                PdfDocumentStream = model as MemoryStream;
            }

            LoadDocumentCommand = new Command(async () => await LoadDocument());
        }

        public Stream PdfDocumentStream
        {
            get
            {
                return _pdfDocumentStream;
            }
            set
            {
                _pdfDocumentStream = value;
                OnPropertyChanged(nameof(PdfDocumentStream));
            }
        }

        public Command LoadDocumentCommand { get; set; }

        async Task LoadDocument()
        {
        }
    }
}
