// Stand-in for Syncfusion's DocIO (not served here): opens a .docx with DocumentFormat.OpenXml and mail-merges its MERGEFIELDs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Syncfusion.DocIO
{
    public enum FormatType { Automatic, Docx }
}

namespace Syncfusion.DocIO.DLS
{
    public class WordDocument : IDisposable
    {
        internal readonly WordprocessingDocument Package;

        public WordDocument(Stream stream, FormatType type)
        {
            // Reads the document from where the stream stands.
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            Package = WordprocessingDocument.Open(copy, true);
            MailMerge = new MailMerge(this);
        }

        public MailMerge MailMerge { get; }

        public void Save(Stream stream, FormatType type)
        {
            using (Package.Clone(stream)) { }
        }

        public void Dispose() => Package.Dispose();

        internal IEnumerable<OpenXmlPart> Parts()
        {
            var main = Package.MainDocumentPart;
            return new OpenXmlPart[] { main }.Concat(main.HeaderParts).Concat(main.FooterParts);
        }

        internal IEnumerable<string> ParagraphTexts() =>
            Package.MainDocumentPart.Document.Body.Descendants<W.Paragraph>().Select(p => string.Concat(p.Descendants().Select(
                e => e is W.Text t ? t.Text : e is W.TabChar ? "    " : e is W.Break ? "\n" : "")));
    }

    public class MailMergeDataTable
    {
        public MailMergeDataTable(string groupName, IEnumerable sourceData) { SourceData = sourceData; }
        internal IEnumerable SourceData { get; }
    }

    public class MergeImageFieldEventArgs : EventArgs
    {
        internal MergeImageFieldEventArgs(WMergeField field) { CurrentMergeField = field; FieldName = field.FieldName.Substring(MailMerge.ImagePrefix.Length); }
        public string FieldName { get; }
        public WMergeField CurrentMergeField { get; }
        public Stream ImageStream { get; set; }
    }

    public class MailMerge
    {
        internal const string ImagePrefix = "Image:";
        readonly WordDocument _document;

        internal MailMerge(WordDocument document) { _document = document; }

        public event EventHandler<MergeImageFieldEventArgs> MergeImageField;

        // Merges the table's first record (an IDictionary<string, object>) into every merge field; unknown names merge as empty text.
        public void ExecuteGroup(MailMergeDataTable table)
        {
            var record = table.SourceData.OfType<IDictionary<string, object>>().FirstOrDefault() ?? new Dictionary<string, object>();
            foreach (var part in _document.Parts())
                foreach (var p in part.RootElement.Descendants<W.Paragraph>().ToList())
                {
                    var paragraph = new WParagraph(p);
                    for (int i = 0; i < paragraph.Items.Count; i++)
                        if (paragraph.Items[i] is WMergeField field)
                            paragraph.Items[i] = Merge(part, field, record);
                }
        }

        ParagraphItem Merge(OpenXmlPart part, WMergeField field, IDictionary<string, object> record)
        {
            ParagraphItem item = null;
            if (field.FieldName.StartsWith(ImagePrefix, StringComparison.OrdinalIgnoreCase))
            {
                var args = new MergeImageFieldEventArgs(field);
                MergeImageField?.Invoke(this, args);
                var bytes = new MemoryStream();
                if (args.ImageStream != null) { args.ImageStream.Position = 0; args.ImageStream.CopyTo(bytes); }
                item = WPicture.Create(part, bytes.ToArray());
            }
            else if (record.TryGetValue(field.FieldName, out var value) && value != null)
                item = new ParagraphItem(field.TextRun(value.ToString()));
            item = item ?? new ParagraphItem(field.TextRun(""));
            field.Elements[0].InsertBeforeSelf(item.Elements[0]);
            field.Elements.ForEach(e => e.Remove());
            return item;
        }
    }

    public class WParagraph
    {
        // One item per child of the paragraph; a complex field (begin..end runs) is one item.
        internal WParagraph(W.Paragraph p)
        {
            List<OpenXmlElement> open = null;
            int depth = 0;
            foreach (var e in p.ChildElements.Where(e => !(e is W.ParagraphProperties)))
            {
                (open = open ?? new List<OpenXmlElement>()).Add(e);
                foreach (var c in e.Elements<W.FieldChar>())
                    depth += c.FieldCharType == W.FieldCharValues.Begin ? 1 : c.FieldCharType == W.FieldCharValues.End ? -1 : 0;
                if (depth > 0) continue;
                Items.Add(Item(open));
                open = null;
                depth = 0;
            }
            if (open != null) Items.Add(new ParagraphItem(open.ToArray()));
        }

        public List<ParagraphItem> Items { get; } = new List<ParagraphItem>();

        ParagraphItem Item(List<OpenXmlElement> elements)
        {
            var code = elements[0] is W.SimpleField f ? f.Instruction?.Value
                : string.Concat(elements.SelectMany(e => e.Descendants<W.FieldCode>()).Select(c => c.Text));
            var name = MergeFieldName(code ?? "");
            if (name != null) return new WMergeField(this, name, elements);
            var drawing = elements[0].GetFirstChild<W.Drawing>();
            return drawing != null ? new WPicture(elements[0], drawing) : new ParagraphItem(elements.ToArray());
        }

        static string MergeFieldName(string code)
        {
            var s = code.Trim();
            if (!s.StartsWith("MERGEFIELD ", StringComparison.OrdinalIgnoreCase)) return null;
            s = s.Substring(11).Trim();
            if (s.StartsWith("\"")) { int q = s.IndexOf('"', 1); return q > 0 ? s.Substring(1, q - 1) : s.Substring(1); }
            int end = s.IndexOfAny(new[] { ' ', '\\' });
            return end < 0 ? s : s.Substring(0, end);
        }
    }

    public class ParagraphItem
    {
        internal readonly List<OpenXmlElement> Elements;
        internal ParagraphItem(params OpenXmlElement[] elements) { Elements = elements.ToList(); }
    }

    public class WMergeField : ParagraphItem
    {
        internal WMergeField(WParagraph owner, string name, List<OpenXmlElement> elements) : base(elements.ToArray()) { OwnerParagraph = owner; FieldName = name; }
        internal string FieldName { get; }
        public WParagraph OwnerParagraph { get; }

        // A run with the field's result formatting; line breaks in the text become w:br.
        internal W.Run TextRun(string text)
        {
            var runs = Elements.SelectMany(e => e is W.Run r ? new[] { r } : e.Elements<W.Run>()).ToList();
            var props = (runs.FirstOrDefault(r => r.GetFirstChild<W.Text>() != null) ?? runs.FirstOrDefault())?.RunProperties;
            var run = new W.Run();
            if (props != null) run.Append(props.CloneNode(true));
            var lines = text.Replace("\r\n", "\n").Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                if (i > 0) run.Append(new W.Break());
                run.Append(new W.Text(lines[i]) { Space = SpaceProcessingModeValues.Preserve });
            }
            return run;
        }
    }
}
