/*
 * Shows a list of document templates and, when one is chosen, builds a new requisition from it and
 * opens a detail page for editing. The constructor copies the supplied templates into an
 * observable collection. SuggestionCommand runs SuggestionClicked, which prepares a requisition
 * and a file and then pushes a TemplateHostPage. That page's back handler asks the user to confirm
 * discarding changes. Its OK handler saves the requisition first and then the file, linking the
 * file to the saved requisition's Id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using Belvevel.Ops.AppLayout.Models;
using Belvevel.Ops.AppLayout.Views;
using Belvevel.Ops.Models;
using Belvevel.Ops.Properties;
using Xamarin.Forms;

namespace Belvevel.Ops.ViewModels.Navigation
{
    public class SuggestionViewModel : BaseViewModel
    {
        private Command<object> itemTappedCommand;
        private Command suggestionCommand;

        public SuggestionViewModel(object model)
        {
            // model must be an IEnumerable<DocumentTemplate>. Any other value makes the cast yield
            // null, and the ObservableCollection constructor then throws ArgumentNullException.
            SuggestionList = new ObservableCollection<DocumentTemplate>(model as IEnumerable<DocumentTemplate>);
        }

        public Command<object> ItemTappedCommand
        {
            get { return itemTappedCommand ?? (itemTappedCommand = new Command<object>(this.NavigateToNextPage)); }
        }
        private ObservableCollection<DocumentTemplate> _items;
        public ObservableCollection<DocumentTemplate> SuggestionList
        {
            get => _items;

            set
            {
                // Setting the same instance again skips both the assignment and the change
                // notification.
                if (_items != value)
                {
                    _items = value;
                    OnPropertyChanged(nameof(SuggestionList));
                }
            }
        }
        public Command SuggestionCommand
        {
            get
            {
                // The command is built on first read, and the async lambda awaits
                // SuggestionClicked inside the command.
                if (suggestionCommand == null)
                    suggestionCommand = new Command(async (obj) =>
                    {
                        await SuggestionClicked(obj);
                    });
                return suggestionCommand;
            }
        }

        private void NavigateToNextPage(object selectedItem)
        {
        }

        private async System.Threading.Tasks.Task SuggestionClicked(object obj)
        {
            try
            {
                // The finally block at the end hides this overlay whether navigation succeeds or
                // throws.
                App.ShowLoading("", true);
                var item = obj as DocumentTemplate;
                var newReq = Requisition.CreateNewRequisition(item);
                // The file is created from the template before the page opens. Its SourceId is
                // filled in only after the requisition has been saved in the OK handler.
                var myFile = await BelvevelRestService.CreateMyFileFromTemplate(item.Id);

                await Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(new Template
                {
                    Name = newReq.Number,
                    PageName = "Views.Detail.RequisitionDetailPage",
                    Model = new RequisitionViewDataModel
                    {
                        Requisition = newReq,
                        MyFile = myFile
                    },
                    PageBackButtonPressedFunc = async () =>
                    {
                        // The user's confirmation is returned to the host page as the handler's
                        // result.
                        return await UserDialogs.Instance.ConfirmAsync(Resources.DiscardChanges);

                    },
                    PageOkButtonPressedFunc = async () =>
                    {
                        App.ShowLoading("", true);
                        try
                        {
                            // The requisition must be saved first because the returned object
                            // carries the Id that the file is linked to. newReq is reassigned so
                            // that later code uses the saved copy.
                            newReq = await DataService.BelvevelDataService.Instance.RestService.CreateRequisition(newReq);
                            myFile.SourceId = newReq.Id;

                            await DataService.BelvevelDataService.Instance.RestService.CreateMyFile(myFile);
                            Settings.RefreshParentView = true;
                            App.Toast(Resources.RequisitionSavedSuccessfully, 3000);
                            // true reports a successful save. Any exception goes to the alert
                            // instead, and the handler then returns false.
                            return true;
                        }
                        catch (Exception ex)
                        {
                            await App.DisplayAlert(Resources.Error, ex.Message, Resources.OK);
                        }
                        finally
                        {
                            App.HideLoading();
                        }
                        return false;
                    }
                }));
            }
            catch (Exception ex)
            {
                await App.DisplayAlert(Resources.Error, ex.Message, Resources.OK);
            }
            finally
            {
                App.HideLoading();
            }
        }
    }
}
