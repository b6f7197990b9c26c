// Stand-in for Syncfusion's SfPdfViewer (not served here): shows each text line of the PDF in InputFileStream as a Label, read with PdfPig.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UglyToad.PdfPig;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public class SfPdfViewer : ContentView
    {
        public static readonly BindableProperty InputFileStreamProperty = BindableProperty.Create(nameof(InputFileStream), typeof(Stream), typeof(SfPdfViewer),
            propertyChanged: (b, o, n) => ((SfPdfViewer)b).Show((Stream)n));

        readonly StackLayout _lines = new StackLayout();

        public SfPdfViewer() { Content = new ScrollView { Content = _lines }; }

        public Stream InputFileStream { get => (Stream)GetValue(InputFileStreamProperty); set => SetValue(InputFileStreamProperty, value); }

        public Toolbar Toolbar { get; set; } = new Toolbar();

        void Show(Stream stream)
        {
            _lines.Children.Clear();
            if (stream == null) return;
            foreach (var line in TextLines(stream)) _lines.Children.Add(new Label { Text = line });
        }

        // Reads the whole stream from position 0, whatever its current position.
        static IEnumerable<string> TextLines(Stream stream)
        {
            var bytes = new MemoryStream();
            stream.Position = 0;
            stream.CopyTo(bytes);
            using (var pdf = PdfDocument.Open(bytes.ToArray()))
                return pdf.GetPages().SelectMany(p => ContentOrderTextExtractor.GetText(p).Split('\n'))
                    .Select(l => l.TrimEnd('\r')).Where(l => l.Trim().Length > 0).ToList();
        }
    }

    // Holds the toolbar settings the page sets; the text screen shows no toolbar.
    public class Toolbar
    {
        readonly Dictionary<string, bool> _itemVisibility = new Dictionary<string, bool>();
        public bool Enabled { get; set; } = true;
        public void SetToolbarItemVisibility(string item, bool visible) => _itemVisibility[item] = visible;
    }
}
