using Belvevel.Ops.CustomEventArgs;
using Belvevel.Ops.Helpers;
using Belvevel.Ops.ViewModels.Forms;
using Syncfusion.SfMaps.XForms;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Belvevel.Ops.Resx;
using Belvevel.Ops.Services;
using Syncfusion.ListView.XForms;

namespace Belvevel.Ops.Views.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    /// <summary>
    /// Code-behind page for the XAML layout; the ViewPdfButtonClicked and
    /// OnApproveMyFileRadialMenuItemTapped handlers the markup references must exist in the
    /// partial class. Its constructor is MyFilePage.DropDownEntry's.
    /// </summary>
    public partial class MyFilePage : ContentPage
    {
    }
}
