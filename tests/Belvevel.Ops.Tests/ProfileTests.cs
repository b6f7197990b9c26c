/*
 * Tests the signed-in admin's profile: editing the phone number, entering credit card info with
 * validation, and drawing an eSignature. Each change is checked against the server's users record
 * u1 only after Save. Admin reads one key of that stored record, so it reflects what Save sent
 * rather than the values on screen. CreditCard.Validate is also called directly with a table of
 * inputs to pin down its combined error messages.
 */
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Belvevel.Ops.Models;
using Belvevel.Ops.Server;
using Belvevel.Ops.Services;
using Platform;
using Xunit;

namespace Belvevel.Ops.Tests
{
    [Collection("app")]
    public class ProfileTests
    {
        readonly AppFixture _app;
        public ProfileTests(AppFixture app) => _app = app;

        TextScreen Profile()
        {
            var screen = _app.SignIn();
            screen.Do("tap Profile");
            return screen;
        }

        /// <summary>
        /// Returns the JsonNode for the key. It is null when the stored value is null, which the
        /// signature test relies on.
        /// </summary>
        static JsonNode Admin(string key) => ServerHost.Records("users").Single(u => (string)u["Id"] == "u1")[key];

        [Fact]
        public void ProfileShowsTheUserAndSavesAnEditedPhone()
        {
            var screen = Profile();
            var text = screen.Render();
            Assert.Contains("Avery Morgan", text);
            Assert.Contains("admin@belvevel.test", text);
            Assert.Contains("Entry: 416-555-0101", text);
            screen.Do("type Phone 416-555-9999");
            Assert.Contains("[toast] " + Properties.Resources.UpdatedSuccess, screen.Do("tap Save"));
            // The new phone number reaches the server only through Save.
            Assert.Equal("416-555-9999", (string)Admin("PhoneNumber"));
        }

        [Fact]
        public void AnInvalidCardIsRefusedAndAValidOneKept()
        {
            var screen = Profile();
            screen.Do("tap Credit Card Info");
            // This number differs in its last digit from one the validator accepts, so the check
            // looks at more than the number's length and format.
            screen.Do("type Card Number 4242 4242 4242 4241");
            Assert.Contains("The card number is not valid.", screen.Do("tap Apply"));
            screen.Do("ok");
            screen.Do("type Card Number 4111 1111 1111 1111");
            screen.Do("type Expiry Year 2031");
            // A valid card is applied and returns to the profile, which lists Credit Card Info.
            Assert.Contains("Credit Card Info", screen.Do("tap Apply"));
            screen.Do("tap Save");
            // The card is written to PaymentInfo only when the profile itself is saved.
            Assert.Equal("4111 1111 1111 1111", (string)Admin("PaymentInfo")["CreditCardNumber"]);
            Assert.Equal(2031, (int)Admin("PaymentInfo")["ExpiryYear"]);
        }

        [Theory]
        [InlineData("4242424242424242", 12, 2030, "123", null)]
        [InlineData("4242-4242-4242-4242", 12, 30, "1234", null)]
        [InlineData("4242424242424242", 1, 2020, "123", "The card has expired.")]
        [InlineData("4242424242424242", 13, 2030, "123", "The expiry month is not valid.")]
        [InlineData("4242424242424242", 12, 2030, "12a", "The security code is not valid.")]
        [InlineData(null, 0, 0, null, "The card holder name is missing. The card number is not valid. The expiry month is not valid. The security code is not valid.")]
        public async Task CardValidationNamesWhatFailed(string number, int month, int year, string cvv, string message)
        {
            // The holder name is set only when a number is given, so only the last row lacks a
            // holder.
            var card = new CreditCard { CardHolderName = number == null ? null : "A B", CreditCardNumber = number, ExpiryMonth = month, ExpiryYear = year, CvvNumber = cvv };
            Assert.Equal(message, await card.Validate());
        }

        [Fact]
        public async Task ASignatureIsStoredAndClearingEmptiesIt()
        {
            var screen = Profile();
            screen.Do("tap eSignature");
            // Points are entered as space-separated "x,y" pairs.
            screen.Do("type Points 10,10 20,20 40,15");
            Assert.Contains("Credit Card Info", screen.Do("tap Apply"));
            var user = App.LoginManager.CurrentUser;
            Assert.Equal("10,10 20,20 40,15", user.SignaturePointsString);
            // Applying renders the points to image bytes that start with the PNG file signature.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, user.Signature.Take(4));
            screen.Do("tap Save");
            Assert.Equal("10,10 20,20 40,15", (string)Admin("SignaturePointsString"));
            // The server returns the same image bytes that the signed-in user holds.
            Assert.Equal(user.Signature, (await BelvevelRestService.Instance.GetUserSignature("u1")).Signature);

            // Reopened, the pad shows the saved points; cleared, an empty pad cannot be applied.
            Assert.Contains("Entry: 10,10 20,20 40,15", screen.Do("tap eSignature"));
            screen.Do("tap Clear");
            // Clear empties the points on the current user at once, before anything is saved.
            Assert.Null(user.SignaturePointsString);
            Assert.Contains(Properties.Resources.SignatureEmpty, screen.Do("tap Apply"));
            screen.Do("ok");
            screen.Do("back");
            screen.Do("tap Save");
            // After back and Save, the stored points are null as well.
            Assert.Null(Admin("SignaturePointsString"));
        }
    }
}
