// Stand-in for Syncfusion's SfBorder (not served here): a ContentView that shows its content and keeps its border values.
using StandIn;
using Xamarin.Forms;

namespace Syncfusion.XForms.Border
{
    public class SfBorder : ContentView
    {
        public static readonly BindableProperty BorderColorProperty = Bp.P<SfBorder, Color>(nameof(BorderColor), Color.Default);
        public static readonly BindableProperty BorderWidthProperty = Bp.P<SfBorder, double>(nameof(BorderWidth), 1d);
        public static readonly BindableProperty CornerRadiusProperty = Bp.P<SfBorder, Thickness>(nameof(CornerRadius));

        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public Thickness CornerRadius { get => (Thickness)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    }
}
