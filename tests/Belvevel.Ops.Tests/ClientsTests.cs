/*
 * Exercises the Clients screens end to end. Each test signs in through the shared AppFixture,
 * which reloads the seed and starts the app anew, drives the screens with text commands, then
 * checks the returned screen text and the server's client records. Icon buttons are tapped by the
 * glyph strings read from the app's resources or from a Styles dictionary, and Client looks a
 * record up by Id to confirm saves and deletions.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Belvevel.Ops.Server;
using Platform;
using Xamarin.Forms;
using Xunit;

namespace Belvevel.Ops.Tests
{
    [Collection("app")]
    public class ClientsTests
    {
        readonly AppFixture _app;
        public ClientsTests(AppFixture app) => _app = app;

        // The seed has 24 clients, 10 a page; c07 is Amelie Dubois, first by name.
        TextScreen OpenClients()
        {
            var screen = _app.SignIn();
            screen.Do("tap Clients");
            return screen;
        }

        /// <summary>
        /// Reads the glyph the app shows for an icon key, so a tap names the same text as the
        /// button.
        /// </summary>
        static string Glyph(string key) => (string)Application.Current.Resources[key];
        static string Alert => "[alert] " + Properties.Resources.Error;
        /// <summary>
        /// Gives null once the client is gone, which the delete checks rely on.
        /// </summary>
        static JsonObject Client(string id) => ServerHost.Records("clients").SingleOrDefault(r => (string)r["Id"] == id);

        [Fact]
        public void ListShowsTheFirstPageByLetterLoadsMoreUpToTheCountAndRefreshes()
        {
            var screen = OpenClients();
            var text = screen.Render();
            Assert.Contains("Amelie Dubois", text);
            Assert.Contains("Harper Quinn", text);
            Assert.DoesNotContain("Julien Lambert", text);
            // A line holding only indent and C is a letter header, so the first page is grouped by
            // letter.
            Assert.Matches("(?m)^ +C$", text);

            // At ten a page, the first load shows 20 clients, the second all 24 including Sofia
            // Garcia, and a third shows no loading row.
            Assert.Contains("Julien Lambert", screen.Do("tap Load more"));
            Assert.Contains("Sofia Garcia", screen.Do("tap Load more"));
            Assert.DoesNotContain("[loading]", screen.Do("tap Load more"));
            // Refresh drops back to the first ten.
            Assert.DoesNotContain("Julien Lambert", screen.Do("tap Refresh"));
        }

        [Fact]
        public void SearchNarrowsAndSortToggles()
        {
            var screen = OpenClients();
            screen.Do("tap Search");
            var text = screen.Do("type Search here mei");
            Assert.Contains("Mei Chen", text);
            Assert.DoesNotContain("Amelie Dubois", text);

            // Back to the title clears the search; each sort tap flips the direction, groups included.
            screen.Do("tap " + Glyph("Back"));
            text = screen.Do("tap Sorting");
            Assert.DoesNotContain("Amelie Dubois", text);
            // Descending order puts Sofia before Lukas and the S header before the L header.
            Assert.True(text.IndexOf("Sofia Garcia") < text.IndexOf("Lukas Fischer"));
            Assert.Matches("(?ms)^ +S$.*^ +L$", text);
            text = screen.Do("tap Sorting");
            Assert.Contains("Amelie Dubois", text);
            Assert.DoesNotContain("Sofia Garcia", text);
        }

        [Fact]
        public void EditingAClientSavesItsEmail()
        {
            var screen = OpenClients();
            Assert.Contains("Entry: amelie.dubois@example.com", screen.Do("tap Amelie Dubois"));
            screen.Do("type Email amelie@new.example.com");
            // Back with an unsaved email asks first; cancel stays so that OK can then save.
            Assert.Contains("[alert] " + Properties.Resources.DiscardChanges, screen.Do("back"));
            screen.Do("cancel");
            var text = screen.Do("tap OK");
            Assert.DoesNotContain("== Amelie Dubois ==", text);
            Assert.Contains("amelie@new.example.com", text);
            Assert.Equal("amelie@new.example.com", (string)Client("c07")["Email"]);
        }

        [Fact]
        public void EditorListsTheClientsFilesAndOpensOne()
        {
            var screen = OpenClients();
            Assert.Contains("Medical Records Request", screen.Do("tap Amelie Dubois"));
            // Tapping the file's image opens that file's page under its title.
            Assert.Contains("== Medical Records Request ==", screen.Do("tap image template_t2.png"));
        }

        [Fact]
        public void NewClientFromDrawerOrMenuIsCreatedAndListed()
        {
            // The drawer is open after sign-in; leaving its new client page saves nothing.
            var screen = _app.SignIn();
            Assert.Contains("== " + Properties.Resources.NewClientPageTitle + " ==", screen.Do("tap New Client"));
            screen.Do("back");
            // Confirming leaves the page, and the unchanged count shows nothing was created.
            Assert.DoesNotContain("New Client", screen.Do("ok"));
            Assert.Equal(24, ServerHost.Records("clients").Count);

            screen.Do("tap 1");
            screen.Do("tap Clients");
            screen.Do("tap Menu");
            // The Add glyph is read from a fresh Styles dictionary rather than from the app
            // resources.
            screen.Do("tap " + new Views.Catalog.Styles()["Add"]);
            screen.Do("type Name Aaron Zed");
            screen.Do("type Email aaron@zed.example.com");
            Assert.Contains("Aaron Zed", screen.Do("tap OK"));
            var saved = ServerHost.Records("clients").Single(r => (string)r["Name"] == "Aaron Zed");
            // The typed Email is stored as the client's UserName.
            Assert.Equal("aaron@zed.example.com", (string)saved["UserName"]);
        }

        [Fact]
        public void SwipeDeleteRemovesTheClient()
        {
            var screen = OpenClients();
            screen.Do("tap Swipe");
            // With swipe actions shown, Delete removes the first client, Amelie Dubois, and the
            // server count drops from 24 to 23.
            Assert.DoesNotContain("Amelie Dubois", screen.Do("tap " + Glyph("Delete")));
            Assert.Null(Client("c07"));
            Assert.Equal(23, ServerHost.Records("clients").Count);
        }

        [Fact]
        public void FailuresAlertAndKeepThePage()
        {
            // A nameless client is refused: an error shows, the page stays open and nothing is saved.
            var screen = OpenClients();
            screen.Do("tap Menu");
            screen.Do("tap " + new Views.Catalog.Styles()["Add"]);
            Assert.Contains(Alert, screen.Do("tap OK"));
            // After the alert is dismissed, the new client page is still showing.
            Assert.Contains("== " + Properties.Resources.NewClientPageTitle + " ==", screen.Do("ok"));
            Assert.Equal(24, ServerHost.Records("clients").Count);
            screen.Do("back");
            screen.Do("ok");

            // A client removed elsewhere can be neither opened nor deleted.
            lock (Store.Gate) Store.Of("clients").RemoveAll(r => (string)r["Id"] == "c07");
            Assert.Contains(Alert, screen.Do("tap Amelie Dubois"));
            screen.Do("ok");
            // The failed open pushed no editor.
            Assert.Single(Application.Current.MainPage.Navigation.NavigationStack);
            screen.Do("tap Swipe");
            // Deleting the stale row fails the same way.
            Assert.Contains(Alert, screen.Do("tap " + Glyph("Delete")));
        }
    }
}
