using Xamarin.Forms;

namespace Belvevel.Ops.Controls
{
    /// <summary>An entry drawn without its own underline or border; the surrounding SfBorder frames it.</summary>
    public class BorderlessEntry : Entry
    {
    }
}
