/*
 * Provides the fixed image name, header and message for a failed-payment page as bindable
 * properties that raise change notifications through the base view model. The constructor fills
 * all three values and creates a retry command bound to TryAgain.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Belvevel.Ops.ViewModels.ErrorAndEmpty
{
    /// <summary>
    /// Preserve(AllMembers) stops the Xamarin linker from stripping members, which are reached by
    /// name through data binding.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class PaymentFailedPageViewModel : BaseViewModel
    {
        #region - Backing Fields -
        string imagePath;
        string header;
        string content;
        #endregion

        #region - Constructor -
        /// <summary>
        /// Values are assigned through the setters, so each one raises a change notification during
        /// construction.
        /// </summary>
        public PaymentFailedPageViewModel()
        {
            ImagePath = "PaymentFailed.svg";
            Header = "PAYMENT FAILED";
            Content = "An error occurred while processing your payment";
            TryAgainCommand = new Command(TryAgain);
        }

        #endregion

        #region - Commands -
        public ICommand TryAgainCommand { get; set; }

        #endregion

        #region - Properties -

        public string ImagePath
        {
            get
            {
                return imagePath;
            }

            set
            {
                imagePath = value;
                // The notification is raised on every set, even when the new value equals the old
                // one.
                OnPropertyChanged(nameof(ImagePath));
            }
        }

        public string Header
        {
            get
            {
                return header;
            }

            set
            {
                header = value;
                OnPropertyChanged(nameof(Header));
            }
        }

        public string Content
        {
            get
            {
                return content;
            }

            set
            {
                content = value;
                OnPropertyChanged(nameof(Content));
            }
        }
        #endregion

        #region - Custom Commands
        void TryAgain(object obj)
        {

        }
        #endregion
    }
}
