/*
 * Provides the fixed image name, header and message for an empty-list page as bindable properties
 * that raise change notifications through the base view model. The constructor fills all three
 * values and creates a back command bound to GoBack.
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
    public class NoTasksPageViewModel : BaseViewModel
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
        public NoTasksPageViewModel()
        {
            ImagePath = "NoTasks.svg";
            Header = "NO ITEMS";
            Content = "You haven’t created any items yet";
            GoBackCommand = new Command(GoBack);
        }

        #endregion

        #region - Commands -
        public ICommand GoBackCommand { get; set; }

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
        void GoBack(object obj)
        {

        }
        #endregion
    }
}
