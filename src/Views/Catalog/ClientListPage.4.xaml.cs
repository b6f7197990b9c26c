using Syncfusion.XForms.PopupLayout;
using Belvevel.Ops.Controls;
using Belvevel.Ops.Services;
using Belvevel.Ops.Services.Persistence;
using Belvevel.Ops.ViewModels.Catalog;
using Belvevel.Ops.Views.Quotes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfPdfViewer.XForms;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;

namespace Belvevel.Ops.Views.Catalog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClientListPage : ContentPage, IPickList
    {
        /// <summary>
        /// Declares IPickList but defines no members itself, so any members that interface requires
        /// must come from the XAML-generated partial half.
        /// </summary>
        public ClientListPage()
        {
            // Must run first: it builds the XAML tree and assigns named fields such as listView
            // and PullToRefresh.
            InitializeComponent();
        }


    }
}
