/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.ContactUs
{
	[Preserve(AllMembers = true)]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ContactUsPage : ContentPage
	{
		double frameWidth;

		public ContactUsPage()
		{
			// Builds the XAML-declared elements; named elements exist only after this call.
			InitializeComponent();
		}
	}
}
