namespace Belvevel.Ops.Security
{
    /// <summary>
    /// The account Sign in with Apple returns.
    /// </summary>
    public class AppleAccount
    {
        public string UserId { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Token { get; set; }
    }
}
