using System.Collections.ObjectModel;
using Xamarin.Forms.Internals;

namespace Belvevel.Ops.ViewModels.Chat
{
    /// <summary>A row of the recent chats: who wrote, when, and the kind of the last message.</summary>
    [Preserve(AllMembers = true)]
    public class RecentChat
    {
        public string ImagePath { get; set; }
        public string AvailableStatus { get; set; }
        public string SenderName { get; set; }
        public string MessageType { get; set; }
        public string Time { get; set; }
        public string NotificationType { get; set; }
    }

    /// <summary>The recent chats page's sample conversations; nothing is loaded or sent.</summary>
    [Preserve(AllMembers = true)]
    public class RecentChatViewModel : BaseViewModel
    {
        public ObservableCollection<RecentChat> ChatItems { get; } = new ObservableCollection<RecentChat>
        {
            new RecentChat { SenderName = "Dana Hill", AvailableStatus = "Available", MessageType = "Mail", Time = "09:12", NotificationType = "Mail" },
            new RecentChat { SenderName = "Chris Park", AvailableStatus = "Away", MessageType = "Video", Time = "Yesterday" },
            new RecentChat { SenderName = "Terry Wong", AvailableStatus = "Busy", MessageType = "Pdf", Time = "Monday" }
        };
    }
}
