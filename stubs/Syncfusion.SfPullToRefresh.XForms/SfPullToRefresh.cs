// Stand-in for Syncfusion's SfPullToRefresh (not served here): a "Refresh" button above the pullable content stands for the pull.
using System;
using System.Windows.Input;
using StandIn;
using Xamarin.Forms;

namespace Syncfusion.SfPullToRefresh.XForms
{
    public enum TransitionType { Push, SlideOnTop, PushDown }

    [ContentProperty(nameof(PullableContent))]
    public class SfPullToRefresh : ContentView
    {
        static BindableProperty P<T>(string name, T def = default) => Bp.P<SfPullToRefresh, T>(name, def);

        public static readonly BindableProperty PullableContentProperty = Bp.P<SfPullToRefresh, View>(nameof(PullableContent), changed: (b, o, n) => ((SfPullToRefresh)b).Place((View)o, (View)n));
        public static readonly BindableProperty RefreshContentProperty = P<View>(nameof(RefreshContent));
        public static readonly BindableProperty IsRefreshingProperty = Bp.P<SfPullToRefresh, bool>(nameof(IsRefreshing), false, BindingMode.TwoWay);
        public static readonly BindableProperty RefreshCommandProperty = P<ICommand>(nameof(RefreshCommand));
        public static readonly BindableProperty TransitionModeProperty = P<TransitionType>(nameof(TransitionMode));
        public static readonly BindableProperty ProgressStrokeColorProperty = P(nameof(ProgressStrokeColor), Color.Default);
        public static readonly BindableProperty PullingThresholdProperty = P(nameof(PullingThreshold), 150d);
        public static readonly BindableProperty RefreshContentHeightProperty = P(nameof(RefreshContentHeight), 48d);
        public static readonly BindableProperty RefreshContentWidthProperty = P(nameof(RefreshContentWidth), 48d);
        public static readonly BindableProperty RefreshContentOffsetProperty = P<double>(nameof(RefreshContentOffset));
        public static readonly BindableProperty ProgressProperty = P<double>(nameof(Progress));
        public static readonly BindableProperty IndicatorBackgroundColorProperty = P(nameof(IndicatorBackgroundColor), Color.Default);
        public static readonly BindableProperty IndicatorSizeProperty = P<double>(nameof(IndicatorSize));

        public event EventHandler Refreshing;

        readonly StackLayout stack = new StackLayout { Spacing = 0 };

        public SfPullToRefresh()
        {
            var button = new Button { Text = "Refresh" };
            button.Clicked += (s, e) => StartRefresh();
            var busy = new Label { Text = "Refreshing..." };
            busy.SetBinding(IsVisibleProperty, new Binding(nameof(IsRefreshing), source: this));
            stack.Children.Add(button);
            stack.Children.Add(busy);
            Content = stack;
        }

        public View PullableContent { get => (View)GetValue(PullableContentProperty); set => SetValue(PullableContentProperty, value); }
        public View RefreshContent { get => (View)GetValue(RefreshContentProperty); set => SetValue(RefreshContentProperty, value); }
        public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
        public ICommand RefreshCommand { get => (ICommand)GetValue(RefreshCommandProperty); set => SetValue(RefreshCommandProperty, value); }
        public TransitionType TransitionMode { get => (TransitionType)GetValue(TransitionModeProperty); set => SetValue(TransitionModeProperty, value); }
        public Color ProgressStrokeColor { get => (Color)GetValue(ProgressStrokeColorProperty); set => SetValue(ProgressStrokeColorProperty, value); }
        public double PullingThreshold { get => (double)GetValue(PullingThresholdProperty); set => SetValue(PullingThresholdProperty, value); }
        public double RefreshContentHeight { get => (double)GetValue(RefreshContentHeightProperty); set => SetValue(RefreshContentHeightProperty, value); }
        public double RefreshContentWidth { get => (double)GetValue(RefreshContentWidthProperty); set => SetValue(RefreshContentWidthProperty, value); }
        public double RefreshContentOffset { get => (double)GetValue(RefreshContentOffsetProperty); set => SetValue(RefreshContentOffsetProperty, value); }
        public double Progress { get => (double)GetValue(ProgressProperty); set => SetValue(ProgressProperty, value); }
        public Color IndicatorBackgroundColor { get => (Color)GetValue(IndicatorBackgroundColorProperty); set => SetValue(IndicatorBackgroundColorProperty, value); }
        public double IndicatorSize { get => (double)GetValue(IndicatorSizeProperty); set => SetValue(IndicatorSizeProperty, value); }

        // The pull: IsRefreshing turns on, Refreshing is raised and RefreshCommand runs; the handlers turn IsRefreshing off.
        public void StartRefresh()
        {
            if (IsRefreshing || !IsEnabled) return;
            IsRefreshing = true;
            Refreshing?.Invoke(this, EventArgs.Empty);
            if (RefreshCommand?.CanExecute(null) == true) RefreshCommand.Execute(null);
        }

        void Place(View oldView, View newView)
        {
            if (oldView != null) stack.Children.Remove(oldView);
            if (newView != null) stack.Children.Add(newView);
        }
    }
}
