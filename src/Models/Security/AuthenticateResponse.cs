namespace Belvevel.Ops.Models.Security
{
    /// <summary>
    /// The reply of auth/token: the bearer token for later requests.
    /// </summary>
    public class AuthenticateResponse
    {
        public string Token { get; set; }
    }

    /// <summary>
    /// What the platform's directory sign-in returns.
    /// </summary>
    public class AzureAuthenticateResponse
    {
        public string AccessToken { get; set; }
        public string UserId { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
