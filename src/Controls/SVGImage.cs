using Xamarin.Forms;

namespace Belvevel.Ops.Controls
{
    /// <summary>An icon from an .svg file name bound to SourceProperty (e.g. ImagePath).</summary>
    public class SVGImage : Image
    {
    }
}
