/*
 * Builds the account list page in code: it loads shared styles and converters into the page
 * resources, binds the page to a new view model, and lays out a search/sort title bar, a
 * pull-to-refresh account list and a radial menu in a three-row grid.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Syncfusion.XForms.BadgeView;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.SfRadialMenu.XForms;
using Belvevel.Ops.ViewModels.Catalog;
using Belvevel.Ops.Converters;
using Belvevel.Ops.Behaviors.Navigation;
using Syncfusion.ListView.XForms;
using Syncfusion.DataSource;
using Belvevel.Ops.Controls;

namespace Belvevel.Ops.Views.Catalog
{
    public partial class AccountListPage : ContentPage, IPickList
    {
        #region Layout

        private AccountListViewModel viewModel;
        private SfButton SearchButton;
        private StackLayout Title;
        private SfButton BackToTitle;
        private BorderlessEntry SearchEntry;
        private StackLayout Search;
        private StackLayout TitleView;
        private SearchableContactsList listView;
        private SfPullToRefresh pullToRefresh;
        private SfRadialMenu radialMenu;

        /// <summary>
        /// Resources are assigned before any control is built, because every GetStaticResource call
        /// reads them.
        /// </summary>
        private void InitializeComponent()
        {
            viewModel = new AccountListViewModel();

            var styles = new ResourceDictionary();
            styles.SetAndLoadSource(
                new Uri("Styles.xaml", UriKind.RelativeOrAbsolute),
                "Views/Catalog/Styles.xaml",
                typeof(AccountListPage).Assembly,
                null);

            var resources = new ResourceDictionary();
            resources.MergedDictionaries.Add(styles);
            resources.Add("BadgeConverter", new StringToBadgeIconConverter());
            resources.Add("GlyphConverter", new StringToGlyphConverter());
            resources.Add("TextConverter", new StringToMessageTypeConverter());
            resources.Add("SocialStringToGlyphConverter", new SocialStringToGlyphConverter());
            resources.Add("VisibilityConverter", new VisibilityConverter());
            Resources = resources;

            SetDynamicResource(BackgroundColorProperty, "Gray-White");
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = viewModel;

            var pageGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(50) },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            // Title bar: search and sort buttons
            SearchButton = new SfButton
            {
                Style = (Style)GetStaticResource("SfButtonStyle"),
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                CornerRadius = new Thickness(4),
                HeightRequest = 32,
                Content = new StackLayout
                {
                    Padding = new Thickness(8, 5, 8, 6),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 8,
                    VerticalOptions = LayoutOptions.Center,
                    Children =
                    {
                        new Label
                        {
                            FontFamily = (string)GetStaticResource("FontIcons"),
                            FontSize = 18,
                            Style = (Style)GetStaticResource("OptionButtonLabelStyle"),
                            Text = (string)GetStaticResource("Search"),
                            VerticalTextAlignment = TextAlignment.End
                        },
                        new Label
                        {
                            FontFamily = (string)GetStaticResource("Montserrat-SemiBold"),
                            Style = (Style)GetStaticResource("OptionButtonLabelStyle"),
                            Text = "Search",
                            VerticalTextAlignment = TextAlignment.Center
                        }
                    }
                }
            };
            SearchButton.Clicked += OnSearchButtonClicked;

            var sortButton = new SfButton
            {
                CornerRadius = new Thickness(4),
                Style = (Style)GetStaticResource("SfButtonStyle"),
                Content = new StackLayout
                {
                    Padding = new Thickness(8, 5, 8, 6),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 8,
                    Children =
                    {
                        new Label
                        {
                            FontFamily = (string)GetStaticResource("FontIcons"),
                            FontSize = 18,
                            Style = (Style)GetStaticResource("OptionButtonLabelStyle"),
                            Text = (string)GetStaticResource("Sort"),
                            VerticalTextAlignment = TextAlignment.End
                        },
                        new Label
                        {
                            FontFamily = (string)GetStaticResource("Montserrat-SemiBold"),
                            Style = (Style)GetStaticResource("OptionButtonLabelStyle"),
                            Text = "Sorting"
                        }
                    }
                }
            };
            sortButton.SetBinding(SfButton.CommandProperty, "SortCommand");
            sortButton.Clicked += OnSortButtonClicked;

            Title = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children = { SearchButton, sortButton }
            };
            Title.SetDynamicResource(BackgroundColorProperty, "Gray-White");

            // Search bar, hidden until the search button is used
            BackToTitle = new SfButton
            {
                Text = (string)GetStaticResource("Back"),
                Style = (Style)GetStaticResource("NavigationBarButtonStyle")
            };
            BackToTitle.Clicked += OnBackToTitleClicked;

            SearchEntry = new BorderlessEntry
            {
                Placeholder = "Search here",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)GetStaticResource("SearchEntryStyle")
            };
            SearchEntry.SetBinding(Entry.TextProperty, "FilterText", BindingMode.TwoWay);
            SearchEntry.TextChanged += OnSearchEntryTextChanged;

            var searchBorder = new SfBorder { Content = SearchEntry };
            searchBorder.SetDynamicResource(StyleProperty, "SfBorderStyle");

            Search = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                IsVisible = false,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Children = { BackToTitle, searchBorder }
            };

            TitleView = new StackLayout
            {
                Padding = new Thickness(16),
                Children = { Title, Search }
            };
            Grid.SetRow(TitleView, 0);

            // Account list with pull to refresh
            listView = new SearchableContactsList
            {
                IsScrollBarVisible = false,
                AllowSwiping = true,
                AutoFitMode = AutoFitMode.Height,
                ItemSpacing = new Thickness(0),
                AllowGroupExpandCollapse = false,
                SelectionGesture = TouchGesture.Tap,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                SelectionBackgroundColor = Color.Transparent,
                LoadMoreOption = LoadMoreOption.AutoOnScroll
            };
            listView.SetBinding(SfListView.ItemsSourceProperty, "AccountItems");
            listView.SetBinding(SfListView.TapCommandProperty, "ItemSelectedCommand");
            listView.SetBinding(SfListView.IsBusyProperty, "IsBusy");
            listView.SetBinding(SfListView.LoadMoreCommandProperty, "LoadMoreItemsCommand");

            pullToRefresh = new SfPullToRefresh
            {
                TransitionMode = TransitionType.SlideOnTop,
                IsRefreshing = false,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(pullToRefresh, 1);
            pullToRefresh.Refreshing += PullToRefreshRefreshing;
            pullToRefresh.SetDynamicResource(SfPullToRefresh.ProgressStrokeColorProperty, "PrimaryColor");

            var itemTemplate = new DataTemplate();
            ((IDataTemplate)itemTemplate).LoadTemplate = new ItemTemplateLoader
            {
                parentValues = new object[] { itemTemplate, listView, pullToRefresh, pageGrid, this },
                root = this
            }.LoadDataTemplate;
            listView.ItemTemplate = itemTemplate;

            var groupHeaderTemplate = new DataTemplate();
            ((IDataTemplate)groupHeaderTemplate).LoadTemplate = new GroupHeaderTemplateLoader
            {
                parentValues = new object[] { groupHeaderTemplate, listView, pullToRefresh, pageGrid, this },
                root = this
            }.LoadDataTemplate;
            listView.GroupHeaderTemplate = groupHeaderTemplate;

            listView.Behaviors.Add(new ContactsListViewBehavior());
            pullToRefresh.PullableContent = listView;

            // Radial menu for adding a new client
            var newClientItem = new SfRadialMenuItem
            {
                FontIconText = (string)GetStaticResource("Add"),
                IconFontFamily = (string)GetStaticResource("FontIcons")
            };
            newClientItem.ItemTapped += OnNewClientRadialMenuItemTapped;

            radialMenu = new SfRadialMenu
            {
                IsDragEnabled = true,
                CenterButtonRadius = 30,
                Point = new Point(110, 100),
                EnableCenterButtonAnimation = true,
                CenterButtonFontFamily = (string)GetStaticResource("FontIcons"),
                CenterButtonView = new Grid
                {
                    Children =
                    {
                        new StackLayout
                        {
                            VerticalOptions = LayoutOptions.Center,
                            Children = { new Image { Style = (Style)GetStaticResource("StackIconStyle") } }
                        }
                    }
                },
                CenterButtonBackView = new Grid
                {
                    Children =
                    {
                        new StackLayout
                        {
                            VerticalOptions = LayoutOptions.Center,
                            Children = { new Image { Style = (Style)GetStaticResource("StackIconStyle") } }
                        }
                    }
                }
            };
            Grid.SetRow(radialMenu, 1);
            radialMenu.SetDynamicResource(SfRadialMenu.CenterButtonBorderColorProperty, "Gray-200");
            radialMenu.SetDynamicResource(SfRadialMenu.CenterButtonBackgroundColorProperty, "PrimaryColor");
            radialMenu.SetDynamicResource(SfRadialMenu.SelectionColorProperty, "PrimaryDarkColor");
            radialMenu.Items.Add(newClientItem);
            radialMenu.Items.Add(new SfRadialMenuItem());

            pageGrid.Children.Add(TitleView);
            pageGrid.Children.Add(pullToRefresh);
            pageGrid.Children.Add(radialMenu);

            Content = pageGrid;
        }

        /// <summary>
        /// Searches the page resources first, then the application resources, and returns null when
        /// neither has the key.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }

        #endregion
    }
}
