// Stand-in for Syncfusion's SfSwitch (not served here): a Xamarin.Forms Switch bound two-way to IsOn; the view enters visual state "On" or "Off".
using StandIn;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public enum VisualType { Default, Cupertino }
    public class OnState { }
    public class OffState { }

    public class CupertinoSwitchSettings<T> : Element
    {
        public static readonly BindableProperty ThumbBorderColorProperty = Bp.P<CupertinoSwitchSettings<T>, Color>(nameof(ThumbBorderColor), Color.Default);
        public static readonly BindableProperty ThumbColorProperty = Bp.P<CupertinoSwitchSettings<T>, Color>(nameof(ThumbColor), Color.Default);
        public static readonly BindableProperty TrackBorderColorProperty = Bp.P<CupertinoSwitchSettings<T>, Color>(nameof(TrackBorderColor), Color.Default);
        public static readonly BindableProperty TrackColorProperty = Bp.P<CupertinoSwitchSettings<T>, Color>(nameof(TrackColor), Color.Default);

        public Color ThumbBorderColor { get => (Color)GetValue(ThumbBorderColorProperty); set => SetValue(ThumbBorderColorProperty, value); }
        public Color ThumbColor { get => (Color)GetValue(ThumbColorProperty); set => SetValue(ThumbColorProperty, value); }
        public Color TrackBorderColor { get => (Color)GetValue(TrackBorderColorProperty); set => SetValue(TrackBorderColorProperty, value); }
        public Color TrackColor { get => (Color)GetValue(TrackColorProperty); set => SetValue(TrackColorProperty, value); }
    }

    public class SfSwitch : ContentView
    {
        public static readonly BindableProperty IsOnProperty = Bp.P<SfSwitch, bool>(nameof(IsOn), false, BindingMode.TwoWay,
            (b, o, n) => ((SfSwitch)b).ChangeVisualState());
        public static readonly BindableProperty AllowIndeterminateStateProperty = Bp.P<SfSwitch, bool>(nameof(AllowIndeterminateState));
        public static readonly BindableProperty VisualTypeProperty = Bp.P<SfSwitch, VisualType>(nameof(VisualType));
        public static readonly BindableProperty SwitchSettingsProperty = Bp.P<SfSwitch, object>(nameof(SwitchSettings));

        public SfSwitch()
        {
            var toggle = new Switch();
            toggle.SetBinding(Switch.IsToggledProperty, new Binding(nameof(IsOn), BindingMode.TwoWay, source: this));
            Content = toggle;
        }

        public bool IsOn { get => (bool)GetValue(IsOnProperty); set => SetValue(IsOnProperty, value); }
        public bool AllowIndeterminateState { get => (bool)GetValue(AllowIndeterminateStateProperty); set => SetValue(AllowIndeterminateStateProperty, value); }
        public VisualType VisualType { get => (VisualType)GetValue(VisualTypeProperty); set => SetValue(VisualTypeProperty, value); }
        public object SwitchSettings { get => GetValue(SwitchSettingsProperty); set => SetValue(SwitchSettingsProperty, value); }

        protected override void ChangeVisualState() => VisualStateManager.GoToState(this, IsOn ? "On" : "Off");
    }
}
