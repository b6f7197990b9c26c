using Xamarin.Forms.Internals;

namespace Belvevel.Ops.ViewModels
{
    /// <summary>
    /// The e-mail field shared by the sign-in and sign-up forms (EmailEntry binds Email).
    /// </summary>
    [Preserve(AllMembers = true)]
    public class LoginViewModel : BaseViewModel
    {
        string _email;

        public virtual string Email
        {
            get => _email;
            set
            {
                _email = value;
                OnPropertyChanged(nameof(Email));
            }
        }
    }
}
