// Stand-in for Syncfusion's radio buttons (not served here): each radio shows its state as text and checks itself on tap; the group keeps one checked.
using System;
using StandIn;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class CheckedChangedEventArgs : EventArgs
    {
        public CheckedChangedEventArgs(SfRadioButton currentItem) { CurrentItem = currentItem; }
        public SfRadioButton CurrentItem { get; }
    }

    public class SfRadioGroup : StackLayout
    {
        public event EventHandler<CheckedChangedEventArgs> CheckedChanged;

        internal void OnChecked(SfRadioButton checkedButton)
        {
            foreach (var c in Children)
                if (c is SfRadioButton r && r != checkedButton) r.IsChecked = false;
            CheckedChanged?.Invoke(this, new CheckedChangedEventArgs(checkedButton));
        }
    }

    public class SfRadioButton : ContentView
    {
        public static readonly BindableProperty TextProperty = Bp.P<SfRadioButton, string>(nameof(Text), changed: Show);
        public static readonly BindableProperty IsCheckedProperty = Bp.P<SfRadioButton, bool>(nameof(IsChecked), false, BindingMode.TwoWay, Checked);
        /// <summary>
        /// Font size and family are stored but never reach the label, whereas SfRadioButton draws
        /// its text with them.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = Bp.P<SfRadioButton, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty FontFamilyProperty = Bp.P<SfRadioButton, string>(nameof(FontFamily));

        readonly Label label = new Label { Text = "( )" };

        public SfRadioButton()
        {
            Content = label;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => { if (IsEnabled) IsChecked = true; };
            GestureRecognizers.Add(tap);
        }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }

        static void Show(BindableObject b, object o, object n)
        {
            var r = (SfRadioButton)b;
            r.label.Text = (r.IsChecked ? "(o) " : "( ) ") + r.Text;
        }

        static void Checked(BindableObject b, object o, object n)
        {
            Show(b, o, n);
            if ((bool)n) ((b as Element).Parent as SfRadioGroup)?.OnChecked((SfRadioButton)b);
        }
    }
}
