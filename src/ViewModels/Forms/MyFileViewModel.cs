/*
 * Drives a document detail screen from a load-data object that carries the file, a data dictionary
 * and an optional client, and exposes edit and save rules derived from the file's status. Viewing
 * decodes the file's base64 Word template, mail-merges the dictionary and the custom field values
 * into it with Syncfusion DocIO, converts the result to PDF and pushes a PDF viewer page with that
 * stream as its model. Saving and approving send the file through the REST service. A successful
 * approval marks the file Completed, refreshes the three-step status tracker and emails the client
 * a notification template. Most members read MyFile through _myFileLoadData, so they depend on the
 * constructor having received a MyFileLoadData.
 */
using System.Collections.Generic;
using System.IO;
using Belvevel.Ops.AppLayout.Models;
using Belvevel.Ops.AppLayout.Views;
using Belvevel.Ops.Extensions;
using Belvevel.Ops.Models;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Pdf;
using Syncfusion.XForms.ProgressBar;
using Xamarin.Forms;
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using System.Collections.ObjectModel;
using System.Linq;
using Belvevel.Ops.Properties;

namespace Belvevel.Ops.ViewModels.Forms
{
    public class MyFileViewModel : CustomFieldListViewModel
    {
        #region - Static / Member Variables -
        // member variables
        MyFileLoadData _myFileLoadData;
        /// <summary>
        /// LoadStatusTrackings replaces this collection as a whole, while ReloadStatusTrackings
        /// edits its items in place.
        /// </summary>
        ObservableCollection<StatusTrackingModel> _statusTrackings;
        #endregion

        #region - Constructor -
        public MyFileViewModel(object model) : base(model)
        {
            // Only a MyFileLoadData model fills the custom field list, sorted by Order. Any other
            // model leaves the load data null, so MyFile returns null.
            if (model is MyFileLoadData)
            {
                _myFileLoadData = model as MyFileLoadData;
                CustomFieldItems = new ObservableCollection<CustomField>();
                MyFile.CustomFields.OrderBy(x => x.Order).ForEach(CustomFieldItems.Add);
            }

            // This must follow the assignment of _myFileLoadData, because it reads MyFile and
            // returns early while that is null.
            LoadStatusTrackings();
            ReloadRadialMenuItems();
            ApproveMyFileCommand = new Command(async () => await ApproveMyDocumentButtonClicked());
            ReloadStatusTrackingCommand = new Command(ReloadStatusTrackings);
        }
        #endregion

        #region - Properties - 
        public ObservableCollection<StatusTrackingModel> StatusTrackings
        {
            set
            {                
                _statusTrackings = value;
                OnPropertyChanged(nameof(StatusTrackings));
            }
            get
            {
                return _statusTrackings;
            }
        }

        /// <summary>
        /// Read-only in every status except Signed.
        /// </summary>
        public override bool IsReadOnly
        {
            get { return MyFile.Status != DocumentStatus.Signed; }
        }

        /// <summary>
        /// The list view is editable only while the file is New.
        /// </summary>
        public bool IsListViewReadOnly
        {
            get { return MyFile.Status != DocumentStatus.New; }
        }

        /// <summary>
        /// The setter writes through to the load-data object and does not check it for null.
        /// </summary>
        public MyFile MyFile
        {
            set
            {
                _myFileLoadData.MyFile = value;
                OnPropertyChanged(nameof(MyFile));
            }
            get
            {
                if (_myFileLoadData == null)
                    return null;
                return _myFileLoadData.MyFile;
            }
        }

        public override string ImageUrl
        {
            get { return MyFile.ImageUrl; }
        }

        #endregion

        #region - Commands - 
        public Command ApproveMyFileCommand;
        public Command ReloadStatusTrackingCommand;

        #endregion

        #region - Protected Methods - 
        protected override bool CanExecuteViewPdfCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// Saving is offered only while the file is New.
        /// </summary>
        protected override bool CanExecuteSaveCommand(object arg)
        {
            return MyFile.Status == DocumentStatus.New;
        }

        protected async override Task OnViewPdfButtonClicked(object obj)
        {
            await ShowMyFilePdfViewer(MyFile);
        }

        protected async override Task OnSaveButtonClicked(object obj)
        {
            // A file with no Id is skipped without a message, so nothing is sent.
            if (string.IsNullOrEmpty(_myFileLoadData.MyFile.Id))
            {
                return;
            }

            // The loading overlay is hidden in finally, so it is cleared even when the update
            // throws.
            App.ShowLoading(string.Empty, true);

            try
            {
                // The toast appears only when the service reports true. A false result produces no
                // message.
                if (await BelvevelRestService.UpdateMyFile(_myFileLoadData.MyFile))
                {
                    App.Toast(Resources.ChangesApplied, 3000);
                }
            }
            catch (Exception e)
            {
                await App.DisplayAlert(Resources.Error, e.Message, Resources.OK);
            }
            finally
            {
                App.HideLoading();
            }
        }

