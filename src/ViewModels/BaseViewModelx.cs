using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Belvevel.Ops.ViewModels
{
    /// <summary>
    /// Base of the list models read from the app's data files: the text the list is searched for
    /// and the back button. Neither is a DataMember, so neither is read from the data.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class BaseViewModelx
    {
        private Command<View> backButtonCommand;

        public string SearchText { get; set; }

        /// <summary>
        /// The back button passes itself, so it goes back on the navigation of the page it is on.
        /// </summary>
        public Command<View> BackButtonCommand
        {
            get { return backButtonCommand ?? (backButtonCommand = new Command<View>(async button => await button.Navigation.PopAsync())); }
        }
    }
}
