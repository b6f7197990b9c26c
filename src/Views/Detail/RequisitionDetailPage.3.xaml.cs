using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Belvevel.Ops.Controls;
using Belvevel.Ops.Interfaces;
using Belvevel.Ops.Models;
using Belvevel.Ops.ViewModels;
using Belvevel.Ops.Views;

using Syncfusion.XForms.Buttons;
using Syncfusion.XForms;
using Syncfusion.SfNavigationDrawer.XForms;
using Syncfusion.ListView.XForms;
using Syncfusion.DataSource;

namespace Belvevel.Ops.Views.Detail
{
    public partial class RequisitionDetailPage : ContentPage
    {
    }
}
