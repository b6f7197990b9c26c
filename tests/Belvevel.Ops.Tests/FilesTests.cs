/*
 * Drives the app's text-rendered screens through a requisition's file page and checks what each
 * page shows and what reaches the server's records. Most tests start with Open, which turns on
 * ShowAllRequisitions, signs in, optionally edits the server data, then taps Bookmarks, the
 * requisition number and the file image. Because the edit runs before the requisition is opened,
 * the screens load the edited data. Saved results are read back through ServerHost.Records after
 * actions such as Apply or approval. Dispose turns ShowAllRequisitions off again, so later tests
 * in the shared collection start with it off.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Belvevel.Ops.Server;
using Platform;
using Xamarin.Forms;
using Xunit;

namespace Belvevel.Ops.Tests
{
    /// <summary>
    /// Test classes in the "app" collection share one AppFixture, and xUnit runs them one after
    /// another rather than in parallel.
    /// </summary>
    [Collection("app")]
    public class FilesTests : IDisposable
    {
        readonly AppFixture _app;
        public FilesTests(AppFixture app) => _app = app;
        /// <summary>
        /// xUnit disposes each test's instance after the test, so the flag that Open set is put
        /// back even when an assertion failed.
        /// </summary>
        public void Dispose() => Settings.ShowAllRequisitions = false;

        /// <summary>
        /// Both button labels are read from the app's resources, so the taps match whatever text
        /// the buttons render.
        /// </summary>
        static string Pdf => (string)Application.Current.Resources["Pdf"];
        static string Approve => (string)new Views.Forms.Styles()["ApproveMyFile"];

        // Opens the requisition from its Bookmarks row (every user's shown) and taps its one file;
        // change first edits the server's records.
        TextScreen Open(string number, string image, Action change = null)
        {
            Settings.ShowAllRequisitions = true;
            var screen = _app.SignIn();
            // The edit runs under Store.Gate, so no other code that locks the same gate can touch
            // the records while the edit is being made.
            lock (Store.Gate) change?.Invoke();
            screen.Do("tap Bookmarks");
            screen.Do("tap " + number);
            screen.Do("tap image " + image);
            return screen;
        }

        /// <summary>
        /// Single throws if the file id is missing or appears twice. The returned array is the live
        /// node in the store, so any change to it edits the server data in place.
        /// </summary>
        static JsonArray Fields(string fileId) => Store.Of("myfiles").Single(f => (string)f["Id"] == fileId)["CustomFields"].AsArray();

        /// <summary>
        /// Collapses rendered text to trimmed, non-blank lines joined by '|'. For example, "
        /// [done]\n\n Completed\n" becomes "[done]|Completed", so an assertion can match lines that
        /// follow each other regardless of their indentation.
        /// </summary>
        static string Lines(string text) => string.Join("|", text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0));

        [Fact]
        public void NewFileListsItsFieldsByOrderAndSaves()
        {
            var screen = Open("RQ-1001", "template_t1.png", () =>
            {
                var fields = Fields("f01");
                // ToList takes a snapshot before Clear empties the array, and the nodes are then
                // added back in reverse stored order.
                var reversed = fields.Reverse().ToList();
                fields.Clear();
                reversed.ForEach(fields.Add);
            });
            var text = screen.Render();
            // Even with the stored order reversed, Incident description is still listed before
            // Priority, so the screen sorts the fields instead of following array order.
            Assert.True(text.IndexOf("Incident description") < text.IndexOf("Priority"));
            screen.Do("type Incident description Hit while parked");
            Assert.Contains("[toast] Changes applied.", screen.Do("tap Apply"));
            // Reading the server's record shows that Apply stored the typed value and did not just
            // display it.
            var field = ServerHost.Records("myfiles").Single(f => (string)f["Id"] == "f01")["CustomFields"].AsArray()
                .Single(c => (string)c["Name"] == "IncidentDescription");
            Assert.Equal("Hit while parked", (string)field["Value"]);
        }

        [Fact]
        public void AChequeOpensFromAnInvoiceThatHasNoLinesYet()
        {
            // Setting an empty LineItems array on the invoice checks that the cheque template
            // still renders.
            var screen = Open("RQ-1005", "template_t6.png", () => Store.Of("invoices").Single(i => (string)i["Id"] == "inv1")["LineItems"] = new JsonArray());
            Assert.Contains("== Cheque Requisition ==", screen.Render());
        }

        [Fact]
        public void PdfMergesTheRequisitionAndTheFieldsOptionsAsFieldKey()
        {
            // A field named like a requisition key leaves the requisition's value in place.
            var screen = Open("RQ-1001", "template_t1.png", () => Fields("f01")[0]["Name"] = "Requisition.Number");
            screen.Do("type Claim amount 900");
            screen.Do("pick Priority High");
            var pdf = screen.Do("tap " + Pdf);
            Assert.Contains("== File Viewer ==", pdf);
            Assert.Contains("Requisition number: RQ-1001", pdf);
            Assert.Contains("Client: Nora Abbott (nora.abbott@example.com)", pdf);
            Assert.Contains("Prepared by: Jordan Lee", pdf);
            Assert.Contains("Claim amount: 900", pdf);
            // A choice field is merged as each option followed by whether it is selected.
            Assert.Contains("Priority: Low False, Medium False, High True", pdf);
            // The field values go into a copy, so the next merge takes the new choice.
            screen.Do("back");
            screen.Do("pick Priority Low");
            Assert.Contains("Priority: Low True, Medium False, High False", screen.Do("tap " + Pdf));
        }

        [Fact]
        public void ApprovingASignedFileCompletesItAndMailsTheClient()
        {
            var screen = Open("RQ-1002", "template_t2.png");
            screen.Do("tap Menu");
            Assert.Contains("Complete this document?", screen.Do("tap " + Approve));
            var text = Lines(screen.Do("ok"));
            Assert.Contains("[toast] Document approved.", text);
            // The Completed step's date is compared with today's UTC date in the current culture's
            // short date format.
            Assert.Contains("[done]|Completed|Completed|" + DateTime.UtcNow.ToShortDateString(), text);
            var file = ServerHost.Records("myfiles").Single(f => (string)f["Id"] == "f02");
            // After approval the stored status is 3, and CompletedById holds the signed-in user,
            // u1.
            Assert.Equal(3, (int)file["Status"]);
            Assert.Equal("u1", (string)file["CompletedById"]);
            // Assert.Single requires exactly one stored email and returns it.
            var mail = Assert.Single(ServerHost.Records("emails"));
            Assert.Equal("diego.alvarez@example.com", (string)mail["ToAddresses"][0]);
            // The body is built from the client's name, the approving user's name, the template
            // name and the file's image name.
            Assert.Equal("Hello Diego Alvarez, Avery Morgan has completed Medical Records Request. template_t2.png", (string)mail["Body"]);
        }

        [Fact]
        public void ApprovalNeedsConfirmationAndMailsOnlyAKnownClient()
        {
            // With ClientId cleared, the requisition has no client to mail.
            var screen = Open("RQ-1002", "template_t2.png", () => Store.Of("requisitions").Single(r => (string)r["Id"] == "r2")["ClientId"] = null);
            screen.Do("tap Menu");
            screen.Do("tap " + Approve);
            screen.Do("cancel");
            // Cancelling the confirmation leaves the file's status at 1.
            Assert.Equal(1, (int)ServerHost.Records("myfiles").Single(f => (string)f["Id"] == "f02")["Status"]);
            screen.Do("tap Menu");
            screen.Do("tap " + Approve);
            screen.Do("ok");
            Assert.Equal(3, (int)ServerHost.Records("myfiles").Single(f => (string)f["Id"] == "f02")["Status"]);
            // Approval still completes the file, but no email is stored because there is no
            // client.
            Assert.Empty(ServerHost.Records("emails"));
        }

        [Fact]
        public void StatusStepsFollowTheFileStatus()
        {
            // A New file shows its first step in progress and the others not started. It offers
            // Apply and shows no Menu.
            var text = Lines(Open("RQ-1001", "template_t1.png").Render());
            Assert.Contains("[in progress]|New|Created", text);
            Assert.Contains("[not started]|Signed|[not started]|Completed", text);
            Assert.Contains("Apply", text);
            Assert.DoesNotContain("[ Menu ]", text);

            // A signed file's step is marked again as it appears; saving gives way to approving.
            text = Lines(Open("RQ-1002", "template_t2.png").Render());
            Assert.Contains("[done]|New|Created", text);
            Assert.Contains("[done]|Signed|Signed/Approved", text);
            Assert.Contains("[not started]|Completed", text);
            Assert.DoesNotContain("Apply", text);
            Assert.Contains("[ Menu ]", text);
        }

        [Fact]
        public void DrawerTemplatesListAndSearchNarrowsThem()
        {
            var screen = _app.SignIn();
            var text = screen.Do("tap Document Templates");
            // The drawer's template list must include all six names.
            foreach (var name in new[] { "OCF-1 Application for Accident Benefits", "Medical Records Request", "Statement of Claim", "Police Report Request", "Invoice", "Cheque Requisition" })
                Assert.Contains(name, text);
            screen.Do("tap Search");
            // Searching for "Claim" keeps the template whose name contains it and hides Invoice.
            text = screen.Do("type Search here Claim");
            Assert.Contains("Statement of Claim", text);
            Assert.DoesNotContain("Invoice", text);
        }
    }
}
