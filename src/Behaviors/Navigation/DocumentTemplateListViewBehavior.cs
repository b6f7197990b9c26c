using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace Belvevel.Ops.Behaviors.Navigation
{
    /// <summary>
    /// Groups the template list by Type, the key its DataSource sorts on, under the list's group
    /// headers.
    /// </summary>
    public class DocumentTemplateListViewBehavior : Behavior<SfListView>
    {
        protected override void OnAttachedTo(SfListView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.DataSource.GroupDescriptors.Add(new GroupDescriptor { PropertyName = "Type" });
        }
    }
}
