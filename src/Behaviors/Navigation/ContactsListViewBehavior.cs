using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace Belvevel.Ops.Behaviors.Navigation
{
    /// <summary>Groups a list's rows under the first letter of their Name, the Key of the group headers.</summary>
    public class ContactsListViewBehavior : Behavior<SfListView>
    {
        protected override void OnAttachedTo(SfListView listView)
        {
            base.OnAttachedTo(listView);
            listView.DataSource.GroupDescriptors.Add(new GroupDescriptor
            {
                PropertyName = "Name",
                KeySelector = item => (item?.GetType().GetProperty("Name")?.GetValue(item) as string)?.Substring(0, 1).ToUpperInvariant()
            });
        }
    }
}