        #endregion

        #region - Public Methods -
        public override void ReloadRadialMenuItems()
        {

        }
        #endregion

        #region - Private Methods -

        /// <summary>
        /// Builds the merge data, renders the PDF and opens the viewer. Returns at once for a null
        /// file, and shows any exception as an alert.
        /// </summary>
        private async Task ShowMyFilePdfViewer(MyFile myFile)
        {
            try
            {
                if (myFile == null)
                    return;

                var myFileWordStream = new MemoryStream(System.Convert.FromBase64String(myFile.Document.Base64FileString));

                // Returns an empty stream rather than null when the dictionary has no entry for
                // the field or the entry is not a byte array.
                Func<string, MemoryStream> getSignatureStream = delegate (string fieldName)
                {
                    byte[] bytes = null;
                    if (_myFileLoadData.DataDictionary.ContainsKey(fieldName))
                    {
                        bytes = _myFileLoadData.DataDictionary[fieldName] as byte[];
                    }
                    if (bytes == null)
                        return new MemoryStream();
                    return new MemoryStream(bytes);
                };

                // The merge works on a copy, so the custom field entries added below never reach
                // the stored DataDictionary.
                Dictionary<string, object> dataDictionary = new Dictionary<string, object>(_myFileLoadData.DataDictionary);

                foreach (var customField in CustomFieldItems)
                {
                    if (!string.IsNullOrEmpty(customField.Name))
                    {
                        // Dropdown fields expand to one boolean per option, keyed "Name.Key". For
                        // example, a field Color with a selected option Red adds Color.Red = true.
                        // Keys already in the dictionary keep their existing value.
                        if (customField.DataType == DataType.DropDown
                            || customField.DataType == DataType.MultiSelectDropDown)
                        {
                            foreach (var valueItem in customField.KeyValues)
                            {
                                if (!string.IsNullOrEmpty(valueItem.Key))
                                {
                                    string propertyString = string.Format("{0}.{1}", customField.Name, valueItem.Key);
                                    if (!dataDictionary.ContainsKey(propertyString))
                                        dataDictionary.Add(propertyString, valueItem.IsSelected);
                                }
                            }
                        }
                        else
                        {
                            // Any other field adds its Value under its Name, unless the dictionary
                            // already holds that key.
                            if (!dataDictionary.ContainsKey(customField.Name))
                                dataDictionary.Add(customField.Name, customField.Value);
                        }
                    }
                }

                // The assembled stream is a new Docx stream rewound to position 0, ready for the
                // PDF conversion.
                myFileWordStream = AssembleWordDocument(dataDictionary, myFileWordStream, getSignatureStream);
                var pdfMemoryStream = LoadDocumentToPdfStream(myFileWordStream);

                // A null PDF stream means no Word document was produced, so the user sees a
                // generic error. Otherwise the stream becomes the model of the hosted
                // PdfViewerPage, and PdfViewerViewModel takes it as its document.
                if (pdfMemoryStream == null)
                    await App.DisplayAlert(Resources.Error, Resources.SomethingWentWrong, Resources.OK);
                else
                    await Application.Current.MainPage.Navigation.PushAsync(new TemplateHostPage(new Template
                    {
                        Name = Resources.MyFileViewer,
                        PageName = "Views.Forms.PdfViewerPage",
                        Model = pdfMemoryStream,
                        PageBackButtonPressedFunc = async () => { return true; }
                    }));

            }
            catch (Exception e)
            {
                // Failures anywhere in the chain, such as invalid base64, the merge, the
                // conversion or navigation, end here.
                await App.DisplayAlert(Resources.Error, e.Message, Resources.OK);
            }

        }

        /// <summary>
        /// Loads the Word stream with automatic format detection, renders charts as JPEG and
        /// converts the document to PDF. It disposes the renderer and the Word document before
        /// saving the PDF into a new stream. Returns null only for a null input.
        /// </summary>
        MemoryStream LoadDocumentToPdfStream(MemoryStream wordDocumentStream)
        {
            if (wordDocumentStream != null)
            {
                WordDocument wordDocument = new WordDocument(wordDocumentStream, Syncfusion.DocIO.FormatType.Automatic);
                DocIORenderer render = new DocIORenderer();
                render.Settings.ChartRenderingOptions.ImageFormat = Syncfusion.OfficeChart.ExportImageFormat.Jpeg;
                PdfDocument pdfDocument = render.ConvertToPDF(wordDocument);
                render.Dispose();
                wordDocument.Dispose();

                MemoryStream destinationStream = new MemoryStream();
                pdfDocument.Save(destinationStream);
                pdfDocument.Close();

                return destinationStream;
            }
            return null;
        }

