namespace Belvevel.Ops.Models.Notification
{
    /// <summary>
    /// A row of a notification list (the payment history), carrying its source item in Data.
    /// </summary>
    public class TaskNotificationsListModel<T>
    {
        public T Data { get; set; }
        public string UserName { get; set; }
        public string BackgroundColor { get; set; }
        public string Description { get; set; }
        public string Detail { get; set; }
        public string TaskID { get; set; }
        public string Time { get; set; }
        public bool IsRead { get; set; }
    }
}
