// Stand-in for Syncfusion's SfListView (not served here): realises rows as child views for the text screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using StandIn;
using Xamarin.Forms;
using DS = Syncfusion.DataSource.DataSource;

namespace Syncfusion.ListView.XForms
{
    public enum SelectionMode { None, Single, Multiple }
    public enum TouchGesture { Tap }
    public enum AutoFitMode { None, Height, DynamicHeight }
    public enum LoadMoreOption { None, Auto, AutoOnScroll }
    public class LinearLayout { }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object itemData) { ItemData = itemData; }
        public object ItemData { get; }
    }

    // One child per group header, row, busy line, "Load more" button and footer, stacked top to bottom.
    public class SfListView : Layout<View>
    {
        static BindableProperty P<T>(string name, T def = default, BindingMode mode = BindingMode.OneWay, bool rebuild = false, bool forget = false) =>
            Bp.P<SfListView, T>(name, def, mode, rebuild || forget ? (b, o, n) => ((SfListView)b).Changed(forget) : (BindableProperty.BindingPropertyChangedDelegate)null);

        public static readonly BindableProperty ItemsSourceProperty = Bp.P<SfListView, IEnumerable>(nameof(ItemsSource), changed: (b, o, n) => ((SfListView)b).OnItemsSourceChanged(o, n));
        public static readonly BindableProperty ItemTemplateProperty = P<DataTemplate>(nameof(ItemTemplate), forget: true);
        public static readonly BindableProperty FooterTemplateProperty = P<DataTemplate>(nameof(FooterTemplate), forget: true);
        public static readonly BindableProperty GroupHeaderTemplateProperty = P<DataTemplate>(nameof(GroupHeaderTemplate), rebuild: true);
        public static readonly BindableProperty RightSwipeTemplateProperty = P<DataTemplate>(nameof(RightSwipeTemplate), forget: true);
        public static readonly BindableProperty AllowSwipingProperty = P<bool>(nameof(AllowSwiping), forget: true);
        public static readonly BindableProperty SelectedItemProperty = P<object>(nameof(SelectedItem), mode: BindingMode.TwoWay);
        public static readonly BindableProperty TapCommandProperty = P<ICommand>(nameof(TapCommand));
        public static readonly BindableProperty IsBusyProperty = P<bool>(nameof(IsBusy), rebuild: true);
        public static readonly BindableProperty LoadMoreCommandProperty = P<ICommand>(nameof(LoadMoreCommand), rebuild: true);
        public static readonly BindableProperty LoadMoreOptionProperty = P<LoadMoreOption>(nameof(LoadMoreOption), rebuild: true);
        /// <summary>
        /// LayoutManager, ItemSize, ItemSpacing, AutoFitMode, Orientation and the scroll and
        /// group-collapse flags are only stored. Rows always stack top to bottom at their measured
        /// height, unlike in the real list view.
        /// </summary>
        public static readonly BindableProperty LayoutManagerProperty = P<LinearLayout>(nameof(LayoutManager));
        public static readonly BindableProperty ItemSizeProperty = P(nameof(ItemSize), 40d);
        public static readonly BindableProperty ItemSpacingProperty = P<Thickness>(nameof(ItemSpacing));
        public static readonly BindableProperty SelectionModeProperty = P(nameof(SelectionMode), SelectionMode.Single);
        public static readonly BindableProperty SelectionGestureProperty = P<TouchGesture>(nameof(SelectionGesture));
        public static readonly BindableProperty SelectionBackgroundColorProperty = P(nameof(SelectionBackgroundColor), Color.Default);
        public static readonly BindableProperty AutoFitModeProperty = P<AutoFitMode>(nameof(AutoFitMode));
        public static readonly BindableProperty OrientationProperty = P<StackOrientation>(nameof(Orientation));
        public static readonly BindableProperty IsScrollBarVisibleProperty = P(nameof(IsScrollBarVisible), true);
        public static readonly BindableProperty AllowGroupExpandCollapseProperty = P<bool>(nameof(AllowGroupExpandCollapse));
        public static readonly BindableProperty IsScrollingEnabledProperty = P(nameof(IsScrollingEnabled), true);

        Dictionary<object, View> rows = new Dictionary<object, View>(RefEq.Instance);
        View footer;
        DS dataSource;

        public SfListView() { dataSource = new DS(); dataSource.Changed += RefreshView; }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public DataTemplate FooterTemplate { get => (DataTemplate)GetValue(FooterTemplateProperty); set => SetValue(FooterTemplateProperty, value); }
        public DataTemplate GroupHeaderTemplate { get => (DataTemplate)GetValue(GroupHeaderTemplateProperty); set => SetValue(GroupHeaderTemplateProperty, value); }
        public DataTemplate RightSwipeTemplate { get => (DataTemplate)GetValue(RightSwipeTemplateProperty); set => SetValue(RightSwipeTemplateProperty, value); }
        public bool AllowSwiping { get => (bool)GetValue(AllowSwipingProperty); set => SetValue(AllowSwipingProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public ICommand TapCommand { get => (ICommand)GetValue(TapCommandProperty); set => SetValue(TapCommandProperty, value); }
        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
        public ICommand LoadMoreCommand { get => (ICommand)GetValue(LoadMoreCommandProperty); set => SetValue(LoadMoreCommandProperty, value); }
        public LoadMoreOption LoadMoreOption { get => (LoadMoreOption)GetValue(LoadMoreOptionProperty); set => SetValue(LoadMoreOptionProperty, value); }
        public LinearLayout LayoutManager { get => (LinearLayout)GetValue(LayoutManagerProperty); set => SetValue(LayoutManagerProperty, value); }
        public double ItemSize { get => (double)GetValue(ItemSizeProperty); set => SetValue(ItemSizeProperty, value); }
        public Thickness ItemSpacing { get => (Thickness)GetValue(ItemSpacingProperty); set => SetValue(ItemSpacingProperty, value); }
        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public TouchGesture SelectionGesture { get => (TouchGesture)GetValue(SelectionGestureProperty); set => SetValue(SelectionGestureProperty, value); }
        public Color SelectionBackgroundColor { get => (Color)GetValue(SelectionBackgroundColorProperty); set => SetValue(SelectionBackgroundColorProperty, value); }
        public AutoFitMode AutoFitMode { get => (AutoFitMode)GetValue(AutoFitModeProperty); set => SetValue(AutoFitModeProperty, value); }
        public StackOrientation Orientation { get => (StackOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public bool IsScrollBarVisible { get => (bool)GetValue(IsScrollBarVisibleProperty); set => SetValue(IsScrollBarVisibleProperty, value); }
        public bool AllowGroupExpandCollapse { get => (bool)GetValue(AllowGroupExpandCollapseProperty); set => SetValue(AllowGroupExpandCollapseProperty, value); }
        public bool IsScrollingEnabled { get => (bool)GetValue(IsScrollingEnabledProperty); set => SetValue(IsScrollingEnabledProperty, value); }

        // Sorting, grouping (GroupDescriptors) and filtering (Filter + RefreshFilter) of the shown rows.
        public DS DataSource
        {
            get => dataSource;
            set
            {
                if (dataSource != null) dataSource.Changed -= RefreshView;
                dataSource = value ?? new DS();
                dataSource.Changed += RefreshView;
                RefreshView();
            }
        }

        // Rows are kept per item, so a rebuild reuses them and only new items realise the template.
        void RefreshView()
        {
            var list = dataSource.Arrange(ItemsSource, out var groups);
            var old = rows;
            rows = new Dictionary<object, View>(RefEq.Instance);
            var kids = new List<View>();
            void AddRow(object item)
            {
                if (item == null || !old.TryGetValue(item, out var v) || rows.ContainsKey(item)) v = MakeRow(item);
                if (item != null) rows[item] = v;
                kids.Add(v);
            }
            if (groups == null) list.ForEach(AddRow);
            else
                foreach (var g in groups)
                {
                    var h = GroupHeaderTemplate != null ? Realise(GroupHeaderTemplate, g) : new Label { Text = g.Key?.ToString() };
                    h.BindingContext = g;
                    kids.Add(h);
                    foreach (var i in g.Items) AddRow(i);
                }
            if (IsBusy) kids.Add(new Label { Text = "Loading..." });
            if (LoadMoreOption != LoadMoreOption.None && LoadMoreCommand != null)
            {
                var more = new Button { Text = "Load more" };
                more.Clicked += (s, e) => { if (LoadMoreCommand?.CanExecute(this) == true) LoadMoreCommand.Execute(this); };
                kids.Add(more);
            }
            if (FooterTemplate != null) kids.Add(footer = footer ?? Realise(FooterTemplate, null));
            Children.Clear();
            foreach (var k in kids) Children.Add(k);
        }

        // A tap selects the item (whatever the SelectionMode) and runs TapCommand.
        protected virtual void OnItemTapped(object item)
        {
            if (!IsEnabled) return;
            // This sets SelectedItem even when SelectionMode is None. The real SfListView leaves
            // the selection unchanged in that mode.
            SelectedItem = item;
            var args = new ItemTappedEventArgs(item);
            if (TapCommand?.CanExecute(args) == true) TapCommand.Execute(args);
        }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint) => VStack.Measure(Children, widthConstraint);
        protected override void LayoutChildren(double x, double y, double width, double height) => VStack.Arrange(Children, x, y, width);

        View MakeRow(object item)
        {
            var content = ItemTemplate != null ? Realise(ItemTemplate, item) : new Label { Text = item?.ToString() };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => OnItemTapped(item);
            content.GestureRecognizers.Add(tap);
            View row = AllowSwiping && RightSwipeTemplate != null ? new Row(this, content) : content;
            row.BindingContext = item;
            return row;
        }

        View Realise(DataTemplate template, object item)
        {
            if (template is DataTemplateSelector s) template = s.SelectTemplate(item, this);
            var c = template.CreateContent();
            return c is ViewCell cell ? cell.View : (View)c;
        }

        void Changed(bool forget)
        {
            if (forget) { rows.Clear(); footer = null; }
            RefreshView();
        }

        void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged o) o.CollectionChanged -= OnCollectionChanged;
            if (newValue is INotifyCollectionChanged n) n.CollectionChanged += OnCollectionChanged;
            RefreshView();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => RefreshView();

        // A row with swipe templates: its content plus a "Swipe" button that shows or hides the swipe views under it.
        sealed class Row : StackLayout
        {
            readonly SfListView list;
            readonly List<View> open = new List<View>();

            public Row(SfListView list, View content)
            {
                this.list = list;
                Spacing = 0;
                var button = new Button { Text = "Swipe" };
                button.Clicked += (s, e) => Swipe(open.Count == 0);
                Children.Add(content);
                Children.Add(button);
            }

            public void Swipe(bool show)
            {
                foreach (var v in open) Children.Remove(v);
                open.Clear();
                if (!show) return;
                if (list.RightSwipeTemplate != null) open.Add(list.Realise(list.RightSwipeTemplate, BindingContext));
                foreach (var v in open) Children.Add(v);
            }
        }

        sealed class RefEq : IEqualityComparer<object>
        {
            public static readonly RefEq Instance = new RefEq();
            public new bool Equals(object a, object b) => ReferenceEquals(a, b);
            public int GetHashCode(object o) => RuntimeHelpers.GetHashCode(o);
        }
    }
}
