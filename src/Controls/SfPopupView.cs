using Xamarin.Forms;

namespace Belvevel.Ops.Controls
{
    /// <summary>
    /// The app's alert popup: shows a message with one dismiss button over the current page.
    /// </summary>
    public class SfPopupView
    {
        public void ShowPopUp(string title, string message, string cancel)
        {
            Application.Current?.MainPage?.DisplayAlert(title, message, cancel);
        }
    }
}
