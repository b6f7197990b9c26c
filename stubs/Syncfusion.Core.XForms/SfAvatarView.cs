// Stand-in for Syncfusion's SfAvatarView (not served here): a border that shows the initials of AvatarName.
using System.Linq;
using StandIn;
using Syncfusion.XForms.Border;
using Xamarin.Forms;

namespace Syncfusion.XForms.AvatarView
{
    public enum InitialsType { SingleCharacter, DoubleCharacter }
    public enum AvatarShape { Circle }
    public enum AvatarSize { MediumSize }

    public class SfAvatarView : SfBorder
    {
        public static readonly BindableProperty AvatarNameProperty = Bp.P<SfAvatarView, string>(nameof(AvatarName), changed: Update);
        public static readonly BindableProperty InitialsColorProperty = Bp.P<SfAvatarView, Color>(nameof(InitialsColor), Color.Default,
            changed: (b, o, n) => ((SfAvatarView)b).label.TextColor = (Color)n);
        public static readonly BindableProperty InitialsTypeProperty = Bp.P<SfAvatarView, InitialsType>(nameof(InitialsType), changed: Update);

        readonly Label label = new Label();

        public SfAvatarView() { Content = label; }

        public string AvatarName { get => (string)GetValue(AvatarNameProperty); set => SetValue(AvatarNameProperty, value); }
        public Color InitialsColor { get => (Color)GetValue(InitialsColorProperty); set => SetValue(InitialsColorProperty, value); }
        public InitialsType InitialsType { get => (InitialsType)GetValue(InitialsTypeProperty); set => SetValue(InitialsTypeProperty, value); }
        public AvatarShape AvatarShape { get; set; }
        public AvatarSize AvatarSize { get; set; }

        static void Update(BindableObject b, object o, object n)
        {
            var v = (SfAvatarView)b;
            var words = (v.AvatarName ?? "").Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            v.label.Text = string.Concat(words.Take(v.InitialsType == InitialsType.DoubleCharacter ? 2 : 1).Select(w => char.ToUpperInvariant(w[0])));
        }
    }
}
