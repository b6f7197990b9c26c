/*
 * Signs users and clients in and out, either through an external provider context or through a
 * custom credential context, and then checks the account that the shared rest service returns.
 * Login and LoginClient first reset state and replace LoginContext. When the provider is not
 * Custom they run the provider step, then sign in LoginContext and fetch the user or client. Each
 * outcome is both returned and kept in LastActionStatus. SocialLoginContext, LoginContext,
 * CurrentUser and CurrentClient persist between calls, so the logout and token methods act on
 * whatever the last login left. The registration methods create pending accounts and map the
 * status that comes back.
 */
using System;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using Belvevel.Ops.DataService;
using Belvevel.Ops.Interfaces;
using Belvevel.Ops.Models;
using Belvevel.Ops.Services;

namespace Belvevel.Ops.Security
{
    public class LoginManager
    {
        /// <summary>
        /// Backing field for LastActionStatus. The login methods write it directly, so it holds the
        /// latest outcome, including intermediate provider steps; RegisterUser never writes it.
        /// </summary>
        LoginActionStatus _loginActionStatus;
        /// <summary>
        /// Evaluated on every access, so it always resolves through the singleton's current
        /// RestService instead of a captured instance.
        /// </summary>
        IBelvevelRestService _belvevelRestService => BelvevelDataService.Instance.RestService;

        public LoginActionStatus LastActionStatus
        {
            get { return _loginActionStatus; }
            protected set { _loginActionStatus = value; }
        }
        public User CurrentUser { get; set; }
        public Client CurrentClient { get; set; }
        /// <summary>
        /// Set by LoginUserSocial or LoginClientSocial. Its Email and SocialId feed the second
        /// sign-in step, and it stays set until a logout clears it.
        /// </summary>
        public ILoginContext SocialLoginContext { get; protected set; }

        public ILoginContext LoginContext { get; protected set; }

        public LoginProvider LoginProvider { get; protected set; }

        public async Task<LoginActionStatus> Login(LoginProvider provider, UserLoginInfo loginInfo = null)
        {
            // Starting at Canceled means that any path which sets nothing else returns Canceled.
            // Examples are a Custom provider with null or empty loginInfo, or a LoginContext that
            // does not complete.
            _loginActionStatus = LoginActionStatus.Canceled;
            // Every call creates a fresh context, and the previous context is not logged out here.
            LoginContext = new CustomLoginContext();
            CurrentUser = null;
            LoginProvider = provider;

            if (provider != LoginProvider.Custom)
            {
                // Facebook throws NotSupportedException inside LoginUserSocial. That call is
                // outside the try below, so the exception reaches the caller.
                _loginActionStatus = await LoginUserSocial(provider);
                if (_loginActionStatus == LoginActionStatus.Success)
                {
                    try
                    {
                        // The provider's email, lowercased, and its SocialId are passed as the
                        // credentials for the custom context.
                        await LoginContext.Login(new UserLoginInfo(SocialLoginContext.Email.ToLower(),
                            SocialLoginContext.SocialId, LoginType.User));
                        if (LoginContext.IsCompleted)
                        {
                            // GetUser takes no arguments, so the rest service decides which
                            // account it returns; only null and Enabled are checked here.
                            var user = await _belvevelRestService.GetUser();
                            if (user == null)
                            {
                                _loginActionStatus = LoginActionStatus.UserNotRegistered;
                                return _loginActionStatus;
                            }
                            if (!user.Enabled)
                            {
                                _loginActionStatus = LoginActionStatus.UserDisabled;
                                return _loginActionStatus;
                            }

                            CurrentUser = user;
                            
                            _loginActionStatus = LoginActionStatus.Success;
                        }
                        else
                        {
                            _loginActionStatus = LoginActionStatus.Canceled;
                        }
                    }
                    catch (SecurityException)
                    {
                        // Only SecurityException is mapped, to UserNotRegistered. Other exceptions
                        // propagate, and the Custom branch below has no catch at all.
                        _loginActionStatus = LoginActionStatus.UserNotRegistered;
                    }
                }
            }
            else if (loginInfo != null && loginInfo.IsNotEmpty())
            {
                // loginInfo is used exactly as given, with no lowercasing.
                await LoginContext.Login(loginInfo);
                if (LoginContext.IsCompleted)
                {
                    var user = await _belvevelRestService.GetUser();
                    if (user == null)
                    {
                        _loginActionStatus = LoginActionStatus.UserNotRegistered;
                    }
                    else if (!user.Enabled)
                    {
                        _loginActionStatus = LoginActionStatus.UserDisabled;
                    }
                    else
                    {
                        CurrentUser = user;
                        _loginActionStatus = LoginActionStatus.Success;
                    }
                }
            }

            return _loginActionStatus;
        }

