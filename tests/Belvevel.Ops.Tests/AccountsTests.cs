/*
 * Drives the Accounts screens end to end through a TextScreen. Each test signs in through the
 * shared AppFixture, which reloads the seed data and starts the app anew, then sends commands such
 * as "tap", "type", "back", "ok" and "cancel" and asserts on the text each command returns. The
 * server's stored accounts, read with ServerHost.Records, confirm what was saved, and Depth tells
 * whether an editor page is still pushed over the list.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Belvevel.Ops.Server;
using Platform;
using Xamarin.Forms;
using Xunit;

namespace Belvevel.Ops.Tests
{
    [Collection("app")]
    public class AccountsTests
    {
        readonly AppFixture _app;
        public AccountsTests(AppFixture app) => _app = app;

        /// <summary>
        /// 1 means only the list page is on the stack; 2 means an editor is pushed over it.
        /// </summary>
        static int Depth => Application.Current.MainPage.Navigation.NavigationStack.Count;

        /// <summary>
        /// Single fails the test unless exactly one account has that company name; the field comes
        /// back as JSON text, so a stored false reads "false", and a missing or null field gives
        /// null.
        /// </summary>
        static string Account(string company, string key) =>
            ServerHost.Records("accounts").Single(a => (string)a["CompanyName"] == company)[key]?.ToString();

        /// <summary>
        /// Keeps the lines that are one capital letter once trimmed, which are the group headers,
        /// and joins them in order, so headers B, C, H give "BCH".
        /// </summary>
        static string Groups(string text) => string.Concat(text.Split('\n').Select(l => l.Trim()).Where(l => l.Length == 1 && char.IsUpper(l[0])));

        TextScreen Accounts()
        {
            var screen = _app.SignIn();
            screen.Do("tap Accounts");
            return screen;
        }

        [Fact]
        public void ListGroupsPagesSearchesAndSorts()
        {
            var screen = Accounts();
            var text = screen.Render();
            Assert.Contains("Baxter Law", text);
            Assert.Contains("Beacon Legal", text);
            // A B header followed within one to eight lines by Baxter Law puts that account in the
            // B group.
            Assert.Matches(@"\n\s+B\n(.*\n){1,8}\s+Baxter Law", text);
            Assert.DoesNotContain("Ward & Lyle LLP", text);

            // Load more stops at the total; refresh starts again from the first page.
            Assert.Contains("Ward & Lyle LLP", screen.Do("tap Load more"));
            Assert.DoesNotContain("[loading]", screen.Do("tap Load more"));
            text = screen.Do("tap Refresh");
            Assert.DoesNotContain("Ward & Lyle LLP", text);
            // Exactly one Baxter Law shows that the refresh replaced the list rather than adding
            // the first page again.
            Assert.Single(Regex.Matches(text, "Baxter Law"));

            // The first tap sorts descending, so the first page holds Ward & Lyle LLP but not
            // Baxter Law.
            text = screen.Do("tap Sorting");
            Assert.Contains("Ward & Lyle LLP", text);
            Assert.DoesNotContain("Baxter Law", text);
            // The groups keep the order the server sorted the accounts in.
            screen.Do("tap Load more");
            // Two more loads bring in every account, and the headers run from W back to B.
            Assert.Equal("WTSRPNMLHCB", Groups(screen.Do("tap Load more")));
            Assert.StartsWith("B", Groups(screen.Do("tap Sorting")));

            screen.Do("tap Search");
            // The lowercase query still finds Lakeside Insurance, and the list drops accounts that
            // do not match.
            text = screen.Do("type Search here lake");
            Assert.Contains("Lakeside Insurance", text);
            Assert.DoesNotContain("Maple Mutual", text);
        }

        [Fact]
        public void EditingAnAccountAndOkSavesIt()
        {
            var screen = Accounts();
            Assert.Contains("== Dana Hill ==", screen.Do("tap Maple Mutual"));
            screen.Do("tap Contact Information");
            screen.Do("type Phone number 416-555-0100");
            Assert.Contains("416-555-0100", screen.Do("back"));
            Assert.Contains("Disabled", screen.Do("tap Enabled"));
            // OK saves, shows a toast and pops back to the list; the server then holds both the
            // phone number and the disabled flag.
            Assert.Contains("[toast]", screen.Do("tap OK"));
            Assert.Equal(1, Depth);
            Assert.Equal("416-555-0100", Account("Maple Mutual", "PhoneNumber"));
            Assert.Equal("false", Account("Maple Mutual", "Enabled"));
        }

        [Fact]
        public void AddressRowEditsTheAccountsOwnAddressAndSaveSendsIt()
        {
            var screen = Accounts();
            screen.Do("tap Maple Mutual");
            screen.Do("tap Address");
            screen.Do("type Address Line 1 12 King St");
            screen.Do("type Postal Code M5V 1A1");
            screen.Do("back");
            // Save stores the account and shows a toast, but the editor stays open, which is why
            // back follows.
            Assert.Contains("[toast] " + Properties.Resources.UpdatedSuccess, screen.Do("tap Save"));
            screen.Do("back");
            screen.Do("ok");
            screen.Do("tap Maple Mutual");
            var text = screen.Do("tap Address");
            Assert.Contains("Entry: 12 King St", text);
            Assert.Contains("Entry: M5V 1A1", text);
            screen.Do("back");
            screen.Do("back");
            screen.Do("ok");
            // Baxter Law still shows its own seed address, so the edit reached Maple Mutual's
            // address only.
            screen.Do("tap Baxter Law");
            Assert.Contains("Entry: 140 Bay St", screen.Do("tap Address"));
        }

        [Fact]
        public void BackWithChangesAsksFirst()
        {
            var screen = Accounts();
            screen.Do("tap Maple Mutual");
            screen.Do("tap Enabled");
            Assert.Contains("[alert] " + Properties.Resources.DiscardChanges, screen.Do("back"));
            screen.Do("cancel");
            // Cancel keeps the editor open.
            Assert.Equal(2, Depth);
            screen.Do("back");
            // OK discards: the list is back and the server still has the account enabled.
            screen.Do("ok");
            Assert.Equal(1, Depth);
            Assert.Equal("true", Account("Maple Mutual", "Enabled"));
        }

        [Fact]
        public void NewAccountIsCreatedAndListed()
        {
            var screen = Accounts();
            screen.Do("tap Menu");
            Assert.Contains("== New Account ==", screen.Do("tap \ue75c"));
            screen.Do("type Company name Acme Widgets");
            screen.Do("type Full name Ann Smith");
            var text = screen.Do("tap OK");
            Assert.Equal(1, Depth);
            Assert.Contains("Acme Widgets", text);
            Assert.Matches(@"\n\s+A\n(.*\n){1,8}\s+Acme Widgets", text);
            Assert.Equal("Ann Smith", Account("Acme Widgets", "FullName"));
            // Enabled was never touched, so a new account starts enabled.
            Assert.Equal("true", Account("Acme Widgets", "Enabled"));
        }

        [Fact]
        public void ServerErrorsAlertAndKeepThePage()
        {
            var screen = Accounts();
            screen.Do("tap Maple Mutual");
            // The accounts go from the server, so saving or opening one fails there.
            var seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")), null,
                new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
            seed["Accounts"] = new JsonArray();
            var path = Path.GetTempFileName();
            File.WriteAllText(path, seed.ToJsonString());
            // The file is deleted right after Reload; the next test's Start reloads the regular
            // seed, so the empty accounts do not carry over.
            ServerHost.Reload(path);
            File.Delete(path);

            Assert.Contains("[alert] " + Properties.Resources.Error, screen.Do("tap OK"));
            screen.Do("ok");
            Assert.Equal(2, Depth);

            screen.Do("back");
            screen.Do("ok");
            // Opening an account the server no longer has raises the alert and pushes no editor.
            Assert.Contains("[alert] " + Properties.Resources.Error, screen.Do("tap Baxter Law"));
            screen.Do("ok");
            Assert.Equal(1, Depth);
        }
    }
}
