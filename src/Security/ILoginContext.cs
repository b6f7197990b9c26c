/*
 * Exposes the signed-in identity plus login, logout and access-token calls, and builds Client or
 * User models from an email and names. Login's info parameter defaults to null, so it can be
 * called with no arguments.
 */
using Belvevel.Ops.Models;
using System.Threading.Tasks;

namespace Belvevel.Ops.Security
{
    public interface ILoginContext
    {
        string SocialId { get; }
        string FirstName { get; }
        string LastName { get; }
        string Email { get; }
        bool IsCompleted { get; }
        Task Login(UserLoginInfo loginInfo = null);
        Task Logout();
        Task<string> GetAccessToken();
        Client CreateClientModel(string overrideEmail, string overrideFirstName, string overrideLastName);
        User CreateUserModel(string email, string firstName, string lastName);
    }
}
