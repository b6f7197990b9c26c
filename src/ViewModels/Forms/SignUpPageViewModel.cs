/*
 * Backs a registration form built on the login view model. When the login manager holds a social
 * login context, the names and email are prefilled and sign-up uses the social registration, which
 * takes no password. IsReadOnly is recomputed by the Email, FirstName and LastName setters, and it
 * gates the sign-up command through CanExecuteSignUpCommand and ChangeCanExecute. Sign-up
 * normalizes the email, registers through the login manager, and on a Pending result shows a toast
 * and pops the page. The login command logs out and pops.
 */
using System.Threading.Tasks;
using Belvevel.Helpers;
using Xamarin.Forms;
using Belvevel.Ops.Properties;
using System;
using Xamarin.Forms.Internals;
using Belvevel.Ops.Security;

namespace Belvevel.Ops.ViewModels.Forms
{
    [Preserve(AllMembers = true)]
    public class SignUpPageViewModel : LoginViewModel
    {
        #region - Backing Fields -
        string _firstName;
        string _lastName;
        bool _isReadOnly;
        bool _isSocialSignUp;
        string _password;
        string _confirmPassword;
        #endregion

        #region - Constructor -
        public SignUpPageViewModel()
        {
            // The backing fields are set directly, so the names skip their setters during
            // construction. Validity is computed once at the end of the constructor.
            var socialLoginContext = App.LoginManager.SocialLoginContext;
            if (socialLoginContext != null)
            {
                _firstName = socialLoginContext.FirstName;
                _lastName = socialLoginContext.LastName;
                base.Email = socialLoginContext.Email;
                _isSocialSignUp = true;
            }

            LoginCommand = new Command(async (obj) => await LoginClicked(obj));
            SignUpCommand = new Command(async (obj) => await SignUpClicked(obj), CanExecuteSignUpCommand);
            // Sign-up starts enabled only when the prefilled names and email are valid; the Email,
            // FirstName and LastName setters check again on each edit.
            IsReadOnly = IsViewInvalid;
        }
        #endregion

        #region - Properties -

        /// <summary>
        /// True when the email fails the helper check or either name is null or empty.
        /// Whitespace-only names still count as present.
        /// </summary>
        bool IsViewInvalid
        {
            get
            {
                return !EmailHelpers.CheckValidEmail(Email) || string.IsNullOrEmpty(_firstName) || string.IsNullOrEmpty(_lastName);
            }
        }

        public override string Email
        {
            get
            {
                return base.Email;
            }
            // Storage is left to the base setter, and validity is checked again on every
            // assignment.
            set
            {
                base.Email = value;
                IsReadOnly = IsViewInvalid;
            }
        }

        public string FirstName
        {
            get
            {
                return _firstName;
            }
            set
            {
                // An equal value returns early, skipping the revalidation and the notification.
                if (_firstName == value)
                    return;
                _firstName = value;
                IsReadOnly = IsViewInvalid;
                OnPropertyChanged(nameof(FirstName));
            }
        }

        public string LastName
        {
            get
            {
                return _lastName;
            }
            set
            {
                if (_lastName == value)
                    return;
                _lastName = value;
                IsReadOnly = IsViewInvalid;
                OnPropertyChanged(nameof(LastName));
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }
            set
            {
                if (_isReadOnly == value)
                    return;

                _isReadOnly = value;
                // ChangeCanExecute makes controls bound to SignUpCommand query
                // CanExecuteSignUpCommand again. This happens only when the flag actually changes.
                SignUpCommand.ChangeCanExecute();
                OnPropertyChanged(nameof(IsReadOnly));
            }
        }

        public bool IsSocialSignUp
        {
            get
            {
                return _isSocialSignUp;
            }
            set
            {
                _isSocialSignUp = value;
                OnPropertyChanged(nameof(IsSocialSignUp));
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                if (_password == value)
                    return;
                _password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        public string ConfirmPassword
        {
            get
            {
                return _confirmPassword;
            }
            set
            {
                if (_confirmPassword == value)
                    return;
                _confirmPassword = value;
                OnPropertyChanged(nameof(ConfirmPassword));
            }
        }

        public Command LoginCommand { get; set; }
        public Command SignUpCommand { get; set; }

        async Task LoginClicked(object obj)
        {
            // Logout runs before the page is popped.
            await App.LoginManager.LogoutUser();
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        #endregion

        #region Custom Commands

        async Task SignUpClicked(object obj)
        {
            App.ShowLoading(string.Empty, true);
            try
            {
                LoginActionStatus actionStatus = LoginActionStatus.Canceled;
                // The password match is checked only on the standard path. A mismatch clears both
                // fields and leaves the status Canceled, so nothing else follows.
                if (!_isSocialSignUp)
                {
                    if (Password != ConfirmPassword)
                    {
                        await App.DisplayAlert(Resources.Error, Resources.PasswordDontMatch, Resources.OK);
                        Password = string.Empty;
                        ConfirmPassword = string.Empty;
                    }
                    else
                    {
                        actionStatus = await App.LoginManager.RegisterUser(Email.Trim().ToLower(), FirstName, LastName, Password);
                    }
                }
                else
                {
                    // The social path also trims both names.
                    actionStatus = await App.LoginManager.RegisterUserSocial(Email.Trim().ToLower(), FirstName.Trim(), LastName.Trim());
                }

                // Only Pending counts as success. Any other status leaves the user on the page
                // with no message from this method.
                if (actionStatus == LoginActionStatus.Pending)
                {
                    App.Toast(Resources.SignUpSuccess, 10000);
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                await App.DisplayAlert(Resources.Error, ex.Message, Resources.OK);
            }
            finally
            {
                App.HideLoading();
            }
        }

        /// <summary>
        /// Enabled exactly when IsReadOnly is false, that is, when the form is valid.
        /// </summary>
        bool CanExecuteSignUpCommand(object arg)
        {
            return !IsReadOnly;
        }

        #endregion
    }
}
