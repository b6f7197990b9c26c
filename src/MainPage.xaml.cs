/*
 * Code-behind for a page whose only step is loading its XAML.
 */
using Xamarin.Forms;

namespace Belvevel.Ops
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
