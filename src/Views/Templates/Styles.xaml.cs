using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belvevel.Ops.Views.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[Xamarin.Forms.Internals.Preserve(AllMembers = true)]
	public partial class Styles : ResourceDictionary
	{
		public Styles()
		{
			// Loads the styles declared in XAML; without this call the dictionary stays empty.
			InitializeComponent();
		}
	}
}
