// Stand-in for Syncfusion's SfNavigationDrawer (not served here): shows the drawer content above the main content while open.
using StandIn;
using Xamarin.Forms;

namespace Syncfusion.SfNavigationDrawer.XForms
{
    public class SfNavigationDrawer : Layout<View>
    {
        static BindableProperty P<T>(string name) => Bp.P<SfNavigationDrawer, T>(name, changed: (b, o, n) => ((SfNavigationDrawer)b).Rebuild());

        public static readonly BindableProperty ContentViewProperty = P<View>(nameof(ContentView));
        public static readonly BindableProperty DrawerContentViewProperty = P<View>(nameof(DrawerContentView));
        public static readonly BindableProperty DrawerHeaderHeightProperty = Bp.P<SfNavigationDrawer, double>(nameof(DrawerHeaderHeight), 100d);

        public View ContentView { get => (View)GetValue(ContentViewProperty); set => SetValue(ContentViewProperty, value); }
        public View DrawerContentView { get => (View)GetValue(DrawerContentViewProperty); set => SetValue(DrawerContentViewProperty, value); }
        public double DrawerHeaderHeight { get => (double)GetValue(DrawerHeaderHeightProperty); set => SetValue(DrawerHeaderHeightProperty, value); }

        bool open;

        public void ToggleDrawer() { open = !open; Rebuild(); }

        void Rebuild()
        {
            Children.Clear();
            if (open && DrawerContentView != null) Children.Add(DrawerContentView);
            if (ContentView != null) Children.Add(ContentView);
        }

        /// <summary>
        /// Drawer content is stacked above the main content here; the library slides the drawer in
        /// over the content instead.
        /// </summary>
        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint) => VStack.Measure(Children, widthConstraint);
        protected override void LayoutChildren(double x, double y, double width, double height) => VStack.Arrange(Children, x, y, width);
    }
}
