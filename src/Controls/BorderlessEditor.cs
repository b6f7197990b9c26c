using Xamarin.Forms;

namespace Belvevel.Ops.Controls
{
    /// <summary>A multi-line editor drawn without its own border; the surrounding SfBorder frames it.</summary>
    public class BorderlessEditor : Editor
    {
    }
}
