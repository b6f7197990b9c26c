// Stand-in for Syncfusion's gradient view and brush (not served here): the view paints a Xamarin.Forms linear gradient built from the stops.
using System.Collections.ObjectModel;
using System.Linq;
using StandIn;
using Xamarin.Forms;

namespace Syncfusion.XForms.Graphics
{
    public class SfGradientView : View
    {
        public static readonly BindableProperty BackgroundBrushProperty = Bp.P<SfGradientView, SfLinearGradientBrush>(nameof(BackgroundBrush),
            changed: (b, o, n) => ((SfGradientView)b).Background = (n as SfLinearGradientBrush)?.ToBrush());

        public SfLinearGradientBrush BackgroundBrush { get => (SfLinearGradientBrush)GetValue(BackgroundBrushProperty); set => SetValue(BackgroundBrushProperty, value); }
    }

    [ContentProperty(nameof(GradientStops))]
    public class SfLinearGradientBrush
    {
        public ObservableCollection<SfGradientStop> GradientStops { get; } = new ObservableCollection<SfGradientStop>();
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; } = new Point(1, 0);

        internal Brush ToBrush()
        {
            var stops = new GradientStopCollection();
            foreach (var s in GradientStops.OrderBy(s => s.Offset)) stops.Add(new GradientStop(s.Color, (float)s.Offset));
            return new LinearGradientBrush(stops, StartPoint, EndPoint);
        }
    }

    public class SfGradientStop : Element
    {
        public static readonly BindableProperty ColorProperty = Bp.P<SfGradientStop, Color>(nameof(Color), Color.Default);
        public static readonly BindableProperty OffsetProperty = Bp.P<SfGradientStop, double>(nameof(Offset));

        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public double Offset { get => (double)GetValue(OffsetProperty); set => SetValue(OffsetProperty, value); }
    }
}
