// Stand-in for Syncfusion's DocIORenderer, Pdf and OfficeChart (not served here): writes a Word document's text as a plain PDF with PDFsharp.
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.WPFonts;
using Syncfusion.DocIO.DLS;
using Syncfusion.Pdf;

namespace Syncfusion.OfficeChart
{
    public enum ExportImageFormat { Jpeg }
}

namespace Syncfusion.DocIORenderer
{
    public class ChartRenderingOptions
    {
        public OfficeChart.ExportImageFormat ImageFormat { get; set; }
    }

    public class DocIORendererSettings
    {
        public ChartRenderingOptions ChartRenderingOptions { get; } = new ChartRenderingOptions();
    }

    // Lays the body out as text, one line per paragraph (wrapped to the page), with no pictures or charts.
    public class DocIORenderer : IDisposable
    {
        public DocIORendererSettings Settings { get; } = new DocIORendererSettings();
        public PdfDocument ConvertToPDF(WordDocument document) => new PdfDocument(document.ParagraphTexts());
        public void Dispose() { }
    }
}

namespace Syncfusion.Pdf
{
    public class PdfDocument
    {
        const double Margin = 54;
        readonly PdfSharp.Pdf.PdfDocument _pdf = new PdfSharp.Pdf.PdfDocument();

        static PdfDocument()
        {
            if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new PackagedFonts();
        }

        internal PdfDocument(IEnumerable<string> paragraphs)
        {
            var font = new XFont("Segoe WP", 11);
            double lineHeight = font.GetHeight(), y = 0;
            XGraphics g = null;
            void NewPage() { g?.Dispose(); g = XGraphics.FromPdfPage(_pdf.AddPage()); y = Margin; }
            NewPage();
            double width = g.PageSize.Width - 2 * Margin, bottom = g.PageSize.Height - Margin;
            foreach (var paragraph in paragraphs)
                foreach (var part in paragraph.Split('\n'))
                {
                    var line = "";
                    foreach (var word in part.Split(' '))
                    {
                        var next = line.Length == 0 ? word : line + " " + word;
                        if (line.Length > 0 && g.MeasureString(next, font).Width > width) { Draw(line); next = word; }
                        line = next;
                    }
                    Draw(line);
                }
            g.Dispose();

            void Draw(string text)
            {
                if (y + lineHeight > bottom) NewPage();
                if (text.Trim().Length > 0) g.DrawString(text, font, XBrushes.Black, new XPoint(Margin, y), XStringFormats.TopLeft);
                y += lineHeight;
            }
        }

        public void Save(Stream stream) => _pdf.Save(stream, false);
        public void Close() => _pdf.Dispose();

        // The font ships inside the PDFsharp package, so no system font is needed.
        sealed class PackagedFonts : IFontResolver
        {
            public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic) => new FontResolverInfo(bold ? "SegoeWPBold" : "SegoeWP", false, italic);
            public byte[] GetFont(string faceName) => faceName == "SegoeWPBold" ? FontDataHelper.SegoeWPBold : FontDataHelper.SegoeWP;
        }
    }
}
