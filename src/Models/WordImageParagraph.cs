using Syncfusion.DocIO.DLS;

namespace Belvevel.Ops.Models
{
    /// <summary>
    /// Where a signature picture was merged: the paragraph and the item index within it.
    /// </summary>
    public class WordImageParagraph
    {
        public WParagraph Paragraph { get; set; }
        public int Index { get; set; }
    }
}
