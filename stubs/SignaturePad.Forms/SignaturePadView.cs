// Stand-in for SignaturePad.Forms' SignaturePadView (not served here): a stroke is typed into its entry as points
// ("x,y x,y ..."), which become Points; its clear button empties them. Each raises its event and runs its command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using StandIn;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    public class SignaturePadView : ContentView
    {
        static BindableProperty P<T>(string name, T def = default, BindableProperty.BindingPropertyChangedDelegate changed = null)
            => Bp.P<SignaturePadView, T>(name, def, changed: changed);

        public static readonly BindableProperty StrokeCompletedCommandProperty = P<ICommand>(nameof(StrokeCompletedCommand));
        public static readonly BindableProperty ClearedCommandProperty = P<ICommand>(nameof(ClearedCommand));
        public static readonly BindableProperty ClearTextProperty = P(nameof(ClearText), "Clear", (b, o, n) => ((SignaturePadView)b).clear.Text = (string)n);
        public static readonly BindableProperty CaptionTextColorProperty = P(nameof(CaptionTextColor), Color.Default);
        public static readonly BindableProperty ClearTextColorProperty = P(nameof(ClearTextColor), Color.Default);
        public static readonly BindableProperty PromptTextColorProperty = P(nameof(PromptTextColor), Color.Default);
        public static readonly BindableProperty SignatureLineColorProperty = P(nameof(SignatureLineColor), Color.Default);
        public static readonly BindableProperty StrokeColorProperty = P(nameof(StrokeColor), Color.Black);
        public static readonly BindableProperty StrokeWidthProperty = P(nameof(StrokeWidth), 2f);

        public ICommand StrokeCompletedCommand { get => (ICommand)GetValue(StrokeCompletedCommandProperty); set => SetValue(StrokeCompletedCommandProperty, value); }
        public ICommand ClearedCommand { get => (ICommand)GetValue(ClearedCommandProperty); set => SetValue(ClearedCommandProperty, value); }
        public string ClearText { get => (string)GetValue(ClearTextProperty); set => SetValue(ClearTextProperty, value); }
        public Color CaptionTextColor { get => (Color)GetValue(CaptionTextColorProperty); set => SetValue(CaptionTextColorProperty, value); }
        public Color ClearTextColor { get => (Color)GetValue(ClearTextColorProperty); set => SetValue(ClearTextColorProperty, value); }
        public Color PromptTextColor { get => (Color)GetValue(PromptTextColorProperty); set => SetValue(PromptTextColorProperty, value); }
        public Color SignatureLineColor { get => (Color)GetValue(SignatureLineColorProperty); set => SetValue(SignatureLineColorProperty, value); }
        public Color StrokeColor { get => (Color)GetValue(StrokeColorProperty); set => SetValue(StrokeColorProperty, value); }
        public float StrokeWidth { get => (float)GetValue(StrokeWidthProperty); set => SetValue(StrokeWidthProperty, value); }

        public event EventHandler StrokeCompleted;
        public event EventHandler Cleared;

        /// <summary>
        /// The real SignaturePadView captures strokes by touch drawing on a canvas; this stub takes
        /// them as text typed into an entry instead.
        /// </summary>
        readonly Entry canvas = new Entry { Placeholder = "Points" };
        readonly Button clear = new Button { Text = "Clear" };
        Point[] points = new Point[0];
        bool showing;

        public SignaturePadView()
        {
            canvas.TextChanged += (s, e) =>
            {
                if (showing) return;
                // Each text change swaps all the points for those parsed from the whole text, so
                // this stub holds a single stroke, whereas the real pad adds each new stroke to
                // the ones drawn before until it is cleared.
                points = (e.NewTextValue ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(p => p.Split(',')).Where(xy => xy.Length == 2)
                    .Select(xy => new Point(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture))).ToArray();
                StrokeCompleted?.Invoke(this, EventArgs.Empty);
                StrokeCompletedCommand?.Execute(null);
            };
            clear.Clicked += (s, e) => Clear();
            Content = new StackLayout { Children = { canvas, clear } };
        }

        // The points drawn so far; never null.
        public IEnumerable<Point> Points
        {
            get => points;
            set
            {
                points = value?.ToArray() ?? new Point[0];
                showing = true;
                canvas.Text = string.Join(" ", points.Select(p => p.X.ToString(CultureInfo.InvariantCulture) + "," + p.Y.ToString(CultureInfo.InvariantCulture)));
                showing = false;
            }
        }

        public void Clear()
        {
            Points = null;
            Cleared?.Invoke(this, EventArgs.Empty);
            ClearedCommand?.Execute(null);
        }
    }
}
