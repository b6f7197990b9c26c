using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Styles : ResourceDictionary
    {
        /// <summary>
        /// Loads the styles, glyph strings and colours declared in the paired XAML.
        /// </summary>
        public Styles()
        {
            // Must run before any key is looked up, or the dictionary is empty.
            InitializeComponent();
        }
    }
}
