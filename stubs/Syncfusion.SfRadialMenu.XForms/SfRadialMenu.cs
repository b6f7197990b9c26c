// Stand-in for Syncfusion's SfRadialMenu (not served here): a "Menu" button that opens the menu, whose items then show as buttons.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using StandIn;
using Xamarin.Forms;

namespace Syncfusion.SfRadialMenu.XForms
{
    public class ItemTappedEventArgs : EventArgs { }

    public class SfRadialMenuItem : View
    {
        static BindableProperty P<T>(string name, T def = default) => Bp.P<SfRadialMenuItem, T>(name, def);

        public static readonly BindableProperty TextProperty = P<string>(nameof(Text));
        public static readonly BindableProperty FontIconTextProperty = P<string>(nameof(FontIconText));
        public static readonly BindableProperty IconFontFamilyProperty = P<string>(nameof(IconFontFamily));

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string FontIconText { get => (string)GetValue(FontIconTextProperty); set => SetValue(FontIconTextProperty, value); }
        public string IconFontFamily { get => (string)GetValue(IconFontFamilyProperty); set => SetValue(IconFontFamilyProperty, value); }

        internal void RaiseTapped() => ItemTapped?.Invoke(this, new ItemTappedEventArgs());
    }

    public class SfRadialMenu : ContentView
    {
        static BindableProperty P<T>(string name, T def = default) => Bp.P<SfRadialMenu, T>(name, def);

        public static readonly BindableProperty ItemsSourceProperty = Bp.P<SfRadialMenu, IEnumerable>(nameof(ItemsSource),
            changed: (b, o, n) => ((SfRadialMenu)b).Items = n as ObservableCollection<SfRadialMenuItem> ?? new ObservableCollection<SfRadialMenuItem>(((IEnumerable)n)?.OfType<SfRadialMenuItem>() ?? new SfRadialMenuItem[0]));
        public static readonly BindableProperty CommandProperty = P<ICommand>(nameof(Command));
        public static readonly BindableProperty IsDragEnabledProperty = P<bool>(nameof(IsDragEnabled));
        /// <summary>
        /// Radius, position, drag, animation and the colour and center view settings are only
        /// stored; the library uses them to draw and move the circular menu.
        /// </summary>
        public static readonly BindableProperty CenterButtonRadiusProperty = P(nameof(CenterButtonRadius), 30d);
        public static readonly BindableProperty PointProperty = P<Point>(nameof(Point));
        public static readonly BindableProperty EnableCenterButtonAnimationProperty = P<bool>(nameof(EnableCenterButtonAnimation));
        public static readonly BindableProperty CenterButtonFontFamilyProperty = P<string>(nameof(CenterButtonFontFamily));
        public static readonly BindableProperty CenterButtonBorderColorProperty = P(nameof(CenterButtonBorderColor), Color.Default);
        public static readonly BindableProperty CenterButtonBackgroundColorProperty = P(nameof(CenterButtonBackgroundColor), Color.Default);
        public static readonly BindableProperty SelectionColorProperty = P(nameof(SelectionColor), Color.Default);
        public static readonly BindableProperty CenterButtonViewProperty = P<View>(nameof(CenterButtonView));
        public static readonly BindableProperty CenterButtonBackViewProperty = P<View>(nameof(CenterButtonBackView));

        readonly StackLayout stack = new StackLayout { Spacing = 0 };
        ObservableCollection<SfRadialMenuItem> items;
        bool open;

        public SfRadialMenu()
        {
            var center = new Button { Text = "Menu" };
            center.Clicked += (s, e) => { open = !open; Rebuild(); };
            stack.Children.Add(center);
            Content = stack;
            Items = new ObservableCollection<SfRadialMenuItem>();
        }

        // Replacing the collection (or changing it) rebuilds the shown items.
        public ObservableCollection<SfRadialMenuItem> Items
        {
            get => items;
            set
            {
                if (items != null) items.CollectionChanged -= OnItemsChanged;
                items = value ?? new ObservableCollection<SfRadialMenuItem>();
                items.CollectionChanged += OnItemsChanged;
                Rebuild();
            }
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public bool IsDragEnabled { get => (bool)GetValue(IsDragEnabledProperty); set => SetValue(IsDragEnabledProperty, value); }
        public double CenterButtonRadius { get => (double)GetValue(CenterButtonRadiusProperty); set => SetValue(CenterButtonRadiusProperty, value); }
        public Point Point { get => (Point)GetValue(PointProperty); set => SetValue(PointProperty, value); }
        public bool EnableCenterButtonAnimation { get => (bool)GetValue(EnableCenterButtonAnimationProperty); set => SetValue(EnableCenterButtonAnimationProperty, value); }
        public string CenterButtonFontFamily { get => (string)GetValue(CenterButtonFontFamilyProperty); set => SetValue(CenterButtonFontFamilyProperty, value); }
        public Color CenterButtonBorderColor { get => (Color)GetValue(CenterButtonBorderColorProperty); set => SetValue(CenterButtonBorderColorProperty, value); }
        public Color CenterButtonBackgroundColor { get => (Color)GetValue(CenterButtonBackgroundColorProperty); set => SetValue(CenterButtonBackgroundColorProperty, value); }
        public Color SelectionColor { get => (Color)GetValue(SelectionColorProperty); set => SetValue(SelectionColorProperty, value); }
        public View CenterButtonView { get => (View)GetValue(CenterButtonViewProperty); set => SetValue(CenterButtonViewProperty, value); }
        public View CenterButtonBackView { get => (View)GetValue(CenterButtonBackViewProperty); set => SetValue(CenterButtonBackViewProperty, value); }

        public void Close() { open = false; Rebuild(); }

        void OnItemsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) => Rebuild();

        // While open, each item with a text or icon glyph is a button: a tap raises the item's ItemTapped, then runs the menu's Command with the item.
        void Rebuild()
        {
            while (stack.Children.Count > 1) stack.Children.RemoveAt(1);
            if (!open) return;
            foreach (var item in items.ToList())
            {
                var text = string.IsNullOrEmpty(item.Text) ? IconName(item.FontIconText) : item.Text;
                if (string.IsNullOrEmpty(text)) continue;
                // Items show as a plain list of buttons under the Menu button, where the library
                // places them in a ring around its center button.
                var b = new Button { Text = text };
                b.Clicked += (s, e) =>
                {
                    item.RaiseTapped();
                    if (Command?.CanExecute(item) == true) Command.Execute(item);
                };
                stack.Children.Add(b);
            }
        }

        // An icon glyph cannot be read as text, so it shows as the app resource key that holds it (e.g. "Next").
        static string IconName(string glyph)
        {
            IEnumerable<ResourceDictionary> All(ResourceDictionary d) => d == null ? new ResourceDictionary[0] : d.MergedDictionaries.SelectMany(All).Prepend(d);
            return All(Application.Current?.Resources).SelectMany(d => d).FirstOrDefault(p => glyph != null && Equals(p.Value, glyph)).Key ?? glyph;
        }
    }
}
