using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Belvevel.Ops.ViewModels.Navigation
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [DataContract]
    public class IconName
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// The names of the app's icons; only the list is a DataMember, read under "iconNamesList".
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [DataContract]
    public class IconNamesListViewModel : BaseViewModelx
    {
        [DataMember(Name = "iconNamesList")]
        public ObservableCollection<IconName> IconNamesList { get; set; }
    }
}
