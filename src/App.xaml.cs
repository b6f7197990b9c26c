/*
 * Sets up the app shell: it registers the Syncfusion license and then picks the start page from
 * the static login manager's last status, wrapping either the home page or the login page in a
 * navigation page. Static helpers give any page a shared loading dialog, a bottom toast and a
 * popup alert. The loading dialog is a single shared instance that ShowLoading creates or reuses
 * and that HideLoading disposes and clears.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Belvevel.Ops.Security;
using Belvevel.Ops.Controls;
using Syncfusion.Licensing;

namespace Belvevel.Ops
{
    public partial class App : Application
    {
        public static LoginManager LoginManager { get; private set; } = new LoginManager();

        public static AppLayout.Models.Template HomePageTemplate { get; } = new AppLayout.Models.Template 
        { 
            Name = "Categories",
            PageName = "Views.Catalog.CategoryTilePage"
        };
        public static IProgressDialog progressDialog { get; set; }

        public App()
        {
            // Registered before InitializeComponent and before any start page is built below.
            SyncfusionLicenseProvider.RegisterLicense(Settings.SyncFusionLicenseKey);
            InitializeComponent();

            // Only a Success status opens the home page; any other status opens the login page.
            if (LoginManager.LastActionStatus == LoginActionStatus.Success)
                MainPage = new NavigationPage(new AppLayout.Views.HomePage(HomePageTemplate));
            else
                MainPage = new NavigationPage(new Views.Login.LoginPage());

        }

        public static void ShowLoading(string title = "", bool clear = true)
        {
            // The first call creates a dialog that is already shown. Later calls reuse it and
            // change only the title, so the mask chosen on the first call stays.
            if (progressDialog == null)
            {
                progressDialog = UserDialogs.Instance.Loading(title, null, null, true, clear ? MaskType.Black : MaskType.None);
                return;
            }

            progressDialog.Title = title;
            progressDialog.Show();
        }
               
        public static void HideLoading()
        {
            if (progressDialog != null)
            {
                progressDialog.Hide();
                progressDialog.Dispose();
                // Clearing the field makes the next ShowLoading create a new dialog instead of
                // reusing the disposed one.
                progressDialog = null;
            }
        }

        public static void Toast(string title, int millis = 3000)
        {
            UserDialogs.Instance.Toast(
                new ToastConfig(title)
                {
                    Duration = TimeSpan.FromMilliseconds(millis),
                    BackgroundColor = System.Drawing.Color.FromArgb(255, 64, 129),
                    Position = ToastPosition.Bottom
                }
            );
        }
        /// <summary>
        /// Nothing is awaited here, so the returned task completes as soon as the popup is shown.
        /// </summary>
        public static async Task DisplayAlert(string title, string message, string cancel)
        {
            SfPopupView popupAlert = new SfPopupView();
            popupAlert.ShowPopUp(title, message, cancel);
        }
        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
