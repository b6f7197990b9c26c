using System;
using System.Linq;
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
    public class FilesTests
    {
        readonly AppFixture _app;
        public FilesTests(AppFixture app) => _app = app;

        static string Pdf => (string)Application.Current.Resources["Pdf"];
        static string Approve => (string)new Views.Forms.Styles()["ApproveMyFile"];

        // Opens a requisition's file as the requisition page's file tap does; change edits the load data first.
        TextScreen Open(string requisitionId, string fileId, Action<MyFileLoadData> change = null)
        {
            var screen = _app.SignIn();
            Device.BeginInvokeOnMainThread(async () =>
            {
                var requisition = await BelvevelRestService.Instance.GetRequisition(requisitionId);
                var data = new MyFileLoadData
                {
                    MyFile = await BelvevelRestService.Instance.GetMyFile(fileId),
                    DataDictionary = RequisitionDataDictionary.CreateDataDictionary(requisition),
                    Client = requisition.Client
                };
                change?.Invoke(data);
                await Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(new Template { Name = data.MyFile.Name, PageName = "Views.Forms.MyFilePage", Model = data }));
            });
            screen.Do("");
            return screen;
        }

        static string Lines(string screen) => string.Join("|", screen.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0));

        [Fact]
        public void NewFileListsItsFieldsByOrderAndSaves()
        {
            var screen = Open("r1", "f01", d => d.MyFile.CustomFields.Reverse());
            var text = screen.Render();
            Assert.True(text.IndexOf("Incident description") < text.IndexOf("Priority"));
            screen.Do("type Incident description Hit while parked");
            Assert.Contains("[toast] Changes applied.", screen.Do("tap Apply"));
            var field = ServerHost.Records("myfiles").Single(f => (string)f["Id"] == "f01")["CustomFields"].AsArray()
                .Single(c => (string)c["Name"] == "IncidentDescription");
            Assert.Equal("Hit while parked", (string)field["Value"]);
        }

        [Fact]
        public void PdfShowsTheRequisitionAndFieldValues()
        {
            var screen = Open("r1", "f01");
            screen.Do("type Claim amount 900");
            var pdf = screen.Do("tap " + Pdf);
            Assert.Contains("== File Viewer ==", pdf);
            Assert.Contains("Requisition number: RQ-1001", pdf);
            Assert.Contains("Client: Nora Abbott (nora.abbott@example.com)", pdf);
            Assert.Contains("Prepared by: Jordan Lee", pdf);
            Assert.Contains("Claim amount: 900", pdf);
        }

        [Fact]
        public void MergeTakesOptionsAsFieldKeyAndKeepsKeysAlreadyPresent()
        {
            MyFileLoadData data = null;
            var screen = Open("r1", "f01", d => (data = d).DataDictionary["IncidentDescription"] = "From the requisition");
            screen.Do("pick Priority High");
            var pdf = screen.Do("tap " + Pdf);
            Assert.Contains("Priority: Low False, Medium False, High True", pdf);
            Assert.Contains("Description: From the requisition", pdf);
            // The field values go into a copy, never into the load data.
            Assert.False(data.DataDictionary.ContainsKey("Priority.High"));
        }

        [Fact]
        public void ApprovingASignedFileCompletesItAndMailsTheClient()
        {
            var screen = Open("r2", "f02");
            screen.Do("tap Menu");
            Assert.Contains("Complete this document?", screen.Do("tap " + Approve));
            var text = Lines(screen.Do("ok"));
            Assert.Contains("[toast] Document approved.", text);
            Assert.Contains("[done]|Completed|Completed|" + DateTime.UtcNow.ToShortDateString(), text);
            var file = ServerHost.Records("myfiles").Single(f => (string)f["Id"] == "f02");
            Assert.Equal(3, (int)file["Status"]);
            Assert.Equal("u1", (string)file["CompletedById"]);
            var mail = Assert.Single(ServerHost.Records("emails"));
            Assert.Equal("diego.alvarez@example.com", (string)mail["ToAddresses"][0]);
            Assert.Equal("Hello Diego Alvarez, Avery Morgan has completed Medical Records Request. template_t2.png", (string)mail["Body"]);
        }

        [Fact]
        public void ApprovalNeedsConfirmationAndMailsOnlyAKnownClient()
        {
            var screen = Open("r2", "f02", d => d.Client = null);
            screen.Do("tap Menu");
            screen.Do("tap " + Approve);
            screen.Do("cancel");
            Assert.Equal(1, (int)ServerHost.Records("myfiles").Single(f => (string)f["Id"] == "f02")["Status"]);
            screen.Do("tap Menu");
            screen.Do("tap " + Approve);
            screen.Do("ok");
            Assert.Equal(3, (int)ServerHost.Records("myfiles").Single(f => (string)f["Id"] == "f02")["Status"]);
            Assert.Empty(ServerHost.Records("emails"));
        }

        [Fact]
        public void StatusStepsFollowTheFileStatus()
        {
            var text = Lines(Open("r1", "f01").Render());
            Assert.Contains("[in progress]|New|Created", text);
            Assert.Contains("[not started]|Signed|[not started]|Completed", text);
            Assert.Contains("Apply", text);
            Assert.DoesNotContain("[ Menu ]", text);

            // A signed file's step is marked again as it appears; saving gives way to approving.
            text = Lines(Open("r2", "f02").Render());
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
            foreach (var name in new[] { "OCF-1 Application for Accident Benefits", "Medical Records Request", "Statement of Claim", "Police Report Request", "Invoice", "Cheque Requisition" })
                Assert.Contains(name, text);
            screen.Do("tap Search");
            text = screen.Do("type Search here Claim");
            Assert.Contains("Statement of Claim", text);
            Assert.DoesNotContain("Invoice", text);
        }

        [Fact]
        public void PickListHandsOverTheTappedTemplate()
        {
            var screen = _app.SignIn();
            object picked = null;
            Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(new Template
            {
                Name = "Pick a template",
                PageName = "Views.Catalog.DocumentTemplateListPage",
                IsPickList = true,
                ItemSelected = async item => { picked = item; return true; }
            })));
            Assert.Contains("Pick a template", screen.Do(""));
            var text = screen.Do("tap Statement of Claim");
            Assert.Equal("t3", Assert.IsType<DocumentTemplate>(picked).Id);
            Assert.DoesNotContain("Pick a template", text);
        }
    }
}
