using Syncfusion.ListView.XForms;

namespace Belvevel.Ops.Controls
{
    /// <summary>The list of contacts (accounts); its rows group under the headers its behaviour sets.</summary>
    public class SearchableContactsList : SfListView
    {
    }
}
