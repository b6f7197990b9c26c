/*
 * Resource dictionary filled from its paired XAML, compiled at build time, with all members kept
 * from linker trimming.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile), Preserve(AllMembers = true)]
    public partial class Styles : ResourceDictionary
    {

        public Styles()
        {
            // Loads the XAML-defined resources; without this call the dictionary stays empty.
            InitializeComponent();
            
        }
    }



}
