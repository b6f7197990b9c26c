// Stand-in for Syncfusion's SfButton (not served here): a border showing a Label with Text (or the caller's Content); a tap raises Clicked and runs Command, which also decides whether it is enabled.
using System;
using System.Windows.Input;
using StandIn;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Graphics;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfButton : SfBorder
    {
        public static readonly BindableProperty TextProperty = Bp.P<SfButton, string>(nameof(Text));
        public static readonly BindableProperty CommandProperty = Bp.P<SfButton, ICommand>(nameof(Command), changed: (b, o, n) => ((SfButton)b).Hook((ICommand)o, (ICommand)n));
        public static readonly BindableProperty CommandParameterProperty = Bp.P<SfButton, object>(nameof(CommandParameter), changed: (b, o, n) => ((SfButton)b).CanExecuteChanged(b, EventArgs.Empty));
        public static readonly BindableProperty TextColorProperty = Bp.P<SfButton, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty FontFamilyProperty = Bp.P<SfButton, string>(nameof(FontFamily));
        public static readonly BindableProperty FontSizeProperty = Bp.P<SfButton, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty FontAttributesProperty = Bp.P<SfButton, FontAttributes>(nameof(FontAttributes));
        public static readonly BindableProperty HorizontalTextAlignmentProperty = Bp.P<SfButton, TextAlignment>(nameof(HorizontalTextAlignment), TextAlignment.Center);
        public static readonly BindableProperty VerticalTextAlignmentProperty = Bp.P<SfButton, TextAlignment>(nameof(VerticalTextAlignment), TextAlignment.Center);
        public static readonly BindableProperty BackgroundGradientProperty = Bp.P<SfButton, SfLinearGradientBrush>(nameof(BackgroundGradient));

        public event EventHandler Clicked;

        public SfButton()
        {
            // Only Text, TextColor and FontSize reach the label. The font family, attributes,
            // alignments and gradient are stored but never shown, whereas SfButton renders all of
            // them.
            var label = new Label();
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            label.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
            label.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize), source: this));
            Content = label;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => SendClicked();
            GestureRecognizers.Add(tap);
        }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
        public SfLinearGradientBrush BackgroundGradient { get => (SfLinearGradientBrush)GetValue(BackgroundGradientProperty); set => SetValue(BackgroundGradientProperty, value); }

        // The button is enabled while its command can execute, as a Button is.
        void Hook(ICommand old, ICommand command)
        {
            if (old != null) old.CanExecuteChanged -= CanExecuteChanged;
            if (command != null) command.CanExecuteChanged += CanExecuteChanged;
            CanExecuteChanged(this, EventArgs.Empty);
        }

        void CanExecuteChanged(object sender, EventArgs e) => IsEnabled = Command?.CanExecute(CommandParameter) ?? true;

        // A disabled button ignores taps; the command runs only when it can execute.
        public void SendClicked()
        {
            if (!IsEnabled) return;
            Clicked?.Invoke(this, EventArgs.Empty);
            var p = CommandParameter;
            if (Command?.CanExecute(p) == true) Command.Execute(p);
        }
    }
}