        /// <summary>
        /// Requires confirmation, then marks the file Completed and records who completed it and
        /// when. Loading is shown only after the user confirms.
        /// </summary>
        async Task ApproveMyDocumentButtonClicked()
        {
            try
            {
                // The comparison relies on the enum order, so a file that is already Completed
                // also passes. Confirming again rewrites CompletedById and CompletedDate.
                if (MyFile.Status >= DocumentStatus.Signed)
                {
                    var dialogResult = await UserDialogs.Instance.ConfirmAsync(Resources.CompleteDocument);
                    if (dialogResult)
                    {
                        App.ShowLoading(string.Empty, true);
                        MyFile.Status = DocumentStatus.Completed;
                        MyFile.CompletedById = App.LoginManager.CurrentUser.Id;
                        MyFile.CompletedDate = DateTime.UtcNow;
                        var updated = await BelvevelRestService.UpdateMyFile(MyFile);
                        if (updated)
                        {
                            App.Toast(Resources.DocumentApproved, 3000);
                            // After a successful update, the Completed step is edited in place.
                            // The IsReadOnly and MyFile notifications make bindings re-read the
                            // values that depend on status.
                            ReloadRadialMenuItems();
                            ReloadStatusTrackings();
                            OnPropertyChanged(nameof(IsReadOnly));
                            OnPropertyChanged(nameof(MyFile));

                            // send an email
                            var client = _myFileLoadData.Client;
                            // An email is sent only when the load data has a client. Each
                            // ContentFields name is a double-brace placeholder whose Value fills
                            // it in the server-side template.
                            if (client != null)
                            {
                                var request = new TemplateEmailRequest
                                {
                                    Template = new TemplateSearch { Name = "MyFileComplNotification" },
                                    ToAddresses = new string[] { client.Email },
                                    ContentFields = new List<CustomFieldBase>
                                    {
                                        new CustomFieldBase{ Name = "{{UserName}}", Value = App.LoginManager.CurrentUser.FullName },
                                        new CustomFieldBase{ Name = "{{ClientName}}", Value = client.Name },
                                        new CustomFieldBase{ Name = "{{FileName}}", Value = MyFile.Name },
                                        new CustomFieldBase{ Name = "{{ImageUrl}}", Value = MyFile.ImageUrl }
                                    }
                                };
                                await BelvevelRestService.SendEmailTemplate(request);
                            }
                        }

                    }
                }
            }
            catch (Exception e)
            {
                await App.DisplayAlert(Resources.Error, e.Message, Resources.OK);
            }
            finally
            {
                // This runs even when the dialog was declined and loading was never shown.
                App.HideLoading();
            }
        }

        /// <summary>
        /// Runs a one-record group mail merge that fills merge fields whose names match the
        /// dictionary keys. The two signature image fields take their image streams from the
        /// callback. Each signature's paragraph and position are recorded so the pictures can be
        /// resized to 65 by 40 after the merge. Returns null for a null dictionary.
        /// </summary>
        MemoryStream AssembleWordDocument(IDictionary<string, object> dataDictionary, MemoryStream wordDocumentStream, Func<string, MemoryStream> getSignatureStream = null)
        {
            if (dataDictionary == null)
            {
                return null;
            }

            using (WordDocument wordDocument = new WordDocument(wordDocumentStream, Syncfusion.DocIO.FormatType.Automatic))
            {
                List<WordImageParagraph> wordImageParagraphs = new List<WordImageParagraph>();
                // The handler records the field's index in its paragraph before the merge replaces
                // the field. After the merge, that same index holds the inserted picture.
                wordDocument.MailMerge.MergeImageField += (sender, args) =>
                {
                    if (args.FieldName == "Client.Signature" || args.FieldName == "User.Signature")
                    {
                        var stream = getSignatureStream(args.FieldName);
                        if (stream != null)
                        {
                            args.ImageStream = stream;

                            WParagraph paragraph = args.CurrentMergeField.OwnerParagraph;
                            if (paragraph != null)
                            {
                                // The callback is read without a null check, although its
                                // parameter defaults to null. Callers must pass it whenever the
                                // template has signature fields.
                                wordImageParagraphs.Add(new WordImageParagraph { Paragraph = paragraph, Index = paragraph.Items.IndexOf(args.CurrentMergeField) });
                            }
                        }
                    }
                };

                // Wrapping the single dictionary in a list makes it the only row of the merge
                // table.
                List<IDictionary<string, object>> dataDictionaryItems = new List<IDictionary<string, object>>();
                dataDictionaryItems.Add(dataDictionary);

                MailMergeDataTable dataTable = new MailMergeDataTable("", dataDictionaryItems);

                wordDocument.MailMerge.ExecuteGroup(dataTable);

                foreach (var wordImageParagraph in wordImageParagraphs)
                {
                    // Items at the recorded index that are not pictures are left untouched.
                    var picture = wordImageParagraph.Paragraph.Items[wordImageParagraph.Index] as WPicture;
                    if(picture != null)
                    {
                        picture.Height = 40;
                        picture.Width = 65;
                    }
                }

                // save the document to a stream
                MemoryStream memoryStream = new MemoryStream();
                // The output is always Docx, whatever the format of the input stream.
                wordDocument.Save(memoryStream, Syncfusion.DocIO.FormatType.Docx);
                // The next step reads the document from the start.
                memoryStream.Position = 0;

                return memoryStream;
            }
        }

