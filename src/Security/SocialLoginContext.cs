/*
 * Holds the account a social provider returned and turns it into Client or User models for the
 * app's server. Each provider's Login fills the protected-set fields; Logout and GetAccessToken
 * work on the shared AccessToken.
 */
using System.Threading.Tasks;
using Belvevel.Ops.Models;

namespace Belvevel.Ops.Security
{
    /// <summary>
    /// What the social providers share: the account the provider returned. The provider's own token
    /// is not sent to the app's server, which issues its own through CustomLoginContext.
    /// </summary>
    public abstract class SocialLoginContext : ILoginContext
    {
        public string SocialId { get; protected set; }
        public string FirstName { get; protected set; }
        public string LastName { get; protected set; }
        public string Email { get; protected set; }
        public bool IsCompleted { get; protected set; }
        /// <summary>
        /// Only derived providers set this; GetAccessToken hands out whatever the last Login
        /// stored, or null after Logout.
        /// </summary>
        protected string AccessToken { get; set; }

        public abstract Task Login(UserLoginInfo loginInfo = null);

        /// <summary>
        /// Virtual so a provider can clear its own platform state before calling this, as the Azure
        /// AD context does.
        /// </summary>
        public virtual Task Logout()
        {
            AccessToken = null;
            IsCompleted = false;
            return Task.CompletedTask;
        }

        public Task<string> GetAccessToken() => Task.FromResult(AccessToken);

        /// <summary>
        /// Each null override falls back to the provider's value: overrideFirstName "Ann",
        /// overrideLastName null and LastName "Lee" give Name "Ann Lee". If both first-name values
        /// are null, the name starts with a space.
        /// </summary>
        public Client CreateClientModel(string overrideEmail, string overrideFirstName, string overrideLastName)
        {
            return new Client
            {
                SocialId = SocialId,
                Email = overrideEmail ?? Email,
                UserName = overrideEmail ?? Email,
                Name = $"{overrideFirstName ?? FirstName} {overrideLastName ?? LastName}",
                Enabled = true
            };
        }

        /// <summary>
        /// Unlike CreateClientModel, the arguments are used as given with no fallback, and the new
        /// user starts Pending.
        /// </summary>
        public User CreateUserModel(string email, string firstName, string lastName)
        {
            return new User
            {
                SocialId = SocialId,
                UserName = email,
                Email = email,
                FullName = $"{firstName} {lastName}",
                Enabled = true,
                Status = AccountStatus.Pending
            };
        }
    }
}
