/*
 * Resource dictionary of styles, compiled from XAML, plus a factory for a control template that
 * puts templated content inside a scroll view with a hidden vertical bar.
 */
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Detail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Styles : ResourceDictionary
    {
        public Styles()
        {
            InitializeComponent();
        }

        internal static ControlTemplate CreateScrollingContentTemplate()
        {
            // The ContentPresenter shows the templated control's own content inside the
            // ScrollView.
            return new ControlTemplate(() => new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = new ContentPresenter()
            });
        }
    }
}
