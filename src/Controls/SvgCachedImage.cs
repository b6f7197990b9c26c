using Xamarin.Forms;

namespace Belvevel.Ops.Controls
{
    /// <summary>An image from an .svg file name; Source takes the file name as text.</summary>
    public class SvgCachedImage : Image
    {
    }
}
