// Stand-in for Syncfusion's SfChart (not served here): shows each series' label and its X/Y points (read by property path) as text.
using System.Collections;
using System.Collections.ObjectModel;
using System.Reflection;
using StandIn;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    public enum ChartColorPalette { Metro, TomatoSpectrum }

    public class ChartLegend { }
    public class ChartDataMarker { }
    public class ChartAxisTitle { public string Text { get; set; } }
    public class CategoryAxis { public ChartAxisTitle Title { get; set; } }
    public class NumericalAxis { public ChartAxisTitle Title { get; set; } }

    public class ChartGradientStop : Element
    {
        public static readonly BindableProperty ColorProperty = Bp.P<ChartGradientStop, Color>(nameof(Color), Color.Default);
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public double Offset { get; set; }
    }

    public class ChartGradientColor
    {
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
        public ObservableCollection<ChartGradientStop> GradientStops { get; } = new ObservableCollection<ChartGradientStop>();
    }

    public class ChartColorModel
    {
        public ChartColorPalette Palette { get; set; }
        public ObservableCollection<ChartGradientColor> CustomGradientColors { get; } = new ObservableCollection<ChartGradientColor>();
    }

    public class ColumnSeries : BindableObject
    {
        public static readonly BindableProperty ItemsSourceProperty = Bp.P<ColumnSeries, IEnumerable>(nameof(ItemsSource),
            changed: (b, o, n) => ((ColumnSeries)b).Chart?.Rebuild());

        internal SfChart Chart;

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public string Label { get; set; }
        public string XBindingPath { get; set; }
        public string YBindingPath { get; set; }
        public bool EnableTooltip { get; set; }
        public ChartDataMarker DataMarker { get; set; }
    }

    public class SfChart : ContentView
    {
        readonly StackLayout stack = new StackLayout { Spacing = 0 };

        public SfChart()
        {
            Content = stack;
            Series.CollectionChanged += (s, e) =>
            {
                foreach (var c in Series) { c.Chart = this; SetInheritedBindingContext(c, BindingContext); }
                Rebuild();
            };
        }

        /// <summary>
        /// Legend, axes, ColorModel, EnableTooltip and DataMarker are only stored and never drawn,
        /// unlike in the real chart.
        /// </summary>
        public ChartLegend Legend { get; set; }
        public CategoryAxis PrimaryAxis { get; set; }
        public NumericalAxis SecondaryAxis { get; set; }
        public ChartColorModel ColorModel { get; set; }
        public ObservableCollection<ColumnSeries> Series { get; } = new ObservableCollection<ColumnSeries>();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var c in Series) SetInheritedBindingContext(c, BindingContext);
        }

        internal void Rebuild()
        {
            stack.Children.Clear();
            foreach (var c in Series)
            {
                stack.Children.Add(new Label { Text = c.Label });
                foreach (var item in c.ItemsSource ?? new object[0])
                    stack.Children.Add(new Label { Text = $"{Read(item, c.XBindingPath)}: {Read(item, c.YBindingPath)}" });
            }
        }

        static object Read(object item, string path) => item?.GetType().GetProperty(path ?? "", BindingFlags.Public | BindingFlags.Instance)?.GetValue(item);
    }
}
