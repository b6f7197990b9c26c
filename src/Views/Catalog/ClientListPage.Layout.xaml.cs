/*
 * Builds the client list page in code. It loads Styles.xaml and the converters into the page
 * resources, makes a new ClientListViewModel the binding context, and fills a three-row grid with
 * a title bar, a pull-to-refresh client list and a draggable radial menu. The title bar and the
 * hidden search bar are swapped through the Clicked handlers of the search and back buttons, and
 * the search entry two-way binds to FilterText.
 */
using Acr.UserDialogs;
using Belvevel.Ops.Behaviors.Navigation;
using Belvevel.Ops.Controls;
using Belvevel.Ops.Converters;
using Belvevel.Ops.ViewModels.Catalog;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Graphics;
using System;
using System.Reflection;
using Syncfusion.SfRadialMenu.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Catalog
{
    public partial class ClientListPage : ContentPage, IPickList
    {
        /// <summary>
        /// Resources must be assigned before the first GetStaticResource call, because lookups read
        /// the page dictionary first.
        /// </summary>
        private void InitializeComponent()
        {
            var styles = new ResourceDictionary();
            styles.SetAndLoadSource(
                new Uri("Styles.xaml", UriKind.RelativeOrAbsolute),
                "Views/Catalog/Styles.xaml",
                typeof(ClientListPage).GetTypeInfo().Assembly,
                null);

            var resources = new ResourceDictionary();
            resources.MergedDictionaries.Add(styles);
            resources.Add("BadgeConverter", new StringToBadgeIconConverter());
            resources.Add("GlyphConverter", new StringToGlyphConverter());
            resources.Add("TextConverter", new StringToMessageTypeConverter());
            resources.Add("SocialStringToGlyphConverter", new SocialStringToGlyphConverter());
            resources.Add("VisibilityConverter", new VisibilityConverter());

            listPage = this;
            if (StyleId == null)
            {
                StyleId = "listPage";
            }

            viewModel = new ClientListViewModel();

            Resources = resources;
            SetDynamicResource(BackgroundColorProperty, "Gray-White");
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = viewModel;

            // Title bar: search and sort buttons
            SearchButton = new SfButton
            {
                StyleId = "SearchButton",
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
                StyleId = "Title",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children = { SearchButton, sortButton }
            };
            Title.SetDynamicResource(BackgroundColorProperty, "Gray-White");

            // Search bar, hidden until the search button is pressed
            BackToTitle = new SfButton
            {
                StyleId = "BackToTitle",
                Text = (string)GetStaticResource("Back"),
                Style = (Style)GetStaticResource("NavigationBarButtonStyle")
            };
            BackToTitle.Clicked += OnBackToTitleClicked;

            SearchEntry = new BorderlessEntry
            {
                StyleId = "SearchEntry",
                Placeholder = "Search here",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)GetStaticResource("SearchEntryStyle")
            };
            SearchEntry.SetBinding(Entry.TextProperty, "FilterText", BindingMode.TwoWay);
            SearchEntry.TextChanged += OnSearchEntryTextChanged;

            var searchBorder = new SfBorder
            {
                Content = SearchEntry
            };
            searchBorder.SetDynamicResource(StyleProperty, "SfBorderStyle");

            Search = new StackLayout
            {
                StyleId = "Search",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                IsVisible = false,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Children = { BackToTitle, searchBorder }
            };

            TitleView = new StackLayout
            {
                StyleId = "TitleView",
                Padding = new Thickness(16),
                Children = { Title, Search }
            };
            Grid.SetRow(TitleView, 0);

            // Client list
            listView = new SearchableClientsList
            {
                StyleId = "listView",
                IsScrollBarVisible = false,
                AllowSwiping = true,
                AutoFitMode = AutoFitMode.Height,
                ItemSpacing = new Thickness(0),
                AllowGroupExpandCollapse = false,
                SelectionGesture = TouchGesture.Tap,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                SelectionBackgroundColor = Color.Transparent,
                LoadMoreOption = LoadMoreOption.AutoOnScroll,
                RightSwipeTemplate = new DataTemplate(LoadRightSwipeTemplate),
                GroupHeaderTemplate = CreateGroupHeaderTemplate(),
                ItemTemplate = new DataTemplate(CreateClientCell)
            };
            listView.SetBinding(SfListView.ItemsSourceProperty, "ClientItems");
            listView.SetBinding(SfListView.TapCommandProperty, "ItemSelectedCommand");
            listView.SetBinding(SfListView.IsBusyProperty, "IsBusy");
            listView.SetBinding(SfListView.LoadMoreCommandProperty, "LoadMoreItemsCommand");
            listView.Behaviors.Add(new ClientsListViewBehavior());

            pullToRefresh = new SfPullToRefresh
            {
                StyleId = "pullToRefresh",
                TransitionMode = TransitionType.Push,
                IsRefreshing = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                PullableContent = listView
            };
            Grid.SetRow(pullToRefresh, 1);
            pullToRefresh.Refreshing += PullToRefreshRefreshing;
            pullToRefresh.SetDynamicResource(SfPullToRefresh.ProgressStrokeColorProperty, "PrimaryColor");

            // Radial menu for adding a client
            var newClientItem = new SfRadialMenuItem
            {
                FontIconText = (string)GetStaticResource("Add"),
                IconFontFamily = (string)GetStaticResource("FontIcons")
            };
            newClientItem.ItemTapped += OnNewClientRadialMenuItemTapped;

            radialMenu = new SfRadialMenu
            {
                StyleId = "radialMenu",
                IsDragEnabled = true,
                CenterButtonRadius = 30,
                Point = new Point(110, 100),
                EnableCenterButtonAnimation = true,
                CenterButtonView = new Grid
                {
                    Children =
                    {
                        new StackLayout
                        {
                            VerticalOptions = LayoutOptions.Center,
                            Children =
                            {
                                new Image { Style = (Style)GetStaticResource("StackIconStyle") }
                            }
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
                            Children =
                            {
                                new Image { Style = (Style)GetStaticResource("StackIconStyle") }
                            }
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

            Content = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(50) },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children = { TitleView, pullToRefresh, radialMenu }
            };
        }

        /// <summary>
        /// The swipe view of a row: Delete passes the row's client to DeleteItemCommand, Settings
        /// runs ShowSettingsCommand; both commands are the list's view model's.
        /// </summary>
        private object LoadRightSwipeTemplate()
        {
            var deleteButton = new SfButton
            {
                Style = (Style)GetStaticResource("SwipeTemplateBorderStyle"),
                Content = new Label
                {
                    Text = (string)GetStaticResource("Delete"),
                    Style = (Style)GetStaticResource("SwipeTemplateButtonStyle")
                }
            };
            // Only columns 1 and 2 hold buttons, so the first Auto column is empty and takes no
            // width.
            Grid.SetColumn(deleteButton, 1);
            // A row's binding context is its client item, so the command is reached through
            // listView's BindingContext, the view model.
            deleteButton.SetBinding(SfButton.CommandProperty, new Binding("BindingContext.DeleteItemCommand", source: listView));
            // "." binds the row's own item, so Delete receives the client shown in that row.
            deleteButton.SetBinding(SfButton.CommandParameterProperty, ".");

            var settingsButton = new SfButton
            {
                Style = (Style)GetStaticResource("SwipeTemplateBorderStyle"),
                Content = new Label
                {
                    Text = (string)GetStaticResource("Settings"),
                    Style = (Style)GetStaticResource("SwipeTemplateButtonStyle")
                }
            };
            Grid.SetColumn(settingsButton, 2);
            // No CommandParameter is bound, so ShowSettingsCommand gets null and cannot tell which
            // row was swiped.
            settingsButton.SetBinding(SfButton.CommandProperty, new Binding("BindingContext.ShowSettingsCommand", source: listView));

            // The gradient view is added to the grid first, so it is drawn beneath the button
            // grid.
            var border = new SfBorder
            {
                Margin = new Thickness(0, 8),
                BorderWidth = 0,
                CornerRadius = new Thickness(30, 0, 0, 30),
                BorderColor = (Color)GetStaticResource("Transparent"),
                Content = new Grid
                {
                    Children =
                    {
                        new SfGradientView { Style = (Style)GetStaticResource("GradientViewStyle") },
                        new Grid
                        {
                            ColumnSpacing = 14,
                            Padding = new Thickness(15, 0),
                            VerticalOptions = LayoutOptions.Center,
                            ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = GridLength.Auto },
                                new ColumnDefinition { Width = GridLength.Auto },
                                new ColumnDefinition { Width = GridLength.Auto }
                            },
                            RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                            Children = { deleteButton, settingsButton }
                        }
                    }
                }
            };
            border.SetDynamicResource(BackgroundColorProperty, "PrimaryColor");
            return border;
        }

        /// <summary>
        /// Looks in the page dictionary first, including the merged Styles.xaml, and then in the
        /// application resources. If neither has the key, the indexer throws KeyNotFoundException,
        /// and a caller's cast throws InvalidCastException if the value has the wrong type.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
