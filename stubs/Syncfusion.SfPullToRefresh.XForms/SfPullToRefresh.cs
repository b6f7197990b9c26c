// Stand-in for Syncfusion's SfPullToRefresh (not served here): a "Refresh" button above the pullable content stands for the pull.
using System;
using StandIn;
using Xamarin.Forms;

namespace Syncfusion.SfPullToRefresh.XForms
{
    public enum TransitionType { Push, SlideOnTop }

    [ContentProperty(nameof(PullableContent))]
    public class SfPullToRefresh : ContentView
    {
        static BindableProperty P<T>(string name, T def = default) => Bp.P<SfPullToRefresh, T>(name, def);

        public static readonly BindableProperty PullableContentProperty = Bp.P<SfPullToRefresh, View>(nameof(PullableContent), changed: (b, o, n) => ((SfPullToRefresh)b).Place((View)o, (View)n));
        public static readonly BindableProperty IsRefreshingProperty = Bp.P<SfPullToRefresh, bool>(nameof(IsRefreshing), false, BindingMode.TwoWay);
        /// <summary>
        /// TransitionMode and ProgressStrokeColor are only stored; the library uses them for the
        /// pull animation and its progress indicator's colour.
        /// </summary>
        public static readonly BindableProperty TransitionModeProperty = P<TransitionType>(nameof(TransitionMode));
        public static readonly BindableProperty ProgressStrokeColorProperty = P(nameof(ProgressStrokeColor), Color.Default);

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
        public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
        public TransitionType TransitionMode { get => (TransitionType)GetValue(TransitionModeProperty); set => SetValue(TransitionModeProperty, value); }
        public Color ProgressStrokeColor { get => (Color)GetValue(ProgressStrokeColorProperty); set => SetValue(ProgressStrokeColorProperty, value); }

        // The pull: IsRefreshing turns on and Refreshing is raised; the handlers turn IsRefreshing off.
        public void StartRefresh()
        {
            if (IsRefreshing || !IsEnabled) return;
            IsRefreshing = true;
            Refreshing?.Invoke(this, EventArgs.Empty);
        }

        void Place(View oldView, View newView)
        {
            if (oldView != null) stack.Children.Remove(oldView);
            if (newView != null) stack.Children.Add(newView);
        }
    }
}
