/*
 * Models a staff user, the user's card and sign-in credentials. User keeps its signature points as
 * text through SignaturePointText and starts with an empty CreditCard as PaymentInfo.
 * CreditCard.Validate checks the holder name, the number (length and the Luhn check in
 * PassesLuhn), the expiry and the security code. It collects every failed check into one message
 * rather than stopping at the first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Belvevel.Ops.Models
{
    /// <summary>
    /// A staff user. SignaturePoints is the point form of SignaturePointsString, which is what is
    /// stored.
    /// </summary>
    public partial class User : BaseModel, ISignature
    {
        public string UserName { get; set; }
        public string Email { get; set; }
        public string FullName { get; set; }
        public string PhoneNumber { get; set; }
        public string Password { get; set; }
        public string SocialId { get; set; }
        public bool Enabled { get; set; }
        public bool IsAdmin { get; set; }
        public AccountStatus Status { get; set; }
        /// <summary>
        /// Starts non-null, so card fields can be read or bound before any card is assigned.
        /// </summary>
        public CreditCard PaymentInfo { get; set; } = new CreditCard();
        public byte[] Signature { get; set; }
        public string SignaturePointsString { get; set; }
        [JsonIgnore]
        public Point[] SignaturePoints
        {
            get => SignaturePointText.Parse(SignaturePointsString);
            set => SignaturePointsString = SignaturePointText.Format(value);
        }
    }

    /// <summary>
    /// A user's card. Validate returns null when every field passes.
    /// </summary>
    public class CreditCard : ICreditCard
    {
        public string CardHolderName { get; set; }
        public string CreditCardNumber { get; set; }
        public int ExpiryMonth { get; set; }
        public int ExpiryYear { get; set; }
        public string CvvNumber { get; set; }
        public Address BillingAddress { get; set; }
        public bool IsActive { get; set; }

        public Task<string> Validate()
        {
            var errors = new List<string>();
            if (string.IsNullOrWhiteSpace(CardHolderName))
                errors.Add("The card holder name is missing.");
            // Spaces and dashes are dropped first, so grouped input such as "1234 5678" is checked
            // as its digits alone. A null number becomes empty and fails the length test.
            var digits = new string((CreditCardNumber ?? "").Where(c => c != ' ' && c != '-').ToArray());
            if (digits.Length < 12 || digits.Length > 19 || !digits.All(char.IsDigit) || !PassesLuhn(digits))
                errors.Add("The card number is not valid.");
            // A year below 100 is taken as 20xx, so 5 becomes 2005. Months are then compared as
            // year*12+month, so a card whose expiry month is the current month still passes.
            var year = ExpiryYear < 100 ? 2000 + ExpiryYear : ExpiryYear;
            if (ExpiryMonth < 1 || ExpiryMonth > 12)
                errors.Add("The expiry month is not valid.");
            else if (year * 12 + ExpiryMonth < DateTime.Today.Year * 12 + DateTime.Today.Month)
                errors.Add("The card has expired.");
            // Accepts three or four digits only; null fails.
            if (CvvNumber == null || CvvNumber.Length < 3 || CvvNumber.Length > 4 || !CvvNumber.All(char.IsDigit))
                errors.Add("The security code is not valid.");
            // Returns an already completed Task. The messages are joined with spaces, and the
            // result is null when no check failed.
            return Task.FromResult(errors.Count == 0 ? null : string.Join(" ", errors));
        }

        /// <summary>
        /// Walks from the rightmost digit, doubling every second one and subtracting 9 from any
        /// double over 9. "59" gives 9 + (10 - 9) = 10, which ends in 0 and passes.
        /// </summary>
        static bool PassesLuhn(string digits)
        {
            var sum = 0;
            for (int i = 0; i < digits.Length; i++)
            {
                var d = digits[digits.Length - 1 - i] - '0';
                if (i % 2 == 1 && (d *= 2) > 9)
                    d -= 9;
                sum += d;
            }
            return sum % 10 == 0;
        }
    }

    /// <summary>
    /// Sign-in credentials: Password holds the password, or the social id after a social sign-in.
    /// </summary>
    public class UserLoginInfo
    {
        public UserLoginInfo()
        {
        }

        public UserLoginInfo(string email, string password, LoginType type)
        {
            Email = email;
            Password = password;
            LoginType = type;
        }

        public string Email { get; set; }
        public string Password { get; set; }
        public LoginType LoginType { get; set; }

        /// <summary>
        /// Whitespace-only values count as present.
        /// </summary>
        public bool IsNotEmpty() => !string.IsNullOrEmpty(Email) && !string.IsNullOrEmpty(Password);
    }
}
