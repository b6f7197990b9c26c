/*
 * Covers the drawer's secondary screens, signed in as the staff user: Contact Us validation and
 * sending, searchable lists, icon names grouped by letter, and the rows of Bookmarks, Health
 * Profile, Recent Chats and Add Contact. Open signs in afresh and taps one drawer entry, and Glyph
 * resolves icon text from the app's resources so that taps match the rendered glyph. Sent mail is
 * checked through ServerHost.Records.
 */
using System.Linq;
using Belvevel.Ops.Server;
using Platform;
using Xamarin.Forms;
using Xunit;

namespace Belvevel.Ops.Tests
{
    [Collection("app")]
    public class OtherScreensTests
    {
        readonly AppFixture _app;
        public OtherScreensTests(AppFixture app) => _app = app;

        TextScreen Open(string drawerEntry)
        {
            var screen = _app.SignIn("staff@belvevel.test", "staff123");
            screen.Do("tap " + drawerEntry);
            return screen;
        }

        /// <summary>
        /// Returns the resource's text, which is the glyph the screen renders for that key.
        /// </summary>
        static string Glyph(string key) => (string)Application.Current.Resources[key];

        [Fact]
        public void ContactUsRefusesAnInvalidEmailAndSendsAValidOne()
        {
            var screen = Open("Contact Us");
            // An address with no dot after the @ is refused. SEND stays disabled, and tapping it
            // only reports that it is disabled and stores no email.
            var text = screen.Do("type Email sam@example");
            Assert.Contains("Please enter the valid e-mail", text);
            Assert.Contains("SEND (disabled)", text);
            Assert.Contains("is disabled", screen.Do("tap SEND"));
            Assert.Empty(ServerHost.Records("emails"));

            screen.Do("pick Email Type Client Invite");
            screen.Do("type Name Sam Reid");
            Assert.DoesNotContain("valid e-mail", screen.Do("type Email sam@example.com"));
            Assert.Contains("[toast] " + Properties.Resources.EmailSent, screen.Do("tap SEND"));
            var mail = ServerHost.Records("emails").Single();
            // Compares the name, address and type of the stored email in a single tuple assertion.
            Assert.Equal(("Sam Reid", "sam@example.com", "Client Invite"), ((string)mail["Name"], (string)mail["Email"], (string)mail["EmailType"]));
        }

        [Theory]
        [InlineData("Documents", "request", "Police Report Request.docx", "Invoice INV-1042.pdf")]
        [InlineData("Icon Names", "SE", "Settings", "Account")]
        public void ListsFromTheAppsDataFilesNarrowToTheirSearch(string entry, string search, string kept, string dropped)
        {
            var screen = Open(entry);
            Assert.Contains(dropped, screen.Render());
            // The search is opened with the Search glyph rather than a word label.
            screen.Do("tap " + Glyph("Search"));
            var text = screen.Do("type Search here " + search);
            Assert.Contains(kept, text);
            Assert.DoesNotContain(dropped, text);
            // Leaving the search clears it, so every row shows again.
            Assert.Contains(dropped, screen.Do("tap " + Glyph("Back")));
        }

        [Fact]
        public void IconNamesAreGroupedByTheirFirstLetter()
        {
            // Group headers render as lines holding a single letter. The checks place header A
            // before Account, Available before header B, and B before Back.
            var lines = Open("Icon Names").Render().Split('\n').Select(l => l.Trim()).ToList();
            Assert.True(lines.IndexOf("A") < lines.IndexOf("Account"));
            Assert.True(lines.IndexOf("Available") < lines.IndexOf("B"));
            Assert.True(lines.IndexOf("B") < lines.IndexOf("Back"));
        }

        [Fact]
        public void TheOtherScreensShowTheirRows()
        {
            var bookmarks = Open("Bookmarks").Render();
            Assert.Contains("RQ-1001", bookmarks);
            Assert.Contains("Nora Abbott", bookmarks);
            // Bookmarks are listed newest first, so RQ-1003 comes before RQ-1001.
            Assert.True(bookmarks.IndexOf("RQ-1003") < bookmarks.IndexOf("RQ-1001"), "newest first");
            // Each Open call signs in again and starts from a fresh drawer tap.
            Assert.Contains("== RQ-1001 ==", Open("Bookmarks").Do("tap RQ-1001"));

            var health = Open("Health Profile").Render();
            Assert.Contains("Alex Carter", health);
            Assert.Contains("Heart Rate", health);

            var chats = Open("Recent Chats");
            Assert.Contains("Dana Hill", chats.Render());
            // Swiping a chat row reveals an action drawn with the PhoneFill glyph.
            Assert.Contains(Glyph("PhoneFill"), chats.Do("tap Swipe"));

            var contact = Open("Add Contact").Render();
            Assert.Contains("Picker Marital Status", contact);
            // The contact form shows a marital status picker and the Opposing Counsel role.
            Assert.Contains("(Opposing Counsel)", contact);
        }
    }
}
