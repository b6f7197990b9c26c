using Syncfusion.ListView.XForms;

namespace Belvevel.Ops.Controls
{
    /// <summary>The list of clients; its rows group under the headers its behaviour sets.</summary>
    public class SearchableClientsList : SfListView
    {
    }
}
