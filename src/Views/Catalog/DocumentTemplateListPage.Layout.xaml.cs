/*
 * Builds the document template list page in code. The title bar has Search and Sorting buttons and
 * a hidden search entry bound to FilterText. Below it is a pull-to-refresh list sorted by Type
 * that loads more items on scroll.
 */
using Belvevel.Ops.Behaviors.Navigation;
using Belvevel.Ops.Controls;
using Belvevel.Ops.ViewModels.Catalog;
using System;
using System.Collections.Generic;
using System.Reflection;
using Xamarin.Forms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.DataSource;

namespace Belvevel.Ops.Views.Catalog
{
    public partial class DocumentTemplateListPage : ContentPage, IPickList
    {
        private void InitializeComponent()
        {
            listPage = this;
            viewModel = new DocumentTemplateListViewModel();

            var resources = new ResourceDictionary();
            Resources = resources;
            var styles = new ResourceDictionary();
            styles.SetAndLoadSource(
                new Uri("Styles.xaml", UriKind.RelativeOrAbsolute),
                "Views/Catalog/Styles.xaml",
                typeof(DocumentTemplateListPage).GetTypeInfo().Assembly,
                null);
            resources.MergedDictionaries.Add(styles);

            this.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = viewModel;

            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            TitleView = new StackLayout
            {
                Padding = new Thickness(16)
            };
            Grid.SetRow(TitleView, 0);

            Title = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            Title.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");

            SearchButton = new SfButton
            {
                Style = FindStaticResource<Style>("SfButtonStyle")
            };
            SearchButton.Clicked += OnSearchButtonClicked;
            SearchButton.Margin = new Thickness(0);
            SearchButton.SetValue(SfButton.PaddingProperty, new Thickness(0));
            SearchButton.SetValue(SfBorder.CornerRadiusProperty, new Thickness(4));
            SearchButton.HeightRequest = 32;

            var searchButtonContent = new StackLayout
            {
                Padding = new Thickness(8, 5, 8, 6),
                Orientation = StackOrientation.Horizontal,
                Spacing = 8,
                VerticalOptions = LayoutOptions.Center
            };
            var searchIcon = new Label
            {
                FontFamily = FindStaticResource<string>("FontIcons"),
                FontSize = 18,
                Style = FindStaticResource<Style>("OptionButtonLabelStyle"),
                Text = FindStaticResource<string>("Search"),
                VerticalTextAlignment = TextAlignment.End
            };
            searchButtonContent.Children.Add(searchIcon);
            var searchText = new Label
            {
                FontFamily = FindStaticResource<string>("Montserrat-SemiBold"),
                Style = FindStaticResource<Style>("OptionButtonLabelStyle"),
                Text = "Search",
                VerticalTextAlignment = TextAlignment.Center
            };
            searchButtonContent.Children.Add(searchText);
            SearchButton.SetValue(SfButton.ContentProperty, searchButtonContent);
            Title.Children.Add(SearchButton);

            var sortButton = new SfButton();
            sortButton.SetBinding(SfButton.CommandProperty, "SortCommand");
            sortButton.SetValue(SfBorder.CornerRadiusProperty, new Thickness(4));
            sortButton.Clicked += OnSortButtonClicked;
            sortButton.Style = FindStaticResource<Style>("SfButtonStyle");

            var sortButtonContent = new StackLayout
            {
                Padding = new Thickness(8, 5, 8, 6),
                Orientation = StackOrientation.Horizontal,
                Spacing = 8
            };
            var sortIcon = new Label
            {
                FontFamily = FindStaticResource<string>("FontIcons"),
                FontSize = 18,
                Style = FindStaticResource<Style>("OptionButtonLabelStyle"),
                Text = FindStaticResource<string>("Sort"),
                VerticalTextAlignment = TextAlignment.End
            };
            sortButtonContent.Children.Add(sortIcon);
            var sortText = new Label
            {
                FontFamily = FindStaticResource<string>("Montserrat-SemiBold"),
                Style = FindStaticResource<Style>("OptionButtonLabelStyle"),
                Text = "Sorting"
            };
            sortButtonContent.Children.Add(sortText);
            sortButton.SetValue(SfButton.ContentProperty, sortButtonContent);
            Title.Children.Add(sortButton);
            TitleView.Children.Add(Title);

            Search = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                IsVisible = false,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };

            BackToTitle = new SfButton();
            BackToTitle.Clicked += OnBackToTitleClicked;
            BackToTitle.Text = FindStaticResource<string>("Back");
            BackToTitle.Style = FindStaticResource<Style>("NavigationBarButtonStyle");
            Search.Children.Add(BackToTitle);

            var searchBorder = new SfBorder();
            searchBorder.SetDynamicResource(VisualElement.StyleProperty, "SfBorderStyle");

            SearchEntry = new BorderlessEntry();
            SearchEntry.SetBinding(Entry.TextProperty, new Binding("FilterText", BindingMode.TwoWay));
            SearchEntry.TextChanged += OnSearchEntryTextChanged;
            SearchEntry.Placeholder = "Search here";
            SearchEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            SearchEntry.Style = FindStaticResource<Style>("SearchEntryStyle");
            searchBorder.Content = SearchEntry;
            Search.Children.Add(searchBorder);
            TitleView.Children.Add(Search);
            grid.Children.Add(TitleView);

            pullToRefresh = new SfPullToRefresh
            {
                TransitionMode = TransitionType.Push,
                IsRefreshing = false
            };
            Grid.SetRow(pullToRefresh, 1);
            pullToRefresh.Refreshing += PullToRefreshRefreshing;
            pullToRefresh.SetDynamicResource(SfPullToRefresh.ProgressStrokeColorProperty, "PrimaryColor");
            pullToRefresh.VerticalOptions = LayoutOptions.FillAndExpand;

            listView = new SearchableListView
            {
                IsScrollBarVisible = false,
                AllowSwiping = true,
                AutoFitMode = AutoFitMode.Height,
                ItemSpacing = new Thickness(0),
                AllowGroupExpandCollapse = false,
                SelectionGesture = TouchGesture.Tap,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                SelectionBackgroundColor = Color.Transparent
            };
            listView.SetBinding(SfListView.ItemsSourceProperty, "Items");
            listView.SetBinding(SfListView.TapCommandProperty, "ItemSelectedCommand");
            listView.LoadMoreOption = LoadMoreOption.AutoOnScroll;
            listView.SetBinding(SfListView.LoadMoreCommandProperty, "LoadMoreItemsCommand");

            var dataSource = new DataSource();
            dataSource.SortDescriptors.Add(new SortDescriptor
            {
                PropertyName = "Type",
                Direction = ListSortDirection.Ascending
            });
            listView.DataSource = dataSource;

            listView.GroupHeaderTemplate = new DataTemplate(LoadGroupHeaderTemplate);
            listView.Behaviors.Add(new DocumentTemplateListViewBehavior());
            listView.ItemTemplate = new DataTemplate(LoadItemTemplate);

            pullToRefresh.PullableContent = listView;
            grid.Children.Add(pullToRefresh);
            Content = grid;
        }

        /// <summary>
        /// Checks the page's merged styles before the application's resources. A missing key throws
        /// instead of returning a default.
        /// </summary>
        private T FindStaticResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return (T)value;
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
