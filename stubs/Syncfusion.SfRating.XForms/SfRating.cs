// Stand-in for Syncfusion's SfRating (not served here): shows Value out of ItemCount as text.
using StandIn;
using Xamarin.Forms;

namespace Syncfusion.SfRating.XForms
{
    public class SfRatingSettings : Element
    {
        public static readonly BindableProperty RatedFillProperty = Bp.P<SfRatingSettings, Color>(nameof(RatedFill), Color.Default);
        public static readonly BindableProperty RatedStrokeProperty = Bp.P<SfRatingSettings, Color>(nameof(RatedStroke), Color.Default);
        public static readonly BindableProperty UnRatedStrokeProperty = Bp.P<SfRatingSettings, Color>(nameof(UnRatedStroke), Color.Default);
        public static readonly BindableProperty UnRatedStrokeWidthProperty = Bp.P<SfRatingSettings, double>(nameof(UnRatedStrokeWidth), 1d);

        public Color RatedFill { get => (Color)GetValue(RatedFillProperty); set => SetValue(RatedFillProperty, value); }
        public Color RatedStroke { get => (Color)GetValue(RatedStrokeProperty); set => SetValue(RatedStrokeProperty, value); }
        public Color UnRatedStroke { get => (Color)GetValue(UnRatedStrokeProperty); set => SetValue(UnRatedStrokeProperty, value); }
        public double UnRatedStrokeWidth { get => (double)GetValue(UnRatedStrokeWidthProperty); set => SetValue(UnRatedStrokeWidthProperty, value); }
    }

    public class SfRating : ContentView
    {
        static BindableProperty P<T>(string name, T def, bool show = false) =>
            Bp.P<SfRating, T>(name, def, changed: show ? (b, o, n) => ((SfRating)b).Show() : (BindableProperty.BindingPropertyChangedDelegate)null);

        public static readonly BindableProperty ValueProperty = P(nameof(Value), 0d, true);
        public static readonly BindableProperty ItemCountProperty = P(nameof(ItemCount), 5, true);
        /// <summary>
        /// ReadOnly, ItemSize, ItemSpacing and RatingSettings are only stored; the library draws
        /// the rating items with them and lets taps set Value unless ReadOnly.
        /// </summary>
        public static readonly BindableProperty ReadOnlyProperty = P(nameof(ReadOnly), false);
        public static readonly BindableProperty ItemSizeProperty = P(nameof(ItemSize), 50d);
        public static readonly BindableProperty ItemSpacingProperty = P(nameof(ItemSpacing), 5d);
        public static readonly BindableProperty RatingSettingsProperty = P<SfRatingSettings>(nameof(RatingSettings), null);

        readonly Label label = new Label();

        public SfRating() { Content = label; Show(); }

        public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public int ItemCount { get => (int)GetValue(ItemCountProperty); set => SetValue(ItemCountProperty, value); }
        public bool ReadOnly { get => (bool)GetValue(ReadOnlyProperty); set => SetValue(ReadOnlyProperty, value); }
        public double ItemSize { get => (double)GetValue(ItemSizeProperty); set => SetValue(ItemSizeProperty, value); }
        public double ItemSpacing { get => (double)GetValue(ItemSpacingProperty); set => SetValue(ItemSpacingProperty, value); }
        public SfRatingSettings RatingSettings { get => (SfRatingSettings)GetValue(RatingSettingsProperty); set => SetValue(RatingSettingsProperty, value); }

        /// <summary>
        /// Shows text, so Value 3.5 with ItemCount 5 gives "Rating 3.5/5", where the library draws
        /// stars.
        /// </summary>
        void Show() => label.Text = $"Rating {Value:0.#}/{ItemCount}";
    }
}
