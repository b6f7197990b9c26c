/*
 * Covers sign-in through external providers. Account sets BELVEVEL_SOCIAL_ACCOUNT to the e-mail,
 * social id, first name and last name, separated by commas, that the provider sign-in answers
 * with, and Dispose clears it after each test. Tests tap the screen or call App.LoginManager
 * directly, then read the returned LoginActionStatus, CurrentUser, the access token and the
 * server's "users" records. The cases are a known staff account, an unknown account sent to social
 * sign-up, logout, the statuses for several provider outcomes, and RegisterUserSocial called
 * without a social sign-in first.
 */
using System;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using Belvevel.Ops.Properties;
using Belvevel.Ops.Security;
using Belvevel.Ops.Server;
using Belvevel.Ops.Services;
using Xunit;

namespace Belvevel.Ops.Tests
{
    [Collection("app")]
    public class SocialSignInTests : IDisposable
    {
        readonly AppFixture _app;
        public SocialSignInTests(AppFixture app) => _app = app;

        // The account the sign-in stand-ins answer for; none means the user closes the provider's window.
        static void Account(string account) => Environment.SetEnvironmentVariable("BELVEVEL_SOCIAL_ACCOUNT", account);
        /// <summary>
        /// xUnit disposes the test class after every test, and setting the variable to null removes
        /// it, so no account carries over to the next test.
        /// </summary>
        public void Dispose() => Account(null);

        [Fact]
        public void MicrosoftSignInOfAKnownStaffAccountOpensHome()
        {
            Account("Social-Staff@belvevel.test,social-staff-0001,Riley,Quinn");
            // Apple's sign-in is offered on iOS only, Microsoft's everywhere else.
            var ios = _app.Start("iOS").Render();
            Assert.Contains("Sign in with Apple ID", ios);
            Assert.DoesNotContain("Sign in with Microsoft", ios);
            // With no platform given, Start shows Microsoft's button and not Apple's.
            var screen = _app.Start();
            Assert.DoesNotContain("Sign in with Apple ID", screen.Render());
            Assert.Contains("Accident Benefits", screen.Do("tap Sign in with Microsoft"));
            // The account's e-mail is given in mixed case, yet the sign-in is expected to resolve
            // to the existing user u5.
            Assert.Equal("u5", App.LoginManager.CurrentUser.Id);
        }

        [Fact]
        public void AnUnknownMicrosoftAccountSignsUpSocially()
        {
            Account("Kim.New@belvevel.test,ms-kim-01,Kim,New");
            var screen = _app.Start();
            var text = screen.Do("tap Sign in with Microsoft");
            // An unknown account opens sign-up prefilled with the provider's first name and
            // e-mail, and the form has no password fields.
            Assert.Contains("== Sign Up ==", text);
            Assert.Contains("Entry: Kim", text);
            Assert.Contains("Entry: Kim.New@belvevel.test", text);
            Assert.DoesNotContain("Password", text);

            Assert.Contains("[toast] " + Resources.SignUpSuccess, screen.Do("tap REGISTER"));
            var user = ServerHost.Records("users").Single(u => (string)u["SocialId"] == "ms-kim-01");
            // As with password sign-up, the e-mail is stored in lowercase, the two names are
            // joined with a space, and Status is 0.
            Assert.Equal(("kim.new@belvevel.test", "Kim New", 0), ((string)user["Email"], (string)user["FullName"], (int)user["Status"]));
            // The server now knows the social id, and holds the account until it is approved.
            Assert.Contains("[alert] " + Resources.Error, screen.Do("tap Sign in with Microsoft"));
            // A refused social sign-in leaves no user signed in.
            Assert.Null(App.LoginManager.CurrentUser);
        }

        [Fact]
        public async Task LogoutReturnsToLoginAndRequestsCarryNoToken()
        {
            var screen = _app.SignIn();
            Assert.Contains("LOG IN", screen.Do("tap Logout"));
            Assert.Null(App.LoginManager.CurrentUser);
            // After logout no token remains, and a REST call throws SecurityException instead of
            // being sent without a token.
            Assert.Null(App.LoginManager.GetAccessToken());
            await Assert.ThrowsAsync<SecurityException>(() => BelvevelRestService.Instance.GetUser());

            // The same screen still accepts a password sign-in after logout.
            screen.Do("type Email staff@belvevel.test");
            screen.Do("type Password staff123");
            Assert.Contains("Accident Benefits", screen.Do("tap LOG IN"));
        }

        [Fact]
        public async Task SocialSignInStatuses()
        {
            _app.Start();
            // With no account set, the provider window counts as closed, so the result is Canceled
            // and no token is stored.
            Assert.Equal(LoginActionStatus.Canceled, await App.LoginManager.Login(LoginProvider.AzureActiveDirectory));
            Assert.Null(App.LoginManager.GetAccessToken());

            Account("disabled@belvevel.test,social-disabled-0003,Casey,Reid");
            // A disabled account maps to UserDisabled and leaves no current user.
            Assert.Equal(LoginActionStatus.UserDisabled, await App.LoginManager.Login(LoginProvider.Apple));
            Assert.Null(App.LoginManager.CurrentUser);

            // A client's account is no staff user; an Apple account that shares no e-mail signs no one in.
            Account("priya.patel@example.com,apple-client-0002,Priya,Patel");
            // The same account signed in through Azure Active Directory, which matches by e-mail,
            // is UserNotRegistered.
            Assert.Equal(LoginActionStatus.UserNotRegistered, await App.LoginManager.Login(LoginProvider.AzureActiveDirectory));
            Account(",apple-0042,Sam,Lee");
            // With a blank e-mail the Apple sign-in ends as Canceled.
            Assert.Equal(LoginActionStatus.Canceled, await App.LoginManager.Login(LoginProvider.Apple));
            Assert.Null(App.LoginManager.CurrentUser);
        }

        [Fact]
        public async Task RegisterUserSocialNeedsASocialSignIn()
        {
            _app.Start();
            var before = ServerHost.Records("users").Count;
            // Without a preceding social sign-in, the method returns Error, records it in
            // LastActionStatus and adds no user record.
            Assert.Equal(LoginActionStatus.Error, await App.LoginManager.RegisterUserSocial("kim@belvevel.test", "Kim", "New"));
            Assert.Equal(LoginActionStatus.Error, App.LoginManager.LastActionStatus);
            Assert.Equal(before, ServerHost.Records("users").Count);
        }
    }
}
