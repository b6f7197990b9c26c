using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfNavigationDrawer.XForms;
using Belvevel.Ops.AppLayout.Controls;
using Belvevel.Ops.Services;
using System.Resources;
using System;
using Belvevel.Ops.AppLayout.Models;
using Belvevel.Ops.AppLayout.Views;
using Belvevel.Ops.Views.Login;

namespace Belvevel.Ops.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPage : ContentView
    {
        public MasterPage()
        {
            InitializeComponent();
        }

        public SfNavigationDrawer NavigationDrawer
        {
            get => (SfNavigationDrawer)GetValue(NavigationDrawerProperty);
            set => SetValue(NavigationDrawerProperty, value);
        }

        /// <summary>
        /// Registered as TwoWay by default, so a binding on this property also pushes the value set
        /// here back to the bound source; default is null until bound.
        /// </summary>
        public static readonly BindableProperty NavigationDrawerProperty=
            BindableProperty.Create("NavigationDrawer", typeof(SfNavigationDrawer), typeof(MasterPage), null, BindingMode.TwoWay);

        /// <summary>
        /// Same TwoWay default as the drawer property; null until the hosting page binds the
        /// content area.
        /// </summary>
        public static readonly BindableProperty TemplateHostViewProperty =
           BindableProperty.Create("TemplateHostView", typeof(TemplateHostView), typeof(MasterPage), null, BindingMode.TwoWay);

        /// <summary>
        /// Each entry carries the Template of its screen; the home page hosts it and closes the
        /// drawer.
        /// </summary>
        void MenuItem_Clicked(object sender, EventArgs e)
        {
            Element element = this;
            while (element != null && !(element is HomePage))
                element = element.Parent;
            (element as HomePage)?.LoadPage((Template)((Button)sender).CommandParameter);
        }

        async void LogoutItem_Clicked(object sender, EventArgs e)
        {
            await App.LoginManager.LogoutUser();
            Application.Current.MainPage = new NavigationPage(new LoginPage());
        }

        /// <summary>
        /// Closes the drawer and opens the new-account form, as the account list's menu does.
        /// </summary>
        async void NewAccountItem_Clicked(object sender, EventArgs e)
        {
            NavigationDrawer?.ToggleDrawer();
            await new ViewModels.Catalog.AccountListViewModel().CreateNewAccount();
        }

        /// <summary>
        /// Closes the drawer and opens the new-client page, as the client list's radial menu does.
        /// </summary>
        async void NewClientItem_Clicked(object sender, EventArgs e)
        {
            NavigationDrawer?.ToggleDrawer();
            await new ViewModels.Catalog.ClientListViewModel().CreateNewClient();
        }
    }
}
