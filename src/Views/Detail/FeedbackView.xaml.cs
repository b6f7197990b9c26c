/*
 * A StackLayout whose content comes from compiled XAML, with all members kept from linker removal.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Detail
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackView : StackLayout
    {
        public FeedbackView()
        {
            // Builds the views declared in the XAML; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