        public async Task<LoginActionStatus> LoginClient(LoginProvider provider, UserLoginInfo loginInfo = null)
        {
            _loginActionStatus = LoginActionStatus.Canceled;
            LoginContext = new CustomLoginContext();
            CurrentClient = null;
            LoginProvider = provider;

            if (provider != LoginProvider.Custom)
            {
                // On success, LoginClientSocial has already looked the client up by SocialId and
                // set CurrentClient. Any other result, such as UserNotRegistered, UserDisabled or
                // Canceled, is returned unchanged.
                _loginActionStatus = await LoginClientSocial(provider);
                if (_loginActionStatus == LoginActionStatus.Success)
                {
                    // Unlike Login, the email is not lowercased here, and LoginType.User is passed
                    // for the client sign-in as well.
                    await LoginContext.Login(new UserLoginInfo(SocialLoginContext.Email, SocialLoginContext.SocialId,
                        LoginType.User));
                    if (LoginContext.IsCompleted)
                    {
                        // When this fetch succeeds, it replaces the CurrentClient that
                        // LoginClientSocial set.
                        var client = await _belvevelRestService.GetClient();
                        if (client == null)
                        {
                            _loginActionStatus = LoginActionStatus.UserNotRegistered;
                        }
                        else if (!client.Enabled)
                        {
                            _loginActionStatus = LoginActionStatus.UserDisabled;
                        }
                        else
                        {
                            CurrentClient = client;
                            _loginActionStatus = LoginActionStatus.Success;
                        }
                    }
                    else
                    {
                        _loginActionStatus = LoginActionStatus.Canceled;
                    }
                }
            }
            else if (loginInfo != null && loginInfo.IsNotEmpty())
            {
                await LoginContext.Login(loginInfo);
                if (LoginContext.IsCompleted)
                {
                    var client = await _belvevelRestService.GetClient();
                    if (client == null)
                    {
                        _loginActionStatus = LoginActionStatus.UserNotRegistered;
                    }
                    else if (!client.Enabled)
                    {
                        _loginActionStatus = LoginActionStatus.UserDisabled;
                    }
                    else
                    {
                        CurrentClient = client;
                        _loginActionStatus = LoginActionStatus.Success;
                    }
                }
            }

            return _loginActionStatus;
        }

        public async Task<LoginActionStatus> LoginClientSocial(LoginProvider provider)
        {
              // Providers without a case, such as Custom, leave SocialLoginContext as it was.
              // AzureActiveDirectory throws before LoginProvider or the status is touched.
              switch (provider)
              {
                case LoginProvider.Facebook:
                    SocialLoginContext = new FacebookLoginContext();
                    break;
                case LoginProvider.Apple:
                    SocialLoginContext = new AppleLoginContext();
                    break;
                case LoginProvider.AzureActiveDirectory:
                    throw new NotSupportedException();
            }
            
            LoginProvider = provider;
            _loginActionStatus = LoginActionStatus.Canceled;

            await SocialLoginContext.Login(null);
            if (SocialLoginContext.IsCompleted)
            {
                        // The search filters on SocialId only and the first match is taken. The
                        // null-conditional chain turns a null result or null Items into a null
                        // client.
                        var result = await _belvevelRestService.GetClients(new ClientSearch()
                        {
                            SocialId = SocialLoginContext.SocialId
                        });
                        var client = result?.Items?.FirstOrDefault();
                        if (client == null)
                        {
                            _loginActionStatus = LoginActionStatus.UserNotRegistered;
                        }
                        else if(!client.Enabled)
                        {
                            _loginActionStatus = LoginActionStatus.UserDisabled;
                        }
                        else
                        {
                            // The search hit supplies only Id and Enabled; the full record is then
                            // fetched by Id.
                            CurrentClient = await _belvevelRestService.GetClient(client.Id);
                            _loginActionStatus = LoginActionStatus.Success;
                        }
            }

            return _loginActionStatus;
        }
        
