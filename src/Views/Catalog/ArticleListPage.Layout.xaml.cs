/*
 * Builds the article list page in code. A pull-to-refresh wraps a swipeable, grouped list bound to
 * the view model, and an empty-state view and a draggable radial menu share the same grid row.
 * Registered names are also assigned to fields.
 */
using System;
using System.Reflection;
using Belvevel.Ops.Behaviors;
using Belvevel.Ops.Controls;
using Belvevel.Ops.Converters;
using Belvevel.Ops.Helpers;
using Belvevel.Ops.Models;
using Belvevel.Ops.ViewModels.Catalog;
using Belvevel.Ops.Views.ErrorandEmpty;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.SfRadialMenu.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Catalog
{
    public partial class ArticleListPage : ContentPage
    {
		private void InitializeComponent()
		{
			var pageViewModel = new ArticleListViewModel();
			var refreshView = new SfPullToRefresh();
			var requisitionList = new SearchableRequisitionList();
			var noTasksView = new NoTasksView();
			var menu = new SfRadialMenu();
			var layoutGrid = new Grid();

			var scope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, scope);
			scope.RegisterName("reqList", this);
			scope.RegisterName("viewModel", pageViewModel);
			scope.RegisterName("pullToRefresh", refreshView);
			scope.RegisterName("listView", requisitionList);
			scope.RegisterName("NoTasks", noTasksView);
			scope.RegisterName("radialMenu", menu);

			reqList = this;
			viewModel = pageViewModel;
			pullToRefresh = refreshView;
			listView = requisitionList;
			NoTasks = noTasksView;
			radialMenu = menu;

			var resources = new ResourceDictionary();
			Resources = resources;

			var styles = new ResourceDictionary();
			styles.SetAndLoadSource(new Uri("Styles.xaml", UriKind.RelativeOrAbsolute), "Views/Catalog/Styles.xaml", typeof(ArticleListPage).GetTypeInfo().Assembly, null);
			resources.MergedDictionaries.Add(styles);

			var footerTemplate = new DataTemplate();
			((IDataTemplate)footerTemplate).LoadTemplate = new FooterTemplateLoader
			{
				parentValues = new object[] { footerTemplate, resources, this },
				root = this
			}.LoadDataTemplate;
			resources.Add("footerTemplate", footerTemplate);
			resources.Add("BoolToStringConverter", new BooleanToStringConverter());
			resources.Add("VisibilityConverter", new Converters.VisibilityConverter());

			SetDynamicResource(BackgroundColorProperty, "Gray-White");
			NavigationPage.SetHasNavigationBar(this, false);
			BindingContext = pageViewModel;

			layoutGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			layoutGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			Grid.SetRow(refreshView, 0);
			refreshView.TransitionMode = TransitionType.SlideOnTop;
			refreshView.IsRefreshing = false;
			refreshView.Refreshing += PullToRefreshRefreshing;
			refreshView.SetDynamicResource(SfPullToRefresh.ProgressStrokeColorProperty, "PrimaryColor");
			refreshView.VerticalOptions = LayoutOptions.FillAndExpand;

			requisitionList.IsScrollBarVisible = false;
			requisitionList.AllowSwiping = true;
			requisitionList.AutoFitMode = AutoFitMode.Height;
			requisitionList.ItemSpacing = new Thickness(0);
			requisitionList.AllowGroupExpandCollapse = true;
			requisitionList.SelectionGesture = TouchGesture.Tap;
			requisitionList.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None;
			requisitionList.VerticalOptions = LayoutOptions.FillAndExpand;
			requisitionList.SelectionBackgroundColor = Color.Transparent;
			requisitionList.SetBinding(SfListView.ItemsSourceProperty, new Binding("RequisitionItems"));
			requisitionList.SetBinding(SfListView.TapCommandProperty, new Binding("ItemSelectedCommand"));
			requisitionList.SetBinding(SfListView.IsBusyProperty, new Binding("IsBusy"));
			requisitionList.LoadMoreOption = LoadMoreOption.AutoOnScroll;
			requisitionList.SetBinding(SfListView.LoadMoreCommandProperty, new Binding("LoadMoreItemsCommand"));
			requisitionList.SetBinding(IsVisibleProperty, new Binding("IsVisible", converter: (IValueConverter)FindStaticResource("VisibilityConverter")));

			var groupHeaderTemplate = new DataTemplate();
			((IDataTemplate)groupHeaderTemplate).LoadTemplate = new GroupHeaderTemplateLoader
			{
				parentValues = new object[] { groupHeaderTemplate, requisitionList, refreshView, layoutGrid, this },
				root = this
			}.LoadDataTemplate;
			requisitionList.GroupHeaderTemplate = groupHeaderTemplate;

			requisitionList.Behaviors.Add(new RequisitionListViewBehavior());

			var itemTemplate = new DataTemplate();
			((IDataTemplate)itemTemplate).LoadTemplate = new ItemTemplateLoader
			{
				parentValues = new object[] { itemTemplate, requisitionList, refreshView, layoutGrid, this },
				root = this
			}.LoadDataTemplate;
			requisitionList.ItemTemplate = itemTemplate;

			var rightSwipeTemplate = new DataTemplate();
			((IDataTemplate)rightSwipeTemplate).LoadTemplate = new RightSwipeTemplateLoader
			{
				parentValues = new object[] { rightSwipeTemplate, requisitionList, refreshView, layoutGrid, this },
				root = this
			}.LoadDataTemplate;
			requisitionList.RightSwipeTemplate = rightSwipeTemplate;

			refreshView.PullableContent = requisitionList;
			layoutGrid.Children.Add(refreshView);

			var emptyLayout = new StackLayout();
			Grid.SetRow(emptyLayout, 0);
			emptyLayout.SetBinding(IsVisibleProperty, new Binding("IsVisible"));
			noTasksView.HeightRequest = 500;
			emptyLayout.Children.Add(noTasksView);
			layoutGrid.Children.Add(emptyLayout);

			Grid.SetRow(menu, 0);
			menu.SetBinding(SfRadialMenu.CommandProperty, new Binding("CreateNewItemCommand"));
			menu.IsDragEnabled = true;
			menu.CenterButtonRadius = 30;
			menu.Point = new Point(110, 200);
			menu.EnableCenterButtonAnimation = true;
			menu.CenterButtonFontFamily = (string)FindStaticResource("FontIcons");
			menu.SetDynamicResource(SfRadialMenu.CenterButtonBorderColorProperty, "Gray-200");
			menu.SetDynamicResource(SfRadialMenu.CenterButtonBackgroundColorProperty, "PrimaryColor");
			menu.SetDynamicResource(SfRadialMenu.SelectionColorProperty, "PrimaryDarkColor");

			var addItem = new SfRadialMenuItem();
			addItem.FontIconText = (string)FindStaticResource("Add");
			addItem.IconFontFamily = (string)FindStaticResource("FontIcons");
			menu.Items.Add(addItem);
			menu.Items.Add(new SfRadialMenuItem());

			var centerIcon = new Image { Style = (Style)FindStaticResource("StackIconStyle") };
			var centerStack = new StackLayout { VerticalOptions = LayoutOptions.Center };
			centerStack.Children.Add(centerIcon);
			var centerView = new Grid();
			centerView.Children.Add(centerStack);
			menu.CenterButtonView = centerView;

			var backIcon = new Image { Style = (Style)FindStaticResource("StackIconStyle") };
			var backStack = new StackLayout { VerticalOptions = LayoutOptions.Center };
			backStack.Children.Add(backIcon);
			var backView = new Grid();
			backView.Children.Add(backStack);
			menu.CenterButtonBackView = backView;

			layoutGrid.Children.Add(menu);

			Content = layoutGrid;
		}

		private object FindStaticResource(string key)
		{
			// Page resources, including the merged Styles.xaml, are searched before application
			// resources.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			// A missing key yields null, so the reference-type casts made by callers give null
			// instead of throwing.
			return null;
		}
    }
}
