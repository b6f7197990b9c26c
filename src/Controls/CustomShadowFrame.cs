using Xamarin.Forms;

namespace Belvevel.Ops.Controls
{
    /// <summary>A card frame; HasShadow, CornerRadius and BorderColor come from Frame.</summary>
    public class CustomShadowFrame : Frame
    {
    }
}
