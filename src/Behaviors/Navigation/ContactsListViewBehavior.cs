using System.Collections;
using System.Collections.Generic;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace Belvevel.Ops.Behaviors.Navigation
{
    /// <summary>
    /// Groups a contacts list under the first letter of each contact's company (or name), the Key
    /// its group header shows. The groups keep the order the server sorted the contacts in.
    /// </summary>
    public class ContactsListViewBehavior : Behavior<SfListView>
    {
        protected override void OnAttachedTo(SfListView listView)
        {
            base.OnAttachedTo(listView);
            listView.DataSource.GroupDescriptors.Add(new GroupDescriptor
            {
                PropertyName = "CompanyName",
                KeySelector = item =>
                {
                    var name = (item.GetType().GetProperty("CompanyName") ?? item.GetType().GetProperty("Name"))?.GetValue(item) as string;
                    return string.IsNullOrEmpty(name) ? "#" : name.Substring(0, 1).ToUpperInvariant();
                },
                Comparer = Comparer<GroupResult>.Create((a, b) =>
                    ((IList)listView.ItemsSource).IndexOf(a.Items[0]).CompareTo(((IList)listView.ItemsSource).IndexOf(b.Items[0])))
            });
        }
    }
}
