using Belvevel.Ops.Controls;
using Belvevel.Ops.Models;
using Belvevel.Ops.ViewModels.Catalog;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Catalog
{
    [XamlFilePath("Views\\Catalog\\ClientListPage.xaml")]
    public partial class ClientListPage : ContentPage, IPickList
    {
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private ContentPage listPage;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private ClientListViewModel viewModel;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private StackLayout TitleView;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private StackLayout Title;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private SfButton SearchButton;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private StackLayout Search;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private SfButton BackToTitle;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private BorderlessEntry SearchEntry;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh pullToRefresh;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private SearchableClientsList listView;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Syncfusion.SfRadialMenu.XForms.SfRadialMenu radialMenu;

        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(ClientListPage));
            listPage = this.FindByName<ContentPage>("listPage");
            viewModel = this.FindByName<ClientListViewModel>("viewModel");
            TitleView = this.FindByName<StackLayout>("TitleView");
            Title = this.FindByName<StackLayout>("Title");
            SearchButton = this.FindByName<SfButton>("SearchButton");
            Search = this.FindByName<StackLayout>("Search");
            BackToTitle = this.FindByName<SfButton>("BackToTitle");
            SearchEntry = this.FindByName<BorderlessEntry>("SearchEntry");
            pullToRefresh = this.FindByName<Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh>("pullToRefresh");
            listView = this.FindByName<SearchableClientsList>("listView");
            radialMenu = this.FindByName<Syncfusion.SfRadialMenu.XForms.SfRadialMenu>("radialMenu");
        }
    }
}
