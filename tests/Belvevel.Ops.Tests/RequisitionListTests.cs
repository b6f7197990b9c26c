/*
 * Tests the requisition list: status tabs, the empty state, paging with Refresh and Load more, the
 * admin-only Show All Users Records switch, creating a draft from a template, and
 * Requisition.CreateNewRequisition. The constructor calls Dispose, so every test starts with
 * ShowAllRequisitions and RefreshParentView off and a page size of 10, and Dispose restores those
 * values afterwards. Lists signs in, as staff by default, and opens Requisitions. Hosted reads the
 * private _template of the top TemplateHostPage by reflection, so a test can inspect the model
 * behind the open screen.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Belvevel.Ops.AppLayout.Models;
using Belvevel.Ops.AppLayout.Views;
using Belvevel.Ops.Models;
using Belvevel.Ops.Server;
using Belvevel.Ops.Services;
using Platform;
using Xamarin.Forms;
using Xunit;

namespace Belvevel.Ops.Tests
{
    [Collection("app")]
    public class RequisitionListTests : IDisposable
    {
        const string Add = "\ue75c"; // the radial menu's "Add" glyph
        readonly AppFixture _app;
        public RequisitionListTests(AppFixture app) { _app = app; Dispose(); }
        /// <summary>
        /// These Settings are static and shared by every test in the collection, so they are reset
        /// both before and after each test.
        /// </summary>
        public void Dispose() { Settings.ShowAllRequisitions = Settings.RefreshParentView = false; Settings.DefaultPageSize = 10; }

        TextScreen Lists(string email = "staff@belvevel.test", string password = "staff123")
        {
            var screen = _app.SignIn(email, password);
            screen.Do("tap Requisitions");
            return screen;
        }

        /// <summary>
        /// The top page must be a TemplateHostPage; on any other page GetValue throws.
        /// </summary>
        static Template Hosted() => (Template)typeof(TemplateHostPage).GetField("_template", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(Application.Current.MainPage.Navigation.NavigationStack.Last());

        /// <summary>
        /// Counts the lines ending in "] " plus the number, so "[ ] RQ-1001" counts as a row but a
        /// title such as "== RQ-1001 ==" does not.
        /// </summary>
        static int Rows(string text, string number) => text.Split('\n').Count(l => l.TrimEnd().EndsWith("] " + number));

        [Fact]
        public void EachStatusTabListsOnlyItsRequisitions()
        {
            var screen = Lists();
            var draft = screen.Render();
            Assert.Contains("RQ-1001", draft);
            Assert.DoesNotContain("RQ-1002", draft);
            var processing = screen.Do("tap Processing");
            Assert.Contains("RQ-1003", processing);
            Assert.Contains("RQ-1006", processing);
            Assert.DoesNotContain("RQ-1004", processing); // the admin's own
            Assert.DoesNotContain("NO ITEMS", processing);
        }

        [Fact]
        public void AnEmptyTabShowsTheEmptyStateInsteadOfTheList()
        {
            // The admin owns no drafts, so the Draft tab shows NO ITEMS and offers no Load more.
            var draft = Lists("admin@belvevel.test", "admin123").Render();
            Assert.Contains("NO ITEMS", draft);
            Assert.DoesNotContain("Load more", draft);
        }

        [Fact]
        public async Task RefreshStartsAgainFromTheFirstPageAndLoadMoreAddsPagesUpToTheTotal()
        {
            // With a page size of 1, each page and each Load more holds a single row.
            Settings.DefaultPageSize = 1;
            var screen = Lists();
            // The draft is created directly through the REST service while the list is loaded, so
            // the list does not show it until it is refreshed.
            await BelvevelRestService.Instance.CreateRequisition(new Requisition()); // a new Draft, RQ-1007
            Assert.Equal(1, Rows(screen.Render(), "RQ-1001"));
            var refreshed = screen.Do("tap Refresh");
            // After Refresh, the one-row first page holds the newest draft, RQ-1007, and no longer
            // holds RQ-1001.
            Assert.Equal((1, 0), (Rows(refreshed, "RQ-1007"), Rows(refreshed, "RQ-1001")));
            screen.Do("tap Load more");
            screen.Do("tap Load more");
            var all = screen.Do("tap Load more");
            // Three more one-row pages reach RQ-1001, and each row appears exactly once.
            Assert.Equal((1, 1), (Rows(all, "RQ-1007"), Rows(all, "RQ-1001")));
        }

        [Fact]
        public void ShowAllUsersRecordsChangesTheListsAndOnlyAdminsSeeIt()
        {
            // The staff user's Settings do not offer the switch.
            Assert.DoesNotContain("Show All Users Records", Lists().Do("tap Settings"));
            var screen = Lists("admin@belvevel.test", "admin123");
            screen.Do("tap Processing");
            screen.Do("tap Settings");
            screen.Do("tap Show All Users Records");
            Assert.Contains("RQ-1001", screen.Do("tap Draft"));
            Assert.Contains("RQ-1003", screen.Do("tap Processing"));
            screen.Do("tap Settings");
            screen.Do("tap Show All Users Records");
            // Turning the switch off again empties the admin's Draft tab.
            Assert.Contains("NO ITEMS", screen.Do("tap Draft"));
        }

        [Fact]
        public void ATemplateOpensANewDraftThatOkSavesAndTheListReloadsWithIt()
        {
            // A category offers only its templates; a list's Add offers every one.
            var screen = _app.SignIn("staff@belvevel.test", "staff123");
            var templates = screen.Do("tap Tort Claims");
            Assert.Contains("Statement of Claim", templates);
            Assert.DoesNotContain("OCF-1", templates);
            screen.Do("back");
            screen.Do("tap Requisitions");
            screen.Do("tap Menu");
            templates = screen.Do("tap " + Add);
            Assert.Contains("OCF-1", templates);
            Assert.Contains("Cheque Requisition", templates);

            screen.Do("tap CREATE");
            // Hosted is read right after CREATE, while the new draft is the top page.
            var model = (RequisitionViewDataModel)Hosted().Model;
            Assert.Equal("Views.Detail.RequisitionDetailPage", Hosted().PageName);
            // A null Id means the draft has not been saved yet.
            Assert.Equal(("t1", RequisitionStatus.Draft, (string)null), (model.Requisition.TemplateId, model.Requisition.Status, model.Requisition.Id));
            Assert.Equal("OCF-1 Application for Accident Benefits", model.MyFile.Name);
            // Back on the unsaved draft asks whether to discard it, and cancel keeps the page
            // open.
            Assert.Contains("Discard your changes?", screen.Do("back"));
            screen.Do("cancel");
            Assert.Contains("Requisition saved.", screen.Do("tap OK"));
            // The newest stored requisition is the one just saved. It was created by the staff
            // user, u2, with Draft status 0.
            var saved = ServerHost.Records("requisitions").Last();
            Assert.Equal(("t1", "u2", 0), ((string)saved["TemplateId"], (string)saved["CreatedById"], (int)saved["Status"]));
            // Saving also stores a file whose SourceId is the new requisition's id.
            Assert.Contains(ServerHost.Records("myfiles"), f => (string)f["SourceId"] == (string)saved["Id"]);
            var draft = screen.Do("back");
            // Going back reloads the list with the new number alongside the existing drafts.
            Assert.Contains((string)saved["Number"], draft);
            Assert.Contains("RQ-1001", draft);
        }

        [Fact]
        public void TappingARowOpensTheRequisition()
        {
            var screen = Lists();
            screen.Do("tap RQ-1001");
            var model = (RequisitionViewDataModel)Hosted().Model;
            Assert.Equal(("r1", "Nora Abbott"), (model.Requisition.Id, model.Requisition.Client.Name));
        }

        [Fact]
        public void CreateNewRequisitionIsAnUnsavedDraftCopyOfTheTemplate()
        {
            // Signing in as the admin makes u1 the creator of the new requisition.
            _app.SignIn();
            var field = new CustomField { Name = "IncidentDate", Value = "" };
            var template = new DocumentTemplate { Id = "t9", Type = RequisitionType.Other, ImageUrl = "t9.png", Price = 12, ProcessingFee = 3, CustomFields = { field } };
            var req = Requisition.CreateNewRequisition(template);
            Assert.Equal(("t9", RequisitionType.Other, "t9.png", 12m, 3m), (req.TemplateId, req.Type, req.ImageUrl, req.Price, req.ProcessingFee));
            Assert.Equal(((string)null, (string)null, RequisitionStatus.Draft, "u1"), (req.Id, req.Number, req.Status, req.CreatedById));
            req.CustomFields[0].Value = "2025-01-01";
            // The template's field keeps its empty value, so the requisition holds copies of the
            // fields rather than the same objects.
            Assert.Equal("", field.Value);
            // A template with null CustomFields yields an empty list, not null.
            Assert.Empty(Requisition.CreateNewRequisition(new DocumentTemplate { CustomFields = null }).CustomFields);
        }
    }
}
