/*
 * Loads the compiled XAML resource dictionary of the form styles; InitializeComponent fills it
 * with the entries the XAML declares.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Views.Ops.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Styles : ResourceDictionary
    {
        public Styles()
        {
            InitializeComponent();
        }
    }
}
