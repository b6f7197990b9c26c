using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LightTheme : ResourceDictionary
    {
        public LightTheme()
        {
            InitializeComponent();
            // The font keys are kept as the current platform's string: code casts them with (string).
            foreach (var key in Keys.ToList())
                if (this[key] is OnPlatform<string> font)
                {
                    Remove(key);
                    Add(key, (string)font);
                }
        }
    }
}
