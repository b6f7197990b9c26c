/*
 * Partial page class that wires up the page's named XAML elements and builds, in code, the two
 * cell templates for its grouped template list. __InitComponentRuntime loads the XAML and then
 * copies each named element into its field, so those fields stay null until it has run.
 * LoadGroupHeaderTemplate makes a header cell bound to a group's Key. LoadItemTemplate makes a row
 * bound to ImageUrl, Name and Description. Each call returns a fresh ViewCell typed as object, and
 * its bindings resolve against whatever binding context the list gives that cell.
 */
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
#pragma warning disable CS0108
namespace Belvevel.Ops.Views.Catalog {
    public partial class DocumentTemplateListPage : global::Xamarin.Forms.ContentPage, IPickList {
        private global::Xamarin.Forms.ContentPage listPage;
        private global::Belvevel.Ops.ViewModels.Catalog.DocumentTemplateListViewModel viewModel;
        private global::Xamarin.Forms.StackLayout TitleView;
        private global::Xamarin.Forms.StackLayout Title;
        private global::Syncfusion.XForms.Buttons.SfButton SearchButton;
        private global::Xamarin.Forms.StackLayout Search;
        private global::Syncfusion.XForms.Buttons.SfButton BackToTitle;
        private global::Belvevel.Ops.Controls.BorderlessEntry SearchEntry;
        private global::Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh pullToRefresh;
        private global::Belvevel.Ops.Controls.SearchableListView listView;

        private void __InitComponentRuntime() {
            // The XAML has to be loaded before the FindByName calls below, because the named
            // elements only exist in the page's name scope once loading has built them.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(DocumentTemplateListPage));
            listPage = Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentPage>(this, "listPage");
            // The view model is declared in the XAML with a name, so this field points to the
            // instance the XAML created rather than a new one.
            viewModel = Xamarin.Forms.NameScopeExtensions.FindByName<global::Belvevel.Ops.ViewModels.Catalog.DocumentTemplateListViewModel>(this, "viewModel");
            TitleView = Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "TitleView");
            Title = Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "Title");
            SearchButton = Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.Buttons.SfButton>(this, "SearchButton");
            Search = Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "Search");
            BackToTitle = Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.Buttons.SfButton>(this, "BackToTitle");
            SearchEntry = Xamarin.Forms.NameScopeExtensions.FindByName<global::Belvevel.Ops.Controls.BorderlessEntry>(this, "SearchEntry");
            pullToRefresh = Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh>(this, "pullToRefresh");
            listView = Xamarin.Forms.NameScopeExtensions.FindByName<global::Belvevel.Ops.Controls.SearchableListView>(this, "listView");
        }

        private object LoadGroupHeaderTemplate() {
            var cell = new ViewCell();
            var layout = new StackLayout {
                Spacing = 0d,
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40d
            };
            // A dynamic resource, not a copied value, so the header background follows later
            // changes to the "Gray-100" entry in the resource dictionaries.
            layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-100");

            var label = new Label();
            label.SetBinding(Label.TextProperty, new Binding("Key"));
            label.FontSize = 16d;
            label.Margin = new Thickness(16d, 8d);
            // The font is looked up in the page's own Resources first, and only then in the
            // application's. The application indexer throws if the key is missing there too, and
            // the result is cast to string.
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

        /// <summary>
        /// One template row: its round image, its name and, under the name, its description.
        /// </summary>
        private object LoadItemTemplate() {
            var grid = new Grid {
                Padding = new Thickness(16d, 12d),
                ColumnSpacing = 16d,
                RowSpacing = 2d
            };
            // Column 0 sizes to the image and column 1 takes the remaining width. Row 0 sizes to
            // the name and row 1 gives the description the rest of the height.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var image = new global::FFImageLoading.Forms.CachedImage {
                Aspect = Aspect.AspectFill,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 40d,
                HeightRequest = 40d,
                LoadingPlaceholder = Device.RuntimePlatform == Device.UWP ? "Assets/Icon.png" : "Icon.png"
            };
            image.SetBinding(Image.SourceProperty, new Binding("ImageUrl"));
            image.Transformations.Add(new global::FFImageLoading.Transformations.CircleTransformation());
            // The image spans both rows, so it sits to the left of both the name and the
            // description and is centred vertically beside them.
            Grid.SetRowSpan(image, 2);
            grid.Children.Add(image);

            var name = new Label {
                FontFamily = FindStaticResource<string>("Montserrat-SemiBold"),
                FontSize = 16d,
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                LineHeight = Device.RuntimePlatform == Device.iOS ? -1d : 1.5d
            };
            name.SetBinding(Label.TextProperty, new Binding("Name"));
            name.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            // The name is left in row 0 by default and placed only in column 1, next to the image.
            Grid.SetColumn(name, 1);
            grid.Children.Add(name);

            // The shared LabelStyle is applied first, and the properties set in this initializer
            // override any of the same properties it sets.
            var description = new Label {
                Style = FindStaticResource<Style>("LabelStyle"),
                VerticalTextAlignment = TextAlignment.Start,
                FontFamily = FindStaticResource<string>("Montserrat-Medium"),
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.Start
            };
            description.SetBinding(Label.TextProperty, new Binding("Description"));
            // "Gray-700" keeps the description visually separate from the "Gray-900" name above
            // it.
            description.SetDynamicResource(Label.TextColorProperty, "Gray-700");
            Grid.SetRow(description, 1);
            Grid.SetColumn(description, 1);
            grid.Children.Add(description);

            // The grid is wrapped in a zero-spacing stack, so the separator added next sits flush
            // under each row.
            var layout = new StackLayout { Spacing = 0d };
            layout.Children.Add(grid);
            layout.Children.Add(new BoxView { Style = FindStaticResource<Style>("SeparatorStyle") });
            return new ViewCell { View = layout };
        }
    }
}
#pragma warning restore CS0108
