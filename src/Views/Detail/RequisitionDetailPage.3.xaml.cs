using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Belvevel.Ops.Controls;
using Belvevel.Ops.Enums;
using Belvevel.Ops.Helper;
using Belvevel.Ops.Interfaces;
using Belvevel.Ops.Bases;
using Belvevel.Ops.Models;
using Belvevel.Ops.ViewModels;
using Belvevel.Ops.Views;
using Belvevel.Ops.Views.Home;
using Belvevel.Ops.Views.Popup;

using Syncfusion.XForms.Buttons;
using Syncfusion.XForms;
using Syncfusion.SfNavigationDrawer.XForms;
using Syncfusion.ListView.XForms;
using Syncfusion.DataSource;
using Belvevel.Ops.Controls.ListItems;
using Belvevel.Ops.Utilities;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using SkiaSharp.Extended.Svg;

namespace Belvevel.Ops.Views.Detail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequisitionDetailPage : ContentPage
    {
    }
}
