/*
 * Supplies change notification and the busy, visible and title state that page models bind to,
 * plus a shortcut to the shared REST service. Each property setter raises PropertyChanged with its
 * own name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Belvevel.Ops.DataService;
using Belvevel.Ops.Interfaces;
using Xamarin.Forms.Internals;

namespace Belvevel.Ops.ViewModels
{
    /// <summary>
    /// Change notification and the state every page model shares. It has no member named
    /// Resources, so derived models reach Properties.Resources by that name.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class BaseViewModel : INotifyPropertyChanged
    {
        bool _isBusy;
        bool _isVisible;
        string _title;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Read from the data service singleton on every access, not cached here.
        /// </summary>
        public IBelvevelRestService BelvevelRestService => BelvevelDataService.Instance.RestService;

        public bool IsBusy
        {
            get => _isBusy;
            // Raises the event on every assignment, even when the value is unchanged.
            set { _isBusy = value; OnPropertyChanged(nameof(IsBusy)); }
        }

        public bool IsVisible
        {
            get => _isVisible;
            set { _isVisible = value; OnPropertyChanged(nameof(IsVisible)); }
        }

        public string Title
        {
            get => _title;
            set { _title = value; OnPropertyChanged(nameof(Title)); }
        }

        /// <summary>
        /// CallerMemberName supplies the calling property's name when no argument is given, so
        /// derived setters can call this bare.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // With no subscribers the handler is null and nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
