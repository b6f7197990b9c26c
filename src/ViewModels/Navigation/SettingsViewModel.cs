using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Belvevel.Ops.ViewModels.Navigation
{
    /// <summary>
    /// The settings tab. IsVisible is on, so the visibility converter shows the switch to admins
    /// only; switching tells the requisition lists to load again.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class SettingsViewModel : BaseViewModel
    {
        public SettingsViewModel()
        {
            IsVisible = true;
        }

        public bool ShowAllRequisitions
        {
            get => Settings.ShowAllRequisitions;
            set
            {
                Settings.ShowAllRequisitions = value;
                OnPropertyChanged();
                MessagingCenter.Send(this, nameof(ShowAllRequisitions));
            }
        }
    }
}
