/*
 * Drives a requisition detail page from the RequisitionViewDataModel passed to the constructor,
 * exposing the requisition, its status steps, payment history and attached files as bindable
 * properties and commands. Commands open TemplateHostPage instances built from Template objects,
 * either to edit related records (client, account, custom fields, price summary) or to pick a
 * client or account that is then loaded into the requisition. Saving, paying, refunding and
 * changing status call BelvevelRestService and then rebuild derived state: ReloadRadialMenuItems
 * rebuilds the view's radial menu from the status, the current user and the newest payment,
 * ReloadMyFiles refreshes attachments, and ReloadRequisitionStatusTrackings updates the four
 * status steps. Save, payment, refund, status change and client or account loading check and set
 * the shared IsBusy flag, so a second call while one of them runs returns at once. Most operations
 * show a loading indicator and hide it in a finally block.
 */
using Acr.UserDialogs;
using Syncfusion.SfRadialMenu.XForms;
using Belvevel.Ops.AppLayout.Models;
using Belvevel.Ops.AppLayout.Views;
using Belvevel.Ops.Models;
using Belvevel.Ops.Models.Notification;
using Belvevel.Ops.Properties;
using Belvevel.Ops.Views;
using Syncfusion.XForms.ProgressBar;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Belvevel.Ops.ViewModels.Detail
{
    /// <summary>
    /// AllMembers = true asks the linker to keep every member, since bindings reach these
    /// properties and commands only by name at runtime.
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class RequisitionDetailViewModel : BaseViewModel
    {
        #region Properties
        /// <summary>
        /// Backing field for RadialMenuItems, assigned by ReloadRadialMenuItems together with the
        /// view's own menu items.
        /// </summary>
        private ObservableCollection<SfRadialMenuItem> _radialMenuItems;
        /// <summary>
        /// The getter creates the collection on first read, so it never returns null. ReloadMyFiles
        /// clears and refills this same instance, which is why it raises the change notice itself;
        /// the setter only notifies when a different instance is assigned.
        /// </summary>
        public ObservableCollection<MyFileBase> MyFiles
        {
            get
            {
                if (_myFiles == null)
                {
                    _myFiles = new ObservableCollection<MyFileBase>();
                }
                return _myFiles;
            }
            set
            {
                if (_myFiles != value)
                {
                    _myFiles = value;
                    OnPropertyChanged(nameof(MyFiles));
                }
            }
        }
        /// <summary>
        /// Reads and writes go straight through to _model. The setter also sets the page Title from
        /// the requisition Number and rebuilds the radial menu, so the value must not be null.
        /// SaveButtonClicked relies on this to refresh the header and menu after a create.
        /// </summary>
        public Requisition RequisitionItem
        {
            get { return _model.Requisition; }
            protected set
            {
                _model.Requisition = value;
                Title = _model.Requisition.Number;
                ReloadRadialMenuItems();
                OnPropertyChanged(nameof(RequisitionItem));
            }
        }
        public ObservableCollection<SfRadialMenuItem> RadialMenuItems
        {
            get { return _radialMenuItems; }
            protected set
            {
                _radialMenuItems = value;
                OnPropertyChanged(nameof(RadialMenuItems));
            }
        }
        /// <summary>
        /// Recomputed from the requisition and the current user on every read and never notified by
        /// its own setter, so ChangeStatusClicked raises the change itself once the status moves.
        /// The select-client and select-account commands use it as their can-execute predicate.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return !_model.Requisition.IsAuthorizedToModify(App.LoginManager.CurrentUser);
            }
        }
        /// <summary>
        /// LoadRequisitionStatusTrackings replaces this whole collection, while
        /// ReloadRequisitionStatusTrackings edits the steps inside it.
        /// </summary>
        public ObservableCollection<StatusTrackingModel> RequisitionStatusTrackings
        {
            get { return _statusTrackings; }
            set
            {
                _statusTrackings = value;
                OnPropertyChanged("RequisitionStatusTrackings");
            }
        }
        /// <summary>
        /// LoadPaymentHistory fills this newest first, so its first element is the latest payment.
        /// That element decides whether the radial menu offers a payment and whether a Processing
        /// requisition may be completed.
        /// </summary>
        public ObservableCollection<TaskNotificationsListModel<Payment>> TaskNotificationsList
        {
            get { return _taskNotificationsList; }
            set
            {
                _taskNotificationsList = value;
                OnPropertyChanged("TaskNotificationsList");
            }
        }
        public Command LoadPaymentHistoryCommand { get; set; }
        public Command OpenClientCommand { get; set; }
        public Command OpenAccountCommand { get; set; }
        public Command ViewPriceSummaryCommand { get; set; }
        public Command IncidentDateSelectedCommand { get; set; }
        public Command SelectAccountCommand { get; set; }
        public Command AddNewFileCommand { get; set; }
        public Command FileSelectedCommand { get; set; }
        public Command LoadMyFilesCommand { get; set; }
        #endregion

        #region Commands
        public Command SelectClientCommand { get; set; }
        public Command AccountCommand { get; set; }
        public Command EditCommand { get; set; }
        public Command AvailableCommand { get; set; }
        public Command PaymentCommand { get; set; }
        public Command RefundPaymentCommand { get; set; }
        public Command LogoutSocialCommand { get; set; }
        public Command CustomFieldsCommand { get; set; }
        public Command SaveCommand { get; set; }

        public Command DetailsCommand { get; set; }
        #endregion
        private ObservableCollection<StatusTrackingModel> _statusTrackings;
        private ObservableCollection<TaskNotificationsListModel<Payment>> _taskNotificationsList;
        private ObservableCollection<MyFileBase> _myFiles;
        private RequisitionViewDataModel _model;

        /// <summary>
        /// The argument is expected to be a RequisitionViewDataModel; any other object leaves
        /// _model null.
        /// </summary>
        public RequisitionDetailViewModel(object model)
        {
            _model = model as RequisitionViewDataModel;
            SaveCommand = new Command(SaveButtonClicked);
            // The predicate lets bound controls disable client and account picking when the
            // current user may not modify the requisition.
            SelectClientCommand = new Command(obj => SelectClientClicked(obj), (args) => { return !IsReadOnly; });
            SelectAccountCommand = new Command(obj => SelectAccountClicked(obj), (args) => { return !IsReadOnly; });
            DetailsCommand = new Command(DetailButtonClicked);
            CustomFieldsCommand = new Command(CustomFieldsButtonClicked);
            // Each async handler is awaited inside a lambda that Command runs as an Action, so the
            // command returns to its caller at the first await.
            ViewPriceSummaryCommand = new Command(async obj => await ViewPriceSummaryClicked(obj));
            OpenClientCommand = new Command(async obj => await OpenClientClicked(obj));
            OpenAccountCommand = new Command(async obj => await OpenAccountClicked(obj));
            LoadPaymentHistoryCommand = new Command(async obj => await LoadPaymentHistory(obj));
            PaymentCommand = new Command(async obj => await ProcessPaymentClicked());
            RefundPaymentCommand = new Command(async obj => await RefundButtonClicked(obj));
            LoadMyFilesCommand = new Command(async obj => await ReloadMyFiles(obj));
            FileSelectedCommand = new Command(async obj => await FileSelected(obj));

            // The payment list exists before any handler can add to it. The status steps are built
            // once here from the status the requisition has on arrival.
            TaskNotificationsList = new ObservableCollection<TaskNotificationsListModel<Payment>>();
            LoadRequisitionStatusTrackings();
        }

        /// <summary>
        /// For an unsaved requisition (empty Id) the local file on the model is used in place of
        /// the tapped item; otherwise the full file is fetched by the item's Id. Cheque and Invoice
        /// files are filled from the first invoice found for the requisition. Other types are
        /// filled from the requisition data, after any missing client or creator signatures have
        /// been fetched. A null file shows a generic error, and any exception is shown as an alert.
        /// </summary>
        private async Task FileSelected(object obj = null)
        {
            App.ShowLoading();
            try
            {
                var item = obj as MyFileBase;
                MyFile myFile;
                // file not yet stored on server, let's use local version of the file to create checklist
                if (string.IsNullOrEmpty(this._model.Requisition.Id))
                {
                    myFile = this._model.MyFile;
                }
                else
                {
                    myFile = await BelvevelRestService.GetMyFile(item.Id);
                }
                if (myFile != null)
                {
                    IDictionary<string, object> dataDict = null;

                    // If no invoice exists, dataDict stays null and the page still opens with no
                    // dictionary.
                    if (myFile.Type == DocumentType.Cheque || myFile.Type == DocumentType.Invoice)
                    {
                        var inv = (await BelvevelRestService.GetInvoices(new InvoiceSearch() { RequisitionId = RequisitionItem.Id })).Items.FirstOrDefault();
                        if(inv != null)
                        {
                            dataDict = InvoiceDataDictionary.CreateDataDictionary(inv);
                        }
                    }
                    else
                    {
                        var client = this._model.Requisition.Client;
                        // A signature is fetched only when missing. It is stored on the client
                        // object, so later selections for the same requisition skip the call.
                        if(client != null && client.Signature == null)
                        {
                            SignatureInfo signature = await BelvevelRestService.GetClientSignature(client.Id);
                            if(signature != null)
                            {
                                client.Signature = signature.Signature;
                            }
                        }
                        var createdBy = this._model.Requisition.CreatedBy;
                        if (createdBy != null && createdBy.Signature == null)
                        {
                            SignatureInfo signature = await BelvevelRestService.GetUserSignature(createdBy.Id);
                            if (signature != null)
                            {
                                createdBy.Signature = signature.Signature;
                            }
                        }
                        dataDict = RequisitionDataDictionary.CreateDataDictionary(this._model.Requisition);
                    }
                    // The template passes the file, its data dictionary and the requisition's
                    // client to MyFilePage. No OK handler is given.
                    var template = new Template() { Name = myFile.Name, PageName = "Views.Forms.MyFilePage", Model = new MyFileLoadData() { MyFile = myFile, DataDictionary = dataDict, Client = this._model.Requisition.Client }, PageOkButtonPressedFunc = null };
                    await Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(template));
                }
                else
                {
                    await App.DisplayAlert(Resources.Error, Resources.SomethingWentWrong, Resources.OK);
                }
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

        /// <summary>
        /// Clears MyFiles and refills it. An unsaved requisition with a local file gets one
        /// MyFileBase copied from that file, with its document fields null when the file has no
        /// Document. Otherwise files are searched by the requisition Id as SourceId, and an empty
        /// Id with no local file also takes this branch. No loading indicator is shown, and on
        /// error the list is left empty and an alert is displayed.
        /// </summary>
        private async Task ReloadMyFiles(object obj = null)
        {
            try
            {
                MyFiles.Clear();
                // requisition not saved, let us use local data
                if (string.IsNullOrEmpty(this._model.Requisition.Id) && this._model.MyFile != null)
                {
                    var item = this._model.MyFile;
                    MyFiles.Add(new MyFileBase()
                    {
                        Id = item.Id,
                        Name = item.Name,
                        CreatedById = item.CreatedById,
                        CreatedDate = item.CreatedDate,
                        ModifiedById = item.ModifiedById,
                        ModifiedDate = item.ModifiedDate,
                        ImageUrl = item.ImageUrl,
                        Status = item.Status,
                        SourceId = item.SourceId,
                        FileName = item.Document?.FileName,
                        FileSize = item.Document?.FileSize,
                        FileType = item.Document?.FileType,
                        CustomFields = item.CustomFields,
                        Base64FileString = item.Document?.Base64FileString
                    });
                }
                else
                {
                    var result = await BelvevelRestService.GetMyFiles(new MyFileSearch() { SourceId = this._model.Requisition.Id });
                    if (result != null && result.Items.Count > 0)
                    {
                        result.Items.ForEach(x => MyFiles.Add(x));
                    }
                }
                // MyFiles is the same instance, so the setter would not fire; the notice is raised
                // here by hand.
                OnPropertyChanged(nameof(MyFiles));

            }
            catch (Exception exc)
            {
                await App.DisplayAlert(Resources.Error, exc.Message, Resources.OK);
            }
        }
        /// <summary>
        /// Edits the steps built by LoadRequisitionStatusTrackings for the current status. Only the
        /// step just before the current one is marked Completed, which matches ChangeStatusClicked
        /// moving the status one step at a time. Draft needs no edit, and a null requisition is
        /// ignored.
        /// </summary>
        public void ReloadRequisitionStatusTrackings()
        {
            if (this._model.Requisition == null)
                return;
            var requisitionStatus = this._model.Requisition.Status;
            switch (requisitionStatus)
            {
                case RequisitionStatus.Draft:
                    break;
                case RequisitionStatus.Submitted:
                    // First() throws when no step has this title. This relies on
                    // LoadRequisitionStatusTrackings having built all four steps. The step for
                    // the current status is rewritten here, and the step before it is marked done.
                    var submittedStep = RequisitionStatusTrackings.Where(cs => cs.Title == RequisitionStatus.Submitted.ToString()).First();
                    submittedStep.TitleStatus = Resources.RequisitionSubmitted;
                    submittedStep.Date = _model.Requisition.SubmittedDate == null ? String.Empty : _model.Requisition.SubmittedDate.Value.ToShortDateString();
                    submittedStep.StepStatus = StepStatus.InProgress;
                    RequisitionStatusTrackings.First(cs => cs.Title == RequisitionStatus.Draft.ToString()).StepStatus = StepStatus.Completed;
                    break;
                case RequisitionStatus.Processing:
                    // Same pattern as Submitted: Processing becomes the step in progress with the
                    // processed date, and Submitted is marked done.
                    var processingStep = RequisitionStatusTrackings.Where(cs => cs.Title == RequisitionStatus.Processing.ToString()).First();
                    processingStep.TitleStatus = Resources.RequisitionProcessed;
                    processingStep.Date = _model.Requisition.ProcessedDate == null ? String.Empty : _model.Requisition.ProcessedDate.Value.ToShortDateString();
                    processingStep.StepStatus = StepStatus.InProgress;
                    RequisitionStatusTrackings.First(cs => cs.Title == RequisitionStatus.Submitted.ToString()).StepStatus = StepStatus.Completed;
                    break;
                case RequisitionStatus.Completed:
                    // The final step is marked Completed rather than InProgress, since nothing
                    // follows it, and Processing is marked done.
                    var completedStep = RequisitionStatusTrackings.Where(cs => cs.Title == RequisitionStatus.Completed.ToString()).First();
                    completedStep.TitleStatus = Resources.RequisitionCompleted;
                    completedStep.Date = _model.Requisition.CompletedDate == null ? String.Empty : _model.Requisition.CompletedDate.Value.ToShortDateString();
                    completedStep.StepStatus = StepStatus.Completed;
                    RequisitionStatusTrackings.First(cs => cs.Title == RequisitionStatus.Processing.ToString()).StepStatus = StepStatus.Completed;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Builds the four steps Draft, Submitted, Processing and Completed in that order. It uses
        /// &gt;= and &lt; on the status, so it relies on the enum values rising in that order. For
        /// example, a Processing requisition gets Draft Completed, Submitted Completed, Processing
        /// InProgress and Completed NotStarted. A step's date is filled only once it has been
        /// reached and its date has a value.
        /// </summary>
        public void LoadRequisitionStatusTrackings()
        {
            if (this._model.Requisition == null)
                return;
            var allRequisitionStatusTracking = new ObservableCollection<StatusTrackingModel>();
            var requisitionStatus = this._model.Requisition.Status;

            // The Draft step reads CreatedBy.UserName, so the requisition must carry its creator.
            allRequisitionStatusTracking.Add(new StatusTrackingModel()
            {
                Title = RequisitionStatus.Draft.ToString(),
                TitleStatus = Resources.RequisitionDraftCreated,
                Date = _model.Requisition.CreatedDate.ToShortDateString(),
                StepStatus = (requisitionStatus == RequisitionStatus.Draft) ? StepStatus.InProgress : StepStatus.Completed,
                OrderStatus = _model.Requisition.CreatedBy.UserName
            });
            allRequisitionStatusTracking.Add(new StatusTrackingModel()
            {
                Title = RequisitionStatus.Submitted.ToString(),
                TitleStatus = requisitionStatus >= RequisitionStatus.Submitted ? Resources.RequisitionSubmitted : string.Empty,
                Date = (requisitionStatus < RequisitionStatus.Submitted || !_model.Requisition.SubmittedDate.HasValue) ? string.Empty : _model.Requisition.SubmittedDate.Value.ToShortDateString(),
                StepStatus = requisitionStatus >= RequisitionStatus.Processing ? StepStatus.Completed : requisitionStatus == RequisitionStatus.Submitted ? StepStatus.InProgress : StepStatus.NotStarted
            });
            allRequisitionStatusTracking.Add(new StatusTrackingModel()
            {
                Title = RequisitionStatus.Processing.ToString(),
                TitleStatus = requisitionStatus >= RequisitionStatus.Processing ? Resources.RequisitionProcessed : string.Empty,
                Date = (requisitionStatus < RequisitionStatus.Processing || !_model.Requisition.ProcessedDate.HasValue) ? string.Empty : _model.Requisition.ProcessedDate.Value.ToShortDateString(),
                StepStatus = requisitionStatus >= RequisitionStatus.Completed ? StepStatus.Completed : requisitionStatus == RequisitionStatus.Processing ? StepStatus.InProgress : StepStatus.NotStarted
            });
            allRequisitionStatusTracking.Add(new StatusTrackingModel()
            {
                Title = RequisitionStatus.Completed.ToString(),
                TitleStatus = requisitionStatus == RequisitionStatus.Completed ? Resources.RequisitionCompleted : string.Empty,
                Date = (requisitionStatus != RequisitionStatus.Completed || !_model.Requisition.CompletedDate.HasValue) ? string.Empty : _model.Requisition.CompletedDate.Value.ToShortDateString(),
                StepStatus = requisitionStatus == RequisitionStatus.Completed ? StepStatus.Completed : StepStatus.NotStarted
            });

            // The setter has no equality check, so both assignments raise PropertyChanged and
            // bindings see a null value before the new list.
            RequisitionStatusTrackings = null;
            RequisitionStatusTrackings = allRequisitionStatusTracking;
        }
        /// <summary>
        /// The price summary page edits the requisition object itself. Its back handler raises
        /// RequisitionItem so this page rereads any changed values, then returns true to allow
        /// leaving.
        /// </summary>
        private async Task ViewPriceSummaryClicked(object obj)
        {
            var template = new Template() { Name = "Summary", PageName = "Views.Dashboard.RequisitionPriceSummaryPage", Model = _model.Requisition, PageBackButtonPressedFunc = async () => { OnPropertyChanged("RequisitionItem"); return true; } };
            await Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(template));
        }
        /// <summary>
        /// With a ClientId, the client is fetched and shown on ChatProfilePage, whose back button
        /// asks before discarding changes and whose OK button saves through UpdateClient. A failed
        /// fetch leaves client null, so nothing opens. Without a ClientId, the pick list from
        /// SelectClientCommand opens instead.
        /// </summary>
        private async Task OpenClientClicked(object obj)
        {
            var clientId = _model.Requisition.ClientId;
            if (clientId != null)
            {
                Client client = null;
                App.ShowLoading();
                try
                {
                    client = await BelvevelRestService.GetClient(clientId);
                }
                catch (Exception exc)
                {
                    await App.DisplayAlert(Resources.Error, exc.Message, Resources.OK);
                }
                finally
                {
                    App.HideLoading();
                }

                if (client != null)
                {
                    // The OK handler returns UpdateClient's result to the host page. On an
                    // exception it shows the error and returns false, so the page stays open.
                    Template template = new Template() { Name = client.Name, PageName = "Views.Profile.ChatProfilePage", Model = client, PageBackButtonPressedFunc = async () => { return await UserDialogs.Instance.ConfirmAsync(Resources.DiscardChanges); }, PageOkButtonPressedFunc = async () => { App.ShowLoading(); try { var success = await BelvevelRestService.UpdateClient(client); App.Toast(Resources.UpdatedSuccess, 3000); return success; } catch (Exception exc) { await App.DisplayAlert(Resources.Error, exc.Message, Resources.OK); } finally { App.HideLoading(); } return false; } };
                    await Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(template));
                }
            }
            else
            {
                SelectClientCommand.Execute(obj);
            }
        }
        /// <summary>
        /// Mirrors OpenClientClicked for the account: fetch and open AccountProfilePage with a
        /// confirm-on-back and save-on-OK through UpdateAccount, or fall back to the account pick
        /// list when no AccountId is set.
        /// </summary>
        private async Task OpenAccountClicked(object obj)
        {
            var accountId = _model.Requisition.AccountId;
            if (accountId != null)
            {
                Account account = null;
                App.ShowLoading();
                try
                {
                    account = await BelvevelRestService.GetAccount(accountId);
                }
                catch (Exception exc)
                {
                    await App.DisplayAlert(Resources.Error, exc.Message, Resources.OK);
                }
                finally
                {
                    App.HideLoading();
                }

                if (account != null)
                {
                    Template template = new Template() { Name = account.FullName, PageName = "Views.Profile.AccountProfilePage", Model = account, PageBackButtonPressedFunc = async () => { return await UserDialogs.Instance.ConfirmAsync(Resources.DiscardChanges); }, PageOkButtonPressedFunc = async () => { App.ShowLoading(); try { var success = await BelvevelRestService.UpdateAccount(account); App.Toast(Resources.UpdatedSuccess, 3000); return success; } catch (Exception exc) { await App.DisplayAlert(Resources.Error, exc.Message, Resources.OK); } finally { App.HideLoading(); } return false; } };
                    await Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(template));
                }
            }
            else
            {
                SelectAccountCommand.Execute(obj);
            }
        }
        /// <summary>
        /// obj is the tapped Grid, which is flashed before the custom fields page opens on the same
        /// requisition object.
        /// </summary>
        private async void CustomFieldsButtonClicked(object obj)
        {
            await UpdateSelectedItemColor(obj);
            Template template = new Template { Name = "Custom Fields", PageName = "Views.Forms.CustomFieldListPage", Model = _model.Requisition, PageBackButtonPressedFunc = async () => { return true; } };
            await Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(template));
        }
        /// <summary>
        /// Opens the master-detail form on the same requisition object after flashing the tapped
        /// Grid.
        /// </summary>
        private async void DetailButtonClicked(object obj)
        {
            await UpdateSelectedItemColor(obj);
            Template template = new Template() { Name = "Master Detail", PageName = "Views.Forms.RequisitionMasterDetailPage", Model = _model.Requisition, PageBackButtonPressedFunc = async () => { return true; } };
            await Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(template));
        }
        private async void SelectClientClicked(object obj)
        {
            await UpdateSelectedItemColor(obj);
            // The pick list calls ItemSelected with the chosen row. Its Id is taken as a
            // ClientSearchResult (null for any other type), the full client is loaded into the
            // requisition, and RequisitionItem is raised so the page shows it. LoadClient returns
            // at once while IsBusy is set, so a pick made then is not loaded.
            var template = new Template() { Name = Resources.ClientSelect, PageName = "Views.Catalog.ClientListPage", IsPickList = true, PageBackButtonPressedFunc = async () => { return true; }, ItemSelected = async (client) => { var clientId = (client as ClientSearchResult)?.Id; await LoadClient(clientId); OnPropertyChanged("RequisitionItem"); return true; } };
            await Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(template));
        }
        private async void SelectAccountClicked(object obj)
        {
            await UpdateSelectedItemColor(obj);
            // Same flow as client picking: the chosen AccountBase's Id is loaded through
            // LoadAccount into the requisition before RequisitionItem is raised.
            var template = new Template() { Name = Resources.AccountPickListPageTitle, PageName = "Views.Catalog.AccountListPage", IsPickList = true, PageBackButtonPressedFunc = async () => { return true; }, ItemSelected = async (account) => { var accountId = (account as AccountBase)?.Id; await LoadAccount(accountId); OnPropertyChanged("RequisitionItem"); return true; } };
            await Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(template));
        }
        /// <summary>
        /// A requisition with an empty Id is created, and the returned object replaces the model's
        /// through RequisitionItem, which also resets Title and the menu. One with an Id is updated
        /// in place. The menu is rebuilt after both branches, because a Draft shows its menu only
        /// once it has an Id.
        /// </summary>
        private async void SaveButtonClicked(object obj)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            App.ShowLoading();
            try
            {
                if (string.IsNullOrEmpty(_model.Requisition.Id))
                {
                    RequisitionItem = await BelvevelRestService.CreateRequisition(_model.Requisition);
                }
                else
                {
                    var success = await BelvevelRestService.UpdateRequisition(_model.Requisition);
                }
                ReloadRadialMenuItems();
                App.Toast(Resources.RequisitionSavedSuccessfully, 3000);
            }
            catch (Exception exc)
            {
                await App.DisplayAlert(Resources.Error, exc.Message, Resources.OK);
            }
            finally
            {
                IsBusy = false;
                App.HideLoading();
            }
        }

        /// <summary>
        /// obj must be the TaskNotificationsListModel&lt;Payment&gt; row to refund; its payment is
        /// removed through DeletePayment after the user confirms. On success the menu is rebuilt
        /// and the history reloaded, which rebuilds the menu again from the new newest payment. On
        /// failure the returned status is shown. The loading indicator appears only after
        /// confirmation, but it is hidden in finally either way.
        /// </summary>
        private async Task RefundButtonClicked(object obj = null)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                if (await UserDialogs.Instance.ConfirmAsync(Resources.ProcessRefund))
                {
                    App.ShowLoading();
                    var paymentItem = ((TaskNotificationsListModel<Payment>)obj).Data;
                    var result = await BelvevelRestService.DeletePayment(paymentItem.Id);
                    if (result.IsSuccess)
                    {
                        ReloadRadialMenuItems();
                        App.Toast(Resources.RefundProcessedSuccessfully, 3000);
                        await LoadPaymentHistory();
                    }
                    else
                    {
                        await App.DisplayAlert(Resources.PaymentRefund, string.Format(Resources.PaymentRefundError, result.Status), Resources.OK);
                    }
                }
            }
            catch (Exception exc)
            {
                await App.DisplayAlert(Resources.Error, exc.Message, Resources.OK);
            }
            finally
            {
                IsBusy = false;
                App.HideLoading();
            }
        }
        /// <summary>
        /// Charges the requisition's total to its creator. The total is Price + AdditionalFee +
        /// ProcessingFee rounded to two places; for example 100 + 10 + 2.999 gives 113. The token
        /// comes from validating the creator's default payment method. After a successful charge
        /// the menu, payment history and files are refreshed, so the payment item drops off the
        /// menu.
        /// </summary>
        private async Task ProcessPaymentClicked()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                var total = Math.Round(_model.Requisition.Price + _model.Requisition.AdditionalFee + _model.Requisition.ProcessingFee, 2);
                if (await UserDialogs.Instance.ConfirmAsync(String.Format(Resources.PaymentProcessForAmount, total)))
                {
                    App.ShowLoading();

                    // The payment is made for the requisition's creator, not the signed-in user,
                    // and any exception from this check is caught below and shown.
                    string token = await _model.Requisition.CreatedBy.ValidateDefaultPaymentMethod();
                    var paymentItem = new Payment()
                    {
                        Amount = total,
                        Token = token,
                        SourceId = _model.Requisition.Id,
                        SourceNumber = _model.Requisition.Number,
                        UserId = _model.Requisition.CreatedById,
                        
                        Description = _model.Requisition.Number
                    };

                    var result = await BelvevelRestService.CreatePayment(paymentItem);
                    if (result.IsSuccess)
                    {
                        ReloadRadialMenuItems();                        
                        App.Toast(Resources.PaymentProcessedSuccessfully, 3000);
                        await LoadPaymentHistory();
                        await ReloadMyFiles();
                    }
                    else
                    {
                        await App.DisplayAlert(Resources.Payment, string.Format(Resources.PaymentFailedWithReason, result.Status), Resources.OK);
                    }
                }
            }
            catch (Exception exc)
            {
                await App.DisplayAlert(Resources.Error, exc.Message, Resources.OK);
            }
            finally
            {
                IsBusy = false;
                App.HideLoading();
            }
        }
        /// <summary>
        /// Does nothing when the view has no radial menu. The menu is filled for a Draft only once
        /// it has an Id, for Submitted and Processing only for admins, and not for Completed. It
        /// gets a Next item that advances the status. A Processing requisition also gets a payment
        /// item when there is no payment yet or the newest payment is a refund, so a charge can be
        /// made again after a refund.
        /// </summary>
        public void ReloadRadialMenuItems()
        {
            if (this._model.View.RadialMenu == null)
                return;
            ObservableCollection<SfRadialMenuItem> items = new ObservableCollection<SfRadialMenuItem>();
            SfRadialMenuItem item = null;
            bool showMenu = false;
            switch (_model.Requisition.Status)
            {
                case RequisitionStatus.Draft:
                    if (!string.IsNullOrEmpty(_model.Requisition.Id))
                    {
                        showMenu = true;
                    }
                    break;
                case RequisitionStatus.Submitted:
                    if (App.LoginManager.CurrentUser.IsAdmin)
                    {
                        showMenu = true;
                    }
                    break;
                case RequisitionStatus.Processing:
                    if (App.LoginManager.CurrentUser.IsAdmin)
                    {
                        showMenu = true;
                    }
                    break;
                default:
                    break;
            }
            if (showMenu)
            {
                if (_model.Requisition.Status != RequisitionStatus.Completed)
                {
                    Application.Current.Resources.TryGetValue("Next", out object nextIcon);
                    // Icon fonts are named differently per platform: the font file and family on
                    // Android, the family name on iOS, and an asset path with family elsewhere.
                    string iconFontFamily = Device.RuntimePlatform == "Android" ? "UIFontIcons.ttf#UIFontIcons" : (Device.RuntimePlatform == "iOS" ? "UIFontIcons" : @"Assets/UIFontIcons.ttf#UIFontIcons");

                    item = new SfRadialMenuItem()
                    {
                        FontIconText = nextIcon as string,
                        IconFontFamily = iconFontFamily
                    };
                    item.ItemTapped += async (sender, e) =>
                    {
                        await ChangeStatusClicked();
                    };
                    items.Add(item);
                }

                if (_model.Requisition.Status == RequisitionStatus.Processing)
                {
                    Application.Current.Resources.TryGetValue("MoneyTransfer", out object paymentIcon);
                    string iconFontFamily = Device.RuntimePlatform == "Android" ? "Belvevel.ttf#Belvevel" : (Device.RuntimePlatform == "iOS" ? "Belvevel" : @"Assets/Belvevel.ttf#Belvevel");

                    item = new SfRadialMenuItem()
                    {
                        FontIconText = paymentIcon as string,
                        IconFontFamily = iconFontFamily
                    };
                    // LoadPaymentHistory sorts newest first, so this is the latest payment, or
                    // null when there is none.
                    var paymentItem = TaskNotificationsList?.FirstOrDefault();
                    if (paymentItem == null)
                    {
                        item.ItemTapped += async (sender, e) =>
                        {
                            await ProcessPaymentClicked();
                        };
                        items.Add(item);
                    }
                    else if (paymentItem.Data.PaymentType == PaymentType.Refund)
                    {
                        item.ItemTapped += async (sender, e) =>
                        {
                            await ProcessPaymentClicked();
                        };
                        items.Add(item);
                    }
                }
                // When the menu would hold one item or none, a blank item is added. For example,
                // an admin viewing a Submitted requisition gets Next plus a blank item.
                if (items.Count <= 1)
                {
                    items.Add(new SfRadialMenuItem() { Text = string.Empty });
                }
            }

            // The open menu is closed and its items are removed from the end one by one before the
            // new collection is assigned to both the view and RadialMenuItems.
            _model.View.RadialMenu.Close();
            while (_model.View.RadialMenu.Items.Count > 0)
                _model.View.RadialMenu.Items.RemoveAt(_model.View.RadialMenu.Items.Count - 1);

            _model.View.RadialMenu.Items = this.RadialMenuItems = items;
        }
        /// <summary>
        /// Moves the status one step after confirmation: Draft to Submitted (after validating the
        /// current user's default payment method), Submitted to Processing, and Processing to
        /// Completed only when a payment exists. Only the status and the matching by-user and date
        /// fields are copied from the server's reply. A cancelled dialog still reaches the
        /// refreshes at the end, while the no-payment case returns before them.
        /// </summary>
        private async Task ChangeStatusClicked()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                var userId = App.LoginManager.CurrentUser.Id;
                switch (_model.Requisition.Status)
                {
                    case RequisitionStatus.Draft:
                        if (await UserDialogs.Instance.ConfirmAsync(Resources.RequisitionSubmit))
                        {
                            App.ShowLoading();

                            // Runs before the status update, so an exception here, including a
                            // StripeException handled below, leaves the requisition a Draft.
                            await App.LoginManager.CurrentUser.ValidateDefaultPaymentMethod();

                            var requisition = await BelvevelRestService.UpdateRequisitionStatus(_model.Requisition.Id, RequisitionStatus.Submitted);
                            if (requisition != null)
                            {
                                _model.Requisition.Status = requisition.Status;
                                _model.Requisition.SubmittedById = requisition.SubmittedById;
                                _model.Requisition.SubmittedDate = requisition.SubmittedDate;
                                App.Toast(Resources.RequisitionSubmittedSuccessfully, 3000);

                            }
                        }
                        break;
                    case RequisitionStatus.Submitted:
                        if (await UserDialogs.Instance.ConfirmAsync(Resources.RequisitionProcess))
                        {
                            App.ShowLoading();
                            var requisition = await BelvevelRestService.UpdateRequisitionStatus(_model.Requisition.Id, RequisitionStatus.Processing);
                            if (requisition != null)
                            {
                                _model.Requisition.Status = requisition.Status;
                                _model.Requisition.ProcessedById = requisition.ProcessedById;
                                _model.Requisition.ProcessedDate = requisition.ProcessedDate;
                                App.Toast(Resources.RequisitionProcessedSuccessfully, 3000);
                            }
                        }
                        break;
                    case RequisitionStatus.Processing:
                        var paymentItem = TaskNotificationsList?.FirstOrDefault();
                        if (paymentItem == null)
                        {
                            await UserDialogs.Instance.AlertAsync(Resources.NoPayment);
                            return;
                        }
                        if (await UserDialogs.Instance.ConfirmAsync(Resources.RequisitionComplete))
                        {
                            App.ShowLoading();
                            var requisition = await BelvevelRestService.UpdateRequisitionStatus(_model.Requisition.Id, RequisitionStatus.Completed);
                            if (requisition != null)
                            {
                                _model.Requisition.Status = requisition.Status;
                                _model.Requisition.CompletedById = requisition.CompletedById;
                                _model.Requisition.CompletedDate = requisition.CompletedDate;
                                App.Toast(Resources.RequisitionCompletedSuccessfully, 3000);
                            }
                        }
                        break;
                    default:
                        break;
                }
                // IsReadOnly depends on the status, so it is re-raised after a change, as is the
                // requisition whose status the page shows. The files, the menu and the status
                // steps are then rebuilt from the new status.
                OnPropertyChanged("IsReadOnly");
                OnPropertyChanged("RequisitionItem");
                await ReloadMyFiles();
                ReloadRadialMenuItems();
                ReloadRequisitionStatusTrackings();
            }
            catch (Stripe.StripeException ex)
            {
                // Both missing-payment codes show the same localized message; any other Stripe
                // error shows Stripe's own message.
                var errorCode = ex.StripeError.Code;
                switch (errorCode)
                {
                    case "parameter_missing":
                        await App.DisplayAlert(Resources.Error, Resources.PaymentInfoMissing, Resources.OK);
                        break;
                    case "missing_payment_information":
                        await App.DisplayAlert(Resources.Error, Resources.PaymentInfoMissing, Resources.OK);
                        break;
                    default:
                        await App.DisplayAlert(Resources.Error, ex.StripeError.Message, Resources.OK);
                        break;
                }
            }
            catch (Exception exc)
            {
                await App.DisplayAlert(Resources.Error, exc.Message, Resources.OK);
            }
            finally
            {
                IsBusy = false;
                App.HideLoading();
            }
        }

        /// <summary>
        /// Replaces the requisition's Client with the fetched one. While IsBusy is set it returns
        /// at once, and on error the previous client is kept and the message shown.
        /// </summary>
        private async Task LoadClient(string clientId)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            App.ShowLoading();
            try
            {
                _model.Requisition.Client = await BelvevelRestService.GetClient(clientId);
            }
            catch (Exception exc)
            {
                await App.DisplayAlert(Resources.Error, exc.Message, Resources.OK);
            }
            finally
            {
                IsBusy = false;
                App.HideLoading();
            }
        }
        /// <summary>
        /// Same as LoadClient, for the requisition's Account.
        /// </summary>
        private async Task LoadAccount(string accountId)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            App.ShowLoading();
            try
            {
                _model.Requisition.Account = await BelvevelRestService.GetAccount(accountId);
            }
            catch (Exception exc)
            {
                await App.DisplayAlert(Resources.Error, exc.Message, Resources.OK);
            }
            finally
            {
                IsBusy = false;
                App.HideLoading();
            }
        }
        /// <summary>
        /// Clears the list and, for an unsaved requisition, returns before fetching or rebuilding
        /// the menu. Otherwise payments for the requisition are fetched newest first and mapped to
        /// rows, and the menu is rebuilt because the payment item depends on the newest payment.
        /// </summary>
        private async Task LoadPaymentHistory(object obj = null)
        {
            try
            {
                TaskNotificationsList.Clear();
                if (string.IsNullOrEmpty(_model.Requisition.Id))
                {
                    return;
                }

                var result = await BelvevelRestService.GetPayments(new PaymentSearch() { SourceId = this._model.Requisition.Id, SortColumn = "CreatedDate", SortDirection = "DESC" });
                if (result != null && result.Items.Count > 0)
                {
                    Application.Current.Resources.TryGetValue("Green", out object greenColor);
                    // Each row gets the first two letters of its payment type name and a black
                    // background, or the Green resource colour for credits. IsRead is false only
                    // when the list is still empty as the row is added and the payment is not a
                    // refund, so only the newest row can show as unread.
                    result.Items.ForEach(x => TaskNotificationsList.Add(new TaskNotificationsListModel<Payment>()
                    {
                        UserName = x.PaymentType.ToString().Substring(0, 2),
                        BackgroundColor = (x.PaymentType != PaymentType.Credit) ? Color.Black.ToHex() : ((Color)greenColor).ToHex(),
                        Description = string.Format($"{((x.PaymentType == PaymentType.Credit) ? Resources.Credit : Resources.Refund)} status: {x.Status}"),
                        Detail = string.Format($"Amount: ${x.Amount}"),
                        TaskID = x.Currency?.ToUpper(),
                        Time = x.CreatedDate.ToString(),
                        IsRead = (x.PaymentType != PaymentType.Refund && TaskNotificationsList.Count == 0) ? false : true,
                        Data = x
                    }));
                }
                ReloadRadialMenuItems();
            }
            catch (Exception exc)
            {
                await App.DisplayAlert(Resources.Error, exc.Message, Resources.OK);
            }
        }

        /// <summary>
        /// obj must be a Grid. It is tinted with the Gray-100 resource for 100 ms as tap feedback
        /// and then made transparent again before the caller navigates.
        /// </summary>
        private async Task UpdateSelectedItemColor(object obj)
        {
            Application.Current.Resources.TryGetValue("Gray-100", out object selectedColor);
            (obj as Grid).BackgroundColor = (Color)selectedColor;
            await Task.Delay(100);
            (obj as Grid).BackgroundColor = Color.Transparent;
        }
    }
}
