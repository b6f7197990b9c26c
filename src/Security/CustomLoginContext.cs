using System.Threading.Tasks;
using Belvevel.Ops.DataService;
using Belvevel.Ops.Models;

namespace Belvevel.Ops.Security
{
    /// <summary>
    /// Username and password (or social id) sign-in against the app's own server; holds the bearer
    /// token every request sends. A 401 from the server surfaces as a SecurityException.
    /// </summary>
    public class CustomLoginContext : ILoginContext
    {
        string _token;

        public string SocialId { get; protected set; }
        public string FirstName { get; protected set; }
        public string LastName { get; protected set; }
        public string Email { get; protected set; }
        public bool IsCompleted { get; protected set; }

        public async Task Login(UserLoginInfo loginInfo = null)
        {
            IsCompleted = false;
            if (loginInfo == null || !loginInfo.IsNotEmpty())
                return;

            var response = await BelvevelDataService.Instance.RestService.Authenticate(loginInfo);
            _token = response?.Token;
            Email = loginInfo.Email;
            IsCompleted = !string.IsNullOrEmpty(_token);
        }

        public Task Logout()
        {
            _token = null;
            IsCompleted = false;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Already completed, so a caller may block on it from the UI thread.
        /// </summary>
        public Task<string> GetAccessToken() => Task.FromResult(_token);

        public Client CreateClientModel(string overrideEmail, string overrideFirstName, string overrideLastName)
        {
            return new Client { Email = overrideEmail, UserName = overrideEmail, Name = $"{overrideFirstName} {overrideLastName}" };
        }

        public User CreateUserModel(string email, string firstName, string lastName)
        {
            return new User { Email = email, UserName = email, FullName = $"{firstName} {lastName}", Enabled = true, Status = AccountStatus.Pending };
        }
    }
}
