// Stand-in for Syncfusion's SfBadgeView (not served here): shows its content and, under it, the badge icon's name as text.
using StandIn;
using Xamarin.Forms;

namespace Syncfusion.XForms.BadgeView
{
    public enum BadgeIcon { None, Available, Away, Busy }
    public enum BadgeAlignment { Center, End }
    public enum BadgePosition { BottomRight }
    public enum BadgeType { None, Primary }

    public class BadgeSetting : Element
    {
        static BindableProperty P<T>(string name, T def = default) => Bp.P<BadgeSetting, T>(name, def,
            changed: (b, o, n) => (((BadgeSetting)b).Parent as SfBadgeView)?.Show());

        /// <summary>
        /// Of these settings only BadgeIcon changes what is shown. Colours, stroke, alignment,
        /// position and type are stored and ignored, while the real control uses them to draw the
        /// badge.
        /// </summary>
        public static readonly BindableProperty BackgroundColorProperty = P(nameof(BackgroundColor), Color.Default);
        public static readonly BindableProperty BadgeAlignmentProperty = P(nameof(BadgeAlignment), BadgeAlignment.Center);
        public static readonly BindableProperty BadgeIconProperty = P<BadgeIcon>(nameof(BadgeIcon));
        public static readonly BindableProperty BadgePositionProperty = P<BadgePosition>(nameof(BadgePosition));
        public static readonly BindableProperty BadgeTypeProperty = P(nameof(BadgeType), BadgeType.Primary);
        public static readonly BindableProperty StrokeProperty = P(nameof(Stroke), Color.Default);
        public static readonly BindableProperty StrokeWidthProperty = P<double>(nameof(StrokeWidth));

        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public BadgeAlignment BadgeAlignment { get => (BadgeAlignment)GetValue(BadgeAlignmentProperty); set => SetValue(BadgeAlignmentProperty, value); }
        public BadgeIcon BadgeIcon { get => (BadgeIcon)GetValue(BadgeIconProperty); set => SetValue(BadgeIconProperty, value); }
        public BadgePosition BadgePosition { get => (BadgePosition)GetValue(BadgePositionProperty); set => SetValue(BadgePositionProperty, value); }
        public BadgeType BadgeType { get => (BadgeType)GetValue(BadgeTypeProperty); set => SetValue(BadgeTypeProperty, value); }
        public Color Stroke { get => (Color)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
        public double StrokeWidth { get => (double)GetValue(StrokeWidthProperty); set => SetValue(StrokeWidthProperty, value); }
    }

    [ContentProperty(nameof(Content))]
    public class SfBadgeView : Layout<View>
    {
        public static readonly BindableProperty ContentProperty = Bp.P<SfBadgeView, View>(nameof(Content), changed: (b, o, n) => ((SfBadgeView)b).Place((View)o, (View)n));
        public static readonly BindableProperty BadgeSettingsProperty = Bp.P<SfBadgeView, BadgeSetting>(nameof(BadgeSettings), changed: (b, o, n) => ((SfBadgeView)b).Attach((BadgeSetting)n));

        readonly Label badge = new Label { IsVisible = false };

        public SfBadgeView() { Children.Add(badge); }

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public BadgeSetting BadgeSettings { get => (BadgeSetting)GetValue(BadgeSettingsProperty); set => SetValue(BadgeSettingsProperty, value); }

        // The settings take this view as parent and its binding context, so their bindings and dynamic resources resolve.
        void Attach(BadgeSetting s)
        {
            if (s == null) { Show(); return; }
            s.Parent = this;
            SetInheritedBindingContext(s, BindingContext);
            Show();
        }

        internal void Show()
        {
            var icon = BadgeSettings?.BadgeIcon ?? BadgeIcon.None;
            badge.Text = icon.ToString();
            badge.IsVisible = icon != BadgeIcon.None;
        }

        void Place(View o, View n)
        {
            if (o != null) Children.Remove(o);
            if (n != null) Children.Insert(0, n);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BadgeSettings != null) SetInheritedBindingContext(BadgeSettings, BindingContext);
        }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint) => VStack.Measure(Children, widthConstraint);
        protected override void LayoutChildren(double x, double y, double width, double height) => VStack.Arrange(Children, x, y, width);
    }
}
