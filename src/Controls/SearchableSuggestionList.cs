using Syncfusion.ListView.XForms;

namespace Belvevel.Ops.Controls
{
    /// <summary>The list of document templates a new requisition can start from.</summary>
    public class SearchableSuggestionList : SfListView
    {
    }
}
