/*
 * Defines a serializable document row type and a view model that exposes a list of those rows
 * together with a tap command. The Preserve attributes keep all members from being stripped by the
 * linker, and the DataMember names set the serialized keys.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using Xamarin.Forms;

namespace Belvevel.Ops.ViewModels.Navigation
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [DataContract]
    public class Document
    {
        /// <summary>
        /// All three members are plain strings, so the time and size are kept as text and are never
        /// parsed into dates or numbers.
        /// </summary>
        [DataMember(Name = "documentName")]
        public string DocumentName { get; set; }

        [DataMember(Name = "time")]
        public string Time { get; set; }

        [DataMember(Name = "documentSize")]
        public string DocumentSize { get; set; }
    }

    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [DataContract]
    public class DocumentsViewModel : BaseViewModelx
    {
        private Command<object> itemTappedCommand;

        /// <summary>
        /// View model constructor
        /// </summary>
        public DocumentsViewModel()
        {
        }

        public Command<object> ItemTappedCommand
        {
            // The command is created on first read and reused afterwards, so every binding gets
            // the same Command instance.
            get { return itemTappedCommand ?? (itemTappedCommand = new Command<object>(this.NavigateToNextPage)); }
        }

        /// <summary>
        /// This is serialized as documentsPageList. As a plain auto-property, replacing the
        /// collection raises no property-changed notification.
        /// </summary>
        [DataMember(Name = "documentsPageList")]
        public ObservableCollection<Document> DocumentsList
        {
            get;
            set;
        }
        private void NavigateToNextPage(object selectedItem)
        {
        }
    }
}
