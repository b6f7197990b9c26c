/*
 * Checks the sign-up form against the server's "users" records. Fill opens the form from a started
 * screen and types both names, the e-mail and both passwords, leaving REGISTER untapped. Tests
 * then tap REGISTER and compare the Users count from before and after to prove whether a record
 * was sent. A successful registration returns to login with a toast. Mismatched passwords, an
 * incomplete form or an e-mail the server already holds leave the count unchanged.
 */
using System.Linq;
using Belvevel.Ops.Properties;
using Belvevel.Ops.Server;
using Platform;
using Xunit;

namespace Belvevel.Ops.Tests
{
    [Collection("app")]
    public class SignUpTests
    {
        readonly AppFixture _app;
        public SignUpTests(AppFixture app) => _app = app;

        /// <summary>
        /// The returned screen still shows the filled form, so each test decides what to tap next.
        /// </summary>
        TextScreen Fill(string email, string password, string confirm)
        {
            var screen = _app.Start();
            screen.Do("tap Sign Up");
            screen.Do("type First Name Robin");
            screen.Do("type Last Name Fox");
            screen.Do("type Email " + email);
            screen.Do("type Password " + password);
            screen.Do("type Confirm Password " + confirm);
            return screen;
        }

        /// <summary>
        /// The count is read afresh on every access, so a value saved in a local before tapping
        /// REGISTER can be compared afterwards.
        /// </summary>
        static int Users => ServerHost.Records("users").Count;

        [Fact]
        public void RegisteringCreatesAPendingUserAndReturnsToLogin()
        {
            // The typed e-mail has a leading space and mixed case, and the lookup below finds it
            // only in trimmed, lowercase form.
            var text = Fill(" Robin.Fox@Belvevel.test", "pw1234", "pw1234").Do("tap REGISTER");
            Assert.Contains("[toast] " + Resources.SignUpSuccess, text);
            Assert.Contains("LOG IN", text);
            var user = ServerHost.Records("users").Single(u => (string)u["Email"] == "robin.fox@belvevel.test");
            // The new record's Status is 0, the value this test takes as pending.
            Assert.Equal(0, (int)user["Status"]);
            // FullName is the first and last name joined by one space.
            Assert.Equal("Robin Fox", (string)user["FullName"]);
            Assert.False(string.IsNullOrEmpty((string)user["Id"]));
        }

        [Fact]
        public void DifferentPasswordsAreClearedAndNothingIsSent()
        {
            var screen = Fill("robin.fox@belvevel.test", "pw1234", "pw9999");
            var before = Users;
            Assert.Contains("[alert] Error: " + Resources.PasswordDontMatch, screen.Do("tap REGISTER"));
            var text = screen.Do("ok");
            // After the alert is dismissed, both password fields show their placeholders again,
            // meaning they were cleared.
            Assert.Contains("(Password)", text);
            Assert.Contains("(Confirm Password)", text);
            Assert.Equal(before, Users);
        }

        [Fact]
        public void RegisterIsEnabledOnlyForBothNamesAndAValidEmail()
        {
            var screen = _app.Start();
            Assert.Contains("REGISTER (disabled)", screen.Do("tap Sign Up"));
            screen.Do("type First Name Robin");
            screen.Do("type Last Name Fox");
            Assert.Contains("REGISTER (disabled)", screen.Do("type Email robin.fox@belvevel"));
            // An e-mail with no dot after the @ sign, or with a space in it, keeps REGISTER
            // disabled.
            Assert.Contains("REGISTER (disabled)", screen.Do("type Email robin fox@belvevel.test"));
            // Passwords play no part in the check.
            Assert.DoesNotContain("(disabled)", screen.Do("type Email robin.fox@belvevel.test"));
            // Clearing the last name disables REGISTER again, and tapping it then sends nothing.
            Assert.Contains("REGISTER (disabled)", screen.Do("type Last Name "));
            var before = Users;
            screen.Do("tap REGISTER");
            Assert.Equal(before, Users);
        }

        [Fact]
        public void AnEmailTheServerHoldsIsRefusedAndTheFormKept()
        {
            var screen = Fill("staff@belvevel.test", "pw1234", "pw1234");
            var before = Users;
            // An e-mail already on the server gets the generic Error alert, not a specific
            // message.
            Assert.Contains("[alert] " + Resources.Error, screen.Do("tap REGISTER"));
            // The form stays open after the alert, and its Log In link still leads back to login.
            Assert.Contains("REGISTER", screen.Do("ok"));
            Assert.Equal(before, Users);
            Assert.Contains("LOG IN", screen.Do("tap Log In"));
        }
    }
}
