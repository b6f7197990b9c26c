using System.Collections;
using System.Collections.Generic;
using Belvevel.Ops.Models;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace Belvevel.Ops.Behaviors.Navigation
{
    /// <summary>
    /// Groups the client list under the first letter of each client's name, the Key its group
    /// header shows. The groups keep the order the server sorted the clients in, so reversing the
    /// sort reverses the groups too.
    /// </summary>
    public class ClientsListViewBehavior : Behavior<SfListView>
    {
        protected override void OnAttachedTo(SfListView listView)
        {
            base.OnAttachedTo(listView);
            listView.DataSource.GroupDescriptors.Add(new GroupDescriptor
            {
                PropertyName = "Name",
                KeySelector = item =>
                {
                    var name = (item as ClientSearchResult)?.Name;
                    return string.IsNullOrEmpty(name) ? "#" : name.Substring(0, 1).ToUpperInvariant();
                },
                Comparer = Comparer<GroupResult>.Create((a, b) =>
                    ((IList)listView.ItemsSource).IndexOf(a.Items[0]).CompareTo(((IList)listView.ItemsSource).IndexOf(b.Items[0])))
            });
        }
    }
}
