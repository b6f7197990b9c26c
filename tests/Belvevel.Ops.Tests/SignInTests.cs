/*
 * Drives the app through the shared fixture's text screen, and through the static
 * App.LoginManager, to check e-mail and password sign-in. It covers the login screen's fields, a
 * staff sign-in that reaches the categories list, a wrong password, a disabled account, an empty
 * password and a client sign-in. Because login state is static and shared, each test checks
 * CurrentUser, CurrentClient or the token straight after acting.
 */
using System.Threading.Tasks;
using Belvevel.Ops.Models;
using Belvevel.Ops.Security;
using Xunit;

namespace Belvevel.Ops.Tests
{
    /// <summary>
    /// Classes in the "app" collection share one AppFixture, and xUnit runs them one after another,
    /// so they never race on the static login state.
    /// </summary>
    [Collection("app")]
    public class SignInTests
    {
        readonly AppFixture _app;
        public SignInTests(AppFixture app) => _app = app;

        [Fact]
        public void StartShowsTheLoginScreen()
        {
            var text = _app.Start().Render();
            Assert.Contains("Log In", text);
            Assert.Contains("(Email)", text);
            Assert.Contains("(Password)", text);
            Assert.Contains("LOG IN", text);
            Assert.Contains("Sign Up", text);
        }

        [Fact]
        public void SigningInShowsTheCategories()
        {
            var text = _app.SignIn("staff@belvevel.test", "staff123").Render();
            Assert.Contains("Categories", text);
            Assert.Contains("Accident Benefits", text);
            Assert.Equal("staff@belvevel.test", App.LoginManager.CurrentUser.Email);
        }

        [Fact]
        public void WrongPasswordAlertsAndStaysOnLogin()
        {
            var screen = _app.SignIn("staff@belvevel.test", "wrong");
            // Render and the text shown after dismissing the alert are joined, so the alert is
            // found whichever of the two shows it.
            Assert.Contains("[alert] Error", screen.Render() + screen.Do("ok"));
            Assert.Contains("LOG IN", screen.Render());
            // A failed attempt leaves no user signed in.
            Assert.Null(App.LoginManager.CurrentUser);
        }

        [Fact]
        public void DisabledUserGetsTheDisabledMessage()
        {
            var screen = _app.Start();
            screen.Do("type Email disabled@belvevel.test");
            screen.Do("type Password disabled123");
            Assert.Contains(Properties.Resources.UserDisabled, screen.Do("tap LOG IN"));
        }

        [Fact]
        public async Task EmptyPasswordSendsNothing()
        {
            // An empty password ends as Canceled, and the check that nothing was sent is that the
            // login context stores no access token.
            Assert.Equal(LoginActionStatus.Canceled, await App.LoginManager.Login(LoginProvider.Custom, new UserLoginInfo("staff@belvevel.test", "", LoginType.User)));
            Assert.Null(await App.LoginManager.LoginContext.GetAccessToken());
        }

        [Fact]
        public async Task AClientSignInLoadsTheClient()
        {
            _app.Start();
            // A client sign-in goes through LoginClient with LoginType.Client and fills
            // CurrentClient rather than CurrentUser.
            Assert.Equal(LoginActionStatus.Success, await App.LoginManager.LoginClient(LoginProvider.Custom, new UserLoginInfo("priya.patel@example.com", "apple-client-0002", LoginType.Client)));
            Assert.Equal("c19", App.LoginManager.CurrentClient.Id);
        }
    }
}
