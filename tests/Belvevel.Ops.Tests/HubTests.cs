/*
 * Checks hub navigation: the drawer's Home entry, and how a TemplateHostPage hosting a Template
 * uses its async back and OK handlers to decide whether the page closes. Depth reads the main
 * page's navigation stack count, so a test can tell whether the hosted page was popped.
 */
using System.Threading.Tasks;
using Belvevel.Ops.AppLayout.Models;
using Belvevel.Ops.AppLayout.Views;
using Xamarin.Forms;
using Xunit;

namespace Belvevel.Ops.Tests
{
    [Collection("app")]
    public class HubTests
    {
        readonly AppFixture _app;
        public HubTests(AppFixture app) => _app = app;

        /// <summary>
        /// A count of 1 means only the root page is left.
        /// </summary>
        static int Depth => Application.Current.MainPage.Navigation.NavigationStack.Count;

        [Fact]
        public void DrawerHomeReturnsToTheCategories()
        {
            var screen = _app.SignIn();
            Assert.Contains("[ Logout ]", screen.Render());
            var text = screen.Do("tap Home");
            Assert.DoesNotContain("[ Logout ]", text);
            Assert.Contains("Accident Benefits", text);
        }

        [Fact]
        public void BackAndOkCloseOnlyOnTrue()
        {
            var screen = _app.SignIn();
            // Both handlers capture this local and read it on every press, so changing it changes
            // the result of the next press.
            bool answer = false;
            var template = new Template
            {
                Name = "Hosted",
                PageName = "Views.Catalog.CategoryTilePage",
                PageBackButtonPressedFunc = () => Task.FromResult(answer),
                PageOkButtonPressedFunc = () => Task.FromResult(answer)
            };
            Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(template));
            screen.Do("back");
            screen.Do("tap OK");
            // While both handlers return false, neither back nor OK pops the page, and the pushed
            // page stays on top at depth 2.
            Assert.Equal(2, Depth);
            answer = true;
            screen.Do("tap OK");
            Assert.Equal(1, Depth);

            // With no OK handler, the page shows no OK button. The back handler still returns true
            // here, so back closes the page.
            template.PageOkButtonPressedFunc = null;
            Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(template));
            Assert.DoesNotContain("[ OK ]", screen.Render());
            screen.Do("back");
            Assert.Equal(1, Depth);
        }
    }
}
