// Stand-in for Acr.UserDialogs (not served here): the dialog service the app calls; the platform sets Instance.
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public enum MaskType { Black, None }

    public enum ToastPosition { Bottom }

    public class ToastConfig
    {
        public ToastConfig(string message) { Message = message; }
        public string Message { get; }
        public TimeSpan Duration { get; set; } = TimeSpan.FromSeconds(3);
        public System.Drawing.Color? BackgroundColor { get; set; }
        public ToastPosition Position { get; set; }
    }

    public interface IProgressDialog : IDisposable
    {
        string Title { get; set; }
        void Show();
        void Hide();
    }

    public interface IUserDialogs
    {
        IProgressDialog Loading(string title, Action onCancel, string cancelText, bool show, MaskType? maskType);
        void Toast(ToastConfig config);
        /// <summary>
        /// Takes only the message here; the library's ConfirmAsync also accepts a title, button
        /// texts and a cancellation token.
        /// </summary>
        Task<bool> ConfirmAsync(string message);
        Task AlertAsync(string message);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; }
    }
}
