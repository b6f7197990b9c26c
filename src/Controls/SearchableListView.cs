using Syncfusion.ListView.XForms;

namespace Belvevel.Ops.Controls
{
    /// <summary>The document-template list; the page's search reloads its items, so it adds nothing of its own.</summary>
    public class SearchableListView : SfListView
    {
    }
}
