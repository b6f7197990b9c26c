#pragma warning disable 1591

using System;
using System.Reflection;

namespace Belvevel.Ops.AppLayout.Views {
    [global::Xamarin.Forms.Internals.PreserveAttribute(AllMembers=true)]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class HomePage : global::Xamarin.Forms.ContentPage {
        
        /// <summary>
        /// Replaced on every LoadPage; the container only ever holds the latest one.
        /// </summary>
        private Belvevel.Ops.AppLayout.Controls.TemplateHostView hostView;
        
        /// <summary>
        /// The last size handled, so a repeated allocation of the same size does no relayout.
        /// </summary>
        private double width = 0;
        
        private double height = 0;
        
        public HomePage (Belvevel.Ops.AppLayout.Models.Template loadPageTemplate)
        {
            InitializeComponent ();
            LoadPage (loadPageTemplate);
        }

        public void LoadPage (Belvevel.Ops.AppLayout.Models.Template template)
        { 
            myHostViewContainer.Children.Clear();
            hostView = new Belvevel.Ops.AppLayout.Controls.TemplateHostView();
            hostView.VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
            hostView.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
            // Without a template height, fills the main page height plus the safe area; the view
            // and its container get the same value.
            hostView.HeightRequest = myHostViewContainer.HeightRequest = template.HeightRequest.HasValue ? template.HeightRequest.Value : Xamarin.Forms.Application.Current.MainPage.Height + AppSettings.Instance.SafeAreaHeight;
            hostView.WidthRequest = myHostViewContainer.WidthRequest = Xamarin.Forms.Application.Current.MainPage.Width;
            titleView.Title = template.Name;
            // Resolved in App's assembly and built with no arguments; Model is not passed here.
            var page = (Xamarin.Forms.Page)Activator.CreateInstance(typeof(App).GetTypeInfo().Assembly.GetType("Belvevel.Ops." + template.PageName));
            hostView.Template = new Xamarin.Forms.NavigationPage(page);
            myHostViewContainer.Children.Add(hostView);
            // Toggles the drawer, so loading a page from an open drawer closes it.
            navigationDrawer.ToggleDrawer();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // UWP gets no safe area handling.
            if (Xamarin.Forms.Device.RuntimePlatform.Equals("UWP", StringComparison.InvariantCulture))
            {
                return;
            }

            if (!AppSettings.Instance.IsSafeAreaEnabled)
            {
                return;
            }
            // An unchanged size returns before any layout work.
            if (width == this.width && height == this.height)
            {
                return;
            }

            var navigationHeight = AppSettings.Instance.SafeAreaHeight;
            this.width = width;
            this.height = height;
            // Portrait reserves the safe area strip; landscape reserves none.
            if (width < height)
            {
                iOSSafeArea.Height = navigationHeight;
            }
            else
            {
                iOSSafeArea.Height = 0;
            }

            // On iOS the current page is laid out to the height minus the safe area, e.g. 800 and
            // 44 give 756.
            if (Xamarin.Forms.Device.RuntimePlatform.Equals("iOS", StringComparison.InvariantCulture))
            {
                (hostView.Template as Xamarin.Forms.NavigationPage).CurrentPage.Layout(new Xamarin.Forms.Rectangle(0, 0, width, height - navigationHeight));
            }
        }

        private void MenuButton_Clicked(object sender, EventArgs e)
        {   
            navigationDrawer.ToggleDrawer();
        }
    }
}
