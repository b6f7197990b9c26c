using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfNavigationDrawer.XForms;
using Belvevel.Ops.AppLayout.Controls;
using Belvevel.Ops.Services;
using System.Resources;

namespace Belvevel.Ops.Views.Profile
{
    public partial class MasterPage : ContentView
    {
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
    }
}
