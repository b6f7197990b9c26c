using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace Belvevel.Ops.Behaviors
{
    /// <summary>Groups the requisition rows by their type, under the list's group headers.</summary>
    public class RequisitionListViewBehavior : Behavior<SfListView>
    {
        protected override void OnAttachedTo(SfListView listView)
        {
            listView.DataSource.GroupDescriptors.Add(new GroupDescriptor { PropertyName = "Type" });
            base.OnAttachedTo(listView);
        }
    }
}
