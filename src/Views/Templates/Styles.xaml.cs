/*
 * A resource dictionary whose entries come from compiled XAML, with all members preserved from
 * linking.
 */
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
			// Without this call the dictionary stays empty.
			InitializeComponent();
		}
	}
}
