using System.Text.RegularExpressions;

namespace Belvevel.Helpers
{
    public static class EmailHelpers
    {
        static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s.]+$");

        /// <summary>
        /// True for text shaped like name@domain.tld (surrounding spaces ignored); false for null.
        /// </summary>
        public static bool CheckValidEmail(string email) => email != null && EmailPattern.IsMatch(email.Trim());
    }
}