        /// <summary>
        /// Only the social context is logged out. LoginContext is neither logged out nor cleared,
        /// unlike in LogoutUserSocial.
        /// </summary>
        public async Task LogoutClientSocial()
        {
            if (SocialLoginContext != null)
            {
                await SocialLoginContext.Logout();
            }

            CurrentClient = null;
            CurrentUser = null;
            SocialLoginContext = null;
            // Goes through the protected setter, which writes the same field the login methods
            // use.
            LastActionStatus = LoginActionStatus.Canceled;
        }

        public async Task LogoutUser()
        {
            await LogoutUserSocial();
        }

        /// <summary>
        /// Unlike LoginClientSocial, no account is looked up and LoginProvider is not set; the
        /// result only says whether the provider sign-in completed. Facebook is rejected here
        /// although clients accept it.
        /// </summary>
        protected async Task<LoginActionStatus> LoginUserSocial(LoginProvider provider)
        {
            switch (provider)
            {
                case LoginProvider.Facebook:
                    throw new NotSupportedException();
                case LoginProvider.Apple:
                    SocialLoginContext = new AppleLoginContext();
                    break;
                case LoginProvider.AzureActiveDirectory:
                    SocialLoginContext = new AADLoginContext();
                    break;
            }

            _loginActionStatus = LoginActionStatus.Canceled;

            await SocialLoginContext.Login(null);
            if (SocialLoginContext.IsCompleted)
            {
                _loginActionStatus = LoginActionStatus.Success;
            }

            return _loginActionStatus;
        }

        public async Task LogoutUserSocial()
        {
            if (SocialLoginContext != null)
            {
                await SocialLoginContext.Logout();
            }
            // LoginContext is logged out but the reference is kept, so the token methods still
            // call into it afterwards.
            if (LoginContext != null)
                await LoginContext.Logout();

            CurrentClient = null;
            CurrentUser = null;
            SocialLoginContext = null;
            LastActionStatus = LoginActionStatus.Canceled;
        }

        public string GetAccessToken()
        {
            // Reading Result blocks the calling thread until the token task finishes. A null task
            // yields null instead of throwing.
            return LoginContext.GetAccessToken()?.Result;
        }

        public async Task<string> GetAccessTokenAsync()
        {
            return await LoginContext.GetAccessToken();
        }

        /// <summary>
        /// Needs a social context from an earlier provider sign-in, which builds the user model
        /// from the given email and names.
        /// </summary>
        public async Task<LoginActionStatus> RegisterUserSocial(string email, string firstName, string lastName)
        {
            if (SocialLoginContext != null)
            {
                var result = await _belvevelRestService.CreateUserPending(SocialLoginContext.CreateUserModel(email,
                    firstName, lastName));
                // A null result or empty Id gives Error. Otherwise Approved maps to Success,
                // Pending maps to Pending, and any other status maps to Error. These returns leave
                // LastActionStatus unchanged.
                if (result != null && !string.IsNullOrEmpty(result.Id))
                {
                    if (result.Status == AccountStatus.Approved)
                    {
                        return LoginActionStatus.Success;
                    }

                    if (result.Status == AccountStatus.Pending)
                    {
                        return LoginActionStatus.Pending;
                    }

                    return LoginActionStatus.Error;
                }

                return LoginActionStatus.Error;
            }

            // This missing-context path is the only one in the method that records its result in
            // LastActionStatus.
            return _loginActionStatus = LoginActionStatus.Error;
        }
        public async Task<LoginActionStatus> RegisterUser(string email, string firstName, string lastName,
            string password)
        {
            // The email serves as both UserName and Email. FullName joins the two names with a
            // space, so "Ann" and "Lee" give "Ann Lee". The account is sent enabled with Pending
            // status, and the returned status is mapped as in RegisterUserSocial.
            var result = await _belvevelRestService.CreateUserPending(new User()
            {
                UserName = email,
                Email = email,
                FullName = $"{firstName} {lastName}",
                Enabled = true,
                Status = AccountStatus.Pending,
                Password = password
            });
            if (result != null && !string.IsNullOrEmpty(result.Id))
            {
                if (result.Status == AccountStatus.Approved)
                {
                    return LoginActionStatus.Success;
                }

                if (result.Status == AccountStatus.Pending)
                {
                    return LoginActionStatus.Pending;
                }

                return LoginActionStatus.Error;
            }

            return LoginActionStatus.Error;
        }
    }
}
