using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Belvevel.Ops.AppLayout.Models;
using Belvevel.Ops.AppLayout.Views;
using Belvevel.Ops.Models;
using Belvevel.Ops.Properties;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Belvevel.Ops.ViewModels.Profile
{
    /// <summary>
    /// The client page's model: Item is the client the page edits (its OK handler saves that same
    /// object), MyFiles the client's files. A new client has no Id, and so no files.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ClientViewModel : BaseViewModel
    {
        public ClientViewModel(object model)
        {
            Item = model as Client;
            MyFiles = new ObservableCollection<MyFileBase>();
            FileSelectedCommand = new Command(async obj => await FileSelected(obj));
            if (!string.IsNullOrEmpty(Item?.Id))
                LoadMyFiles();
        }

        public Client Item { get; }

        public ObservableCollection<MyFileBase> MyFiles { get; }

        public Command FileSelectedCommand { get; }

        async void LoadMyFiles()
        {
            try
            {
                foreach (var file in (await BelvevelRestService.GetClientMyFiles(Item.Id)).Items)
                    MyFiles.Add(file);
            }
            catch (Exception ex)
            {
                await App.DisplayAlert(Resources.Error, ex.Message, Resources.OK);
            }
        }

        /// <summary>
        /// Opens the tapped file on the file page, filled from this client; the client also gets
        /// the e-mail sent when the file is completed.
        /// </summary>
        async Task FileSelected(object obj)
        {
            App.ShowLoading();
            try
            {
                var myFile = await BelvevelRestService.GetMyFile(((MyFileBase)obj).Id);
                var dataDict = new ModelEnumerator<Client>(Item).ToDictionary(p => p.Key, p => p.Value);
                await Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(new Template()
                {
                    Name = myFile.Name,
                    PageName = "Views.Forms.MyFilePage",
                    Model = new MyFileLoadData() { MyFile = myFile, DataDictionary = dataDict, Client = Item }
                }));
            }
            catch (Exception exc)
            {
                await App.DisplayAlert(Resources.Error, exc.Message, Resources.OK);
            }
            finally
            {
                App.HideLoading();
            }
        }
    }
}