        /// <summary>
        /// Rebuilds the New, Signed and Completed steps from the current status, using the enum
        /// order. For example, with status Signed, the New step is Completed, Signed is Completed
        /// with the signed date if one exists, and Completed is NotStarted with progress 0.
        /// </summary>
        public void LoadStatusTrackings()
        {
            if (MyFile == null)
                return;

            // Setting null first raises a change that carries no collection, before the new one is
            // assigned.
            StatusTrackings = null;

            var myStatusTrackings = new ObservableCollection<StatusTrackingModel>();

            var docStatus = MyFile.Status;
            
            // The New step is InProgress only while the file is New, and it always shows the
            // creation date.
            myStatusTrackings.Add(new StatusTrackingModel
            {
                Title = DocumentStatus.New.ToString(),
                TitleStatus = "Created",
                Date = MyFile.CreatedDate.ToShortDateString(),
                StepStatus = docStatus == DocumentStatus.New ? StepStatus.InProgress : StepStatus.Completed
            });

            myStatusTrackings.Add(new StatusTrackingModel
            {
                Title = DocumentStatus.Signed.ToString(),
                TitleStatus = docStatus >= DocumentStatus.Signed ? "Signed" : string.Empty,
                Date = docStatus >= DocumentStatus.Signed && MyFile.SignedDate.HasValue ? MyFile.SignedDate.Value.ToShortDateString() : string.Empty,
                StepStatus = docStatus >= DocumentStatus.Signed ? StepStatus.Completed : StepStatus.NotStarted
            });

            // Only this step sets ProgressValue: 100 when Completed, otherwise 0.
            myStatusTrackings.Add(new StatusTrackingModel
            {
                Title = DocumentStatus.Completed.ToString(),
                TitleStatus = docStatus == DocumentStatus.Completed ? "Completed" : string.Empty,
                Date = docStatus == DocumentStatus.Completed && MyFile.CompletedDate.HasValue ? MyFile.CompletedDate.Value.ToShortDateString() : string.Empty,
                StepStatus = docStatus == DocumentStatus.Completed ? StepStatus.Completed : StepStatus.NotStarted,
                ProgressValue = docStatus == DocumentStatus.Completed ? 100 : 0
            });

            StatusTrackings = myStatusTrackings;
        }

        /// <summary>
        /// Updates the matching step in place instead of rebuilding the list. A New status changes
        /// nothing. The Signed case shows "Signed/Approved", where LoadStatusTrackings shows
        /// "Signed".
        /// </summary>
        public void ReloadStatusTrackings()
        {
            if (MyFile == null)
                return;

            var docStatus = MyFile.Status;

            switch (docStatus)
            {
                case DocumentStatus.New:
                    break;
                case DocumentStatus.Signed:
                    // First throws InvalidOperationException unless LoadStatusTrackings has
                    // already added a step with this title.
                    var myFileSignedStatus = StatusTrackings.Where(cs => cs.Title == DocumentStatus.Signed.ToString()).First();
                    myFileSignedStatus.TitleStatus = "Signed/Approved";
                    myFileSignedStatus.Date = MyFile.SignedDate == null ? string.Empty : MyFile.SignedDate.Value.ToShortDateString();
                    myFileSignedStatus.StepStatus = StepStatus.Completed;
                    break;
                case DocumentStatus.Completed:
                    var myFileCompletedStatus = StatusTrackings.Where(cs => cs.Title == DocumentStatus.Completed.ToString()).First();
                    myFileCompletedStatus.TitleStatus = "Completed";
                    myFileCompletedStatus.Date = MyFile.CompletedDate == null ? string.Empty : MyFile.CompletedDate.Value.ToShortDateString();
                    myFileCompletedStatus.StepStatus = StepStatus.Completed;
                    break;
                default:
                    break;
            }
        }

        #endregion

    }
}
