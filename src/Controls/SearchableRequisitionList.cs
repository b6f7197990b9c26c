using Syncfusion.ListView.XForms;

namespace Belvevel.Ops.Controls
{
    /// <summary>The requisition list of a status tab.</summary>
    public class SearchableRequisitionList : SfListView
    {
    }
}
