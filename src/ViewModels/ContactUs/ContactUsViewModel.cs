/*
 * Sends the contact form's name, e-mail, type and message to BelvevelRestService as one
 * EmailRequest. Each change to Email re-queries SEND, whose can-execute check runs
 * EmailHelpers.CheckValidEmail on the current address. IsBusy ignores taps that arrive while a
 * send is still running.
 */
using System;
using System.Threading.Tasks;
using Belvevel.Helpers;
using Belvevel.Models;
using Belvevel.Ops.Properties;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Belvevel.Ops.ViewModels.ContactUs
{
    /// <summary>
    /// The contact form. SEND is enabled only while the e-mail is valid, and sends the form
    /// through SendEmail.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ContactUsViewModel : BaseViewModel
    {
        private string _email;

        public ContactUsViewModel()
        {
            SendCommand = new Command(async () => await SendClicked(), () => EmailHelpers.CheckValidEmail(Email));
        }

        public string EmailType { get; set; }
        public string Name { get; set; }
        public string Message { get; set; }

        public string Email
        {
            get => _email;
            set
            {
                _email = value;
                // Without this call, the button would keep the enabled state worked out for the
                // previous address.
                SendCommand.ChangeCanExecute();
            }
        }

        public Command SendCommand { get; }

        private async Task SendClicked()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            App.ShowLoading();
            try
            {
                await BelvevelRestService.SendEmail(new EmailRequest { Name = Name, Email = Email, EmailType = EmailType, Message = Message });
                App.Toast(Resources.EmailSent);
            }
            catch (Exception ex)
            {
                // On a failed send the exception's own message is shown. The typed fields are
                // kept, so the user can tap SEND again.
                await App.DisplayAlert(Resources.Error, ex.Message, Resources.OK);
            }
            finally
            {
                // This runs after success and failure alike, so the next tap can send again and
                // the loading overlay is taken down.
                IsBusy = false;
                App.HideLoading();
            }
        }
    }
}
