/*
 * Exercises the requisition detail screen across statuses and roles: opening a requisition, the
 * party pick lists, price and custom field edits, the Menu's status steps, charges and refunds,
 * and read-only rules. Open signs in, optionally edits the server data under Store.Gate, and opens
 * the requisition from Bookmarks. Helpers parse the rendered text: Steps lists the status markers
 * in order, Menu lists the buttons after "[ Menu ]", and Items finds numbered rows. Record and
 * Payments read the server's stored requisitions and payments. Charge replaces Stripe's global
 * client before running a charge, and Dispose turns ShowAllRequisitions off.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Belvevel.Ops.AppLayout.Views;
using Belvevel.Ops.Server;
using Platform;
using Stripe.StandIn;
using Xamarin.Forms;
using Xunit;
using static Belvevel.Ops.Properties.Resources;

namespace Belvevel.Ops.Tests
{
    [Collection("app")]
    public class RequisitionDetailTests : IDisposable
    {
        readonly AppFixture _app;
        public RequisitionDetailTests(AppFixture app) => _app = app;
        public void Dispose() => Settings.ShowAllRequisitions = false;

        /// <summary>
        /// The last page in the navigation stack is the one on top.
        /// </summary>
        static Page Top => Application.Current.MainPage.Navigation.NavigationStack.Last();
        /// <summary>
        /// For example, "[done] New ... [in progress] Signed ... [not started] Completed" gives
        /// "done,in progress,not started".
        /// </summary>
        static string Steps(string text) => string.Join(",", Regex.Matches(text, @"\[(done|in progress|not started)\]").Select(m => m.Groups[1].Value));
        /// <summary>
        /// Returns the stored value as text, so a status comes back as "0" and a price must be
        /// parsed. It returns null when the key is missing or null.
        /// </summary>
        static string Record(string id, string key) => ServerHost.Records("requisitions").First(r => (string)r["Id"] == id)[key]?.ToString();
        /// <summary>
        /// Returns the PaymentType of each payment for the requisition, in store order. The refund
        /// test shows a charge as 0 and a refund as 1.
        /// </summary>
        static int[] Payments(string id) => ServerHost.Records("payments").Where(p => (string)p["SourceId"] == id).Select(p => (int)p["PaymentType"]).ToArray();
        static string Glyph(string key) => (string)Application.Current.Resources[key];
        // The numbers of the items shown with this text, last first (tapping one shifts only those after it).
        static string[] Items(string text, string name) => Regex.Matches(text, @"\[(\d+)\] " + Regex.Escape(name)).Select(m => m.Groups[1].Value).Reverse().ToArray();

        // Signs in and opens the seeded requisition (r4 is RQ-1004) from its Bookmarks row, every user's shown;
        // change first edits the server's records.
        TextScreen Open(string id, string email = "admin@belvevel.test", string password = "admin123", Action change = null)
        {
            Settings.ShowAllRequisitions = true;
            var screen = _app.SignIn(email, password);
            lock (Store.Gate) change?.Invoke();
            screen.Do("tap Bookmarks");
            // "r4" loses its first character and becomes "RQ-1004", so this mapping only covers
            // ids r1 to r9.
            screen.Do("tap RQ-100" + id.Substring(1));
            return screen;
        }

        // Charges the requisition through its payment menu; the billing stand-in answers as paying.
        static string Charge(TextScreen screen)
        {
            // StripeConfiguration.StripeClient is static, so this client stays in effect for the
            // rest of the process until it is replaced.
            Stripe.StripeConfiguration.StripeClient = new StripeStandIn(paid: true);
            screen.Do("tap Menu");
            screen.Do("tap MoneyTransfer");
            return screen.Do("ok");
        }

        /// <summary>
        /// The search starts 8 characters after "[ Menu ]", the length of that label, so Menu
        /// itself is not listed. For example, "[ Menu ] [ Next ] [ MoneyTransfer ]" gives
        /// "Next,MoneyTransfer", and no buttons gives "".
        /// </summary>
        static string Menu(string text) => string.Join(",", Regex.Matches(text.Substring(text.IndexOf("[ Menu ]") + 8), @"\[ (\w+) \]").Select(m => m.Groups[1].Value));

        [Fact]
        public void OpeningShowsNumberPartiesPricesStepsFilesAndPayments()
        {
            var text = Open("r5").Render();
            foreach (var shown in new[] { "RQ-1005", "Marcus Cole", "Baxter Law", "Tom Baxter", "Price: 150.00", "Additional fee: 12.50", "OCF-1 Application for Accident Benefits", "Cheque Requisition", "Credit status: succeeded" })
                Assert.Contains(shown, text);
            // A Completed requisition shows all four steps as done.
            Assert.Equal("done,done,done,done", Steps(text));

            // Payments the app cannot read are an error, not an empty history.
            var failed = Open("r5", change: () => Store.Of("payments")[0]["Amount"] = "unknown");
            Assert.Contains("[alert] " + Error, failed.Render());
        }

        [Fact]
        public void ClientAndAccountPickListsSetThePartiesTheirPagesOpenAndSaveSaves()
        {
            var screen = Open("r1");
            // Each pick list opens in a hosted page titled from resources, and tapping a row
            // returns to the requisition.
            foreach (var (tap, title, row) in new[] { ("Client", ClientSelect, "Anna Kowalski"), ("Assigned Contact", AccountPickListPageTitle, "Beacon Legal") })
            {
                screen.Do("tap " + tap);
                Assert.Equal(title, Assert.IsType<TemplateHostPage>(Top).Title);
                Assert.Contains("== RQ-1001 ==", screen.Do("tap " + row));
            }
            foreach (var (tap, title) in new[] { ("Open Client", "Anna Kowalski"), ("Open Account", "Rosa Diaz") })
            {
                screen.Do("tap " + tap);
                // The Open buttons show the chosen client's and account's own pages, titled with
                // their names.
                Assert.Equal(title, Assert.IsType<TemplateHostPage>(Top).Title);
                screen.Do("back");
                screen.Do("ok");
            }
            Assert.Contains(RequisitionSavedSuccessfully, screen.Do("tap Save"));
            // Save stores the ids of the picked rows, c14 and a10.
            Assert.Equal(("c14", "a10"), (Record("r1", "ClientId"), Record("r1", "AccountId")));
        }

        [Fact]
        public void ReadOnlyRequisitionKeepsItsClient()
        {
            // A Submitted requisition is closed to its creator unless an admin.
            var screen = Open("r2", "staff@belvevel.test", "staff123");
            var depth = Application.Current.MainPage.Navigation.NavigationStack.Count;
            screen.Do("tap Client");
            // Tapping Client pushes no page, so the stack depth is unchanged.
            Assert.Equal(depth, Application.Current.MainPage.Navigation.NavigationStack.Count);
        }

        [Fact]
        public void SummaryAndCustomFieldEditsShowOnTheRequisitionAndAreSaved()
        {
            var screen = Open("r1");
            var summary = screen.Do("tap Price Summary");
            Assert.Contains("Requisition Price: 150", summary);
            screen.Do("type Price 200");
            // Back from the summary shows the new price with two decimals.
            Assert.Contains("Price: 200.00", screen.Do("back"));

            Assert.Contains("Collision on Highway 401", screen.Do("tap Custom Fields"));
            screen.Do("type Incident description Hit by a bus");
            Assert.Contains(ChangesApplied, screen.Do("tap Apply"));
            Assert.Contains("Hit by a bus", screen.Do("tap Custom Fields"));
            screen.Do("back");

            screen.Do("tap Save");
            // Record returns text, so the stored price is parsed before it is compared.
            Assert.Equal(200m, decimal.Parse(Record("r1", "Price")));
            Assert.Contains("Hit by a bus", Record("r1", "CustomFields"));
        }

        [Fact]
        public void SubmitStopsAtThePaymentMessageWhileBillingAnswersUnpaid()
        {
            var screen = Open("r1");
            screen.Do("tap Menu");
            Assert.Contains(RequisitionSubmit, screen.Do("tap Next"));
            Assert.Contains(PaymentInfoMissing, screen.Do("ok"));
            // Without payment info, the requisition stays at status 0.
            Assert.Equal("0", Record("r1", "Status"));
        }

        [Fact]
        public void PaidRunGoesFromSubmitThroughAChargeToCompleted()
        {
            var screen = Open("r1");
            Stripe.StripeConfiguration.StripeClient = new StripeStandIn(paid: true);
            // Each pass runs Menu, Next and the confirmation once, first submitting and then
            // processing, and checks the toast and the step markers that follow.
            foreach (var (toast, steps) in new[] { (RequisitionSubmittedSuccessfully, "done,in progress,not started,not started"), (RequisitionProcessedSuccessfully, "done,done,in progress,not started") })
            {
                screen.Do("tap Menu");
                screen.Do("tap Next");
                var text = screen.Do("ok");
                Assert.Contains(toast, text);
                Assert.Equal(steps, Steps(text));
            }
            // A charge is needed before Next can complete the requisition.
            var charged = Charge(screen);
            Assert.Contains(PaymentProcessedSuccessfully, charged);
            Assert.Contains("Credit status: succeeded", charged);
            screen.Do("tap Menu");
            screen.Do("tap Next");
            var completed = screen.Do("ok");
            Assert.Contains(RequisitionCompletedSuccessfully, completed);
            Assert.Equal("done,done,done,done", Steps(completed));
            Assert.Equal("3", Record("r1", "Status"));
            // Only the single charge is recorded; completing adds no payment.
            Assert.Equal(new[] { 0 }, Payments("r1"));
        }

        [Fact]
        public void OnlyTheNewestChargeIsRefundedAndAfterARefundChargingIsOfferedAgain()
        {
            var screen = Open("r3");
            // With no payment yet, the menu offers both Next and a charge.
            Assert.Equal("Next,MoneyTransfer", Menu(screen.Do("tap Menu")));
            screen.Do("tap Menu");
            Charge(screen);
            // The latest payment is a charge: no charge offered, and its row can be refunded.
            Assert.Equal("Next", Menu(screen.Do("tap Menu")));
            var swiped = screen.Do("tap Swipe");
            Assert.Equal(2, Items(swiped, Glyph("Back")).Length);   // the host page's back button is one
            // Items lists the last row first, so First picks the highest-numbered Back glyph.
            screen.Do("tap " + Items(swiped, Glyph("Back")).First());
            var refunded = screen.Do("ok");
            Assert.Contains(RefundProcessedSuccessfully, refunded);
            // The refund is listed above the charge it refunds.
            Assert.True(refunded.IndexOf("Refund status: succeeded") < refunded.IndexOf("Credit status: succeeded"));   // newest first
            Assert.Equal(new[] { 0, 1 }, Payments("r3"));

            // Once the latest payment is a refund, charging is offered again.
            Assert.Equal("Next,MoneyTransfer", Menu(screen.Do("tap Menu")));
            var text = screen.Render();
            // Every row is swiped, and afterwards only one Back glyph is left, so no payment row
            // offers a refund anymore.
            foreach (var n in Items(text, "[ Swipe ]"))
                text = screen.Do("tap " + n);
            Assert.Single(Items(text, Glyph("Back")));
        }

        [Fact]
        public void DetailsOpensTheMasterDetailPage()
        {
            var text = Open("r3").Do("tap Details");
            Assert.Contains("== Master Detail ==", text);
            // The master detail page shows the requisition's number, status, client and price.
            foreach (var shown in new[] { "RQ-1003", "Status: Processing", "Client: Claire Bennett", "Price: 450.00" })
                Assert.Contains(shown, text);
        }

        [Theory]
        [InlineData("r1", "staff@belvevel.test", "staff123", "Next")]        // a saved draft is submitted by anyone
        [InlineData("r2", "staff@belvevel.test", "staff123", "")]            // Submitted and Processing move on by admins only
        [InlineData("r2", "admin@belvevel.test", "admin123", "Next")]
        [InlineData("r3", "admin@belvevel.test", "admin123", "Next,MoneyTransfer")]   // no payment yet: charge offered
        [InlineData("r5", "admin@belvevel.test", "admin123", "")]            // Completed: no menu
        public void MenuFollowsStatusAndRole(string id, string email, string password, string items)
        {
            // An empty string means that Menu rendered no buttons.
            Assert.Equal(items, Menu(Open(id, email, password).Do("tap Menu")));
        }

        [Fact]
        public void FieldsInADisabledListRefuseTyping()
        {
            // A Completed requisition's and a Signed file's fields are read-only; a Draft's and a New file's are not.
            foreach (var (id, tap, readOnly) in new[] { ("r5", "Custom Fields", true), ("r1", "Custom Fields", false), ("r2", "image template_t2.png", true), ("r1", "image template_t1.png", false) })
            {
                var screen = Open(id);
                screen.Do("tap " + tap);
                var text = screen.Do("type Incident description Hit while parked");
                // A disabled field rejects typing with "is disabled"; an enabled one echoes the
                // text as an Entry.
                Assert.Equal(readOnly, text.Contains("is disabled"));
                Assert.Equal(!readOnly, text.Contains("Entry: Hit while parked"));
            }

            // A field marked read-only in an open requisition shows disabled, whatever its kind.
            var fields = Open("r1", change: () => Store.Of("requisitions").First(r => (string)r["Id"] == "r1")["CustomFields"].AsArray()
                .ToList().ForEach(c => c["IsReadOnly"] = true)).Do("tap Custom Fields");
            // Date, radio and picker fields all render with "(disabled)" when they are marked
            // read-only.
            foreach (var shown in new[] { "Date: 2025-03-14 (disabled)", "(o) Yes (disabled)", "High  (Low | Medium | High) (disabled)" })
                Assert.Contains(shown, fields);
        }

        [Fact]
        public void CompletingNeedsAPaymentAndAnUnpaidChargeRecordsNothing()
        {
            var screen = Open("r3");
            screen.Do("tap Menu");
            // Next refuses to complete without a payment, and the status stays at 2.
            Assert.Contains(NoPayment, screen.Do("tap Next"));
            screen.Do("ok");
            Assert.Equal("2", Record("r3", "Status"));
            // The billing stand-in refuses the charge: an error alert, and no payment.
            screen.Do("tap MoneyTransfer");
            Assert.Contains("[alert] " + Properties.Resources.Error, screen.Do("ok"));
            // The failed charge stores no payment for r3.
            Assert.Empty(Payments("r3"));
        }
    }
}
