using Xamarin.Forms.Xaml;
using Xamarin.Forms;
#pragma warning disable CS0108
namespace Belvevel.Ops.Views.Catalog {
    public partial class DocumentTemplateListPage : global::Xamarin.Forms.ContentPage, IPickList {
        private void __InitComponentRuntime() {
            // The XAML must load before the name lookups. Until then the name scope is empty and
            // every field below would be null.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(DocumentTemplateListPage));
            listPage = Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentPage>((Xamarin.Forms.Element)this, "listPage");
            viewModel = Xamarin.Forms.NameScopeExtensions.FindByName<global::Belvevel.Ops.ViewModels.Catalog.DocumentTemplateListViewModel>((Xamarin.Forms.Element)this, "viewModel");
            TitleView = Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((Xamarin.Forms.Element)this, "TitleView");
            Title = Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((Xamarin.Forms.Element)this, "Title");
            SearchButton = Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.Buttons.SfButton>((Xamarin.Forms.Element)this, "SearchButton");
            Search = Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((Xamarin.Forms.Element)this, "Search");
            BackToTitle = Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.Buttons.SfButton>((Xamarin.Forms.Element)this, "BackToTitle");
            SearchEntry = Xamarin.Forms.NameScopeExtensions.FindByName<global::Belvevel.Ops.Controls.BorderlessEntry>((Xamarin.Forms.Element)this, "SearchEntry");
            pullToRefresh = Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh>((Xamarin.Forms.Element)this, "pullToRefresh");
            listView = Xamarin.Forms.NameScopeExtensions.FindByName<global::Belvevel.Ops.Controls.SearchableListView>((Xamarin.Forms.Element)this, "listView");
        }

        /// <summary>
        /// Builds fresh views on every call, so no header shares controls with another.
        /// </summary>
        private object LoadGroupHeaderTemplate() {
            var cell = new ViewCell();
            var layout = new StackLayout {
                Spacing = 0d,
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40d
            };
            // A dynamic resource keeps the band in step with later changes to "Gray-100".
            layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-100");

            var label = new Label();
            // Shows the Key of the group the cell is bound to.
            label.SetBinding(Label.TextProperty, new Binding("Key"));
            label.FontSize = 16d;
            // This gives 16 on each side and 8 above and below, so a 40-high row leaves 24 for the
            // text.
            label.Margin = new Thickness(16d, 8d);
            // Page resources are checked first, then the application's. A key missing from both
            // throws from the application indexer, and a non-string value fails the cast. This is
            // a one-time lookup, unlike the dynamic colours.
            label.FontFamily = (string)(Resources.TryGetValue("Montserrat-Medium", out var fontFamily)
                ? fontFamily
                : Application.Current.Resources["Montserrat-Medium"]);
            label.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            label.VerticalOptions = LayoutOptions.Center;
            label.HorizontalOptions = LayoutOptions.Start;

            layout.Children.Add(label);
            cell.View = layout;
            return cell;
        }
    }
}
#pragma warning restore CS0108
