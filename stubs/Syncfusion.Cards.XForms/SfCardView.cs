// Stand-in for Syncfusion's SfCardView (not served here): a bordered container that shows its content.
using Syncfusion.XForms.Border;
using Xamarin.Forms;

namespace Syncfusion.XForms.Cards
{
    public class SfCardView : SfBorder
    {
        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(SfCardView), false);

        public bool HasShadow { get => (bool)GetValue(HasShadowProperty); set => SetValue(HasShadowProperty, value); }
    }
}
