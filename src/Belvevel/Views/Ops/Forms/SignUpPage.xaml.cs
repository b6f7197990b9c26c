/*
 * Code-behind for a content page whose layout is defined entirely in XAML compiled at build time.
 */
using Belvevel.Ops.ViewModels.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace Belvevel.Views.Ops.Forms
{
	[Preserve(AllMembers = true)]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SignUpPage : ContentPage
	{
		public SignUpPage()
		{
			// Builds the controls declared in the XAML; named elements stay null until this call
			// runs.
			InitializeComponent();
		}
	}
}
